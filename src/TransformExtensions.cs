using UnityEngine;

public static class TransformExtensions {

	/// <summary>
	/// The first descendant at any depth with that name, or null.
	/// </summary>
	public static Transform FindInAllChildren(this Transform parent, string name) {
		for (int i = 0; i < parent.childCount; i++) {
			Transform found = parent.GetChild(i).name == name ? parent.GetChild(i) : parent.GetChild(i).FindInAllChildren(name);
			if (found != null)
				return found;
		}
		return null;
	}
}
