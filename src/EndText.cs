using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A text shown at the end of a last level; it stays hidden until the level is won.
/// </summary>
public class EndText : MonoBehaviour
{
    public void LightUp()
    {
        GetComponent<Text>().DOFade(1f, 1f);
    }
}
