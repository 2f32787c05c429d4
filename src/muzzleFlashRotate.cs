using UnityEngine;

public class muzzleFlashRotate : MonoBehaviour {
    public float speed;
    public Vector3 direction;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Multiplying by deltaTime makes speed a rate in degrees per second around the world axes.
        transform.Rotate(direction * speed * Time.deltaTime, Space.World);
	}
}
