using UnityEngine;

public class Test : MonoBehaviour {
	void Awake(){
		// Deletes all PlayerPrefs data each time this component wakes.
		PlayerPrefs.DeleteAll();
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){ //左键按下
		}


	}
}
