/*
 * Holds just an item name and a tab name, with no behaviour of its own.
 */
using UnityEngine;

public class ClothingItembutton : MonoBehaviour {
	
	public string  itemName;
	public string tabName;
}
