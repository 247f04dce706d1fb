using UnityEngine;

public static class TransformExtensions {

	/// <summary>
	/// Searches all descendants, depth first, for the first of that name; null if there is none.
	/// </summary>
	public static Transform FindChildByName(this Transform transform, string name){
		foreach (Transform child in transform) {
			if (child.name == name) {
				return child;
			}
			Transform found = child.FindChildByName(name);
			if (found != null) {
				return found;
			}
		}
		return null;
	}
}
