/*
 * Moves a group of WallMovers when Go is called: it plays a sound, turns off the LevelManager menu
 * if it is on, and asks every mover whether a wall blocks it. If none is blocked, every mover
 * toggles; otherwise each one plays GoingBack scaled to the smallest gap found. A coroutine then
 * waits for the tweens, calls IsWin, raises the button and calls Pause(false). While AreWeChecking
 * is set, FixedUpdate calls Check on every physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using VoxelBusters.Utility;
using DG.Tweening;

public class WallSwitcher : MonoBehaviour {

    public WallMover[] wallMovers;
    public bool hasButton;

    private float moveRatio;
    private bool turned = false;
    private Game_Manager gameManager;
    private SolutionManager solutionManager;
    private Transform button;
    private float buttonZ;
    private LevelManager levelManager; // used for Tutorial

    private bool AreWeChecking;

    // Use this for initialization
    void Awake () {
        gameManager = FindObjectOfType<Game_Manager>();
        solutionManager = FindObjectOfType<SolutionManager>();
        button = transform.Find("Button");
        // Only a switcher with hasButton has a child named "Button" to press.
        if (hasButton)
            buttonZ = button.localPosition.z;

        levelManager = FindObjectOfType<LevelManager>(); // for Tutorial
    }

    public void Go()
    {
        MasterAudio.PlaySound("wall-switch");

        // doing changs for Tutorial
        if (levelManager != null && levelManager.IsMenuOn())
            levelManager.TurnMenu(false);


        bool isEnoughSpaceSomeWhere = true;
        float currentSmallestBackDist = 999;
        // Every mover is asked, even after one is blocked, because each call stores that mover's
        // own gap. moveRatio comes from the mover with the smallest gap; for example, gap 1 with
        // moveSteps 4 gives 0.25.
        for ( int i = 0; i < wallMovers.Length; i++)
        {
            if (wallMovers[i].IsSomethingInFront())
            {
                isEnoughSpaceSomeWhere = false;
                if (wallMovers[i].GetGoingBackDistance() < currentSmallestBackDist)
                {
                    currentSmallestBackDist = wallMovers[i].GetGoingBackDistance();
                    moveRatio = currentSmallestBackDist / wallMovers[i].GetMoveSteps();
                }
            }
        }

        // Presses the button 2.1 units along local z for the duration of the move.
        if (hasButton)
            button.DOLocalMoveZ(buttonZ + 2.1f, 0.1f);

        if (isEnoughSpaceSomeWhere)
        {
            for (int i = 0; i < wallMovers.Length; i++)
            {
                wallMovers[i].Go();
            }
            // We wait while the wall is moving
            AreWeChecking = true;
            // 0.21 s is just longer than the 0.2 s tween in WallMover.Go.
            StartCoroutine("UnpouseDelay", 0.21f);
        }

        if(!isEnoughSpaceSomeWhere)
        {
            for (int i = 0; i < wallMovers.Length; i++)
            {
                wallMovers[i].GoingBack(currentSmallestBackDist, moveRatio);
            }
            // The waits match GoingBack's lengths: 0.43 s for the zero-gap shake and 0.65 s
            // otherwise. With a zero gap, Check does not run during the wait.
            if (currentSmallestBackDist == 0)
                StartCoroutine("UnpouseDelay", 0.47f);
            else
            {
                // We wait while the wall is moving
                AreWeChecking = true;
                StartCoroutine("UnpouseDelay", 0.7f);
            }
        }
    }

    void FixedUpdate()
    {
        if (AreWeChecking)
            solutionManager.Check();
    }

    /// <summary>
    /// Started by name with the wait in seconds; it clears AreWeChecking only after IsWin has run.
    /// </summary>
    IEnumerator UnpouseDelay(float t)
    {
        yield return new WaitForSeconds(t);
        solutionManager.IsWin();
        AreWeChecking = false;
        if (hasButton)
            button.DOLocalMoveZ(buttonZ, 0.1f);
        gameManager.Pause(false);
    }
    
}
