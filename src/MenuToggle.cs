/*
 * Opens the level menu when the on-screen toggle is used, unless LevelManager reports a level
 * transition in progress, and plays a sound.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class MenuToggle : MonoBehaviour
{
    private LevelManager levelManager;

    Game_Manager gameManager;

    void Awake()
    {
        levelManager = transform.GetComponentInParent<LevelManager>();
        gameManager = FindObjectOfType<Game_Manager>();
    }

    public void TurnMenuOn()
    {
        gameManager = FindObjectOfType<Game_Manager>();
        // A click during a fade or scene swap is ignored, so the menu cannot open mid-transition.
        if (levelManager.IsLevelEnding())
        {
            return;
        }

        levelManager.TurnMenu(true);
        MasterAudio.PlaySound("block-unlocked");
    }
}
