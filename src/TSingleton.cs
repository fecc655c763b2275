/*
 * Generic per-type singleton base. The first instance to wake registers itself, later ones destroy
 * their GameObject, and the getter creates an instance on demand.
 */
using UnityEngine;

/// <summary>
/// Implementacja singletona.
/// </summary>
public class TSingleton<T> : MonoBehaviour where T : class
{
	private static T ms_Singleton;

	public static T singleton
	{
		get 
		{ 
			if (ms_Singleton == null)
			{
				InstantiateMissingSingleton(typeof(T));
			}
			
			return ms_Singleton; 
		}
	}
	
	virtual protected void Awake()
	{
		if (ms_Singleton == null)
		{
			ms_Singleton = this as T; 
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	virtual protected void OnDestroy()
	{
		if ((object)ms_Singleton == (object)this)
		{
			ms_Singleton = null;
		}
	}

	private static void InstantiateMissingSingleton(System.Type myType)
	{
		GameObject actualMyObject = new GameObject();
		// AddComponent runs Awake at once, so the new component registers itself before the getter
		// returns.
		actualMyObject.AddComponent(typeof(T));
    }
}
