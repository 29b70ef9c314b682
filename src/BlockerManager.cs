using UnityEngine;

/// <summary>
/// Makes its block a blocker: it starts blocked and stays so until its pattern is read along a
/// closed path of pattern checkers, either way round. Once unblocked it stays unblocked.
/// </summary>
public class BlockerManager : MonoBehaviour
{
    public int blockerPattern;

    private bool isBlocked = true;
    private PatternManager patternManager;
    private SolutionManager solutionManager;

    void Awake()
    {
        patternManager = FindObjectOfType<PatternManager>();
        solutionManager = FindObjectOfType<SolutionManager>();
    }

    public bool IsBlocked()
    {
        return isBlocked;
    }

    public void CheckIfUnblocking()
    {
        if (isBlocked && patternManager.CheckIfContains(blockerPattern))
        {
            isBlocked = false;
            solutionManager.WillPlayActivatedSound();
        }
    }
}
