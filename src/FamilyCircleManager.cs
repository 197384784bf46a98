/*
 * Runs the family circle scene. It places an avatar for each .txt file in the Avatars folder
 * except default.txt, restores pets from names and positions kept in User, and tracks which single
 * family member or pet is selected. Adding or editing hands the avatar to FamilyBuilderUI and
 * remembers its file in currentlyEditingAvatarFile, which SaveNewFamilyMember later uses to create
 * the on-screen avatar. Tutorial steps advance only while the matching User flags are unset, and
 * each flag is saved once its step is done.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class FamilyCircleManager : MonoBehaviour {
	
	public FamilyBuilderUI familyBuilderUI;
	public Transform familyMemberContainer, petsContainer;
	public GameObject familyMemberPrefab;
	public GameObject familyMemberControls;
	public UIPlayTween petsPanelTween;
	public Collider2D backgroundCollider;
	public GameObject showPetsButton, okButton, talkTimeButton;
	
	private Vector3 startingPosition = new Vector3(790, -200, 1);
	private List<FamilyMemberAvatar> onScreenFamily = new List<FamilyMemberAvatar>();
	private List<PetDragAndDropItem> onScreenPets = new List<PetDragAndDropItem>();
	private string currentlyEditingAvatarFile;
    private bool inputChangeFlag = true;

	public FamilyMemberAvatar selectedFamilyMember;
	public PetDragAndDropItem selectedPet;
	
	private void Start()
	{
		NGUITools.SetActive(familyMemberControls, false);
		LoadFamilyMembers();
		LoadPets();
        if (!User.ShownFamilyCircleAddTutorial) {
            Tutorial.GetTutorialFromId("familycircle").ShowTutorial();
            talkTimeButton.SetActive(false);
        }
	}

	private void LoadFamilyMembers() {
		User.EnsurePersistentDataFolderExists();

		foreach(string str in Directory.GetFiles(Path.Combine(User.PersistentDataFolder, "Avatars"))) {
			if(!str.EndsWith("default.txt")) {
				if(str.EndsWith(".txt")) {
                    CreateFamilyMember(str).Deselect();
				}
			}
		}
	}

	private void LoadPets() {
		// Pet templates are the children of the pets panel's Grid. A stored pet is restored by
		// cloning the template whose sprite name matches the saved name.
		GameObject petSourceContainer = petsPanelTween.transform.FindInAllChildren("Grid").gameObject;
		
		List<PetDragAndDropItem> availablePets = new List<PetDragAndDropItem>();
		
		for(int i = 0; i < petSourceContainer.transform.childCount; i++) {
			availablePets.Add(petSourceContainer.transform.GetChild(i).gameObject.GetComponent<PetDragAndDropItem>());
		}
		
		
		// Pets are read by index, from 0 to NumberOfFamilyCirclePets - 1, which is the same layout
		// SavePets writes.
		for(int i = 0; i < User.NumberOfFamilyCirclePets; i++) {
			string petName = User.GetFamilyCirclePetName(i);
			Vector3 pos = User.GetFamilyCirclePetPos(i);
			
			foreach(PetDragAndDropItem pdndi in availablePets) {
				if(pdndi.spr.sprite2D.name == petName) {

					GameObject newPet = NGUITools.AddChild(petsContainer.gameObject, pdndi.gameObject);
					PetDragAndDropItem sel = newPet.GetComponent<PetDragAndDropItem>();
					// Restored pets move when dragged instead of spawning a copy, and they can be
					// moved anywhere.
					sel.cloneOnDrag = false;
					sel.restriction = UIDragDropItem.Restriction.None;
					sel.InitNew();
					sel.Deselect();
					newPet.transform.localPosition = pos;
				}
			}
		}
	}

	public void AddNewFamilyMember() {
		HideControls();
		// The builder returns the new avatar's save file name, and SaveNewFamilyMember creates the
		// on-screen member from it.
		currentlyEditingAvatarFile = familyBuilderUI.AddNewFamilyMember();
        if (!User.ShownFamilyCircleAddTutorial) {
            Tutorial.GetTutorialFromId("familycircle").ShowNextMessage();
            okButton.SetActive(false);
        }
	}
	
	public void SaveNewFamilyMember() {
		familyBuilderUI.Save();
		familyBuilderUI.Park();
		FamilyMemberAvatar newFamilyMember = CreateFamilyMember(currentlyEditingAvatarFile);
		newFamilyMember.Select();
        if (!User.ShownFamilyCircleMoveTutorial) {
            Tutorial.GetTutorialFromId("familycircledrag").ShowTutorial();
        }
        TutorialEncorage.Instance.ShowEncoragement();
	}

	private FamilyMemberAvatar CreateFamilyMember(string fileName) {
        // Each avatar gets its own holder object under the family container, reset to unit scale,
        // with the prefab instance parented inside it.
        GameObject holder = new GameObject();
        holder.name = "familymembercontainer";
        holder.transform.parent = familyMemberContainer;
        holder.transform.localScale = Vector3.one;
		GameObject fm = Instantiate(familyMemberPrefab) as GameObject;
        fm.transform.parent = holder.transform;
		FamilyMemberAvatar fma = fm.GetComponent<FamilyMemberAvatar>();
		fma.avatarFileName = fileName;
		fma.OnSelected += HandleSelectFamilyMember;
		onScreenFamily.Add(fma);
        // Depth grows with the list size at the moment of creation: the third member added gets
        // 0.3.
        fma.SetDepth(onScreenFamily.Count * 0.1f);
		return fma;
	}

	private void HandleSelectFamilyMember(FamilyMemberAvatar fma) {
		selectedFamilyMember = fma;
		selectedPet = null;
		// Remembering the file here is what lets HandleEditFamilyMember, followed by
		// SaveNewFamilyMember, recreate the avatar from the same file.
		currentlyEditingAvatarFile = fma.avatarFileName;
		ShowControls(true);
		
		foreach(FamilyMemberAvatar search in onScreenFamily) {
			if(search != fma) {
				search.Deselect();
			}
		}
		
		foreach(PetDragAndDropItem pdndi in onScreenPets) {
			pdndi.Deselect();
		}
        if (!User.ShownFamilyCircleMoveTutorial) {
            Tutorial.GetTutorialFromId("familycircledrag").ShowNextMessage();
            // The move tutorial advances only once: its flag is set and saved at the first
            // selection, and the talk time button is shown again.
            User.ShownFamilyCircleMoveTutorial = true;
            User.Save();
            talkTimeButton.SetActive(true);
        }
    }

	public void HandleDeleteFamilyMember() {
		DeleteAvatarFile();
	}
	
	public void HandleEditFamilyMember() {
		familyBuilderUI.EditFamilyMember(selectedFamilyMember.avatarFileName);
		// The on-screen copy is dropped here. After the builder saves, SaveNewFamilyMember makes a
		// fresh one from currentlyEditingAvatarFile, which still holds this file because
		// HideControls clears only the selection.
		onScreenFamily.Remove(selectedFamilyMember);
		Destroy (selectedFamilyMember.gameObject);
		HideControls();
	}

	public void HandleShowPetsPanel() {
	    NGUITools.SetActive(showPetsButton, false);
	    petsPanelTween.Play(true);
	}

	public void HidePetsPanel() {
        NGUITools.SetActive(showPetsButton, true);
        petsPanelTween.Play(false);
	}

	public void HandleSelectPet(PetDragAndDropItem pet) {
		ShowControls(false);
		selectedPet = pet;
		selectedFamilyMember = null;
		
		foreach(PetDragAndDropItem pdndi in onScreenPets) {
			// Pets are told apart by their sprite component, so every pet other than the selected
			// one is deselected.
			if(pdndi.spr != selectedPet.spr) {
				pdndi.Deselect();
			}
		}
		
		foreach(FamilyMemberAvatar fma in onScreenFamily) {
			fma.Deselect();
		}
	}

	public void AddPet(PetDragAndDropItem pet) {
		onScreenPets.Add(pet);
        Debug.Log("pet" + onScreenPets.Count);
		pet.OnSelected += HandleSelectPet;
	    pet.Select();
	}

	public void SavePets() {
		int index = 0;
		foreach(PetDragAndDropItem pdndi in onScreenPets) {
			// Pets are written in list order to indices 0 to n - 1, and the count is set to n.
			// Entries past n from earlier saves are left in place, but LoadPets never reads past
			// the count.
			User.SetFamilyCirclePetName(index, pdndi.spr.sprite2D.name);
			User.SetFamilyCirclePetPos(pdndi.transform.localPosition, index);
			index++;
		}
		User.NumberOfFamilyCirclePets = index;
        Debug.Log("saved pets " + index);
		User.Save();
	}

	private void DeleteAvatarFile() {
		
		// Deleting a family member removes its avatar file as well as the on-screen object.
		// Deleting a pet only drops the pet and rewrites the saved pet list.
		if(selectedFamilyMember != null) {
			File.Delete(selectedFamilyMember.avatarFileName);
			onScreenFamily.Remove(selectedFamilyMember);
			Destroy (selectedFamilyMember.gameObject);
		}
		
		if(selectedPet != null) {
			onScreenPets.Remove(selectedPet);
			Destroy(selectedPet.gameObject);
			SavePets();
		}
		
		HideControls();
	}

	private void ShowControls(bool avatar) {
		NGUITools.SetActive(familyMemberControls, true);
		// Only family members can be edited, so the EditMember button is hidden while a pet is
		// selected.
		if(!avatar) {
			NGUITools.SetActive(familyMemberControls.transform.FindChild("EditMember").gameObject, false);
		} else {
			NGUITools.SetActive(familyMemberControls.transform.FindChild("EditMember").gameObject, true);
			
		}
	}
	
	private void HideControls() {
		NGUITools.SetActive(familyMemberControls, false);
		selectedFamilyMember = null;
		selectedPet = null;
	}
	
	public void BackgroundPressed() {
		HideControls();
		HidePetsPanel();
		foreach(FamilyMemberAvatar fma in onScreenFamily) {
			fma.Deselect();
		}
		foreach(PetDragAndDropItem pdndi in onScreenPets) {
			pdndi.Deselect();
		}
	}
	
	public void FamilyNameDeselect() {
        // inputChangeFlag lets the name field advance the tutorial only once per scene, however
        // often the field loses focus.
        if (!User.ShownFamilyCircleAddTutorial && inputChangeFlag) {
            Tutorial.GetTutorialFromId("familycircle").ShowNextMessage();
            inputChangeFlag = false;
        }
	}

    public void EndTutorial1() {
        // Invoke calls CloseTutorial by name after three seconds, so renaming that method would
        // stop the last tutorial message from appearing.
        Invoke("CloseTutorial", 3.0f);
        okButton.SetActive(true);
        User.ShownFamilyCircleAddTutorial = true;
        User.Save();
    }

    void CloseTutorial() {
        Tutorial.GetTutorialFromId("familycircle").ShowNextMessage();
    }

    public void HandleTalkTime() {
        TalkTime talkTime = TalkTime.TurnOn();
        talkTime.uiInstance.SetButton("Back to Family");
        talkTime.uiInstance.OnDone += HandleOnDone;
    }

    void HandleOnDone() {
    }
}
