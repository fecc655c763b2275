/*
 * Empty component listed under Scripts/Tools in the component menu; it declares no members, so it
 * has no behaviour.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Tools/FrameRateManager")]
public class FrameRateManager : MonoBehaviour {


}
