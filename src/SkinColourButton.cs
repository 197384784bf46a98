/*
 * Holds only a reference to a skin tint component.
 */
using UnityEngine;
using EldeRex.Avatar;

public class SkinColourButton : MonoBehaviour {
	
	public AvatarBuilderSkinTint skinTint;
	
}
