using UnityEngine;

public class palikanpyoritys : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 0.5 degrees per frame, so the speed depends on frame rate.
        transform.Rotate(Vector3.up, 0.5f);
	}
}
