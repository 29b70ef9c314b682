using UnityEngine;

/// <summary>
/// Makes its block a blocker: it starts blocked and is unblocked while its pattern is read along a
/// closed path of pattern checkers, either way round; it blocks again once the pattern is not read.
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
        bool isRead = patternManager.CheckIfContains(blockerPattern);
        if (isBlocked && isRead)
        {
            isBlocked = false;
            solutionManager.WillPlayActivatedSound();
        }
        else if (!isBlocked && !isRead)
        {
            isBlocked = true;
            solutionManager.WillPlayDeActivatedSound();
        }
    }
}
