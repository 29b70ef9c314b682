using UnityEngine;

/// <summary>
/// One in each level scene. Holds the move speed and the pause flag, and turns the player's
/// touches into taps and swipes on the blocks and switches.
/// </summary>
public class Game_Manager : MonoBehaviour
{
    public float moveSpeed = 10f;

    private bool isPaused;
    private LevelManager levelManager;
    private ElementManager selectedElement;
    private Vector3 pressPoint;

    void Awake()
    {
        levelManager = FindObjectOfType<LevelManager>();
    }

    public void Pause(bool pause)
    {
        isPaused = pause;
    }

    public float GetMoveSpeed()
    {
        return moveSpeed;
    }

    void Update()
    {
        // No input while a move, turn or press runs, or while a level is ending.
        if (isPaused || levelManager.IsLevelEnding())
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // A touch on the board only closes an open menu.
            if (levelManager.IsMenuOn())
            {
                levelManager.TurnMenu(false);
                return;
            }
            RaycastHit hit;
            if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                return;
            }
            SwitchButtonOutsider outsider = hit.transform.GetComponentInParent<SwitchButtonOutsider>();
            if (outsider != null)
            {
                outsider.Press();
                return;
            }
            ElementManager element = hit.transform.GetComponentInParent<ElementManager>();
            BlockerManager blocker = element != null ? element.GetComponent<BlockerManager>() : null;
            if (element != null && (blocker == null || !blocker.IsBlocked()))
            {
                selectedElement = element;
                pressPoint = Input.mousePosition;
                selectedElement.Highlight(true, false);
            }
        }

        if (Input.GetMouseButtonUp(0) && selectedElement != null)
        {
            ElementManager element = selectedElement;
            selectedElement = null;
            element.Highlight(false, false);
            Vector3 drag = Input.mousePosition - pressPoint;
            // Under half a unit is a tap; otherwise a swipe along the larger axis of the drag.
            if (drag.magnitude < 0.5f)
            {
                if (element.IsSwitchButton())
                {
                    element.PressSwitchButton();
                }
                else if (element.IsRotator())
                {
                    element.Rotate();
                }
                else
                {
                    element.RotateAll();
                }
            }
            else if (Mathf.Abs(drag.x) > Mathf.Abs(drag.y))
            {
                element.Check(drag.x > 0 ? Direction.Right : Direction.Left);
            }
            else
            {
                element.Check(drag.y > 0 ? Direction.Up : Direction.Down);
            }
        }
    }
}
