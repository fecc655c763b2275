/*
 * Routes named messages to groups of GameObjects. Listen adds an object under a key, once. Send
 * calls SendMessage with the given method name on each live object under that key. StopListen and
 * RemoveListener drop an entry. Only the first instance becomes the singleton; later ones disable
 * themselves but still keep their own separate tables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Tools/Message")]
public class Message : MonoBehaviour
{
	public static Message instance ;

	Hashtable listeners = new Hashtable();

	void Awake()
	{
		if(instance != null)
		{
			enabled = false;
		}
		else
		{
			instance = this ;
		}
	}
	
	public void Listen(string listenerType, GameObject go)
	{
		if( listeners[listenerType] == null )
		{
			listeners[listenerType] = new ArrayList();
		}
		
		if( !(((ArrayList)listeners[listenerType]).Contains(go)) )
		{
			((ArrayList)listeners[listenerType]).Add(go);
		}
	}
	
	/// <summary>
	/// Removes the GameObject that owns the component, or a null entry when the component is null.
	/// </summary>
	public void StopListen(string listenerType, Component component)
	{
		if( listeners[listenerType] != null )
		{
			((ArrayList)listeners[listenerType]).Remove(component != null ? component.gameObject : null);
		}
	}
	
	public void Send(string listenerType, string methodName, Object value)
	{
		if( listeners[listenerType] != null )
		{
			ArrayList tmpList = (ArrayList)listeners[listenerType];
			// Walking backward keeps indices valid after RemoveAt; a destroyed object tests false,
			// so it is dropped instead of messaged.
			for( int i=tmpList.Count-1; i>=0; i-- )
			{
				GameObject tmpGO = (GameObject)tmpList[i];
				if( tmpGO ) 
				{
					tmpGO.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					tmpList.RemoveAt(i);
				}
			}
        }
	}

    public void RemoveListener(string listenerType, GameObject objectListner)
    {
        if( listeners[listenerType] != null )
        {
            ((ArrayList)listeners[listenerType]).Remove(objectListner);
        }
	}
}
