/*
 * Slides a wall along its local x axis with DOTween and checks for other walls in its way. Go
 * toggles between two positions moveSteps apart, and isOpened tells which way the next move goes.
 * IsSomethingInFront raycasts ahead of each child and, when another wall is nearer than moveSteps,
 * stores the rounded gap in goingBackDistance. GoingBack reads that distance, or a scaled one, to
 * play a bump that ends where it began, so isOpened stays unchanged.
 */
using UnityEngine;
using DG.Tweening;

public class WallMover : MonoBehaviour {

    public bool isOpened;
    public int moveSteps;
    /// <summary>
    /// Layer 11 only; the raycasts in IsSomethingInFront see no other layer.
    /// </summary>
    private int wallMask = 1 << 11;

    private Transform[] insideWalls;
    public float goingBackDistance;
    public int somethingInFrontOrBack; // something in back - 0; nothing - 1; something in front - 2

    private float distanceMoved, distanceMovedHelp;


    private void Awake()
    {
    }

    /// <summary>
    /// Flips isOpened and tweens for 0.2 s: opening adds moveSteps to x and closing subtracts it.
    /// The target is taken from x at the moment of the call.
    /// </summary>
    public void Go()
    {
        if (isOpened == true)
        {
            transform.DOLocalMoveX(transform.localPosition.x - moveSteps, 0.2f);
            isOpened = false;
        }
        else
        {
            transform.DOLocalMoveX(transform.localPosition.x + moveSteps, 0.2f);
            isOpened = true;
        }
    }

    /// <summary>
    /// A wall whose goingBackDistance equals smallestBackDist cast to int keeps that distance; any
    /// other wall takes moveSteps * moveRatio, so each wall covers the same share of its steps.
    /// Example: smallest gap 2 with moveSteps 4 gives moveRatio 0.5, and a wall with moveSteps 6
    /// then goes 3.
    /// </summary>
    public void GoingBack(float smallestBackDist, float moveRatio)
    {
        Sequence goingBackSequence = DOTween.Sequence();

        if (goingBackDistance == (int) smallestBackDist)
        {
            
        }
        else
        {
            goingBackDistance = moveSteps * moveRatio;
        }

        float time, delay;
        // delay is used as an x offset, not a time; with no gap the wall only shakes in place,
        // using short 0.04 s moves.
        if (goingBackDistance == 0)
        {
            time = 0.04f;
            delay = -0.75f;
        }
        else {
            time = 0.2f;
            delay = 1f;
        }
        // An opened wall heads toward lower x. Example with distance 2 from x 10: 8, 8.7, 7.7,
        // then back to 10, 0.65 s in all.
        if (isOpened)
        {
            float currentXPos = transform.localPosition.x;
            goingBackSequence.Append(transform.DOLocalMoveX(currentXPos - goingBackDistance, time));       // go back
            goingBackSequence.Append(transform.DOLocalMoveX(currentXPos - goingBackDistance - 0.3f + delay, 0.15f));
            if (goingBackDistance != 0)
                goingBackSequence.Append(transform.DOLocalMoveX(currentXPos - goingBackDistance- 0.3f,0.1f));
            else
            {
                goingBackSequence.Append(transform.DOLocalMoveX(currentXPos + 0.0f, 0.1f));
                goingBackSequence.Append(transform.DOLocalMoveX(currentXPos + delay, 0.1f));
            }
            goingBackSequence.Append(transform.DOLocalMoveX(currentXPos, time));        // go forward
        }
        else {
            // A closed wall heads toward higher x. Example with distance 2 from x 10: 12.3, 11,
            // 12.3, then back to 10.
            float currentXPos = transform.localPosition.x;
            goingBackSequence.Append(transform.DOLocalMoveX(currentXPos + goingBackDistance + 0.3f, time));
            goingBackSequence.Append(transform.DOLocalMoveX(currentXPos + goingBackDistance - delay, 0.15f));
            if(goingBackDistance != 0)
                goingBackSequence.Append(transform.DOLocalMoveX(currentXPos + goingBackDistance + 0.3f, 0.1f));
            else
            {
                goingBackSequence.Append(transform.DOLocalMoveX(currentXPos + 0.0f, 0.1f));
                goingBackSequence.Append(transform.DOLocalMoveX(currentXPos + -delay, 0.1f));
            }
            goingBackSequence.Append(transform.DOLocalMoveX(currentXPos, time));
        }
    }

    public float GetGoingBackDistance()
    {
        return goingBackDistance;
    }

    public float GetMoveSteps()
    {
        return moveSteps;
    }

    /// <summary>
    /// Rays run 200 units from each direct child, along -transform.right when open and
    /// transform.right when closed, and count only hits tagged Wall that carry a WallManager. The
    /// nearest hit minus 2.5 is rounded. Example: a hit at 5.1 gives 2.6, rounded to 3, so with
    /// moveSteps 4 this stores 3 and returns true. With no hit, minDist stays 999.
    /// </summary>
    public bool IsSomethingInFront()
    {
        RaycastHit hit;
        float minDist = 999;
        foreach(Transform wallTr in transform)
        {
            Vector3 direction;
            if (isOpened) 
                direction = -transform.right;
            else
                direction = transform.right;

            if(Physics.Raycast(wallTr.position, direction, out hit, 200, wallMask) && hit.transform.tag == "Wall" && hit.transform.GetComponent<WallManager>() != null)
            {
                if(hit.distance - 2.5f < minDist)
                    minDist = hit.distance - 2.5f;
            }
        }

        minDist = Mathf.Round(minDist);
        if (minDist < moveSteps) {
            goingBackDistance = minDist;
            return true;
        }
        return false ;
    }
}
