using UnityEngine;

public class LinkHandler : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// OpenURL passes these links to the device's default browser or handler.
	/// </summary>
	public void GoToWhitehouse(){
		Application.OpenURL("https://www.heritage-society.example/");
	}

	public void GoToNexus(){
		Application.OpenURL("http://www.app-maker.example/");
	}
}
