/*
 * Probes from one side of a piece to find the adjacent piece. If that neighbour belongs to a
 * closed pattern and has not yet been visited, it extends the current chain into it.
 */
using UnityEngine;
using DG.Tweening;

public class PatternConnector : MonoBehaviour
{
    /// <summary>
    /// Layer 12 only (1 &lt;&lt; 12 = 4096), so the linecast sees just connector colliders.
    /// </summary>
    private int layerMaskPatternConnector = 1 << 12;

    void Start()
    {

    }

    public bool CheckNext()
    {
        RaycastHit hit;
        // Casts 2 units along this connector's up axis. The hit collider's parent must carry a
        // PatternChecker.
        if (Physics.Linecast(transform.position, transform.position + transform.up * 2, out hit, layerMaskPatternConnector))
        {
            if (hit.transform.parent.GetComponent<PatternChecker>().IsInClosedPattern() &&
                !hit.transform.parent.GetComponent<PatternChecker>().IsChecked())
            {
                hit.transform.parent.GetComponent<PatternChecker>().AddPatternNumber();
                hit.transform.parent.GetComponent<PatternChecker>().CheckNext();

                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        
    }
}
