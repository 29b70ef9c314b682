/*
 * Controls how the line renderers under one element look. Awake gives them either a transparent
 * box material or a transparent line color, depending on the ElementManager two levels up. TurnOn
 * and NoLinesOn then make them visible and set isTurnedOn. Only after that do the highlight
 * methods have any effect. HighlightConnected tweens line colors and asks SolutionManager for a
 * sound only when the highlight state actually changes, and ShakeLines gives a short bounce in a
 * direction.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class LinesManager : MonoBehaviour
{
    private Transform[] childrenLines;
    private Renderer[] lineRenderers;

    /// <summary>
    /// Wall lines skip the ElementManager.isNoLine query and always behave as lines.
    /// </summary>
    public bool isWallLine;

    public Color32 blueLineColor;
    public Color32 highlightColor;
    public Color32 blueLineColorTransparent;
    public Color32 fullWhiteColor;

    public Material blueLine;
    public Material blueLineHighlight;
    public Material basicMaterial;
    public Material higlightMaterial;
    public Material transparentBasicMaterial;

    /// <summary>
    /// Gate for both highlight methods, set by NoLinesOn and the TurnOn variants.
    /// </summary>
    private bool isTurnedOn;
    private bool noLine;

    /// <summary>
    /// Remembers the last highlight state, so repeated calls with the same value do not repeat the
    /// sound request.
    /// </summary>
    private bool wasHighlined;

    private ElementManager elementManager;

    private SolutionManager solutionManager;

    void Awake()
    {
        solutionManager = FindObjectOfType<SolutionManager>();

        blueLine = Resources.Load("Materials/Line_Blue", typeof(Material)) as Material;
        blueLineHighlight = Resources.Load("Materials/Line_Blue_Highlight", typeof(Material)) as Material;

        basicMaterial = Resources.Load("Materials/White_Box", typeof(Material)) as Material;
        higlightMaterial = Resources.Load("Materials/White_Box_Pressed", typeof(Material)) as Material;
        transparentBasicMaterial = Resources.Load("Materials/White_Box_Transparent", typeof(Material)) as Material;

        // The hierarchy must place an ElementManager on the grandparent, otherwise the isNoLine
        // call below fails.
        elementManager = transform.parent.parent.GetComponent<ElementManager>();
        if (!isWallLine)
        {
            noLine = elementManager.isNoLine();
        }
        else
        {
            noLine = false;
        }

        childrenLines = GetComponentsInChildren<Transform>();
        lineRenderers = GetComponentsInChildren<Renderer>();



        fullWhiteColor = hexToColor("E8E8E8FF");
        highlightColor = hexToColor("FFD0D0FF");
        blueLineColor = hexToColor("FF8787FF");
        blueLineColorTransparent = hexToColor("FF878700");

        // Renderers whose grandparent has a BlockerManager keep their scene materials untouched in
        // both branches.
        if (noLine)
        {
            if (transform.parent.parent.GetComponent<BlockerManager>() == null)
            {
                for (int i = 0; i < lineRenderers.Length; i++)
                {
                    lineRenderers[i].material = transparentBasicMaterial;
                }
            }
        }
        else
        {
            if (transform.parent.parent.GetComponent<BlockerManager>() == null)
            {
                for (int i = 0; i < lineRenderers.Length; i++)
                {
                    // Renderer.material returns a per-renderer material instance, so color changes
                    // here and in the tweens affect only this object's lines and not the shared
                    // asset.
                    lineRenderers[i].material.SetColor("_Color", blueLineColorTransparent);
                }
            }
        }
        
    }

    /// <summary>
    /// For no-line elements: shows the opaque box material and enables HighlightNoLines.
    /// </summary>
    public void NoLinesOn()
    {
        TurnBasicMaterialOn();
        isTurnedOn = true;
    }

    public void TurnBasicMaterialOn()
    {
        for (int i = 0; i < lineRenderers.Length; i++)
        {
            lineRenderers[i].material = basicMaterial;
        }
    }

    /// <summary>
    /// Swaps whole materials rather than tweening colors, so the change is instant.
    /// </summary>
    public void HighlightNoLines(bool doHighlight)
    {
        if (!isTurnedOn)
        {
            return;
        }

        if (doHighlight)
        {
            for (int i = 0; i < lineRenderers.Length; i++)
            {
                lineRenderers[i].material = higlightMaterial;
            }
        }
        else
        {
            for (int i = 0; i < lineRenderers.Length; i++)
            {
                lineRenderers[i].material = basicMaterial;
            }
        }
    }

    /// <summary>
    /// Passing false does nothing. Lines are never turned back off through these methods.
    /// </summary>
    public void TurnOn(bool turnedOn)
    {
        if (turnedOn)
        {
            TurnOnFlashLine();
        }
        
    }
    public void TurnOnFast(bool turnedOn)
    {
        if (turnedOn)
        {
            TurnOnFlashLineFast();
        }
    }

    public void TurnOnFlashLine()
    {
        for (int i = 0; i < lineRenderers.Length; i++)
        {
            lineRenderers[i].material.SetColor("_Color", blueLineColor);
            isTurnedOn = true;
        }
    }

    public void TurnOnFlashLineFast()
    {
        for (int i = 0; i < lineRenderers.Length; i++)
        {
            lineRenderers[i].material.SetColor("_Color", blueLineColor);
            isTurnedOn = true;
        }
    }

    private void SetTurnedOn()
    {
        isTurnedOn = true;
    }

    /// <summary>
    /// Accepts RRGGBB or RRGGBBAA with an optional "#" or "0x" prefix, and alpha defaults to 255.
    /// For example, "#0A0B0C" gives (10, 11, 12, 255). Fewer than six characters make Substring
    /// throw, and non-hex text makes byte.Parse throw.
    /// </summary>
    public Color hexToColor(string hex)
    {
        hex = hex.Replace("0x", "");
        hex = hex.Replace("#", "");
        byte a = 255;
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }
        return new Color32(r, g, b, a);
    }

    /// <summary>
    /// Tweens every line toward the highlight or base color over 0.07 s. The sound request is made
    /// only when the state flips, tracked by wasHighlined.
    /// </summary>
    public void HighlightConnected(bool turn)
    {
        if (!isTurnedOn)
        {
            return;
        }

        if (turn)
        {
            if (!wasHighlined)
            {
                solutionManager.WillPlayHighlightSound();
            }
            for (int i = 0; i < lineRenderers.Length; i++)
            {
                lineRenderers[i].material.DOColor(highlightColor, "_Color", 0.07f);

                wasHighlined = true;
            }
        }
        else
        {
            if (wasHighlined)
            {
                solutionManager.WillPlayUnHighlightSound();
            }
            for (int i = 0; i < lineRenderers.Length; i++)
            {
                lineRenderers[i].material.DOColor(blueLineColor, "_Color", 0.07f);

                wasHighlined = false;
            }
        }
    }

    /// <summary>
    /// Moves the object 0.7 units toward the direction over 0.2 s, then back to the start in 0.1 s.
    /// Append returns the sequence, so OutBounce eases the whole sequence. Any other direction
    /// value builds an empty sequence.
    /// </summary>
    public void ShakeLines(Direction direction)
    {
        Vector3 defpos = transform.position;
        Sequence seq = DOTween.Sequence();
        if (direction == Direction.Up)
        {
            seq.Append(transform.DOMove(defpos + new Vector3(0, 0.7f, 0), 0.2f)).SetEase(Ease.OutBounce);
            seq.Append(transform.DOMove(defpos, 0.1f));
        }

        if (direction == Direction.Down)
        {
            seq.Append(transform.DOMove(defpos + new Vector3(0, -0.7f, 0), 0.2f)).SetEase(Ease.OutBounce);
            seq.Append(transform.DOMove(defpos, 0.1f));
        }

        if (direction == Direction.Left)
        {
            seq.Append(transform.DOMove(defpos + new Vector3(-0.7f, 0f, 0), 0.2f)).SetEase(Ease.OutBounce);
            seq.Append(transform.DOMove(defpos, 0.1f));
        }

        if (direction == Direction.Right)
        {
            seq.Append(transform.DOMove(defpos + new Vector3(0.7f, 0f, 0), 0.2f)).SetEase(Ease.OutBounce);
            seq.Append(transform.DOMove(defpos, 0.1f));
        }
    }
}
