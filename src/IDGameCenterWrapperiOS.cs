/*
 * Empty iOS subclass; it inherits all behavior from IDGameCenterWrapper.
 */
using UnityEngine;

public class IDGameCenterWrapperiOS : IDGameCenterWrapper
{
	public IDGameCenterWrapperiOS()
	{
		
	}
}
