using UnityEngine;

public class InitCanvasCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // With several cameras, which one FindObjectOfType returns is not defined.
        GetComponent<Canvas>().worldCamera = FindObjectOfType(typeof(Camera)) as Camera;
	
	}
}
