using UnityEngine;

public static class TransformExtension 
{
	/// <summary>
	/// Finds the child recursively.
	/// </summary>
	/// <returns>The child recursively.</returns>
	/// <param name="coTransform">Co transform.</param>
	/// <param name="strChildName">String child name.</param>
	public static Transform FindChildRecursively(this Transform coTransform, string strChildName)
	{
		// Direct children are tried first, then a depth-first search of each child, so a shallower
		// match wins.
		Transform coFind = coTransform.FindChild(strChildName);
		if(coFind)
		{
			return coFind;
		}

		for(int i=0;i<coTransform.childCount;i++)
		{
			coFind = FindChildRecursively(coTransform.GetChild(i), strChildName);
			if(coFind)
			{
				return coFind;
			}
		}

		return null;
	}
}
