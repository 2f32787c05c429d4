/*
 * Turns on the playerScript component and its three cameras in Awake, but only when isLocalPlayer
 * is true.
 */
using UnityEngine;

public class setupLocalPlayer : playerScript
{
    void Awake()
    {
        if (isLocalPlayer)
        {
            GetComponent<playerScript>().enabled = true;
            GetComponent<playerScript>().playCam.enabled = true;
            GetComponent<playerScript>().weaponCam.enabled = true;
            GetComponent<playerScript>().weaponModelCam.enabled = true;
        }
    }

    void Update()
    {
        // Each frame activates the world model at curWeaponIndex; nothing here deactivates the
        // other models.
        int i = GetComponent<playerScript>().curWeaponIndex;
        GameObject g = GetComponent<playerScript>().weaponWorldModels[i];
        g.SetActive(true);
    }
}
