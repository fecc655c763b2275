using UnityEngine;

/// <summary>
/// Scrolls the texture of a tower's range indicator while enabled, as MoveMaterialOffset does.
/// </summary>
[AddComponentMenu("Scripts/GUI/MoveOffsetAnim")]
public class MoveOffsetAnim : MoveMaterialOffset
{
}
