/*
 * Runs a first-person player in Unity: movement and ground snapping, jumping, health, death and
 * respawn, weapon switching, firing and on-screen messages. Start scales the jump and gravity
 * tuning values once, caches the starting weapon's stats, then calls Respawn. Respawn places the
 * player at a random tagged spawn point and starts the looping bobbing and footstep coroutines.
 * Each frame, Update polls input, refreshes the HUD, starts Shoot, Jump or WeaponChangeAnimation,
 * and enters the dead state when health reaches zero, while FixedUpdate sets velocity from the
 * movement axes. The coroutines coordinate through shared flags such as isShooting,
 * isShotBeingFired, isChangingWeapon, hasJumped, isGrounded and isDead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
[System.Serializable]
public class playerScript : MonoBehaviour {
	/// <summary>
	/// Current horizontal speed, used by FixedUpdate for velocity and by FootSteps for the step
	/// interval; Start sets it to walkSpeed and ChangeSpeed overwrites it.
	/// </summary>
	private float speed;
	private float originalSpeed;
	/// <summary>
	/// Start overwrites this with walkSpeed * 1.4, so the inspector value does not survive; for
	/// example, walkSpeed 5 gives 7.
	/// </summary>
	public float sprintSpeed;
	public float walkSpeed;
	/// <summary>
	/// Start multiplies this by jumpScale; Jump uses the product jumpForce * jumpSlowMultiplier *
	/// jumpApex as the upward boost per loop pass.
	/// </summary>
	[HideInInspector]
	public float jumpForce;
	[HideInInspector]
	public float jumpApex;
	[HideInInspector]
	public float jumpSlowMultiplier;
	private float airControl;
	/// <summary>
	/// Start scales this, but the value does not stay: CheckIfGrounded resets it to 1 on ground
	/// contact and FixedUpdate recomputes it every step while airborne.
	/// </summary>
	[HideInInspector]
	public float fallMultiplier;
	[HideInInspector]
	public float gravityMultiplier;
	[HideInInspector]
	public float gravity;
	/// <summary>
	/// Multiplies the three gravity values in Start; FixedUpdate also uses half of it as the factor
	/// for extra downward pull while airborne.
	/// </summary>
	public float gravityScale;
	/// <summary>
	/// Entered as a percentage; Start divides it by 100 in place, so later reads see a fraction (50
	/// becomes 0.5). It must be positive after that, or the loop in Jump never ends.
	/// </summary>
	public float jumpScale;
	private float mouseSensitivity;
	public float health;
	private float stairAngle;
	/// <summary>
	/// Length of the downward grounded ray, and also the height FixedUpdate lifts the ray origin to
	/// when the ground is closer than this.
	/// </summary>
	public float groundedLimit;
	/// <summary>
	/// If the ground is farther than this while the player is grounded, FixedUpdate pushes the body
	/// down by groundedLimit minus this value.
	/// </summary>
	public float groundDistanceRayLength;
	/// <summary>
	/// Overwritten on each shot with the weapon's fireRate; the pause after a shot is this value
	/// divided by 100 seconds.
	/// </summary>
	public float recoilWaitTime;
	/// <summary>
	/// Lowest field of view the weapon camera steps down to during the recoil zoom, moving
	/// recoilFOVStepAmount per frame.
	/// </summary>
	public float recoilFOVChange;
	public float recoilFOVStepAmount;
	public Transform raycastOrigin;
	public Transform gunRayOrigin;
	private bool isJumping;
	private bool hasJumped;
	public Rigidbody playerRb;
	public Text statusHealth;
	public Text statusAmmo;
	public Text statusText;
	public GameObject statusBar;
	public Image bloodTexture;
	public Image crosshair;
	public Image skull;
	public Image statusGun;
	public Sprite[] statusGunSprites;
	/// <summary>
	/// Indexed by curWeaponIndex, and each entry must carry a weaponScript. Number keys 1 to 5 map
	/// to indices 0 to 4, and index 0 shows no ammo count or crosshair.
	/// </summary>
	public GameObject[] weapons;
	/// <summary>
	/// Update walks weapons.Length entries of this array, so it must be at least as long as
	/// weapons.
	/// </summary>
	public GameObject[] weaponWorldModels;
	private GameObject muzzleFlash;
	public AudioSource gunFireSource;
	/// <summary>
	/// The three fire sources are used in rotation, so a new shot can start while the previous clip
	/// is still playing. gunFireSourceToUse must be assigned before the first Update, because its
	/// volume is set there every frame.
	/// </summary>
	public AudioSource gunFireSource2;
	public AudioSource gunFireSource3;
	public AudioSource gunFireSourceToUse;
	public AudioSource playerAudio;
	/// <summary>
	/// The code plays index 1 on jump, 2 on hurt, 3 on respawn and 4 on death, so the array needs
	/// at least five clips.
	/// </summary>
	public AudioClip[] playerAudioClips; //jump, grunts, bell, death
	public AudioSource footstepAudio;
	/// <summary>
	/// Index 0 is the walking step and index 1 is played on jump.
	/// </summary>
	public AudioClip[] footstepSounds;
	public AudioSource fallAudio;
	public float footStepVolume;
	public float gunshotVolume;
	public float pickupVolume;
	public float playerVolume;
	public float fallImpactVolume;
	public int curWeaponIndex;
	/// <summary>
	/// Copied each Update from the current weapon's ammunition and checked before Shoot can start;
	/// Shoot itself counts down the per-type pools below.
	/// </summary>
	public int currentAmmo;
	public int chaingunAmmo;
	public int pistolAmmo;
	public int plasmaAmmo;
	public int rocketAmmo;
	private float weaponDamage;
	private float weaponFireRate;
	private float moveHorizontal;
	private float moveVertical;
	public Camera playCam;
	public Camera weaponCam;
	public Camera weaponModelCam;
	public Camera legCam;
	/// <summary>
	/// legCamFOVSpeed is the per-frame step for the leg camera zoom, and legCamFOVChange is the
	/// widest field of view it reaches; the zoom goes out at three times the step and back at one
	/// step.
	/// </summary>
	public float legCamFOVSpeed;
	public float legCamFOVChange;
	/// <summary>
	/// Local height of playCam at rest, restored on respawn and used as the rest point of the
	/// camera bob and the length of the death ray.
	/// </summary>
	public float cameraHeight;
	private Animation playCamAnimation;
	private bool isHurting;
	private bool isShooting;
	private bool isShotBeingFired;
	private bool isDead;
	private bool canShoot;
	private bool isChangingWeapon;
	public GameObject[] spawnPoints;
	public GameObject bulletHole;
	public GameObject bloodSplatter;
	/// <summary>
	/// Number key 1 to 5 most recently pressed; WeaponChangeAnimation turns it into an offset from
	/// curWeaponIndex.
	/// </summary>
	private int lastPressedNumber;
	private int currentFrameLastNumber;
	/// <summary>
	/// While set, FixedUpdate does not freeze X/Z position when there is no input; CheckIfGrounded
	/// clears it on ground contact.
	/// </summary>
	public bool isSentFlying;
	public Grayscale blackAndWhiteShader;
	public bool isGrounded;
	/// <summary>
	/// When false, FixedUpdate does nothing, Hurt ignores damage, and Update returns right after
	/// enabling the weapon's world model.
	/// </summary>
	public bool isLocalPlayer = true;
	/// <summary>
	/// Makes the landing sound play once per landing: CheckIfGrounded sets it after playing, and
	/// Jump clears it.
	/// </summary>
	private bool hasFallen = false;
	/// <summary>
	/// The message currently on screen. DisplayTextToPlayer waits while its text is non-empty, so
	/// messages appear one after another.
	/// </summary>
	private Text msgText;
	Vector3 cameraOriginalPos;

	private bool isLocalPlayerOnStart;

	void Start() {
		// The values are packed into arrays so one loop per array can apply the scale. For
		// example, with jumpScale 50 (0.5 after the division) and gravityScale 2, a jumpForce of
		// 10 becomes 5 and a gravity of 9 becomes 18.
		float[] gravities = new float[3];
		float[] jumpForces = new float[3];
		jumpForces[0] = jumpForce;
		jumpForces[1] = jumpApex;
		jumpForces[2] = jumpSlowMultiplier;

		gravities[0] = fallMultiplier;
		gravities[1] = gravity;
		gravities[2] = gravityMultiplier;
		jumpScale /= 100;
		for(int i = 0; i < gravities.Length; i++) {
			gravities[i] *= gravityScale;
		}
		for(int i = 0; i < jumpForces.Length; i++) {
			jumpForces[i] *= jumpScale;
		}

		jumpForce = jumpForces[0];
		jumpApex = jumpForces[1];
		jumpSlowMultiplier = jumpForces[2];

		fallMultiplier = gravities[0];
		gravity = gravities[1];
		gravityMultiplier = gravities[2];

		// The Grayscale effect on the play camera marks death; it stays off until the death branch
		// in Update enables it.
		blackAndWhiteShader = playCam.GetComponent<Grayscale>();
		blackAndWhiteShader.enabled = false;
		statusBar = GameObject.Find("Status Bar");
		sprintSpeed = walkSpeed * 1.4f;
		speed = walkSpeed;

		// Zero health lets Respawn's guard pass on the first call below.
		health = 0;
		spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");

		bloodTexture.color = new Color(1, 1, 1, 0);
		skull.color = new Color(skull.color.r, skull.color.g, skull.color.b, 0);

		// Caches the starting weapon's stats; ChangeWeapon refreshes these after each switch.
		weaponDamage = weapons[curWeaponIndex].GetComponent<weaponScript>().damage;
		weaponFireRate = weapons[curWeaponIndex].GetComponent<weaponScript>().fireRate;
		muzzleFlash = weapons[curWeaponIndex].GetComponent<weaponScript>().muzzleFlash;

		originalSpeed = speed;
		Cursor.lockState = CursorLockMode.Locked;
		playCamAnimation = playCam.GetComponent<Animation>();
		Respawn();
	}

	/// <summary>
	/// Acts only when health is zero or below. The int overload of Random.Range excludes its upper
	/// bound, so any spawn point can be picked, but at least one object tagged SpawnPoint must
	/// exist.
	/// </summary>
	private void Respawn() {
		if(health <= 0) {
			Transform spawnLocation = spawnPoints[Random.Range(0, spawnPoints.Length)].transform;
			blackAndWhiteShader.enabled = false;
			transform.position = spawnLocation.position;
			transform.rotation = spawnLocation.rotation;
			// Death lowers the camera toward the floor, so its height is put back to cameraHeight
			// here.
			playCam.transform.localPosition = new Vector3(playCam.transform.localPosition.x, cameraHeight, playCam.transform.localPosition.z);
			blackAndWhiteShader.enabled = false;
			health = 100;
			playerAudio.clip = playerAudioClips[3];
			playerAudio.Play();
			weaponCam.enabled = true;
			// ShootingDelay sets canShoot to false before its first yield. The click that calls
			// Respawn from Update therefore cannot also fire in the same frame, and firing stays
			// blocked for half a second.
			StartCoroutine(ShootingDelay());
			bloodTexture.color = new Color(1, 1, 1, 0);
			isDead = false;
			playCam.GetComponent<SimpleSmoothMouseLook>().enabled = true;
			playerRb.constraints = RigidbodyConstraints.FreezeRotation;
			statusBar.SetActive(true);
			// Each respawn starts new instances of these loops; the old ones exit on their own
			// once they see isDead.
			StartCoroutine(ViewBobbing());
			StartCoroutine(ViewBobbingPlayerCam());
			StartCoroutine(ViewBobbingHorizontal());
			StartCoroutine(FootSteps());
		}
	}

	void ChangeSpeed(float newSpeed) {
		speed = newSpeed;
	}

	/// <summary>
	/// Health can go below zero here; Update's death branch sets it back to 0.
	/// </summary>
	void Hurt(float damageAmount) {
		if(isLocalPlayer) {
			if(health > 0 && damageAmount > 0) {
				health -= damageAmount;
				StartCoroutine(BloodEffect());
				// Compares the damage against the health left after subtracting it. For example,
				// health 30 taking 90 leaves -60, and 90 - (-60) = 150 > 50 shows OUCH!. Health
				// 100 taking 60 leaves 40, and 60 - 40 = 20 shows nothing.
				if((damageAmount - health) > 50) {
					StartCoroutine(DisplayTextToPlayer("OUCH!", 1f));
				}
			}
		}
	}

	void Heal(float healAmount) {
		// Caps health at 100. For example, 80 + 30 would be 110, so health becomes 100 and FULL
		// HEALTH! is shown instead of the amount.
		if((health + healAmount) <= 100) {
			StartCoroutine(DisplayTextToPlayer("+" + healAmount.ToString() + " HEALTH!", 2.5f));
			health += healAmount;
		}
		else {
			health = 100;
			StartCoroutine(DisplayTextToPlayer("FULL HEALTH!", 2.5f));
		}
	}

	/// <summary>
	/// container[0] is the ammo type name and container[1] an amount convertible to int. A type
	/// name not matched below adds nothing and shows no message.
	/// </summary>
	void GiveAmmo(object[] container) {
		AmmoWrapper ammunition = new AmmoWrapper();
		ammunition.ammoType = container[0].ToString();
		ammunition.ammoAmount = System.Convert.ToInt32(container[1]);

		switch(ammunition.ammoType) {
			case "chaingun":
				chaingunAmmo += ammunition.ammoAmount;
				StartCoroutine(DisplayTextToPlayer("PICKED UP " + ammunition.ammoAmount.ToString() + " CHAINGUN AMMO!", 3.5f));
				return;
			case "pistol":
				pistolAmmo += ammunition.ammoAmount;
				StartCoroutine(DisplayTextToPlayer("PICKED UP " + ammunition.ammoAmount.ToString() + " SMG AMMO!", 3.5f));
				// Picking up SMG ammo while holding index 0 starts a one-step scroll up to the
				// next available weapon.
				if(curWeaponIndex == 0) {
					StartCoroutine(WeaponChangeAnimation(1, true, false));
				}
				return;
			case "rocket":
				rocketAmmo += ammunition.ammoAmount;
				StartCoroutine(DisplayTextToPlayer("PICKED UP " + ammunition.ammoAmount.ToString() + " ROCKETS!", 3.5f));
				return;
			case "plasma":
				plasmaAmmo += ammunition.ammoAmount;
				StartCoroutine(DisplayTextToPlayer("PICKED UP " + ammunition.ammoAmount.ToString() + " PLASMA CELLS!", 3.5f));
				return;
		}
	}

	/// <summary>
	/// Maps the weapon name to index 1 to 4 and adds the bonus to that weapon's ammo pool. A name
	/// not listed leaves tempIndex at 0, so only index 0 is marked available.
	/// </summary>
	void GetWeapon(object[] weaponAndAmmo) {
		int tempIndex = 0;
		int ammoBonus = System.Convert.ToInt32(weaponAndAmmo[1]);

		switch(weaponAndAmmo[0] as string) {
			case "thompson":
				tempIndex = 1;
				pistolAmmo += ammoBonus;
				StartCoroutine(DisplayTextToPlayer("PICKED UP AN SMG!", 2.5f));
				break;
			case "chaingun":
				tempIndex = 2;
				chaingunAmmo += ammoBonus;
				StartCoroutine(DisplayTextToPlayer("PICKED UP A CHAINGUN!", 2.5f));
				break;
			case "plasmagun":
				tempIndex = 3;
				plasmaAmmo += ammoBonus;
				StartCoroutine(DisplayTextToPlayer("PICKED UP A PLASMAGUN!", 2.5f));
				break;
			case "rocketlauncher":
				tempIndex = 4;
				rocketAmmo += ammoBonus;
				StartCoroutine(DisplayTextToPlayer("PICKED UP A ROCKET LAUNCHER!", 2.5f));
				break;
		}
		weapons[tempIndex].GetComponent<weaponScript>().isAvailable = true;

		// Starts a one-step scroll toward higher indices, not a direct jump to tempIndex;
		// ChangeWeapon then moves to the next available weapon above the current one.
		if(curWeaponIndex < tempIndex) {
			StartCoroutine(WeaponChangeAnimation(1, true, false));
		}
	}

	/// <summary>
	/// Scrolling passes ±1 and moves to the nearest available weapon in that direction, wrapping at
	/// the ends. Number keys pass a precomputed offset that is added directly. Either way, the
	/// cached damage, fire rate and muzzle flash are refreshed at the end.
	/// </summary>
	void ChangeWeapon(int changeAmount, bool isScrolled) {
		if(isScrolled) {

			int previousWeaponIndex;
			int nextWeaponIndex;

			switch(changeAmount) {
				case -1:
					previousWeaponIndex = curWeaponIndex + changeAmount;
					if(previousWeaponIndex < 0) {
						previousWeaponIndex = weapons.Length - 1;
					}
					if(weapons[previousWeaponIndex].GetComponent<weaponScript>().isAvailable) {
						curWeaponIndex = previousWeaponIndex;
					}
					else {
						// Walks downward until an available weapon is found or index 0 is reached.
						// If the index it stops on is not available, it wraps to the last index.
						int tempIndex = previousWeaponIndex;
						while(!weapons[previousWeaponIndex].GetComponent<weaponScript>().isAvailable && previousWeaponIndex > 0) {
							previousWeaponIndex = tempIndex;
							tempIndex--;
						}
						if(previousWeaponIndex < 0 || !weapons[previousWeaponIndex].GetComponent<weaponScript>().isAvailable) {
							previousWeaponIndex = weapons.Length - 1;
						}
						curWeaponIndex = previousWeaponIndex;
					}
					break;

				case 1:
					nextWeaponIndex = curWeaponIndex + changeAmount;
					if(weapons[nextWeaponIndex].GetComponent<weaponScript>().isAvailable) {
						curWeaponIndex = nextWeaponIndex;
					}
					else {
						// Walks upward until an available weapon is found or the last index is
						// reached. If that index is not available, it wraps to index 0.
						int tempIndex = nextWeaponIndex;
						while(nextWeaponIndex < weapons.Length - 1 && !weapons[nextWeaponIndex].GetComponent<weaponScript>().isAvailable) {
							nextWeaponIndex = tempIndex;
							tempIndex++;
						}

						if(nextWeaponIndex > weapons.Length || !weapons[nextWeaponIndex].GetComponent<weaponScript>().isAvailable) {
							nextWeaponIndex = 0;
						}
						curWeaponIndex = nextWeaponIndex;
					}
					break;
			}

		}
		else if(!isScrolled) {
			// No availability check is made here. For example, key 4 from index 1 gives offset 2
			// and index 3; if 3 is not available, Update then starts a scroll down to the nearest
			// available weapon below.
			curWeaponIndex += changeAmount;
		}

		weaponDamage = weapons[curWeaponIndex].GetComponent<weaponScript>().damage;
		weaponFireRate = weapons[curWeaponIndex].GetComponent<weaponScript>().fireRate;
		muzzleFlash = weapons[curWeaponIndex].GetComponent<weaponScript>().muzzleFlash;
	}
	private void OnGUI() {
		Rect all = new Rect(0, 0, Screen.width, Screen.height);
	}

	public bool CheckIfGrounded() {
		isGrounded = false;
		// Mask 1 means only layer 0 is tested.
		int layermask = 1;
		Ray ray = new Ray(raycastOrigin.position, -Vector3.up);
		RaycastHit rayHit = new RaycastHit();
		if(Physics.Raycast(ray, out rayHit, groundedLimit, layermask)) {
			// A hit counts as landing: fall acceleration resets, hasJumped is cleared so a new
			// jump is allowed, and any knockback state ends.
			fallMultiplier = 1;
			if(!hasFallen) {
				fallAudio.pitch = Random.Range(0.5f, 0.65f);
				fallAudio.Play();
				hasJumped = false;
				hasFallen = true;
			}
			isGrounded = true;
			isSentFlying = false;
			return true;
		}
		else if(!Physics.Raycast(ray, out rayHit, groundedLimit, layermask)) {
			isGrounded = false;
			return false;
		}
		return false;
	}

	/// <summary>
	/// An infinite ray against layer 0. If it hits nothing, the distance is infinite.
	/// </summary>
	private float DistanceToGround() {
		int layermask = 1;
		Ray ray = new Ray(raycastOrigin.position, -Vector3.up);
		RaycastHit rayHit = new RaycastHit();
		if(!Physics.Raycast(ray, out rayHit, Mathf.Infinity, layermask)) {
			return Mathf.Infinity;
		}
		// Measured from the same origin as the grounded ray, so FixedUpdate can compare it
		// directly with groundedLimit.
		return rayHit.distance;
	}

	private void FixedUpdate() {
		if(!isLocalPlayer) {
			return;
		}
		if(!isDead) {
			moveHorizontal = Input.GetAxisRaw("Horizontal");
			moveVertical = Input.GetAxisRaw("Vertical");
			// With no input and no knockback, X and Z position are frozen so the rigidbody cannot
			// drift sideways while idle.
			if(moveHorizontal == 0 && moveVertical == 0 && !isSentFlying) {
				playerRb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
			}
			else
				playerRb.constraints = RigidbodyConstraints.FreezeRotation;

			Vector3 movement = new Vector3(moveHorizontal, 0.0f, moveVertical);
			// Normalizing keeps diagonal movement at the same speed. Input (1, 0, 1) becomes about
			// (0.707, 0, 0.707), and times speed 5 that is about 3.54 per axis, a magnitude of 5.
			// The y velocity is kept so gravity and jumps carry through.
			Vector3 normalized = movement.normalized;
			normalized = transform.TransformDirection(normalized * speed);
			playerRb.velocity = new Vector3(normalized.x, playerRb.velocity.y, normalized.z);

			
			float distanceToGround = DistanceToGround();
			// Ground snapping is skipped during a jump so it does not pull the player back down.
			// For example, with groundedLimit 1.2 and ground at 1.0, the body is raised 0.2 so the
			// origin hovers at groundedLimit.
			if(!hasJumped) {
			if(distanceToGround > groundDistanceRayLength && isGrounded) {
				playerRb.transform.position -= Vector3.up * (groundedLimit - groundDistanceRayLength);
			}
			if(distanceToGround < groundedLimit) {
				playerRb.transform.position += Vector3.up * (groundedLimit - distanceToGround);
			}
			}
			if(!isGrounded) {
				// Extra downward pull while airborne: |gravityScale - gravityScale/2| is
				// gravityScale/2. With the default gravity of -9.81 and gravityScale 4 this is
				// 19.62, and inside FixedUpdate Time.deltaTime is the fixed step, so 0.02 s
				// removes about 0.39 from the y velocity each step.
				fallMultiplier = -Physics.gravity.y;
				fallMultiplier *= Mathf.Abs(gravityScale - (gravityScale / 2));
				playerRb.velocity -= Vector3.up * fallMultiplier * Time.deltaTime;
			}
		}
	}

	private IEnumerator Jump() {
		if(!hasJumped && isGrounded && !isDead) {
			// Zeroing the vertical velocity first makes the jump height independent of any
			// existing fall speed. All of this runs in the frame the coroutine starts, before its
			// first yield.
			playerRb.velocity = new Vector3(playerRb.velocity.x, 0, playerRb.velocity.z);
			hasJumped = true;
			isGrounded = false;
			hasFallen = false;
			footstepAudio.pitch = Random.Range(0.7f, 0.8f);
			footstepAudio.clip = footstepSounds[1];
			footstepAudio.Play();
			playerAudio.clip = playerAudioClips[1];
			playerAudio.Play();
			fallMultiplier = 1;
			float jumpSlowMultiOrig = jumpSlowMultiplier;
			// Runs about 1/jumpScale passes. With jumpScale 0.5, i takes the values 1 and 0.5, so
			// the upward boost is added twice.
			for(float i = 1; i > 0; i -= jumpScale) {
				playerRb.velocity += new Vector3(playerRb.velocity.x, (jumpForce * jumpSlowMultiplier * jumpApex), playerRb.velocity.z);
			}
			fallMultiplier = 1;
			jumpSlowMultiplier = jumpSlowMultiOrig;
			yield return null;
		}
		yield return null;
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		// Volumes are reapplied every frame, so changes to the volume fields take effect
		// immediately.
		playerAudio.volume = playerVolume;
		gunFireSourceToUse.volume = gunshotVolume;
		footstepAudio.volume = footStepVolume;
		fallAudio.volume = fallImpactVolume;
		isGrounded = CheckIfGrounded();

		if(isGrounded && !hasJumped && !isDead) {
			if(Input.GetKeyDown(KeyCode.Space)) {
				StartCoroutine(Jump());
			}
		}

		// Falling below y = -50 deals 900 damage, which leads to death on the health check further
		// down.
		if(transform.position.y < -50) {
			Hurt(900);
		}

		// For the local player, the loop below then deactivates every world model, so only
		// non-local players keep theirs shown.
		weaponWorldModels[curWeaponIndex].SetActive(true);
		if(!isLocalPlayer) {
			return;
		}

		statusHealth.text = health.ToString("0");
		currentAmmo = weapons[curWeaponIndex].GetComponent<weaponScript>().ammunition;
		statusAmmo.text = currentAmmo.ToString("0");

		if(curWeaponIndex == 0) {
			statusAmmo.text = "";
			crosshair.enabled = false;
		}
		else {
			if(!isDead && !isChangingWeapon) {
				crosshair.enabled = true;
			}
		}

		for(int i = 0; i < weapons.Length; i++) {
			weaponWorldModels[i].SetActive(false);
		}
		// If the current weapon is not available, a one-step scroll down starts. Because
		// WeaponChangeAnimation sets isChangingWeapon before its first yield, repeats started on
		// later frames exit at its guard.
		if(weapons[curWeaponIndex].GetComponent<weaponScript>().isAvailable) {
			weapons[curWeaponIndex].SetActive(true);
		}
		else if(!weapons[curWeaponIndex].GetComponent<weaponScript>().isAvailable) {
			StartCoroutine(WeaponChangeAnimation(-1, true, false));
		}

		// Scrolling up stops at the last index and scrolling down stops at 0; wrapping in
		// ChangeWeapon is reached only through other paths.
		if(Input.GetAxisRaw("Mouse ScrollWheel") > 0 && !isChangingWeapon) {
			if(curWeaponIndex != weapons.Length - 1) {
				StartCoroutine(WeaponChangeAnimation(1, true, false));
			}
		}
		if(Input.GetAxisRaw("Mouse ScrollWheel") < 0 && !isChangingWeapon) {
			if(curWeaponIndex != 0) {
				StartCoroutine(WeaponChangeAnimation(-1, true, false));
			}
		}

		if(Input.GetKeyDown(KeyCode.Alpha1)) {
			if(!isShooting && !isChangingWeapon) {
				lastPressedNumber = 1;
				StartCoroutine(WeaponChangeAnimation(lastPressedNumber, false, false));
			}
		}
		if(Input.GetKeyDown(KeyCode.Alpha2)) {
			if(!isShooting && !isChangingWeapon) {
				lastPressedNumber = 2;
				StartCoroutine(WeaponChangeAnimation(lastPressedNumber, false, false));
			}
		}
		if(Input.GetKeyDown(KeyCode.Alpha3)) {
			if(!isShooting && !isChangingWeapon) {
				lastPressedNumber = 3;
				StartCoroutine(WeaponChangeAnimation(lastPressedNumber, false, false));
			}
		}
		if(Input.GetKeyDown(KeyCode.Alpha4)) {
			if(!isShooting && !isChangingWeapon) {
				lastPressedNumber = 4;
				StartCoroutine(WeaponChangeAnimation(lastPressedNumber, false, false));
			}
		}
		if(Input.GetKeyDown(KeyCode.Alpha5)) {
			if(!isShooting && !isChangingWeapon) {
				lastPressedNumber = 5;
				StartCoroutine(WeaponChangeAnimation(lastPressedNumber, false, false));
			}
		}
		// K sets health to 0, so the death branch just below runs in the same frame.
		if(Input.GetKeyDown(KeyCode.K)) {
			health = 0;
		}
		// Runs once per death, because isDead is set first and is cleared only by Respawn.
		if(health <= 0 && !isDead) {
			isDead = true;

			//Area for setting up death camera. Uses raycasts to find ground below player.
			Ray ray = new Ray(playCam.transform.position, -Vector3.up);
			RaycastHit rayHit = new RaycastHit();
			// The mask includes every layer except 9. The ray goes down from the camera for
			// cameraHeight + 0.1; a hit lowers the camera by the hit distance so the view rests at
			// the floor, and a miss puts it at local y 0.
			LayerMask layerMask = new LayerMask();
			layerMask = (1 << 9);
			layerMask = ~layerMask;
			if(Physics.Raycast(ray, out rayHit, cameraHeight + 0.1f, layerMask)) {
				playCam.transform.localPosition = new Vector3(playCam.transform.localPosition.x, playCam.transform.localPosition.y - rayHit.distance, playCam.transform.localPosition.z);
			}
			else {
				playCam.transform.localPosition = new Vector3(playCam.transform.localPosition.x, 0, playCam.transform.localPosition.z);
			}
			//End area for death camera setup.

			StopCoroutine(ViewBobbing());
			// The bobbing and footstep loops also check isDead on each pass and exit on their own.
			blackAndWhiteShader.enabled = true;
			StopCoroutine(ViewBobbingHorizontal());
			StopCoroutine(ViewBobbingPlayerCam());
			StopCoroutine(FootSteps());
			StopCoroutine(BloodEffect());
			health = 0;
			playerAudio.Stop();
			playerAudio.clip = playerAudioClips[4];
			playerAudio.Play();
			weaponCam.enabled = false;
			playCam.GetComponent<SimpleSmoothMouseLook>().enabled = false;
			playerRb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
			StopCoroutine(ViewBobbing());
			StopCoroutine(ViewBobbingHorizontal());
			StopCoroutine(ViewBobbingPlayerCam());
			StopCoroutine(BloodEffect());
			statusBar.SetActive(false);
			// Leaves a faint blood overlay while dead and hides the skull.
			bloodTexture.color = new Color(1, 1, 1, 0.2f);
			skull.color = new Color(skull.color.r, skull.color.g, skull.color.b, 0);
		}

		// A click while dead respawns the player; Respawn checks the health again itself.
		if(Input.GetKeyDown(KeyCode.Mouse0) && health <= 0) {
			Respawn();
		}
		if(!isDead) {
			// Firing starts only on the press. The Shoot coroutine then keeps looping while the
			// button is held.
			if(Input.GetKeyDown(KeyCode.Mouse0) && !isShooting && canShoot && currentAmmo > 0) {
				StartCoroutine(Shoot());
			}
			// Clears isShooting once the button is up and no shot is mid-animation, which makes
			// the Shoot loops break on their next pass.
			if(!Input.GetKey(KeyCode.Mouse0) && !isShotBeingFired) {
				isShooting = false;
			}
		}
	}

	/// <summary>
	/// Fades the overlay from alpha 0.8 in steps of 0.02, one per frame, about 41 frames. The skull
	/// follows the same alpha below 40 health, and the fade stops early on death so the death
	/// overlay stays.
	/// </summary>
	private IEnumerator BloodEffect() {
		bool isCameraShake = true;
		isHurting = true;
		playerAudio.clip = playerAudioClips[2];
		playerAudio.Play();
		for(float i = 0.8f; i >= 0; i -= 0.02f) {
			if(isDead) {
				break;
			}
			bloodTexture.color = new Color(1, 1, 1, i);
			if(health < 40) {
				skull.color = new Color(skull.color.r, skull.color.g, skull.color.b, bloodTexture.color.a);
			}
			yield return new WaitForEndOfFrame();
		}
		isHurting = false;
	}

	private IEnumerator BeginGravity() {
		// Pressing Space in that frame only adds a one-frame wait. The coroutine then waits half a
		// second and resets fallMultiplier to 1.
		if(Input.GetKeyDown(KeyCode.Space)) {
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		fallMultiplier = 1;
		yield return null;
	}

	/// <summary>
	/// Branches on the weapon's gunType string. For weapons that use ammo, the loop counts down the
	/// matching pool: for example, from 3, holding for two shots runs i=3 (fire), i=2 (pool 2,
	/// fire), then i=1 (pool 1, break).
	/// </summary>
	private IEnumerator Shoot() {
		if(!isShooting && Input.GetKey(KeyCode.Mouse0) && !isChangingWeapon) {
			isShooting = true;

			if(weapons[curWeaponIndex].GetComponent<weaponScript>().gunType == "chaingun") {
				if(chaingunAmmo >= 0) {
					int randomShotSource = 0;
					for(int i = chaingunAmmo; i >= 0; i--) {
						chaingunAmmo = i;
						isShotBeingFired = true;
						if(!isShooting || !Input.GetKey(KeyCode.Mouse0) || isDead) {
							break;
						}
						float weaponCamFov = weaponCam.fieldOfView;
						float weaponCamFovOriginal = weaponCamFov;
						int randomShotEffect = Random.Range(0, weapons[curWeaponIndex].GetComponent<weaponScript>().gunSounds.Length);
						// The counter is incremented before use, so sources are picked in the
						// order 2, 3, 1, 2, and so on.
						randomShotSource++;
						if(randomShotSource > 2) {
							randomShotSource = 0;
						}
						switch(randomShotSource) {
							case 0:
								gunFireSourceToUse = gunFireSource;
								break;
							case 1:
								gunFireSourceToUse = gunFireSource2;
								break;
							case 2:
								gunFireSourceToUse = gunFireSource3;
								break;
						}
						gunFireSourceToUse.clip = weapons[curWeaponIndex].GetComponent<weaponScript>().gunSounds[randomShotEffect];
						gunFireSourceToUse.pitch = Random.Range(0.98f, 1.1f);
						gunFireSourceToUse.Play();
						recoilWaitTime = (weapons[curWeaponIndex].GetComponent<weaponScript>().fireRate);

						muzzleFlash.SetActive(true);
						// Recoil zoom, one step per frame. For example, FOV 60, floor 50 and step
						// 2 take six frames down; the muzzle flash shows only during the zoom-in.
						for(float n = weaponCamFov; n >= recoilFOVChange; n -= recoilFOVStepAmount) {
							weaponCam.fieldOfView = n;
							yield return new WaitForEndOfFrame();
						}
						muzzleFlash.SetActive(false);
						for(float n = weaponCam.fieldOfView; n <= weaponCamFovOriginal; n += recoilFOVStepAmount) {
							weaponCam.fieldOfView = n;
							yield return new WaitForEndOfFrame();
						}
						muzzleFlash.SetActive(true);
						muzzleFlash.SetActive(false);
						Ray ray = new Ray(gunRayOrigin.position, gunRayOrigin.transform.forward);
						RaycastHit rayHit = new RaycastHit();
						// A hitscan ray with no length limit on all layers. A bullet hole, aligned
						// to the surface normal, goes on anything not tagged Enemy or Bounds and
						// is removed after 50 s. Player or Enemy colliders are sent Hurt with the
						// cached damage.
						if(Physics.Raycast(ray, out rayHit)) {
							if(rayHit.collider.tag != "Enemy" && rayHit.collider.tag != "Bounds") {
								GameObject randomBulletHole = Instantiate(bulletHole);
								randomBulletHole.transform.position = rayHit.point;
								randomBulletHole.transform.up = rayHit.normal;
								Destroy(randomBulletHole, 50);
							}
							if(rayHit.collider.tag == "Player" || rayHit.collider.tag == "Enemy") {
								rayHit.collider.SendMessage("Hurt", weaponDamage);
							}
						}
						// For example, a fireRate of 10 gives a 0.1 s pause between shots.
						yield return new WaitForSeconds(recoilWaitTime / 100);
						isShotBeingFired = false;
						yield return null;
					}
				}
			}
			if(weapons[curWeaponIndex].GetComponent<weaponScript>().gunType == "pistol") {
				if(pistolAmmo >= 0) {
					int randomShotSource = 0;
					for(int i = pistolAmmo; i >= 0; i--) {
						pistolAmmo = i;
						isShotBeingFired = true;
						if(!isShooting || !Input.GetKey(KeyCode.Mouse0) || isDead) {
							break;
						}
						float weaponCamFov = weaponCam.fieldOfView;
						float weaponCamFovOriginal = weaponCamFov;
						int randomShotEffect = Random.Range(0, weapons[curWeaponIndex].GetComponent<weaponScript>().gunSounds.Length);
						randomShotSource++;
						if(randomShotSource > 2) {
							randomShotSource = 0;
						}
						switch(randomShotSource) {
							case 0:
								gunFireSourceToUse = gunFireSource;
								break;
							case 1:
								gunFireSourceToUse = gunFireSource2;
								break;
							case 2:
								gunFireSourceToUse = gunFireSource3;
								break;
						}
						gunFireSourceToUse.clip = weapons[curWeaponIndex].GetComponent<weaponScript>().gunSounds[randomShotEffect];
						gunFireSourceToUse.pitch = Random.Range(0.98f, 1.1f);
						gunFireSourceToUse.Play();
						recoilWaitTime = (weapons[curWeaponIndex].GetComponent<weaponScript>().fireRate);

						muzzleFlash.SetActive(true);
						for(float n = weaponCamFov; n >= recoilFOVChange; n -= recoilFOVStepAmount) {
							weaponCam.fieldOfView = n;
							yield return new WaitForEndOfFrame();
						}
						muzzleFlash.SetActive(false);
						for(float n = weaponCam.fieldOfView; n <= weaponCamFovOriginal; n += recoilFOVStepAmount) {
							weaponCam.fieldOfView = n;
							yield return new WaitForEndOfFrame();
						}
						muzzleFlash.SetActive(true);
						muzzleFlash.SetActive(false);
						Ray ray = new Ray(gunRayOrigin.position, gunRayOrigin.transform.forward);
						RaycastHit rayHit = new RaycastHit();
						if(Physics.Raycast(ray, out rayHit)) {
							if(rayHit.collider.tag != "Enemy" && rayHit.collider.tag != "Bounds") {
								GameObject randomBulletHole = Instantiate(bulletHole);
								randomBulletHole.transform.position = rayHit.point;
								randomBulletHole.transform.up = rayHit.normal;
								Destroy(randomBulletHole, 50);
							}
							if(rayHit.collider.tag == "Player" || rayHit.collider.tag == "Enemy") {
								rayHit.collider.SendMessage("Hurt", weaponDamage);
							}
						}

						yield return new WaitForSeconds(recoilWaitTime / 100);
						isShotBeingFired = false;
						yield return null;
					}
				}
			}
			// The leg type has no ammo pool; it loops for up to 10001 passes while the button
			// stays held.
			if(weapons[curWeaponIndex].GetComponent<weaponScript>().gunType == "leg") {
				bool isDoubleShot = true;
				int randomShotSource = 0;
				for(float i = 10000; i >= 0; i--) {
					isShotBeingFired = true;
					if(!isShooting || !Input.GetKey(KeyCode.Mouse0) || isDead) {
						break;
					}
					float legCamFov = legCam.fieldOfView;
					float legCamOriginalFOV = legCamFov;
					int randomShotEffect = Random.Range(0, weapons[curWeaponIndex].GetComponent<weaponScript>().gunSounds.Length);
					randomShotSource++;
					if(randomShotSource > 2) {
						randomShotSource = 0;
					}
					switch(randomShotSource) {
						case 0:
							gunFireSourceToUse = gunFireSource;
							break;
						case 1:
							gunFireSourceToUse = gunFireSource2;
							break;
						case 2:
							gunFireSourceToUse = gunFireSource3;
							break;
					}
					gunFireSourceToUse.clip = weapons[curWeaponIndex].GetComponent<weaponScript>().gunSounds[0];
					gunFireSourceToUse.pitch = Random.Range(1.2f, 1.3f);
					gunFireSourceToUse.Play();
					recoilWaitTime = weapons[curWeaponIndex].GetComponent<weaponScript>().fireRate;
					for(float n = legCamFov; n <= legCamFOVChange; n += legCamFOVSpeed * 3) {
						legCam.fieldOfView = n;
						yield return new WaitForEndOfFrame();
					}

					yield return new WaitForEndOfFrame();

					// Unlike the guns, this ray follows the player body's forward direction and
					// skips layer 2.
					Ray ray = new Ray(gunRayOrigin.position, transform.forward);
					RaycastHit rayHit = new RaycastHit();
					LayerMask layerMask = new LayerMask();
					layerMask = (1 << 2);
					layerMask = ~layerMask;
					if(Physics.Raycast(ray, out rayHit, Mathf.Infinity, layerMask)) {
						// A hit within cameraHeight receives Hurt even when it is not tagged
						// Player or Enemy. On a hit the second clip plays, so gunSounds needs at
						// least two entries.
						if(rayHit.collider.tag == "Player" || rayHit.collider.tag == "Enemy" || rayHit.distance <= cameraHeight) {
							rayHit.collider.SendMessage("Hurt", weaponDamage);
							gunFireSourceToUse.clip = weapons[curWeaponIndex].GetComponent<weaponScript>().gunSounds[1];
							gunFireSourceToUse.pitch = Random.Range(0.98f, 1.1f);
							gunFireSourceToUse.Play();
						}
					}
					for(float n = legCam.fieldOfView; n >= legCamOriginalFOV; n -= legCamFOVSpeed) {
						legCam.fieldOfView = n;
						yield return new WaitForEndOfFrame();
					}
					yield return new WaitForSeconds(recoilWaitTime / 100);
					isShotBeingFired = false;
					yield return null;
				}
			}
			if(weapons[curWeaponIndex].GetComponent<weaponScript>().gunType == "projectile") {
				if(weapons[curWeaponIndex].GetComponent<weaponScript>().ammoType == "plasma") {
					if(plasmaAmmo >= 0) {
						int randomShotSource = 0;
						for(int i = plasmaAmmo; i >= 0; i--) {
							plasmaAmmo = i;
							isShotBeingFired = true;
							if(!isShooting || !Input.GetKey(KeyCode.Mouse0) || isDead) {
								break;
							}
							randomShotSource++;
							if(randomShotSource > 2) {
								randomShotSource = 0;
							}
							switch(randomShotSource) {
								case 0:
									gunFireSourceToUse = gunFireSource;
									break;
								case 1:
									gunFireSourceToUse = gunFireSource2;
									break;
								case 2:
									gunFireSourceToUse = gunFireSource3;
									break;
							}
							float weaponCamFov = weaponCam.fieldOfView;
							float weaponCamFovOriginal = weaponCamFov;
							int randomShotEffect = Random.Range(0, weapons[curWeaponIndex].GetComponent<weaponScript>().gunSounds.Length);
							gunFireSourceToUse.clip = weapons[curWeaponIndex].GetComponent<weaponScript>().gunSounds[randomShotEffect];
							gunFireSourceToUse.pitch = Random.Range(0.98f, 1.1f);
							gunFireSourceToUse.Play();
							// The projectile itself is spawned by the weapon's ShootProjectile
							// handler.
							weapons[curWeaponIndex].GetComponent<weaponScript>().SendMessage("ShootProjectile");
							recoilWaitTime = (weapons[curWeaponIndex].GetComponent<weaponScript>().fireRate);
							for(float n = weaponCamFov; n >= recoilFOVChange; n -= recoilFOVStepAmount) {
								weaponCam.fieldOfView = n;
								yield return new WaitForEndOfFrame();
							}
							for(float n = weaponCam.fieldOfView; n <= weaponCamFovOriginal; n += recoilFOVStepAmount) {
								weaponCam.fieldOfView = n;
								yield return new WaitForEndOfFrame();
							}
							yield return new WaitForSeconds(recoilWaitTime / 100);
							isShotBeingFired = false;
							yield return null;
						}
					}
				}
				// The rocket path does not rotate sources, so it plays on whichever
				// gunFireSourceToUse was last picked, with that source's last pitch.
				if(weapons[curWeaponIndex].GetComponent<weaponScript>().ammoType == "rocket") {
					if(rocketAmmo >= 0) {
						for(int i = rocketAmmo; i >= 0; i--) {
							rocketAmmo = i;
							isShotBeingFired = true;
							if(!isShooting || !Input.GetKey(KeyCode.Mouse0) || isDead) {
								break;
							}
							float weaponCamFov = weaponCam.fieldOfView;
							float weaponCamFovOriginal = weaponCamFov;
							int randomShotEffect = Random.Range(0, weapons[curWeaponIndex].GetComponent<weaponScript>().gunSounds.Length);
							gunFireSourceToUse.clip = weapons[curWeaponIndex].GetComponent<weaponScript>().gunSounds[randomShotEffect];
							gunFireSourceToUse.Play();
							weapons[curWeaponIndex].GetComponent<weaponScript>().SendMessage("ShootProjectile");
							recoilWaitTime = (weapons[curWeaponIndex].GetComponent<weaponScript>().fireRate);
							for(float n = weaponCamFov; n >= recoilFOVChange; n -= recoilFOVStepAmount) {
								weaponCam.fieldOfView = n;
								yield return new WaitForEndOfFrame();
							}
							yield return new WaitForEndOfFrame();
							for(float n = weaponCam.fieldOfView; n <= weaponCamFovOriginal; n += recoilFOVStepAmount) {
								weaponCam.fieldOfView = n;
								yield return new WaitForEndOfFrame();
							}
							yield return new WaitForSeconds(recoilWaitTime / 100);
							isShotBeingFired = false;
							yield return null;
						}
					}
				}
			}
			// Reached once a fire loop ends or none matched, so the next click can start a new
			// Shoot.
			isShooting = false;
		}
		yield return null;
	}

	/// <summary>
	/// Zooms the weapon camera's field of view down to 1, swaps the weapon, then zooms back.
	/// isChangingWeapon is set before the zoom-out, and cleared at the end.
	/// </summary>
	private IEnumerator WeaponChangeAnimation(int weaponChangeAmount, bool isScroll, bool justAnim) {
		// Exits when firing, when the button is held, when dead, or when a switch is already
		// running.
		if(!(!isShooting && !Input.GetKey(KeyCode.Mouse0)) || isDead || isChangingWeapon) {
			yield break;
		}
		float weaponCamFov = weaponCam.fieldOfView;
		float weaponCamFovOriginal = weaponCamFov;
		if(isScroll) {
			if(!isChangingWeapon && !isDead) {
				isChangingWeapon = true;
				// Steps the field of view down by 3 per frame; from 60 that takes 20 frames before
				// the swap.
				for(float i = weaponCamFov; i >= 1; i -= 3) {
					weaponCam.fieldOfView = i;
					yield return new WaitForEndOfFrame();
				}
				if(!justAnim) {
					ChangeWeapon(weaponChangeAmount, true);
				}
				yield return new WaitForSeconds(0.05f);
				for(float i = 1; i <= weaponCamFovOriginal; i += 3) {
					weaponCam.fieldOfView = i;
					yield return new WaitForEndOfFrame();
				}
				yield return new WaitForSeconds(0.05f);
			}
		}
		else if(!isScroll) {
			// Turns the pressed key into an offset so the key selects index key - 1. For example,
			// key 4 at index 1 gives 2. The tables cover indices 0 to 4 only; any other index
			// leaves the passed key number as the offset.
			switch(lastPressedNumber) {
				case 1:
					switch(curWeaponIndex) {
						case 0:
							weaponChangeAmount = 0;
							break;
						case 1:
							weaponChangeAmount = -1;
							break;
						case 2:
							weaponChangeAmount = -2;
							break;
						case 3:
							weaponChangeAmount = -3;
							break;
						case 4:
							weaponChangeAmount = -4;
							break;
					}
					break;
				case 2:
					switch(curWeaponIndex) {
						case 0:
							weaponChangeAmount = 1;
							break;
						case 1:
							weaponChangeAmount = 0;
							break;
						case 2:
							weaponChangeAmount = -1;
							break;
						case 3:
							weaponChangeAmount = -2;
							break;
						case 4:
							weaponChangeAmount = -3;
							break;
					}
					break;
				case 3:
					switch(curWeaponIndex) {
						case 0:
							weaponChangeAmount = 2;
							break;
						case 1:
							weaponChangeAmount = 1;
							break;
						case 2:
							weaponChangeAmount = 0;
							break;
						case 3:
							weaponChangeAmount = -1;
							break;
						case 4:
							weaponChangeAmount = -2;
							break;
					}
					break;
				case 4:
					switch(curWeaponIndex) {
						case 0:
							weaponChangeAmount = 3;
							break;
						case 1:
							weaponChangeAmount = 2;
							break;
						case 2:
							weaponChangeAmount = 1;
							break;
						case 3:
							weaponChangeAmount = 0;
							break;
						case 4:
							weaponChangeAmount = -1;
							break;
					}
					break;
				case 5:
					switch(curWeaponIndex) {
						case 0:
							weaponChangeAmount = 4;
							break;
						case 1:
							weaponChangeAmount = 3;
							break;
						case 2:
							weaponChangeAmount = 2;
							break;
						case 3:
							weaponChangeAmount = 1;
							break;
						case 4:
							weaponChangeAmount = 0;
							break;
					}
					break;
			}
			if(!isChangingWeapon && !isDead) {
				isChangingWeapon = true;
				for(float i = weaponCamFov; i >= 1; i -= 3) {
					weaponCam.fieldOfView = i;
					yield return new WaitForEndOfFrame();
				}
				if(!justAnim) {
					ChangeWeapon(weaponChangeAmount, false);
				}
				yield return new WaitForSeconds(0.05f);
				for(float i = 1; i <= weaponCamFovOriginal; i += 3) {
					weaponCam.fieldOfView = i;
					yield return new WaitForEndOfFrame();
				}
				yield return new WaitForSeconds(0.05f);
			}
		}
		// Also reached when the guard inside a branch fails, so the flag never stays set after
		// this coroutine returns normally.
		isChangingWeapon = false;
		yield return null;
	}

	private IEnumerator ViewBobbing() {
		Vector3 weaponCamOGPos = Vector3.zero;
		while(true) {
			if(isDead) {
				break;
			}
			if(!isDead) {
				if(!hasJumped) {
					if(moveVertical != 0 || moveHorizontal != 0) {
						// Raises the weapon camera 0.12 in steps of 0.005 (24 frames), then lowers
						// it back. Either pass stops when input ends or a jump starts, and the
						// position is then reset to y 0, z 0.
						for(float i = weaponCamOGPos.y; i <= (weaponCamOGPos.y + 0.12f); i += 0.005f) {
							if(moveVertical == 0 && moveHorizontal == 0 || hasJumped) {
								break;
							}
							weaponCam.transform.localPosition = new Vector3(weaponCam.transform.localPosition.x, i, weaponCamOGPos.z);
							yield return new WaitForEndOfFrame();
						}
						for(float i = weaponCam.transform.localPosition.y; i >= weaponCamOGPos.y; i -= 0.005f) {
							if(moveVertical == 0 && moveHorizontal == 0 || hasJumped) {
								break;
							}
							weaponCam.transform.localPosition = new Vector3(weaponCam.transform.localPosition.x, i, weaponCamOGPos.z);
							yield return new WaitForEndOfFrame();
						}
						weaponCam.transform.localPosition = new Vector3(weaponCam.transform.localPosition.x, 0, 0);
						yield return null;
					}
				}
				else
					weaponCam.transform.localPosition = new Vector3(weaponCam.transform.localPosition.x, 0, 0);
			}
			// Each pass yields at least once, so the infinite loop never stalls a frame.
			yield return null;
		}
		yield return null;
	}

	private IEnumerator ViewBobbingHorizontal() {
		Vector3 weaponCamOGPos = Vector3.zero;
		if(!isDead) {
			while(true) {
				if(isDead) {
					break;
				}
				if(moveVertical != 0 || moveHorizontal != 0) {
					if(!hasJumped) {
						// Sways x from 0 to 0.12, over to -0.12, and back to 0 at 0.005 per frame,
						// a cycle of about 96 frames. It snaps back to zero when input stops or a
						// jump starts.
						for(float i = weaponCamOGPos.x; i <= (weaponCamOGPos.x + 0.12f); i += 0.005f) {
							if(moveVertical == 0 && moveHorizontal == 0 || hasJumped) {
								weaponCam.transform.localPosition = weaponCamOGPos;
								break;
							}
							weaponCam.transform.localPosition = new Vector3(i, weaponCam.transform.localPosition.y, weaponCamOGPos.z);
							yield return new WaitForEndOfFrame();
						}
						for(float i = weaponCamOGPos.x + 0.12f; i >= (weaponCamOGPos.x - 0.12f); i -= 0.005f) {
							if(moveVertical == 0 && moveHorizontal == 0 || hasJumped) {
								weaponCam.transform.localPosition = weaponCamOGPos;
								break;
							}
							weaponCam.transform.localPosition = new Vector3(i, weaponCam.transform.localPosition.y, weaponCamOGPos.z);
							yield return new WaitForEndOfFrame();
						}
						for(float i = weaponCamOGPos.x - 0.12f; i <= weaponCamOGPos.x; i += 0.005f) {
							if(moveVertical == 0 && moveHorizontal == 0 || hasJumped) {
								weaponCam.transform.localPosition = weaponCamOGPos;
								break;
							}
							weaponCam.transform.localPosition = new Vector3(i, weaponCam.transform.localPosition.y, weaponCamOGPos.z);
							yield return new WaitForEndOfFrame();
						}
						weaponCam.transform.localPosition = new Vector3(0, weaponCam.transform.localPosition.y, 0);
						yield return null;
					}
				}
				else
					weaponCam.transform.localPosition = new Vector3(0, weaponCam.transform.localPosition.y, 0);
				yield return null;
			}
		}
		yield return null;
	}

	private IEnumerator ShootingDelay() {
		// Blocks firing for half a second.
		canShoot = false;
		yield return new WaitForSeconds(0.5f);
		canShoot = true;
		yield return new WaitForEndOfFrame();
	}

	private IEnumerator JumpDelay() {
		hasJumped = true;
		// Holds hasJumped for at most four frames (i = 0, 0.1, 0.2, 0.3), or until grounded, and
		// then clears it.
		for(float i = 0; i < 0.4f; i += 0.1f) {
			if(isGrounded) {
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		hasJumped = false;
		yield return null;
	}
	private IEnumerator FootSteps() {
		while(true) {
			if(isDead) {
				break;
			}
			if(!isDead) {
				// Plays a step only when moving on the ground. The wait is speed * 10 / 200 =
				// speed / 20 seconds, so speed 5 waits 0.25 s. Steps are silent while hasJumped is
				// set, but the timing continues.
				if(((moveVertical != 0 && isGrounded) || (moveHorizontal != 0 && isGrounded))) {
					footstepAudio.clip = footstepSounds[0];
					footstepAudio.pitch = Random.Range(.95f, 1.05f);
					if(!hasJumped) {
						footstepAudio.Play();
					}
					yield return new WaitForSeconds((speed * 10) / 200);
					yield return new WaitForEndOfFrame();
				}
			}
			yield return new WaitForEndOfFrame();
		}
		yield return null;
	}

	private IEnumerator ViewBobbingPlayerCam() {
		Vector3 playCamOGPos = new Vector3(0, cameraHeight, 0);
		if(!isDead) {
			while(true) {
				if(isDead) {
					break;
				}
				if(((moveVertical != 0 && isGrounded) || (moveHorizontal != 0 && isGrounded))) {
					// Dips the play camera 0.44 below cameraHeight in steps of 0.02 (22 frames),
					// then brings it back. It stops on idle input or a jump and rests at
					// cameraHeight.
					for(float i = playCamOGPos.y; i >= playCamOGPos.y - 0.44f; i -= 0.02f) {
						if(moveVertical == 0 && moveHorizontal == 0 || hasJumped) {
							break;
						}
						playCam.transform.localPosition = new Vector3(playCam.transform.localPosition.x, i, playCamOGPos.z);
						yield return new WaitForEndOfFrame();
					}
					for(float i = playCam.transform.localPosition.y; i <= playCamOGPos.y; i += 0.02f) {
						if(moveVertical == 0 && moveHorizontal == 0 || hasJumped) {
							break;
						}
						playCam.transform.localPosition = new Vector3(playCam.transform.localPosition.x, i, playCamOGPos.z);
						yield return new WaitForEndOfFrame();
					}
					playCam.transform.localPosition = new Vector3(playCam.transform.localPosition.x, playCamOGPos.y, 0);
					yield return null;
				}
				else
					playCam.transform.localPosition = new Vector3(playCam.transform.localPosition.x, playCamOGPos.y, 0);
				yield return null;
			}
		}
		yield return null;
	}

	private IEnumerator DisplayTextToPlayer(string text, float duration) {
		// Waits for the previous message to clear before showing this one.
		if(msgText != null) {
			while(msgText.text != "") {
				yield return new WaitForEndOfFrame();
			}
		}
		msgText = Instantiate(statusText).GetComponent<Text>();
		// The copy is parented under the player's child named Canvas, which must exist.
		msgText.transform.SetParent(transform.Find("Canvas"), false);
		Material msgTextMaterial = new Material(msgText.material);
		msgTextMaterial.color = new Color(msgText.material.color.r, msgText.material.color.g, msgText.material.color.b, 1);
		msgText.text = "";
		msgText.material.color = new Color(msgText.material.color.r, msgText.material.color.g, msgText.material.color.b, 1);
		char[] charactersInString = new char[text.Length];
		float origDuration = duration;
		// Typewriter effect at 0.012 s per character, each character also reducing origDuration.
		// For example, "OUCH!" with duration 1 leaves origDuration 0.94, so the hold is 1 - 0.94/3
		// ≈ 0.69 s.
		foreach(char character in text) {
			msgText.text += character.ToString();
			origDuration -= 0.012f;
			yield return new WaitForSeconds(0.012f);
		}
		yield return new WaitForSeconds(duration - (origDuration / 3));
		// Fades by assigning a copied material with falling alpha each frame; the copy is
		// destroyed together with the text object afterwards.
		for(float i = 0.8f; i >= 0; i -= 0.02f) {
			msgTextMaterial.color = new Color(msgText.material.color.r, msgText.material.color.g, msgText.material.color.b, i);
			msgText.material = msgTextMaterial;
			yield return new WaitForEndOfFrame();
		}
		msgText.text = "";
		Destroy(msgText.gameObject);
		Destroy(msgTextMaterial);
		yield return null;
	}
}
