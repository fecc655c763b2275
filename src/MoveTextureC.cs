using UnityEngine;

/// <summary>
/// Scrolls the texture of the credits background while enabled, as MoveMaterialOffset does.
/// </summary>
[AddComponentMenu("Scripts/GUI/MoveTextureC")]
public class MoveTextureC : MoveMaterialOffset
{
}
