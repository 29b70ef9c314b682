/*
 * Drives a previous or next level button: it enables the button from the saved progress and the
 * level manager's state, and loads the adjacent level when pressed. isNext chooses the direction.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

//level navigation(next/prev buttons lock)
public class LevelChanger : MonoBehaviour
{
    public bool isNext;
    private LevelManager levelManager;
    private Game_Manager gameManager;
    public bool isActive;
    Button button;


    private void Awake()
    {
      levelManager = transform.GetComponentInParent<LevelManager>();
      gameManager = GameObject.FindObjectOfType<Game_Manager>();
      button = GetComponent<Button>();
    }
    private void Start()
    {
      
    }
    /// <summary>
    /// Next is enabled once the saved reachedLevel is above the current level, for example reached
    /// 4 while on level 3, or once the game is finished. Previous is disabled only on level 1 while
    /// the game is not finished.
    /// </summary>
    public void UpdateButtonState(){
      if(isNext){
        if(PlayerPrefs.GetInt("reachedLevel") > levelManager.GetCurrentLevel() || levelManager.IsGameFinished()){
          button.interactable = true;
        }else{
          button.interactable = false;
        }
      }
      if(!isNext){
        if(levelManager.GetCurrentLevel() == 1){
          if(levelManager.IsGameFinished()){
            button.interactable = true;
          }else{
            button.interactable = false;
          }
        }else{
          button.interactable = true;
        }
      }
       
    }
    public void ChangeLevel()
    {
      gameManager = GameObject.FindObjectOfType<Game_Manager>();
      // Presses are ignored while a level is ending.
      if(levelManager.IsLevelEnding()){
        return;
      }
       if(isNext){
          levelManager.LoadNext();
          MasterAudio.PlaySound("block-tap");
        }
        else{
          levelManager.LoadPriev();
          MasterAudio.PlaySound("block-tap");
        }
    }
}
