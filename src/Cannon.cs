using UnityEngine;

/// <summary>
/// Wieża "KANON", odpowiada za zachowanie wieży KANON w trakcie walki.
/// </summary>
[AddComponentMenu("Scripts/Inne/Cannon")]
public class Cannon : MonoBehaviour 
{
	/// <summary>
	/// Only holds settings; it has no behaviour of its own.
	/// </summary>
	public GameObject FxShoot; 		// Efekt cząsteczkowy palącego się knotka wchodzącego na wieżę w świątyni.
	public Vector3 FxOffsetPos;		// Ustawienie pozycji małego ognika w świątyni
}
