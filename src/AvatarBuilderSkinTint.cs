using UnityEngine;

namespace EldeRex.Avatar {

	/// <summary>
	/// One skin colour of the avatar builder.
	/// </summary>
	public class AvatarBuilderSkinTint : MonoBehaviour {

		public Color colour;
	}
}
