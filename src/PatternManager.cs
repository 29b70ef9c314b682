/*
 * Scans the scene's pieces for closed chains and records each chain as an integer built from its
 * pieces' digits. It then lets every BlockerManager test whether its required pattern is now
 * present. A scan clears the list and every visited flag. It then starts from each endpoint piece
 * and lets the recursion in PatternChecker and PatternConnector append digits to tempNumber until
 * EndOfPattern stores the number.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class PatternManager : MonoBehaviour
{
    private PatternChecker[] patternCheckers;
    /// <summary>
    /// Digit string for the chain currently being walked. It is emptied after each chain ends.
    /// </summary>
    public string tempNumber;

    public List<int> patterns = new List<int>();
    BlockerManager[] blockerManagers;

    void Awake()
    {
        patternCheckers = FindObjectsOfType<PatternChecker>();
        blockerManagers = FindObjectsOfType<BlockerManager>();
    }

    public void PatternCheck()
    {
        patterns.Clear();
        for (int i = 0; i < patternCheckers.Length; i++)
        {
            patternCheckers[i].ResetCheck();
        }

        // Chains start only at pieces with exactly one connector. Walking one chain marks its far
        // endpoint as visited, so the same chain is not read again from the other end.
        for (int i = 0; i < patternCheckers.Length; i++)
        {
            if (patternCheckers[i].GetNumberOfPatternConnectors() == 1)
            {
                if (patternCheckers[i].IsInClosedPattern())
                {
                    if (!patternCheckers[i].IsChecked())
                    {
                        patternCheckers[i].AddPatternNumber();
                        patternCheckers[i].CheckNext();
                    }

                }
            }
        }

        // Runs after all chains are recorded, so blockers see the complete list.
        for (int i = 0; i < blockerManagers.Length; i++)
        {
            blockerManagers[i].CheckIfUnblocking();
        }

    }

    public void PatternFirstCheck()
    {
        patterns.Clear();
        for (int i = 0; i < patternCheckers.Length; i++)
        {
            patternCheckers[i].ResetCheck();
        }

        for (int i = 0; i < patternCheckers.Length; i++)
        {
            if (patternCheckers[i].GetNumberOfPatternConnectors() == 1)
            {
                if (patternCheckers[i].IsInClosedPattern())
                {
                    if (!patternCheckers[i].IsChecked())
                    {
                        patternCheckers[i].AddPatternNumber();
                        patternCheckers[i].CheckNext();
                        
                    }

                }
            }
        }

        for (int i = 0; i < blockerManagers.Length; i++)
        {
            blockerManagers[i].CheckIfUnblocking();
        }

    }

    /// <summary>
    /// Reverses the decimal digits: 123 gives 321, and 120 gives 21. Zero and negative input return
    /// 0.
    /// </summary>
    public int ReverseInt(int num)
    {
        int reverse = 0;

        while (num > 0)
        {
            reverse = (reverse * 10) + num % 10;
            num = num / 10;
        }
        return reverse;
    }

    /// <summary>
    /// Matches a chain read from either end. A blocker needing 321 is satisfied by a recorded 123.
    /// </summary>
    public bool CheckIfContains(int blockerPattern)
    {

        if (patterns.Contains(blockerPattern))
        {
            return true;
        }

        else if (patterns.Contains(ReverseInt(blockerPattern)))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// int.Parse drops a leading zero ("012" gives 12). An empty string throws, and chains whose
    /// digit strings exceed the int range also throw.
    /// </summary>
    public void EndOfPattern()
    {
        patterns.Add(int.Parse(tempNumber));
        tempNumber = string.Empty;
    }

    public void AddPattern(string patternNumber)
    {
        tempNumber = tempNumber + patternNumber;
    }
}
