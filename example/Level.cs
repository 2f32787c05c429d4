/*
 * Builds the whole playable scene in code and offers one query on it. Build clears the engine and
 * lays out the floor, walls and spawn points. It then creates each template before the objects
 * that hold it: explosions first, then projectiles that point at them, then the player whose
 * weapons point at the projectiles, and the ragdoll before the enemies receive it. Small helpers
 * (Obj, Solid, Zone, Box, Camera, Audio, Clips) create objects and attach colliders, disabled
 * cameras and placeholder audio the same way everywhere. Templates are switched off once set up,
 * which keeps them out of Find, FindObjectsOfType and the frame loop, and Message reads the text
 * shown by a clone of the message template.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The host's part: builds one small level from the scripts, the way a designer would fill the
/// engine's Inspector. Prefabs are inactive objects; clips, sprites and textures are blank
/// placeholders with a name. The player spawns facing +z (forward); pickups stand ahead of it,
/// the lava to its left, the stair ramp to its right, the door behind it, and the three enemies
/// far ahead, facing away.
/// </summary>
public static class Level
{
    /// <summary>
    /// Program.Status looks these names up with GameObject.Find to report each enemy's health, so
    /// they must match the names passed to Enemy in Build, or that enemy is always reported as
    /// gone.
    /// </summary>
    public static readonly string[] EnemyNames = { "hooligan", "gunner", "reaper" };

    public static void Build()
    {
        // Reset comes first, so a second Build starts from an empty scene, frame 0 and the fixed
        // random seed instead of adding to the old objects.
        Engine.Reset();
        // The floor's centre is at y -0.5 and its height is 1, so its top face lies at y 0. The
        // four outer walls stand at ±30, the edges of this 60 by 60 floor.
        Solid("Floor", new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60));
        Solid("North Wall", new Vector3(0, 1.5f, 30), new Vector3(60, 3, 1));
        Solid("South Wall", new Vector3(0, 1.5f, -30), new Vector3(60, 3, 1));
        Solid("East Wall", new Vector3(30, 1.5f, 0), new Vector3(1, 3, 60));
        Solid("West Wall", new Vector3(-30, 1.5f, 0), new Vector3(1, 3, 60));
        // The two halves leave a gap for the door. Each is 28.5 wide and centred at ±15.75, so it
        // spans from ±1.5 to ±30, which leaves x -1.5 to 1.5 open: exactly the 3-wide Door panel
        // that BuildDoor places at z -10.
        Solid("Door Wall West", new Vector3(-15.75f, 1.5f, -10), new Vector3(28.5f, 3, 0.5f));
        Solid("Door Wall East", new Vector3(15.75f, 1.5f, -10), new Vector3(28.5f, 3, 0.5f));
        // The spawn points are empty objects tagged SpawnPoint, carrying nothing but a position.
        Obj("SpawnPoint1", null, new Vector3(0, 1, 0)).tag = "SpawnPoint";
        Obj("SpawnPoint2", null, new Vector3(0, 1, -3)).tag = "SpawnPoint";

        // The rocket explosion grows to scale 5 and the plasma one to 1.5. Both must exist before
        // the projectiles that reference them, and the projectiles must exist before BuildPlayer
        // hands them to the weapons.
        GameObject explosion = Explosion("Explosion", false, 5);
        GameObject plasmaExplosion = Explosion("PlasmaExplosion", true, 1.5f);
        BuildPlayer(Projectile("PlasmaBall", false, plasmaExplosion), Projectile("Rocket", true, explosion));

        // The pickups stand in two columns at x 0 and x 3, spaced 3 apart along z. Each call
        // returns the collectableScript so that one field can say what it gives. SmgAmmo gives
        // pistol ammo, the ammoType of the Thompson weapon in BuildPlayer, and the weaponName
        // strings equal the lower-cased weapon names there.
        Pickup("SmgAmmo", new Vector3(0, 1, 3)).ammoType = "pistol";
        Pickup("Thompson", new Vector3(0, 1, 6)).weaponName = "thompson";
        Pickup("ChaingunAmmo", new Vector3(0, 1, 9)).ammoType = "chaingun";
        Pickup("HealthPack", new Vector3(0, 1, 12)).health = true;
        Pickup("Chaingun", new Vector3(3, 1, 3)).weaponName = "chaingun";
        Pickup("Plasmagun", new Vector3(3, 1, 6)).weaponName = "plasmagun";
        Pickup("RocketLauncher", new Vector3(3, 1, 9)).weaponName = "rocketlauncher";
        Pickup("PlasmaAmmo", new Vector3(3, 1, 12)).ammoType = "plasma";
        Pickup("Rockets", new Vector3(3, 1, 15)).ammoType = "rocket";

        // The ragdoll template is a root with one Torso child that has a Rigidbody and a box
        // collider. The root is switched off only after the child is attached, so the whole
        // hierarchy ends up inactive.
        GameObject ragdoll = Obj("HooliganRagdoll", null, Vector3.zero);
        GameObject limb = Obj("Torso", ragdoll.transform, Vector3.zero);
        limb.AddComponent<Rigidbody>();
        Box(limb, new Vector3(0.6f, 1.6f, 0.6f));
        ragdoll.SetActive(false);
        Enemy("hooligan", new Vector3(0, 1, 25), "melee").ragdollOnDeath = true;
        Enemy("gunner", new Vector3(-6, 1, 25), "hitscan");
        Enemy("reaper", new Vector3(6, 1, 25), "melee");
        // This runs after all three Enemy calls, so every enemy gets the shared ragdoll and the
        // large rocket explosion, although only the hooligan has ragdollOnDeath set.
        foreach (var e in Object.FindObjectsOfType<enemyScript>())
        {
            e.hooliganRagdoll = ragdoll;
            e.explosion = explosion;
        }

        BuildDoor();
        // The lava is a 4 by 0.5 by 4 trigger centred at y 0.25, so its box spans y 0 to 0.5,
        // resting on the floor's top.
        GameObject lava = Zone("Lava", new Vector3(-10, 0.25f, 0), new Vector3(4, 0.5f, 4));
        lava.AddComponent<lavaScript>().burnDamage = 10;
        // The Renderer is added before the renderer field is set, because GetComponent on the next
        // lines needs it present to hand it to scrollTexture.
        lava.AddComponent<Renderer>();
        var scroll = lava.AddComponent<scrollTexture>();
        scroll.renderer = lava.GetComponent<Renderer>();
        scroll.scrollSpeed = 0.5f;
        scroll.textureName = "_MainTex";
        scroll.offset = new Vector2(1, 0);

        // The ramp is a trigger whose box spans y 0 to 2 and x 8 to 12. Its ForceDir and Stairs
        // children both sit at the ramp's centre.
        GameObject ramp = Zone("StairRamp", new Vector3(10, 1, 0), new Vector3(4, 2, 4));
        var glue = ramp.AddComponent<stairRampGlue>();
        glue.forceDir = Obj("ForceDir", ramp.transform, Vector3.zero).transform;
        glue.forceDir.localRotation = Quaternion.Euler(-30, 180, 0);
        glue.diagonalStair = Obj("Stairs", ramp.transform, Vector3.zero).transform;
        glue.glueForceDiagonal = 0.5f;
        glue.glueForceDown = 0.2f;
        glue.speedBoost = 8;
        // This is the same value as the walkSpeed that BuildPlayer gives the player.
        glue.originalPlayerSpeed = 5;

        GameObject spinner = Solid("Spinner", new Vector3(-5, 1, 10), Vector3.one);
        spinner.AddComponent<rotateObject>().rotationVector = Vector3.up;
        spinner.GetComponent<rotateObject>().rotationSpeed = 90;
        Solid("Block", new Vector3(-5, 1, 14), Vector3.one).AddComponent<palikanpyoritys>();
        Obj("Dortetra", null, new Vector3(-5, 1, 18)).AddComponent<dortetraScript>().sprites = new[] { new Sprite { name = "dortetra" } };
        Obj("Map", null, Vector3.zero).AddComponent<mapCullingScript>();
    }

    /// <summary>
    /// Creates the player at z -6, three units behind SpawnPoint2, with a Rigidbody, a 1 by 2 by 1
    /// collider and a playerScript wired to everything it references: audio sources, cameras,
    /// weapons, HUD, and the message and bullet-hole templates. The projectile templates come in as
    /// arguments because the weapons built here must point at them.
    /// </summary>
    static void BuildPlayer(GameObject plasmaBall, GameObject rocket)
    {
        GameObject player = Obj("Player", null, new Vector3(0, 1, -6));
        player.tag = "Player";
        var body = player.AddComponent<Rigidbody>();
        Box(player, new Vector3(1, 2, 1));
        var p = player.AddComponent<playerScript>();
        // The script is disabled as soon as it is added. It still gets Awake, which ignores
        // enabled, but no Start, FixedUpdate or Update until it is enabled again.
        p.enabled = false;
        player.AddComponent<setupLocalPlayer>();
        p.playerRb = body;
        p.walkSpeed = 5;
        p.jumpForce = 8;
        p.jumpApex = 3;
        p.jumpSlowMultiplier = 1;
        p.jumpScale = 50;
        p.fallMultiplier = 1;
        p.gravity = -9.81f;
        p.gravityMultiplier = 1;
        p.gravityScale = 2;
        p.groundedLimit = 0.125f;
        p.groundDistanceRayLength = 0.5f;
        p.recoilFOVChange = 56;
        p.recoilFOVStepAmount = 2;
        p.cameraHeight = 0.75f;
        p.legCamFOVSpeed = 2;
        p.legCamFOVChange = 70;
        p.footStepVolume = 0.5f;
        p.gunshotVolume = 0.8f;
        p.pickupVolume = 0.7f;
        p.playerVolume = 1;
        p.fallImpactVolume = 0.6f;
        // The collider is 2 high and centred on the player, so its bottom is 1 below centre. An
        // origin at -0.875 therefore sits 0.125 above the bottom, the same figure as
        // groundedLimit.
        p.raycastOrigin = Obj("RaycastOrigin", player.transform, new Vector3(0, -0.875f, 0)).transform;
        p.gunFireSource = Audio(player);
        p.gunFireSource2 = Audio(player);
        p.gunFireSource3 = Audio(player);
        p.gunFireSourceToUse = p.gunFireSource;
        p.playerAudio = Audio(player);
        // These are five placeholder clips in this order: index 0 unused, 1 jump, 2 grunt, 3 bell,
        // 4 death.
        p.playerAudioClips = Clips("unused", "jump", "grunt", "bell", "death");
        p.footstepAudio = Audio(player);
        p.footstepSounds = Clips("step", "jumpstep");
        p.fallAudio = Audio(player, "land");

        // cameraHeight was set to 0.75 above, so with the player at y 1 the camera starts at y
        // 1.75. The weapon, weapon-model and leg cameras are its children and follow it.
        GameObject cam = Obj("PlayerCamera", player.transform, new Vector3(0, p.cameraHeight, 0));
        // The Camera helper adds every camera disabled. Only the leg camera is switched back on
        // below.
        p.playCam = Camera(cam);
        cam.AddComponent<SimpleSmoothMouseLook>();
        cam.AddComponent<Grayscale>().textureRamp = new Texture { name = "ramp" };
        cam.GetComponent<Grayscale>().rampOffset = 0.1f;
        cam.AddComponent<Animation>();
        p.weaponCam = Camera(Obj("WeaponCamera", cam.transform, Vector3.zero));
        p.weaponModelCam = Camera(Obj("WeaponModelCamera", cam.transform, Vector3.zero));
        p.legCam = Camera(Obj("LegCamera", cam.transform, Vector3.zero));
        p.legCam.enabled = true;
        p.gunRayOrigin = Obj("GunRayOrigin", cam.transform, Vector3.zero).transform;

        // The slot order is 0 Leg, 1 Thompson, 2 Chaingun, 3 Plasmagun and 4 RocketLauncher; the
        // indices 0 and 2 below and the sprite and world-model arrays all follow it. The numeric
        // arguments are damage and then fireRate, and only the two projectile guns get a template.
        p.weapons = new[]
        {
            Weapon(cam, "Leg", "leg", "leg", 20, 40, null),
            Weapon(cam, "Thompson", "pistol", "pistol", 15, 10, null),
            Weapon(cam, "Chaingun", "chaingun", "chaingun", 10, 5, null),
            Weapon(cam, "Plasmagun", "projectile", "plasma", 25, 10, plasmaBall),
            Weapon(cam, "RocketLauncher", "projectile", "rocket", 40, 80, rocket),
        };
        // Only the leg is marked available here, and it gets ammunition 1.
        p.weapons[0].GetComponent<weaponScript>().ammunition = 1;
        p.weapons[0].GetComponent<weaponScript>().isAvailable = true;
        var chaingun = p.weapons[2].GetComponent<weaponScript>();
        chaingun.gunName = "chaingun";
        chaingun.barrelSpinSpeed = 720;
        Obj("ChaingunBarrel", p.weapons[2].transform, Vector3.zero);
        // Each weapon gets a world model named after it plus Model, parented to the player rather
        // than the camera. The assignment inside Select also stores that model in the weapon's
        // worldModel, so both arrays hold the same objects in slot order.
        p.weaponWorldModels = p.weapons.Select(w => w.GetComponent<weaponScript>().worldModel = Obj(w.name + "Model", player.transform, Vector3.zero)).ToArray();

        GameObject canvas = Obj("Canvas", player.transform, Vector3.zero);
        GameObject bar = Obj("Status Bar", canvas.transform, Vector3.zero);
        p.statusBar = bar;
        p.statusHealth = Obj("Health", bar.transform, Vector3.zero).AddComponent<Text>();
        p.statusAmmo = Obj("Ammo", bar.transform, Vector3.zero).AddComponent<Text>();
        p.statusGun = Obj("Gun", bar.transform, Vector3.zero).AddComponent<Image>();
        // There is one placeholder sprite per weapon, named like it and in slot order.
        p.statusGunSprites = p.weapons.Select(w => new Sprite { name = w.name }).ToArray();
        p.bloodTexture = Obj("Blood", canvas.transform, Vector3.zero).AddComponent<Image>();
        p.crosshair = Obj("Crosshair", canvas.transform, Vector3.zero).AddComponent<Image>();
        p.skull = Obj("Skull", canvas.transform, Vector3.zero).AddComponent<Image>();
        p.skull.color = new Color(0.9f, 0.8f, 0.1f, 1);
        // The message template stays inactive and unparented. Level.Message only reads Text on
        // objects named Message(Clone), so only a clone of it ever shows a message.
        GameObject message = Obj("Message", null, Vector3.zero);
        p.statusText = message.AddComponent<Text>();
        message.SetActive(false);

        // The bullet-hole template carries a Light of intensity 35 that bulletHoleLight gets. It
        // is switched off before being handed to the player.
        GameObject hole = Obj("BulletHole", null, Vector3.zero);
        var fade = hole.AddComponent<bulletHoleLight>();
        fade.light = hole.AddComponent<Light>();
        fade.light.intensity = 35;
        hole.SetActive(false);
        p.bulletHole = hole;
    }

    /// <summary>
    /// Builds one weapon under the camera, tagged Weapon, with its muzzle flash 1 ahead and its
    /// projectile origin 1.2 ahead along local z. gunName is the lower-cased name, so
    /// RocketLauncher becomes rocketlauncher, matching the pickup's weaponName. Every weapon gets
    /// maxAmmo 200 and projectileLife 3, even one whose projectile is null.
    /// </summary>
    static GameObject Weapon(GameObject cam, string name, string gunType, string ammoType, float damage, float fireRate, GameObject projectile)
    {
        GameObject g = Obj(name, cam.transform, Vector3.zero);
        g.tag = "Weapon";
        var w = g.AddComponent<weaponScript>();
        w.gunType = gunType;
        w.ammoType = ammoType;
        w.gunName = name.ToLower();
        w.damage = damage;
        w.fireRate = fireRate;
        w.maxAmmo = 200;
        // The two clips are named from the weapon, for example ThompsonShot and ThompsonShot2.
        w.gunSounds = Clips(name + "Shot", name + "Shot2");
        w.muzzleFlash = Obj("MuzzleFlash", g.transform, new Vector3(0, 0, 1));
        var flash = w.muzzleFlash.AddComponent<muzzleFlashRotate>();
        flash.speed = 360;
        flash.direction = Vector3.forward;
        w.muzzleFlash.SetActive(false);
        w.projectile = projectile;
        w.projectileOrigin = Obj("ProjectileOrigin", g.transform, new Vector3(0, 0, 1.2f));
        w.projectileLife = 3;
        return g;
    }

    /// <summary>
    /// Builds an inactive projectile template: a Rigidbody without gravity, a 0.3 box and an audio
    /// source. isRocket picks the numbers, speed 15, damage 40 and no spin for a rocket, and speed
    /// 20, damage 25 and spin axis (1,1,0) for plasma. A rocket stores its explosion in
    /// explosionObj and gets a RocketModel child, while plasma stores it in plasmaBallExplosionObj,
    /// so exactly one of those two fields is set.
    /// </summary>
    static GameObject Projectile(string name, bool isRocket, GameObject explosion)
    {
        GameObject g = Obj(name, null, Vector3.zero);
        g.AddComponent<Rigidbody>().useGravity = false;
        Box(g, new Vector3(0.3f, 0.3f, 0.3f));
        Audio(g);
        var s = g.AddComponent<projectileScript>();
        s.isRocket = isRocket;
        s.projectileSpeed = isRocket ? 15 : 20;
        s.damage = isRocket ? 40 : 25;
        s.projectileBounceLimit = 2;
        s.projectileSounds = Clips("bounce", isRocket ? "rocketLoop" : "plasmaHum");
        s.spinAxis = isRocket ? Vector3.zero : new Vector3(1, 1, 0);
        s.explosionDelay = 0.3f;
        if (isRocket)
        {
            s.rocket = Obj("RocketModel", g.transform, Vector3.zero);
            s.explosionObj = explosion;
        }
        else
            s.plasmaBallExplosionObj = explosion;
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Builds an inactive explosion template with a size-1 trigger box, an audio source with a
    /// named clip, a light and an ExplosionVisFX child. The two explosions Build makes differ only
    /// in isPlasma and maximum scale; damage 30, grow speed 10 and push force 10 are shared.
    /// </summary>
    static GameObject Explosion(string name, bool isPlasma, float maxScale)
    {
        GameObject g = Obj(name, null, Vector3.zero);
        Box(g, Vector3.one, true);
        var e = g.AddComponent<explosionScript>();
        e.explosionSound = Audio(g);
        e.explosionSoundClip = new AudioClip { name = name + "Sound" };
        e.explosionLight = g.AddComponent<Light>();
        e.isPlasmaExplosion = isPlasma;
        e.explosionGrowSpeed = 10;
        e.explosionMaxScale = maxScale;
        e.explosionDamage = 30;
        e.distanceFactor = 1;
        e.explosionPushForce = 10;
        Obj("ExplosionVisFX", g.transform, Vector3.zero);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Builds a 1 by 2 by 1 pickup trigger on layer 2 through Zone, with audio, a pickupObj child
    /// and a collectableScript. Its kind comes from the name: ammunition if the name contains Ammo
    /// or is exactly Rockets, and a weapon if it is neither ammunition nor HealthPack. So SmgAmmo
    /// is ammunition, Thompson is a weapon and HealthPack is neither, while Rockets, lacking Ammo,
    /// would become a weapon without its explicit check.
    /// </summary>
    static collectableScript Pickup(string name, Vector3 position)
    {
        GameObject g = Zone(name, position, new Vector3(1, 2, 1));
        Audio(g);
        Obj("pickupObj", g.transform, Vector3.zero);
        var c = g.AddComponent<collectableScript>();
        c.pickupSounds = Clips("pickup", "heal");
        c.ammunition = name.Contains("Ammo") || name == "Rockets";
        c.ammunitionAmount = 20;
        c.healthAmount = 25;
        c.weapon = !c.ammunition && name != "HealthPack";
        return c;
    }

    /// <summary>
    /// Builds an enemy tagged Enemy with a Rigidbody, a NavMeshAgent, a solid 1 by 2 by 1 box and a
    /// wider 2.5 by 2 by 2.5 trigger that is kept in triggerCollider. All enemies share health 60
    /// and seeDistance 15. Only type hitscan gets a HitscanOrigin and three gun audio sources; the
    /// other types leave those fields unset.
    /// </summary>
    static enemyScript Enemy(string name, Vector3 position, string type)
    {
        GameObject g = Obj(name, null, position);
        g.tag = "Enemy";
        g.AddComponent<Rigidbody>();
        g.AddComponent<NavMeshAgent>();
        Box(g, new Vector3(1, 2, 1));
        var e = g.AddComponent<enemyScript>();
        e.triggerCollider = Box(g, new Vector3(2.5f, 2, 2.5f), true);
        e.enemyAudio = Audio(g);
        e.enemySounds = Clips("alert", "pain", "death");
        e.enemyBody = Obj("enemyBody", g.transform, Vector3.zero);
        Box(e.enemyBody, new Vector3(0.2f, 1.8f, 0.2f));
        // The Animator goes on the enemyBody child, not on the root that holds enemyScript.
        e.enemyAnim = e.enemyBody.AddComponent<Animator>();
        e.muzzleFlash = Obj("MuzzleFlash", g.transform, new Vector3(0, 0.5f, 0.6f));
        e.muzzleFlash.SetActive(false);
        e.health = 60;
        e.meleeDamage = 10;
        e.meleeDelay = 1;
        e.hitscanDamage = 8;
        e.hitscanDelay = 1;
        e.seeDistance = 15;
        e.enemyType = type;
        e.enemyName = name;
        if (type == "hitscan")
        {
            e.hitscanOrigin = Obj("HitscanOrigin", g.transform, new Vector3(0, 0.5f, 0));
            e.gunAudio = Audio(g, "gunshot");
            e.gunAudio2 = Audio(g, "gunshot");
            e.gunAudio3 = Audio(g, "gunshot");
        }
        return e;
    }

    /// <summary>
    /// The door is a 3 by 2 by 4 trigger zone around z -10 plus a solid 3 by 3 by 0.5 panel filling
    /// the gap between the door walls. doorScript lives on the zone and is handed the panel's
    /// collider and transform. The panel spans y 0 to 3, so yMoveAmount 3 equals its full height.
    /// </summary>
    static void BuildDoor()
    {
        GameObject zone = Zone("DoorZone", new Vector3(0, 1, -10), new Vector3(3, 2, 4));
        GameObject panel = Solid("Door", new Vector3(0, 1.5f, -10), new Vector3(3, 3, 0.5f));
        var d = zone.AddComponent<doorScript>();
        d.doorMoveSpd = 5;
        d.doorCol = panel.GetComponent<Collider>();
        d.doorObjTransform = panel.transform;
        d.yMoveAmount = 3;
        d.doorOpenStayDuration = 1;
        d.doorAudio = Audio(zone, "doorMove");
    }

    /// <summary>
    /// The object is parented with worldPositionStays false and only then given its position. That
    /// position is therefore local to the parent when one is given, and world when parent is null.
    /// </summary>
    static GameObject Obj(string name, Transform parent, Vector3 localPosition)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = localPosition;
        return g;
    }

    /// <summary>
    /// A visible solid box: a non-trigger BoxCollider plus a Renderer.
    /// </summary>
    static GameObject Solid(string name, Vector3 position, Vector3 size)
    {
        GameObject g = Obj(name, null, position);
        Box(g, size);
        g.AddComponent<Renderer>();
        return g;
    }

    // A trigger on layer 2, so that shots and the ground check pass through it.
    static GameObject Zone(string name, Vector3 position, Vector3 size)
    {
        GameObject g = Obj(name, null, position);
        g.layer = 2;
        Box(g, size, true);
        return g;
    }

    /// <summary>
    /// Adds a BoxCollider of the given size that is solid unless trigger is true. It is returned so
    /// callers such as Enemy can keep a reference to it.
    /// </summary>
    static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false)
    {
        var b = g.AddComponent<BoxCollider>();
        b.size = size;
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>
    /// The camera starts disabled, so each caller must enable the cameras it wants running.
    /// </summary>
    static Camera Camera(GameObject g)
    {
        var c = g.AddComponent<Camera>();
        c.enabled = false;
        return c;
    }

    /// <summary>
    /// When a clip name is given, it becomes a blank clip of that name; otherwise the clip is left
    /// unset.
    /// </summary>
    static AudioSource Audio(GameObject g, string clip = null)
    {
        var a = g.AddComponent<AudioSource>();
        if (clip != null) a.clip = new AudioClip { name = clip };
        return a;
    }

    /// <summary>
    /// Makes one blank clip per name, in argument order.
    /// </summary>
    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();

    /// <summary>The message on the player's screen, or null.</summary>
    public static string Message() => Object.FindObjectsOfType<Text>()
        .Where(t => t.gameObject.name == "Message(Clone)" && t.text != "").Select(t => t.text).LastOrDefault();
}
