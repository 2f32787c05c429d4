/*
 * Drives one enemy. It spots the player with a forward raycast within seeDistance, then chases
 * through a NavMeshAgent and attacks either on contact with its trigger (melee) or with repeated
 * raycast shots (hitscan). Hurt lowers health and makes the enemy hunt the player from any
 * distance. Update checks health each frame; at zero it plays the death sound once, then the enemy
 * explodes (reaper), is replaced by a ragdoll (hooligan with ragdollOnDeath) or tips over, and is
 * removed. The flags isAlive, canAttack and isShooting are shared between Update and the attack
 * coroutines and gate when each may act.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class enemyScript : MonoBehaviour
{
    public float health;
    public float meleeDamage;
    public float hitscanDamage;

    public AudioSource enemyAudio;
    public AudioClip[] enemySounds;

    public GameObject enemyBody;
    public Animator enemyAnim;
    public Collider triggerCollider;
    Rigidbody enemyRb;
    public GameObject explosion;
    public GameObject hooliganRagdoll;
    Vector3 playerPos;
    public string enemyType;
    public string enemyName;

    public AudioSource gunAudio;
    public AudioSource gunAudio2;
    public AudioSource gunAudio3;
    public GameObject muzzleFlash;
    public GameObject hitscanOrigin;

    public float meleeDelay;
    public float hitscanDelay;
    public float seeDistance;
    /// <summary>
    /// Saved in Start; seeDistance itself is raised to 9999 by Hurt.
    /// </summary>
    private float originalSeeDistance;

    public NavMeshAgent enemyNavAgent;
    private bool isAlive;
    private bool isHuntingPlayer;
    private bool seesPlayer;
    private bool shouldMove;
    private bool canAttack;
    private bool isShooting;
    /// <summary>
    /// Cycles 1, 2, 3 to rotate shots across the three gun AudioSources, so one shot's sound need
    /// not cut off the previous one.
    /// </summary>
    private int audioSrcUseIndex = 0;
    private bool hasAnimations;
    /// <summary>
    /// The running melee coroutine, kept so OnTriggerExit can stop that same instance.
    /// </summary>
    private IEnumerator meleeAttack;
    public bool ragdollOnDeath;
    // Use this for initialization
    void Start()
    {
        // Animator calls below are skipped when no Animator is assigned.
        hasAnimations = false;
        if (enemyAnim != null)
        {
            hasAnimations = true; 
            
        }

        else
            hasAnimations = false;

        if (hasAnimations)
        {
            enemyAnim.Play("idle");
        }
        enemyRb = GetComponent<Rigidbody>();
        isAlive = true;
        rayHit = new RaycastHit();
        originalSeeDistance = seeDistance;
        // Replaces any inspector-assigned agent with the one on this object.
        enemyNavAgent = GetComponent<NavMeshAgent>();
        
    }

    GameObject player;
    RaycastHit rayHit;
    // Update is called once per frame
    void Update()
    {
        
        // All per-frame logic stops once enemyBody is null, which happens when a death branch
        // destroys it.
        if (enemyBody != null)
        {
        if(hitscanOrigin != null)
        {
                // Aims the shooting origin at the tagged player every frame; HitscanAttack casts
                // along its forward axis.
                hitscanOrigin.transform.LookAt(GameObject.FindWithTag("Player").transform.position);
            }

            
        if (health <= 0)
        {
            if (hasAnimations)
            {
                enemyAnim.enabled = false;
            }
            
            canAttack = false;
            health = 0;
                // isAlive is still true only on the first dead frame, so the death sound starts
                // once.
                if (isAlive)
                {
                    
                enemyAudio.clip = enemySounds[2];
                enemyAudio.Play();
                }
            

            if (enemyName == "reaper" && isAlive)
                {
                    isAlive = false;
                    Instantiate(explosion, transform.position, transform.localRotation);
                    Destroy(enemyBody);
                    Destroy(gameObject, 2.0f);
                }
            else
            {
                    isAlive = false;
                    // Leaves only Y position and X rotation free, so the body can fall and tip
                    // forward or back but not slide or spin.
                    transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationZ |
                                                                      RigidbodyConstraints.FreezeRotationY |
                                                                      RigidbodyConstraints.FreezePositionZ |
                                                                      RigidbodyConstraints.FreezePositionX;
                    enemyBody.GetComponent<Collider>().enabled = false;
                    GetComponent<NavMeshAgent>().enabled = false;
                    
                    if (!ragdollOnDeath)
                    {
                        // This branch runs every frame until enemyBody is destroyed. Each frame,
                        // Lerp with 1.5 * deltaTime covers a fraction of the remaining turn toward
                        // -90 degrees about X, about 2.5% at 60 fps.
                        Vector3 newRot = new Vector3(-90, transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z);

                        Quaternion q = new Quaternion();
                        q.eulerAngles = newRot;
                        transform.rotation = Quaternion.Lerp(transform.localRotation, q, 1.5f * Time.deltaTime);
                        Destroy(enemyBody, 5.0f);
                        Destroy(gameObject, 5.5f);
                    }

                    if (ragdollOnDeath)
                    {
                        if (enemyName == "hooligan")
                        {
                            // The ragdoll spawns 0.2 above the body and is pushed away from the
                            // player's last known position by an impulse 50 times that offset.
                            GameObject ragdollObject = Instantiate(hooliganRagdoll, enemyBody.transform.position + new Vector3(0, 0.2f, 0), enemyBody.transform.rotation);
                            Vector3 d = transform.position - playerPos;
                            ragdollObject.GetComponentInChildren<Rigidbody>().AddForce(d * 50, ForceMode.Impulse);
                            gameObject.GetComponent<Collider>().enabled = false;
                            Destroy(enemyBody);
                            Destroy(ragdollObject, 8);
                            Destroy(gameObject, 8);
                        }
                    }

                    muzzleFlash.SetActive(false);
                }
            
            if (hasAnimations)
            {
                // Playback speed grows with horizontal velocity: velocity (2, 0, 1) gives 1 + 3/2
                // = 2.5.
                enemyAnim.speed = 1 + (Mathf.Abs(enemyRb.velocity.x + enemyRb.velocity.z) / 2);
            }
            isAlive = false;
        }
        

        // Sight check: the player counts as seen only if it is the first thing hit along the
        // enemy's forward axis and within seeDistance.
        Ray forwardRay = new Ray(transform.position, transform.forward);
        if (Physics.Raycast(forwardRay, out rayHit))
        {
            if (rayHit.collider.tag == "Player" )
            {
                    if (rayHit.distance <= seeDistance)
                    {
                        playerPos = rayHit.collider.transform.position;
                        seesPlayer = true;
                        // The alert sound plays only on the first sighting, since isHuntingPlayer
                        // is never reset to false.
                        if (!isHuntingPlayer)
                        {
                            enemyAudio.clip = enemySounds[0];
                            enemyAudio.Play();
                        }

                        isHuntingPlayer = true;
                        shouldMove = true;
                        if (hasAnimations)
                        {
                            enemyAnim.Play("walk");
                        }
                        
                        // isShooting keeps a second HitscanAttack loop from starting while one is
                        // running.
                        if (enemyType == "hitscan" && !isShooting)
                        {
                            canAttack = true;
                            StartCoroutine(HitscanAttack());
                        }
                        
                    }
                
            }
            else
            {
                // When something other than the player is first along the ray, a hitscan enemy
                // clears canAttack and returns to idle.
                if (enemyType == "hitscan")
                {
                    canAttack = false;
                    if (hasAnimations)
                    {
                        enemyAnim.Play("idle");
                    }
                }
            }
        }
        

        if (isAlive)
        {
            // While chasing, the player's position is re-read each frame and set as the NavMesh
            // destination.
            if (shouldMove && isHuntingPlayer)
            {
                    playerPos = GameObject.FindWithTag("Player").transform.position; 
                enemyNavAgent.destination = playerPos;
            }
        }
        }
        
    }
    

    void OnTriggerEnter(Collider col)
    {
        // A melee enemy starts a repeating damage loop when the player enters its trigger, but
        // only while alive.
        if (col.gameObject.tag == "Player" && enemyType == "melee" && isAlive)
        {
            canAttack = true;
            player = col.gameObject;
            meleeAttack = MeleeAttack();
            StartCoroutine(meleeAttack);


        }
        
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player" && enemyType == "melee")
        {
            canAttack = false;
            player = col.gameObject;
            // Stops the instance started on entry; clearing canAttack above also makes the loop
            // exit at its next check.
            StopCoroutine(meleeAttack);
            

        }
    }

    void Hurt(float damageAmount)
    {
        // Hits are ignored once health is at or below zero or the enemy is dead.
        if (health > 0 && isAlive)
        {
            playerPos = GameObject.FindWithTag("Player").transform.position;
            seesPlayer = true;
            shouldMove = true;
            isHuntingPlayer = true;
            // Any hit makes the enemy hunt the player regardless of distance.
            seeDistance = 9999;
            health -= damageAmount;
            enemyAudio.clip = enemySounds[1];
            // Each hit shifts pitch by up to 0.07 from its current value, so the shifts add up
            // over repeated hits.
            enemyAudio.pitch = Random.Range(enemyAudio.pitch - 0.07f, enemyAudio.pitch + 0.07f);
            enemyAudio.Play();
            
        }
        
    }

    IEnumerator MeleeAttack()
    {
        while (true)
        {
            if (!canAttack)
                break;
            else if (canAttack)
            {
                // Damage varies by 10% either way: meleeDamage 20 deals between 18 and 22 per hit.
                player.SendMessage("Hurt", meleeDamage * Random.Range(0.9f, 1.1f));
                
                yield return new WaitForEndOfFrame();
            }

            // One hit per meleeDelay seconds while the player stays in the trigger.
            yield return new WaitForSeconds(meleeDelay);
        }
        
    }

    /// <summary>
    /// Shooting loop: each pass casts one ray from hitscanOrigin. If the player is hit first, one
    /// of three gun sources plays, the muzzle flash shows and Hurt is sent with 90 to 130% of
    /// hitscanDamage. The loop then waits before clearing isShooting so the next pass may shoot,
    /// and it exits whenever canAttack or isAlive is false at the top.
    /// </summary>
    IEnumerator HitscanAttack()
    {
        while (true)
        {
            if (!canAttack || !isAlive)
                break;

            if (!isShooting)
            {
                isShooting = true;
                muzzleFlash.SetActive(false);
                if (canAttack && isAlive)
                {
                    Ray forwardRay = new Ray(hitscanOrigin.transform.position, hitscanOrigin.transform.forward);
                    if (Physics.Raycast(forwardRay, out rayHit))
                    {
                        if (rayHit.collider.tag == "Player" && canAttack)
                        { 
                            audioSrcUseIndex += 1;
                            muzzleFlash.SetActive(true);
                            switch (audioSrcUseIndex)
                            {
                                case 1:
                                    gunAudio.Play();
                                    break;
                                case 2:
                                    gunAudio2.Play();
                                    break;
                                case 3:
                                    gunAudio3.Play();
                                    // Resetting after the third source restarts the rotation at
                                    // gunAudio.
                                    audioSrcUseIndex = 0;
                                    break;
                            }
                     
                            rayHit.collider.SendMessage("Hurt", hitscanDamage * Random.Range(0.9f, 1.3f));
                            canAttack = false;

                            yield return new WaitForSeconds(hitscanDelay);
                        }
                    }


                    
                }
                
            }
            
            muzzleFlash.SetActive(false);
            // With hitscanDelay 1, this waits 0.9 to 1.3 s, on top of the 1 s already spent if a
            // shot landed.
            yield return new WaitForSeconds(hitscanDelay * Random.Range(0.9f, 1.3f));
            canAttack = true;
            // One frame passes with canAttack true before isShooting clears; if Update clears
            // canAttack during that frame, the loop ends at the next check.
            yield return null;
            isShooting = false;
        }
    }

}
