/*
 * Lists saved profiles as buttons, one for each subfolder of the persistent data path except
 * "default", and lets the user pick, delete or create one. Picking sets User.UserId and loads the
 * first unfinished setup step: guide choice, then avatar editing, then emotion. A new name is
 * accepted only if it is non-empty and no folder has it yet. The delete toggle shows or hides the
 * delete control on every button, and each deletion removes that profile's folder and renumbers
 * the remaining buttons.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;


public class ChooseUserScreen : MonoBehaviour {
	
	public UIPanel newUserPanel;
	public UIPanel chooseUserPanel;

	public UIScrollView scroller;
	
	public GameObject buttonPrefab;
	public UIGrid userGrid;
	
	public UIInput userInput;
	public UIButton okButton;
	public UILabel warningLabel;

	private string newUserName;

    /// <summary>
    /// Buttons in creation order; each button's profileIndex equals its position in this list.
    /// </summary>
    private List<ExistingUserButton> userButtons;

    private bool deleteOn = false;


	
	void Start()
	{
		newUserPanel.alpha = 0;
		chooseUserPanel.alpha = 0;
		
		NGUITools.SetActive(okButton.gameObject, false);
		NGUITools.SetActive(warningLabel.gameObject, false);
		
		CreateButtons();
	}

	void CreateButtons () {
	
		Debug.Log (Application.persistentDataPath);
		userButtons = new List<ExistingUserButton>();
						
		// i counts only the buttons that are added, so skipping "default" leaves no gap, e.g.
		// folders listed as "a", "default", "b" get indexes 0 and 1.
		int i = 0;

		foreach (string dir in Directory.GetDirectories(Application.persistentDataPath)) 
		{ 
			DirectoryInfo di = new DirectoryInfo(dir); 
			
				if(di.Name != "default")
				{
					GameObject button = Instantiate(buttonPrefab) as GameObject;
					userGrid.AddChild(button.transform);
					button.transform.localScale = Vector3.one;
					
					ExistingUserButton userButton = button.GetComponentInChildren(typeof(ExistingUserButton)) as ExistingUserButton;
					userButton.profileIndex = i;
			        userButtons.Add(userButton);
			        NGUITools.SetActive(userButton.deleteButton.gameObject, false);
					
					userButton.label.text = di.Name;
				
					userButton.OnSelect += UserButtonChosen;  
					userButton.OnDelete += UserButtonDelete;  
				
					i ++;	
				}
		} 
		
		// With no saved profiles the existing-user panel is switched off.
		if(i == 0)
			NGUITools.SetActive(chooseUserPanel.gameObject, false);
		
	}

	/// <summary>
	/// Checks the folder names on disk, "default" included, so typing "default" is reported as
	/// taken even though it has no button.
	/// </summary>
	bool AlreadyExists(string userName)
	{
		bool alreadyExists = false;
		foreach (string dir in Directory.GetDirectories(Application.persistentDataPath)) 
		{ 
			DirectoryInfo di = new DirectoryInfo(dir); 
			
			if(di.Name == userName ) 
			{
				alreadyExists = true;
				break;
			}
		}
		
		return alreadyExists;
	}
	
	void UserButtonChosen(ExistingUserButton btn)
	{
		User.UserId = btn.label.text;
		User.Save();
		
		if(User.ChosenGuide)
		{
			if(User.MadeAvatar)
				LevelLoader.LoadLevel("EditEmotion");
			else
				LevelLoader.LoadLevel("EditAvatar");	
		}
		else
			LevelLoader.LoadLevel("ChooseGuide");
		
		
		
	}

    void UserButtonDelete(ExistingUserButton btn)
    {
        string userDir = Path.Combine(Application.persistentDataPath, btn.label.text);

        foreach (string fileName in Directory.GetFiles(userDir))
        {
            File.Delete(fileName);  
        }
        
        // Passing true also removes any subfolders and their contents.
        Directory.Delete(userDir, true);

        userGrid.RemoveChild(btn.transform);
        userButtons.Remove(btn);
        Destroy(btn.gameObject);

        // Renumbering keeps the indexes contiguous, e.g. deleting index 1 of three moves the last
        // button from 2 to 1.
        int i = 0;
        foreach (ExistingUserButton button in userButtons)
        {
            button.profileIndex = i;
            i++;
        }

        // Delete controls are visible only in delete mode, so this flip leaves delete mode and
        // hides them again.
        ToggleDelete();
    }

	public void onSubmitNewUser(string text)
	{
		if(text != string.Empty && !AlreadyExists(userInput.value) )
		{
			newUserName = text;
			NGUITools.SetActive(okButton.gameObject, true);
			CreateUser();
		}
		else
		{
			newUserName = null;
			NGUITools.SetActive(okButton.gameObject, false);
		}	
	}
	
	/// <summary>
	/// A taken name hides OK and shows the warning; otherwise OK is shown only while the name is
	/// non-empty.
	/// </summary>
	public void OnUserNameChange()
	{
		if(AlreadyExists(userInput.value))
		{
			Debug.Log ("exists");
			NGUITools.SetActive(okButton.gameObject, false);
			NGUITools.SetActive(warningLabel.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(okButton.gameObject, userInput.value != string.Empty);
			NGUITools.SetActive(warningLabel.gameObject, false);	
		}
	}

	public void CreateUser()
	{
		User.UserId = userInput.value;
		User.Save ();
		LevelLoader.LoadLevel("ChooseGuide");
	}

    public void ToggleDelete()
    {
        if (deleteOn)
            deleteOn = false;
        else
            deleteOn = true;

        foreach (ExistingUserButton button in userButtons)
        {
            if (deleteOn)
                NGUITools.SetActive(button.deleteButton.gameObject, true);
            else
                NGUITools.SetActive(button.deleteButton.gameObject, false);
        }
    }
}
