/*
 * Places P beside pickups and enemies with Put, fires or presses keys through Run, and checks
 * health, ammo pools, the selected weapon index, enemy health and spawned effects such as bullet
 * holes, plasma balls and explosions. Several tests set state with SendMessage and an object array
 * of a name and an amount, and some assert right after such a send without running a frame, so
 * those handlers must act at once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests : Play
{
    [Fact]
    public void HealthPackIsRefusedAtFullHealthAndHealsUpToTheCap()
    {
        GameObject pack = GameObject.Find("HealthPack");
        Object.Instantiate(pack, new Vector3(-3, 1, 12), Quaternion.identity);
        Put(P.gameObject, 0, 12);
        Run("5");
        // At full health the pack beside P is refused, so its pickup child stays and no message
        // shows.
        Assert.Equal(100, P.health);
        Assert.True(pack.transform.Find("pickupObj").gameObject.activeSelf);
        Assert.Null(Level.Message());

        Put(P.gameObject, 0, 0);
        // 40 damage leaves 60; the pack then adds 25 to give 85 and loses its pickupObj child.
        P.SendMessage("Hurt", 40f);
        Run("2");
        Put(P.gameObject, 0, 12);
        Run("15");
        Assert.Equal("85", P.statusHealth.text);
        Assert.Equal("+25 HEALTH!", Level.Message());
        Assert.Null(pack.transform.Find("pickupObj"));

        Put(P.gameObject, 0, 0);
        Run("2");
        Put(P.gameObject, 0, 12);
        // After 200 more frames on the same spot health is still 85 and the whole HealthPack
        // object is gone.
        Run("200");
        Assert.Equal("85", P.statusHealth.text);
        Assert.Null(GameObject.Find("HealthPack"));

        // The copy at -3, 12 gives 85 + 25 = 110, which is capped at 100 and reported as FULL
        // HEALTH!.
        Put(P.gameObject, -3, 12);
        Run("15");
        Assert.Equal("100", P.statusHealth.text);
        Assert.Equal("FULL HEALTH!", Level.Message());
    }

    [Fact]
    public void AmmoPickupFillsItsPoolAndSmgAmmoSwitchesToTheSmg()
    {
        // Chaingun ammo only fills its pool and keeps index 0, while the SMG ammo at 0, 3 goes
        // into pistolAmmo and switches to index 1.
        Put(P.gameObject, 0, 9);
        Run("30");
        Assert.Equal(20, P.chaingunAmmo);
        Assert.Equal("PICKED UP 20 CHAINGUN AMMO!", Level.Message());
        Assert.Equal(0, P.curWeaponIndex);
        Run("50");
        Assert.Null(GameObject.Find("ChaingunAmmo"));

        Put(P.gameObject, 0, 3);
        Run("60");
        Assert.Equal(20, P.pistolAmmo);
        Assert.Equal(1, P.curWeaponIndex);
    }

    [Fact]
    public void WeaponPickupMakesItAvailableAndSwitchesUp()
    {
        Put(P.gameObject, 3, 3);
        Run("50");
        Assert.Equal(50, P.chaingunAmmo);
        Assert.True(Weapon(2).isAvailable);
        Assert.Equal("PICKED UP A CHAINGUN!", Level.Message());
        Assert.Equal(2, P.curWeaponIndex);

        // An unknown name such as bfg must still mark slot 0 available and leave chaingun ammo at
        // 50.
        Weapon(0).isAvailable = false;
        P.SendMessage("GetWeapon", new object[] { "bfg", 10 });
        Assert.True(Weapon(0).isAvailable);
        Assert.Equal(50, P.chaingunAmmo);
    }

    [Fact]
    public void ScrollAndNumberKeysSwitchToAvailableSlots()
    {
        P.SendMessage("GiveAmmo", new object[] { "chaingun", 20 });
        P.SendMessage("GiveAmmo", new object[] { "plasma", 20 });
        Run("5 Scroll=1");
        Run("50");
        Assert.Equal(2, P.curWeaponIndex);
        Assert.InRange(P.weaponCam.fieldOfView, 58, 60);
        Run("1 Alpha1");
        Run("50");
        Assert.Equal(0, P.curWeaponIndex);
        Run("1 Alpha4");
        Run("50");
        Assert.Equal(3, P.curWeaponIndex);
        Run("1 Alpha2");
        Run("100");
        Assert.Equal(0, P.curWeaponIndex);

        Run("1 Alpha3");
        Run("50");
        Run("1 Mouse0 Scroll=1");
        Run("40 Mouse0");
        Assert.Equal(2, P.curWeaponIndex);
    }

    [Fact]
    public void SmgAndChaingunHitWhatIsAheadAndMarkWalls()
    {
        var hooligan = Enemy("hooligan");
        P.SendMessage("GiveAmmo", new object[] { "pistol", 5 });
        Run("60");
        Put(P.gameObject, 0, 15);
        Run("30 Mouse0");
        Assert.Equal(15, hooligan.health);
        Assert.Equal(3, P.pistolAmmo);
        Assert.Equal("3", P.statusAmmo.text);

        Put(P.gameObject, -3, 15);
        // Fires one frame at a time, up to 30 tries, until a hole exists, so the Single below
        // finds exactly one.
        for (int i = 0; i < 30 && Object.FindObjectsOfType<bulletHoleLight>().Length == 0; i++) Run("1 Mouse0");
        var hole = Object.FindObjectsOfType<bulletHoleLight>().Single();
        Assert.Equal(29.5f, hole.transform.position.z, 3);
        // A ray moving along +z, from z 15 toward the wall at 29.5, enters the box through its low
        // z face, for which the stub's slab test gives the normal (0, 0, -1); the hole's up vector
        // must equal that normal.
        Assert.Equal(new Vector3(0, 0, -1).ToString(), hole.transform.up.ToString());
        Run("2");
        Assert.InRange(hole.light.intensity, 1, 34);
        Run("10");
        Assert.Equal(0, hole.light.intensity);

        P.SendMessage("GiveAmmo", new object[] { "chaingun", 1 });
        Run("1 Alpha3");
        Run("50");
        Put(P.gameObject, 6, 15);
        Transform barrel = GameObject.Find("ChaingunBarrel").transform;
        Run("30 Mouse0");
        // One chaingun round leaves the reaper at 40 and empties the pool; firing again with no
        // ammo must leave it at 40.
        Assert.Equal(40, Enemy("reaper").health);
        Assert.NotEqual(0, barrel.localRotation.eulerAngles.y);
        Assert.Equal(0, P.chaingunAmmo);
        Run("1");
        Run("10 Mouse0");
        Assert.Equal(40, Enemy("reaper").health);
    }

    [Fact]
    public void KickHurtsTheEnemyAhead()
    {
        Run("30");
        Put(P.gameObject, 0, 20);
        Run("1 Mouse0");
        Run("10");
        Assert.Equal(40, Enemy("hooligan").health);
    }

    [Fact]
    public void PlasmaBallFliesAlongTheCameraHurtsAndBursts()
    {
        P.SendMessage("GetWeapon", new object[] { "plasmagun", 50 });
        Run("61");
        Assert.Equal(3, P.curWeaponIndex);
        Put(P.gameObject, 0, 15);
        Run("1 Mouse0");
        var ball = GameObject.Find("PlasmaBall(Clone)");
        Vector3 start = ball.transform.position;
        Run("5");
        // A zero cross product means the ball moved parallel to the camera's forward vector.
        Assert.Equal(0, Vector3.Cross(ball.transform.position - start, P.playCam.transform.forward).magnitude, 3);
        Run("30");
        Assert.Equal(35, Enemy("hooligan").health);
        Assert.Null(GameObject.Find("PlasmaBall(Clone)"));
        Assert.NotNull(GameObject.Find("PlasmaExplosion(Clone)"));

        Run("120");
        Weapon(3).projectile.GetComponent<projectileScript>().projectileBounceLimit = 0;
        Run("1 Mouse0");
        Run("40");
        Assert.Single(Object.FindObjectsOfType<explosionScript>());
        Run("20 MouseY=5");
        Run("1 Mouse0");
        var first = GameObject.Find("PlasmaBall(Clone)");
        Run("12 Mouse0");
        Assert.Equal(2, Object.FindObjectsOfType<projectileScript>().Length);
        Run("140");
        // The first ball must be destroyed by now, checked through the Object bool conversion,
        // while one projectile remains.
        Assert.False(first);
        Assert.Single(Object.FindObjectsOfType<projectileScript>());
        Run("20");
        Assert.Null(GameObject.Find("PlasmaBall(Clone)"));
    }

    [Fact]
    public void RocketExplodesWithSplashThatFallsOffAndThrowsThePlayer()
    {
        P.SendMessage("GetWeapon", new object[] { "rocketlauncher", 6 });
        Run("60");
        Assert.Equal(4, P.curWeaponIndex);
        var hooligan = Enemy("hooligan");
        var gunner = Enemy("gunner");
        Put(hooligan.gameObject, -1.5f, 29);
        Put(gunner.gameObject, -6, 28);
        Put(P.gameObject, -3, 15);
        Run("1 Mouse0");
        Run("80");
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        // Taking 60 as each enemy's starting health, the gunner must lose at least 1 and strictly
        // less than the hooligan, so splash damage falls off.
        Assert.InRange(60 - gunner.health, 1, 60 - hooligan.health - 1);

        Put(P.gameObject, 0, 0);
        Run("5 MouseY=-1");
        Run("20");
        Run("1 Mouse0");
        float top = 0;
        for (int i = 0; i < 50; i++)
        {
            Run("1");
            top = System.Math.Max(top, P.transform.position.y);
        }
        Assert.True(top > 1.2f);
        Assert.True(P.health < 100);
    }

    [Fact]
    public void RocketTouchingThePlayerExplodesThereOnlyAfterItsDelay()
    {
        var rocket = Object.Instantiate(Weapon(4).projectile, P.transform.position, Quaternion.identity);
        Run("2");
        Assert.Null(GameObject.Find("Explosion(Clone)"));
        Assert.False(rocket.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(100, P.health);

        Put(P.gameObject, -3, 10);
        Object.Instantiate(Weapon(4).projectile, new Vector3(-3, 1, 2), Quaternion.identity);
        Run("30");
        Vector3 blast = GameObject.Find("Explosion(Clone)").transform.position;
        Assert.Equal(-3, blast.x, 3);
        Assert.InRange(blast.z, 9, 10);
        Assert.True(P.health < 100);
    }

    [Fact]
    public void AddAmmoFillsAnUnpooledWeaponBelowItsMax()
    {
        Weapon(0).SendMessage("AddAmmo", new AmmoWrapper { ammoType = "leg", ammoAmount = 5 });
        Weapon(0).SendMessage("AddAmmo", new AmmoWrapper { ammoType = "pistol", ammoAmount = 5 });
        Run("1");
        // The two sends bring the count to 6; with maxAmmo then set to 6, a further send must
        // leave it at 6.
        Assert.Equal(6, Weapon(0).ammunition);
        Weapon(0).maxAmmo = 6;
        Weapon(0).SendMessage("AddAmmo", new AmmoWrapper { ammoType = "leg", ammoAmount = 5 });
        Assert.Equal(6, Weapon(0).ammunition);
    }
}
