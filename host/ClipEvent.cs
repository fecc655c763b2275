using UnityEngine;

/// <summary>
/// Stands in for an animation clip's event, which the engine stand-in does not play: when the named clip of the
/// object's Animation has played to its end, the message is sent to the object, as the event on the clip's last
/// frame would.
/// </summary>
public class ClipEvent : MonoBehaviour
{
	public string _Clip;
	public string _Message;

	private bool m_bPlaying;

	public static void Add(GameObject go, string strClip, float fLength, string strMessage)
	{
		Animation coAnim = go.GetComponent<Animation>();
		if (coAnim == null)
		{
			coAnim = go.AddComponent<Animation>();
		}
		coAnim.AddClip(strClip, fLength);
		ClipEvent coEvent = go.AddComponent<ClipEvent>();
		coEvent._Clip = strClip;
		coEvent._Message = strMessage;
	}

	void LateUpdate()
	{
		bool bPlaying = animation.IsPlaying(_Clip);
		if (m_bPlaying && !bPlaying)
		{
			gameObject.SendMessage(_Message);
		}
		m_bPlaying = bPlaying;
	}
}
