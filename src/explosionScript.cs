/*
 * Expanding explosion sphere. On spawn it plays its sound and drops to 0.01 scale, then grows by
 * explosionGrowSpeed per second until it reaches explosionMaxScale. At that point the visual child
 * is destroyed and the object is removed a second later. While still growing, its trigger damages
 * Player and Enemy colliders it touches, with damage falling with distance; plasma explosions deal
 * no damage through this path. The light range follows the current scale.
 */
using UnityEngine;

public class explosionScript : MonoBehaviour {

    public Light explosionLight;
    public float explosionGrowSpeed;
    public float explosionMaxScale;
    public float explosionDamage;
    public float distanceFactor;
    public float explosionDelay;
    public AudioSource explosionSound;
    public AudioClip explosionSoundClip;
    private GameObject explosionVisFX;
    bool hasFinishedExplosion;
    public bool isPlasmaExplosion;
    float splashDamage;

    public float explosionPushForce;

	// Use this for initialization
	void Awake () {
        hasFinishedExplosion = false;
        explosionVisFX = transform.Find("ExplosionVisFX").gameObject;
        explosionSound.clip = explosionSoundClip;
        explosionSound.Play();
        // Starting tiny means objects enter the trigger one after another as the sphere expands.
        transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
    }
	
	// Update is called once per frame
	void Update () {
        Vector3 scalingVector = new Vector3(1f, 1f, 1f);
        scalingVector *= explosionGrowSpeed * Time.deltaTime;
        transform.localScale += scalingVector;

		// After this, hasFinishedExplosion blocks further damage for the remaining second before
		// destruction.
		if(transform.localScale.x >= explosionMaxScale)
        {
            hasFinishedExplosion = true;
            Destroy(explosionVisFX);
            Destroy(gameObject, 1f);
        }

        if(explosionLight != null)
        {
            // Scale 5 gives a light range of 6.
            explosionLight.range = transform.localScale.x * 1.2f;
        }

        

    }
    
    void OnTriggerEnter(Collider col)
    {
        if (!hasFinishedExplosion && !isPlasmaExplosion)
        {
            Rigidbody rb = col.gameObject.GetComponent<Rigidbody>();
       
            float distX = Mathf.Abs(transform.position.x - col.gameObject.transform.position.x);
            float distY = Mathf.Abs(transform.position.y - col.gameObject.transform.position.y);
            float distZ = Mathf.Abs(transform.position.z - col.gameObject.transform.position.z);

            float dist = distX + distY + distZ;

            Vector3 dir = transform.position - col.gameObject.transform.position;
            switch (col.gameObject.tag)
            {
                case "Player":
                    // Damage is inversely proportional to centre distance: explosionDamage 100,
                    // distanceFactor 2 and distance 4 give 100 / (4 / 2) = 50. That is halved to
                    // an impulse of -dir * 25, pushing away from the centre.
                    splashDamage = explosionDamage / (dir.magnitude / distanceFactor);
                    splashDamage = Mathf.Round(splashDamage);
                    // Requires a Rigidbody and a playerScript on the player.
                    rb.AddForce(-dir * splashDamage/2, ForceMode.Impulse);
                    col.gameObject.GetComponent<playerScript>().isSentFlying = true;
                    rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
                    if (!col.gameObject.GetComponent<playerScript>().CheckIfGrounded())
                    {
                        // Airborne players take less damage: 50 becomes about 35.7. The push above
                        // still uses the unreduced value.
                        splashDamage /= 1.4f;
                    }
                    col.gameObject.SendMessage("Hurt", splashDamage);

                    break;

                case "Enemy":
                    splashDamage = explosionDamage / (dir.magnitude / distanceFactor);
                    splashDamage = Mathf.Round(splashDamage);
                    col.gameObject.SendMessage("Hurt", splashDamage);
                    break;
            }
            
        }

        
    }
}
