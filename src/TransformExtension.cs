/*
 * Finds a named descendant transform, checking direct children first, then searching each child's
 * subtree in order.
 */
using UnityEngine;

static public class TransformExtension
{
	//THE FIND CHILD IN SUBCHILD
	static public Transform FindChildByRecursive(this Transform aParent, string aName)
	{
		var result = aParent.Find(aName);

		if (result!=null) return result;

		foreach(Transform child in aParent)
		{
			result = child.FindChildByRecursive(aName);
			if (result!=null) return result;
		}
		// Reached only when no descendant matches.
		return null;
	}
}
