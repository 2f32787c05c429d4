/*
 * Moves a projectile along the camera's forward direction and turns each collision into damage, a
 * bounce or an explosion. Start fixes the direction, picks the plasma-explosion mode from frame
 * parity and, for rockets, starts the arming timer. FixedUpdate spins, moves and grows the object,
 * and OnCollisionEnter spends projectileBounceLimit and spawns explosion prefabs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class projectileScript : MonoBehaviour
{
    public float projectileSpeed;
    public float damage;
    public float explosionDelay;
    public GameObject playerCamera;
    Vector3 travelDirection;
    public bool shouldGrow;
    public int projectileBounceLimit;
    public AudioSource projectileSound;
    public AudioClip[] projectileSounds;

    public bool shouldSpin;
    public Vector3 spinAxis;

    public GameObject rocket;

    public float growRate;
    public float maxSize;

    public bool isRocket;
    public GameObject explosionObj;
    public GameObject plasmaBallExplosionObj;
    private bool readyToExplode = false;
    private bool willExplodePlasma = false;

    //Execution at program start
    void Start () 
    {
        // Only colliders that exist at this moment are excluded, so objects on layer 10 that are
        // created later still collide.
        Collider[] colliders;
        colliders = FindObjectsOfType<Collider>();
        foreach (Collider c in colliders) {
            if (c.gameObject.layer == 10) {
                Physics.IgnoreCollision(c, GetComponent<Collider>());
            }
        }

        willExplodePlasma = false;
        projectileSound = GetComponent<AudioSource>();

        playerCamera = GameObject.Find("PlayerCamera");

        // The direction is copied once, so later camera turns don't steer projectiles already in
        // flight.
        travelDirection = playerCamera.transform.forward;

        if (isRocket == true)
        {
            projectileSound.clip = projectileSounds[1];
            projectileSound.Play();
            StartCoroutine(ExplosionDelay());
        }

        // About every other spawn, depending on frame parity, is marked to explode on its first
        // hit instead of bouncing.
        if (Time.frameCount % 2 == 0)
        {
            willExplodePlasma = true;
        }
    }
    
    //Execution every physics step
    void FixedUpdate () 
    {
        transform.Rotate(spinAxis*1500*Time.deltaTime);
        transform.position += travelDirection * projectileSpeed * Time.deltaTime;

        if (shouldGrow == true)
        {
            if (transform.localScale.x < maxSize)
            {
                // Scale is multiplied by growRate times the step length on each step while the x
                // scale is below maxSize.
                transform.localScale *= growRate*Time.deltaTime;
            }
        }
    }
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            col.gameObject.SendMessage("Hurt", damage);

            if (isRocket == false)
            {
                Destroy(gameObject);
            }
        }
        if (projectileBounceLimit > 0 && isRocket == false && willExplodePlasma == false)
        {
            projectileBounceLimit -= 1;
            // Integer Random.Range excludes its upper bound, so the x and z factors are -1 or 0
            // and y is 1 to 3; (0.6,0,0.8) times (-1,2,-1) gives (-0.6,0,-0.8).
            travelDirection = Vector3.Scale(travelDirection, new Vector3(Random.Range(-1,1),Random.Range(1,4),Random.Range(-1,1)));
            projectileSound.pitch = Random.Range(0.8f,1.5f);
            projectileSound.clip = projectileSounds[0];
            projectileSound.Play();
        }
        else if (isRocket == false && projectileBounceLimit > 0)
        {
            Instantiate(plasmaBallExplosionObj, transform.position, transform.rotation);
            Destroy(gameObject);
        }
        // This also runs after a bounce that used the last count, so with a limit of 1 the first
        // collision both plays the bounce sound and explodes.
        if (projectileBounceLimit <= 0 && isRocket == false)
        {
            Instantiate(plasmaBallExplosionObj, transform.position, transform.rotation);
            Destroy(gameObject);
        }
        if (isRocket == true)
        {
            BoxCollider s = gameObject.GetComponent<BoxCollider>();
            projectileSound.Stop();

            // Contact with the Player tag is ignored until ExplosionDelay has set readyToExplode;
            // any other contact explodes at once.
            if (col.gameObject.tag == "Player")
            {
                if (readyToExplode == true)
                {
                    Destroy(rocket);
                    s.enabled = false;
                    Destroy(gameObject, 1);
                    Instantiate(explosionObj, transform.position, transform.rotation);
                }
            }
            else
            {
                Destroy(rocket);
                s.enabled = false;
                Destroy(gameObject, 1);
                Instantiate(explosionObj, transform.position, transform.rotation);
            }
        }
    }
    IEnumerator ExplosionDelay()
    {
        yield return new WaitForSeconds(explosionDelay);
        readyToExplode = true;
        yield return null;
    }
}
