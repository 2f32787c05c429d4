/*
 * Each weapon instance copies the player's per-type ammo counters into every Weapon-tagged weapon
 * on each physics step and marks those with no ammo unavailable. It also spins the chaingun barrel
 * while firing, handles ammo pickups and spawns timed projectiles. Start must find the Player, the
 * weapons and ChaingunBarrel before FixedUpdate uses them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class weaponScript : MonoBehaviour
{
    public float damage;
    public int ammunition;
    public int maxAmmo;
    public float fireRate;

    public GameObject muzzleFlash;

    public GameObject projectileOrigin;

    public GameObject worldModel;

    GameObject chaingun;

    public AudioClip[] gunSounds;

    public GameObject projectile;
    GameObject shotProjectile;

    public bool isAvailable;

    public string gunType;
    public string ammoType;
    public float projectileLife;

    public float barrelSpinSpeed;

    public string gunName;

    public GameObject[] weapons;

    public playerScript playerPlayScript;

    //Execution at program start
    void Start () 
    {
        playerPlayScript = GameObject.FindWithTag("Player").GetComponent<playerScript>();

        weapons = GameObject.FindGameObjectsWithTag("Weapon");
        chaingun = GameObject.Find("ChaingunBarrel");
    }

    //Execution every physics step
    void FixedUpdate () 
    {
        foreach(GameObject g in weapons)
        {
            // An ammoType that matches no case leaves that weapon's ammunition unchanged.
            switch(g.GetComponent<weaponScript>().ammoType)
            {
                case "chaingun":
                g.GetComponent<weaponScript>().ammunition = playerPlayScript.chaingunAmmo;
                break;

                case "pistol":
                g.GetComponent<weaponScript>().ammunition = playerPlayScript.pistolAmmo;
                break;

                case "plasma":
                g.GetComponent<weaponScript>().ammunition = playerPlayScript.plasmaAmmo;
                break;

                case "rocket":
                g.GetComponent<weaponScript>().ammunition = playerPlayScript.rocketAmmo;
                break;
            }

            // Zero or negative ammunition makes a weapon unavailable.
            if(!(g.GetComponent<weaponScript>().ammunition > 0))
            {
                g.GetComponent<weaponScript>().isAvailable = false;
            }
            else
                g.GetComponent<weaponScript>().isAvailable = true;
        }

        if (gunName == "chaingun")
        {
            if(Input.GetKey(KeyCode.Mouse0) && ammunition > 0)
            {
                Vector3 straightUp = chaingun.transform.up;
                Quaternion yLook = new Quaternion();
                yLook.SetLookRotation(chaingun.transform.localRotation.eulerAngles, straightUp);

                // Spins the barrel about its own up axis at barrelSpinSpeed degrees per second
                // while the left mouse button is held and ammunition remains.
                chaingun.transform.Rotate(Vector3.up * barrelSpinSpeed * Time.deltaTime, Space.Self);
            }
        }
    }

    //Ammo pickup
    void AddAmmo(AmmoWrapper ammoWrap)
    {
        // Matches the pickup against gunType, and a full weapon ignores it; otherwise the sum is
        // capped, so 90 plus 25 with maxAmmo 100 gives 100. FixedUpdate later overwrites
        // ammunition for weapons whose ammoType maps to a player counter.
        if (ammoWrap.ammoType == gunType && ammunition < maxAmmo)
        {
            ammunition = ammunition + ammoWrap.ammoAmount;
            if (ammunition > maxAmmo)
                ammunition = maxAmmo;
        }
    }

    void ShootProjectile()
    {
        if (gunType == "projectile")
        {
            shotProjectile = Instantiate(projectile, projectileOrigin.transform.position, projectileOrigin.transform.rotation);
            // The coroutine gets its own reference, so overwriting shotProjectile on the next shot
            // doesn't cancel earlier timers.
            StartCoroutine(DestroyProjectile(shotProjectile, projectileLife));
        }
    }

    IEnumerator DestroyProjectile(GameObject projectileToDestroy, float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(projectileToDestroy);
        yield return null;
    }
}
