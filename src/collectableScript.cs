/*
 * Turns a trigger volume into a pickup: when the player enters, it grants ammo, health or a
 * weapon, depending on which flags are set, by sending messages to the player object. A child
 * named pickupObj is hidden and then destroyed. A clip from pickupSounds plays: index 0 for ammo
 * and weapons, index 1 for health. The whole object is destroyed 1.5 seconds later so the sound
 * can finish. The hasBeenPickedUp flag stops a second grant while the object lingers.
 */
using UnityEngine;

public class collectableScript : MonoBehaviour {
    public bool ammunition;
    public string ammoType;
    public int ammunitionAmount;

    public bool health;
    public float healthAmount;

    public bool powerup;
    public string powerUpType;

    public bool weapon;
    public string weaponName;

    AudioSource pickupSound;
    public AudioClip[] pickupSounds;

    public GameObject pickupObj;
    public bool hasBeenPickedUp = false;

	// Use this for initialization
	void Start () {
        pickupSound = GetComponent<AudioSource>();
        // A child named exactly pickupObj must exist; transform.Find returns null otherwise and
        // reading gameObject from it throws.
        pickupObj = transform.Find("pickupObj").gameObject;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (!hasBeenPickedUp)
            {
                if (ammunition)
                {
                    // Payload for GiveAmmo: element 0 is the ammo type name, element 1 the amount.
                    // Only the four listed types fill it and mark the pickup as taken; any other
                    // ammoType leaves both elements null.
                    object[] aw = new object[2];
                    switch (ammoType)
                    {
                        case "chaingun":
                           pickupSound.clip = pickupSounds[0];
                            pickupObj.SetActive(false);
                            pickupSound.Play();
                            hasBeenPickedUp = true;
                            aw[0] = "chaingun";
                            aw[1] = ammunitionAmount;
                            break;

                        case "pistol":
                            pickupSound.clip = pickupSounds[0];
                            pickupObj.SetActive(false);
                            pickupSound.Play();
                            hasBeenPickedUp = true;
                            aw[0] = "pistol";
                            aw[1] = ammunitionAmount;
                            break;

                        case "rocket":
                            pickupSound.clip = pickupSounds[0];
                            pickupObj.SetActive(false);
                            pickupSound.Play();
                            
                            hasBeenPickedUp = true;
                            aw[0] = "rocket";
                            aw[1] = ammunitionAmount;
                            break;

                        case "plasma":
                            pickupSound.clip = pickupSounds[0];
                            pickupObj.SetActive(false);
                            pickupSound.Play();
                            hasBeenPickedUp = true;
                            aw[0] = "plasma";
                            aw[1] = ammunitionAmount;
                            break;

                    }

                    // Sent whether or not a case matched; SendMessage invokes GiveAmmo on every
                    // script attached to the player object.
                    col.gameObject.SendMessage("GiveAmmo", aw);
                }

                if (health)
                {
                    // Needs a playerScript on the player. The pickup is taken only when health is
                    // not exactly 100; at 100 it stays for a later touch.
                    if (col.gameObject.GetComponent<playerScript>().health != 100)
                    {
                        col.gameObject.SendMessage("Heal", healthAmount);
                        pickupSound.clip = pickupSounds[1];
                        pickupObj.SetActive(false);
                        pickupSound.Play();
                        hasBeenPickedUp = true;
                    }
                    else
                    {
                        hasBeenPickedUp = false;
                    }

                }

                if (weapon)
                {
                    // Payload for GetWeapon: the weapon name plus a starting amount, 35, 50, 50 or
                    // 6 depending on the weapon. An unlisted name leaves both elements null, yet
                    // the pickup is still treated as taken below.
                    object[] o = new object[2];

                    switch (weaponName)
                    {
                        case "thompson":
                            o[0] = "thompson";
                            o[1] = 35;
                            break;

                        case "chaingun":
                            o[0] = "chaingun";
                            o[1] = 50;
                            break;

                       

                        case "plasmagun":
                            o[0] = "plasmagun";
                            o[1] = 50;
                            break;

                       
                        case "rocketlauncher":
                            o[0] = "rocketlauncher";
                            o[1] = 6;
                            break;
                    }

                    col.gameObject.SendMessage("GetWeapon", o);
                    pickupSound.clip = pickupSounds[0];
                    pickupSound.Play();
                    hasBeenPickedUp = true;
                    pickupObj.SetActive(false);
                }

                // Runs only after at least one grant set the flag. Volume comes from the player's
                // pickupVolume. The 1.5 second delay on destroying gameObject keeps the
                // AudioSource alive while the clip plays.
                if (hasBeenPickedUp)
                {
                    pickupSound.volume = col.gameObject.GetComponent<playerScript>().pickupVolume;
                    Destroy(pickupObj);
                    Destroy(gameObject, 1.5f);
                }
                
            }
            
           
            
        }
    }

   
}
