/*
 * In Awake, sets every animation state on this object to ClampForever, then gives the states
 * chosen by index in _AnimationSetup their own wrap mode. Indices follow the order in which the
 * Animation component enumerates its states, and indices past the end are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Inne/AnimationSetup")]
public class AnimationSetup : MonoBehaviour 
{
	[System.Serializable]
	public class SetupData
	{
		public int _AnimationIndex = 0;
		public WrapMode _WrapMode = WrapMode.Default;
	}
	public SetupData[] _AnimationSetup;

	private List<string> m_strAnimName = new List<string>();

	void Awake()
	{
		foreach (AnimationState cState in animation) 
		{
			cState.wrapMode = WrapMode.ClampForever;
			m_strAnimName.Add(cState.name);
		}

		for(int i = 0; i < _AnimationSetup.Length; ++i )
		{
			if(_AnimationSetup[i]._AnimationIndex < m_strAnimName.Count)
			{
				animation[m_strAnimName[_AnimationSetup[i]._AnimationIndex]].wrapMode = _AnimationSetup[i]._WrapMode;
			}
		}
	}
}
