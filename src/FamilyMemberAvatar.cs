using UnityEngine;
using EldeRex.Avatar;

/// <summary>
/// One member on the family circle: it loads its saved avatar when it starts, and a tap selects it.
/// </summary>
public class FamilyMemberAvatar : MonoBehaviour {

	public string avatarFileName;
	public AvatarDresser avatar;
	public UILabel nameLabel;
	public GameObject highlight;

	public delegate void Selected(FamilyMemberAvatar member);
	public event Selected OnSelected;

	void Start() {
		avatar.LoadAvatar(avatarFileName);
		nameLabel.text = avatar.avatarName;
	}

	public void Select() {
		NGUITools.SetActive(highlight, true);
	}

	public void Deselect() {
		NGUITools.SetActive(highlight, false);
	}

	/// <summary>
	/// Moves the member depth nearer the front.
	/// </summary>
	public void SetDepth(float depth) {
		Vector3 position = transform.localPosition;
		transform.localPosition = new Vector3(position.x, position.y, position.z - depth);
	}

	void OnClick() {
		Select();
		if (OnSelected != null)
			OnSelected(this);
	}
}
