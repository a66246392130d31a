using UnityEngine;
using UnityEngine.SceneManagement;

public class Debugger : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// Reloads the scene named "Game" on R; that scene must be in the build settings.
		if (Input.GetKeyUp(KeyCode.R))
			SceneManager.LoadScene("Game");
	}
}
