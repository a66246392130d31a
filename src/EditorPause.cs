using UnityEngine;

public class EditorPause : MonoBehaviour {

	public KeyCode pauseCode;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		// Debug.Break pauses play mode in the Editor.
		if (Input.GetKeyDown(pauseCode))
			Debug.Break();
	}
}
