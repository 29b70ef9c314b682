/*
 * Represents one piece in a connected chain and carries a pattern digit string. The piece rotates
 * that digit through fixed cycles when it is turned. During a scan started by PatternManager,
 * CheckNext appends each newly reached neighbour's digit and recurses into it through the
 * PatternConnectors. A piece with no new neighbour ends the chain, which makes PatternManager turn
 * the collected digits into a number. The isChecked flag marks visited pieces so that no piece is
 * counted twice in one scan, and ResetCheck clears it.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class PatternChecker : MonoBehaviour
{
    [SerializeField]
    public string patternNumber;

    private bool isChecked;

    private bool isInClosedPattern;

    /// <summary>
    /// Filled from the children in Start, so an inspector assignment is replaced.
    /// </summary>
    public PatternConnector[] patternConnectors;

    private CorridorManager corridorManager;

    private PatternManager patternManager;


    void Start()
    {
        patternManager = FindObjectOfType<PatternManager>();

        patternConnectors = GetComponentsInChildren<PatternConnector>();
        corridorManager = transform.parent.GetComponent<CorridorManager>();
    }

    public void ResetCheck()
    {
        isInClosedPattern = false;
        isChecked = false;
    }

    public void FirstCheck()
    {
        isChecked = true;
        patternManager.PatternFirstCheck();
    }

    public void AddPatternNumber()
    {
        patternManager.AddPattern(patternNumber);
    }

    public void EndOfPattern()
    {
        patternManager.EndOfPattern();
    }


    /// <summary>
    /// Marks this piece visited before probing, which keeps a neighbour from walking back into it.
    /// When no connector leads to an unvisited piece in a closed pattern, this piece is the end of
    /// the chain.
    /// </summary>
    public void CheckNext()
    {
        isChecked = true;
        int neighbours = 0;

        for (int i = 0; i < patternConnectors.Length; i++)
        {
            if (patternConnectors[i].CheckNext())
            {
                neighbours++;

            }
        }

        if (neighbours == 0)
        {
            EndOfPattern();
        }
    }

    /// <summary>
    /// Rotating cycles the digits 1→2→3→4→1 and 5→6→7→8→5, and swaps 9 and 0. Any other value is
    /// left unchanged.
    /// </summary>
    public void ChangePatternAfterRotation()
    {
        if (patternNumber == "1")
        {
            patternNumber = "2";
        }
        else if (patternNumber == "2")
        {
            patternNumber = "3";
        }
        else if (patternNumber == "3")
        {
            patternNumber = "4";
        }
        else if (patternNumber == "4")
        {
            patternNumber = "1";
        }
        else if (patternNumber == "5")
        {
            patternNumber = "6";
        }
        else if (patternNumber == "6")
        {
            patternNumber = "7";
        }
        else if (patternNumber == "7")
        {
            patternNumber = "8";
        }
        else if (patternNumber == "8")
        {
            patternNumber = "5";
        }
        else if (patternNumber == "9")
        {
            patternNumber = "0";
        }
        else if (patternNumber == "0")
        {
            patternNumber = "9";
        }

    }

    public void ChangePatternAfterRotationEditor()
    {
        ChangePatternAfterRotation();
    }


    /// <summary>
    /// Caches the result in isInClosedPattern, but IsInClosedPattern below queries CorridorManager
    /// directly on each call.
    /// </summary>
    public void CheckIfInClosedPattern()
    {
        isInClosedPattern = corridorManager.IsInClosedPattern();
    }

    public bool IsInClosedPattern()
    {
        return corridorManager.IsInClosedPattern();
    }

    public string GetPatternNumber()
    {
        return patternNumber;
    }

    public void SetChecked()
    {
        isChecked = true;
    }

    public bool IsChecked()
    {
        return isChecked;
    }

    public int GetNumberOfPatternConnectors()
    {
        return patternConnectors.Length;
    }
}
