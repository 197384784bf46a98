/*
 * One saved-profile button; its hit handlers raise the select or delete event with the button
 * itself, and do nothing when no listener is attached.
 */
using UnityEngine;

public class ExistingUserButton : MonoBehaviour {
	
	public UIButton deleteButton;
	public UILabel label;

    public int profileIndex;

    public delegate void Select(ExistingUserButton userButton);
    public event Select OnSelect;

    public delegate void Delete(ExistingUserButton userButton);
    public event Delete OnDelete;

    public void OnHit()
    {
        if (OnSelect != null)
            OnSelect(this);
    }

    public void OnDeleteHit()
    {
        if (OnDelete != null)
            OnDelete(this);
    }
}
