using UnityEngine;

/// <summary>
/// A pet: dragged from the pets panel onto the circle it becomes a new pet, and on the circle it
/// can be moved and selected.
/// </summary>
public class PetDragAndDropItem : UIDragDropItem {

	public UI2DSprite spr;
	public GameObject highlight;

	public delegate void Selected(PetDragAndDropItem pet);
	public event Selected OnSelected;

	private FamilyCircleManager manager;

	/// <summary>
	/// Hands the pet to the screen's manager, which selects it and saves it with the others.
	/// </summary>
	public void InitNew() {
		manager = FindObjectOfType(typeof(FamilyCircleManager)) as FamilyCircleManager;
		manager.AddPet(this);
	}

	public void Select() {
		NGUITools.SetActive(highlight, true);
	}

	public void Deselect() {
		NGUITools.SetActive(highlight, false);
	}

	void OnClick() {
		Select();
		if (OnSelected != null)
			OnSelected(this);
	}

	/// <summary>
	/// A new pet becomes one only over the circle and is destroyed anywhere else; a pet on the
	/// circle is saved at its new place.
	/// </summary>
	protected override void OnDragDropRelease(GameObject surface) {
		if (manager == null) {
			FamilyCircleManager circle = FindObjectOfType(typeof(FamilyCircleManager)) as FamilyCircleManager;
			if (surface != circle.backgroundCollider.gameObject) {
				Destroy(gameObject);
				return;
			}
			transform.parent = circle.petsContainer;
			cloneOnDrag = false;
			restriction = Restriction.None;
			InitNew();
		}
		manager.SavePets();
	}
}
