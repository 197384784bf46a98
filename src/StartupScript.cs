using UnityEngine;

public class StartupScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Hands control straight to the EntryPoint scene on start.
		Application.LoadLevel ("EntryPoint");	
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
