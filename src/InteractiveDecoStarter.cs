using UnityEngine;

/// <summary>
/// Wakes a decoration of the stage, kept inactive until then, the first time a tower is dropped on
/// the TowerPlaceAnim that holds this starter; it then switches itself off.
/// </summary>
[AddComponentMenu("Scripts/Stage/InteractiveDecoStarter")]
public class InteractiveDecoStarter : MonoBehaviour
{
	public GameObject _Deco;

	public void ActivateDeco()
	{
		_Deco.SetActive(true);
		enabled = false;
	}
}
