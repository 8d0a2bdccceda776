/*
 * Searches transform hierarchies, down for a child by name and up for the root's name.
 */
using UnityEngine;

public class Utils : MonoBehaviour {
	#region Shader Utility
	public static Transform GetTransformByName(Transform aTrans, string aName)
	{
		if (null == aTrans)
			return null;

		if (aTrans.name.Equals(aName))
			return aTrans;

		// The search is depth-first, so the first match on the earliest branch wins.
		foreach (Transform child in aTrans)
		{
			Transform trans = GetTransformByName(child, aName);
			if (trans)
				return trans;
		}

		return null;
	}
	
	public static string GetRootGameObjectName(Transform aTrans)
	{
		if (null == aTrans)
			return null;
		
		if (null == aTrans.parent)
			return aTrans.name;
		
		// Climbs one parent per call until a transform with no parent supplies the name.
		string root = GetRootGameObjectName(aTrans.parent);
		if (!string.IsNullOrEmpty(root))
			return root;
		
		return string.Empty;
	}
	#endregion //Shader Utility
}
