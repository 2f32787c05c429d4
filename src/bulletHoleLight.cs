/*
 * Fades the assigned light to zero, ten intensity units per frame, starting when the component
 * starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bulletHoleLight : MonoBehaviour {
    public Light light;
    // Use this for initialization
    void Start () {
        StartCoroutine(LightFade());
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator LightFade()
    {
        // Starting at 25 this sets 25, 15 and 5 on successive frames; the step after the loop then
        // forces exactly zero.
        for (float i = light.intensity; i > 0f; i -= 10f)
        {
            light.intensity = i;
            
            yield return new WaitForEndOfFrame();
        }
        light.intensity = 0f;
        yield return null;
    }
}
