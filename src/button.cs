using UnityEngine;

/// <summary>
/// Marks the pressable child of a SwitchButton or SwitchButtonOutsider.
/// </summary>
public class button : MonoBehaviour
{
}
