using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class lavaScript : MonoBehaviour {
    public float burnDamage;
    GameObject hurtable;
    bool shouldHurt;
    IEnumerator burning;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Starts a burn loop when the player enters, and leaving stops it.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            hurtable = col.gameObject;
            shouldHurt = true;
            burning = Hurt();
            StartCoroutine(burning);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            shouldHurt = false;
            StopCoroutine(burning);
        }
    }

    IEnumerator Hurt()
    {
        if (shouldHurt)
        {
            while (true)
            {
                if (!shouldHurt)
                    break;

                // Half of burnDamage every half second gives burnDamage per second in total.
                hurtable.SendMessage("Hurt", burnDamage/2);
                yield return new WaitForSeconds(0.5f);
                
            }
        }

        yield return null;
    }
}
