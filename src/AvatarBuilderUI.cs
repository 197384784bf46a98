using UnityEngine;
using EldeRex.Avatar;

namespace SunAndMoon.Avatar {

	/// <summary>
	/// The avatar builder: dresses its avatar from the tapped clothing and skin colour buttons.
	/// </summary>
	public class AvatarBuilderUI : MonoBehaviour {

		public UIInput nameInput;
		public AvatarDresser avatar;

		public void LoadBaseAvatar() {
			avatar.LoadBaseAvatar();
		}

		public void ClothingItemTapped(ClothingItembutton button) {
			avatar.clothing[button.tabName] = button.itemName;
		}

		public void SkinColourTapped(SkinColourButton button) {
			avatar.skinColour = button.skinTint.colour;
		}
	}
}
