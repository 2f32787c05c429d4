/*
 * Scene-level play tests that move the player with Put, step the game with Run and then check
 * health, enemy audio and motion, door height, lava burns, ramp physics, prop animation and render
 * queues against fixed numbers. Each test reads the scene objects it needs by name or type and
 * asserts on what the shared scene produces.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Play
{
    [Fact]
    public void EnemyFacingThePlayerNearbyHuntsAndAHurtOneHuntsFromAnyRange()
    {
        var hooligan = Enemy("hooligan");
        // Yaw 180 turns the hooligan toward negative z, where the player is placed; its z stays at
        // 25 while the player is 25 units away.
        hooligan.transform.rotation = Quaternion.Euler(0, 180, 0);
        Put(P.gameObject, 0, 0);
        Run("5");
        Assert.False(hooligan.enemyAudio.isPlaying);
        Assert.Equal(25, hooligan.transform.position.z, 3);

        // At z 10.5 the gap is 14.5, close enough for the hooligan to play its first sound and
        // start closing in.
        Put(P.gameObject, 0, 10.5f);
        Run("1");
        Assert.Same(hooligan.enemySounds[0], hooligan.enemyAudio.clip);
        Assert.True(hooligan.enemyAudio.isPlaying);
        Run("20");
        Assert.True(hooligan.transform.position.z < 24);

        var reaper = Enemy("reaper");
        // Ten damage is enough for the reaper to hunt although the player stays where the hooligan
        // first ignored it.
        reaper.SendMessage("Hurt", 10f);
        Run("20");
        Assert.True(reaper.transform.position.z < 24);

        hooligan.SendMessage("Hurt", 60f);
        Run("1");
        // A 60-point hit switches the clip to the third sound.
        Assert.Same(hooligan.enemySounds[2], hooligan.enemyAudio.clip);
    }

    [Fact]
    public void MeleeEnemyHurtsThePlayerInItsTriggerEveryDelayUntilItLeaves()
    {
        Put(P.gameObject, 0, 23.5f);
        Run("1");
        // One step inside the trigger costs about 10 health, and the next hit comes within the
        // following 55 steps.
        Assert.InRange(P.health, 89, 91);
        Run("55");
        Assert.InRange(P.health, 78, 82);
        Put(P.gameObject, 0, 15);
        Run("10");
        // Re-entering after leaving gives one more hit within 45 steps, down to about 70; once
        // outside, health stays fixed for 120 steps.
        Put(P.gameObject, 0, 23.5f);
        Run("45");
        Assert.InRange(P.health, 67, 73);
        Put(P.gameObject, 0, 15);
        float health = P.health;
        Run("120");
        Assert.Equal(health, P.health);
    }

    [Fact]
    public void GunnerShootsThePlayerOnSightWithASoundOnEachShot()
    {
        var gunner = Enemy("gunner");
        gunner.transform.rotation = Quaternion.Euler(0, 180, 0);
        Put(P.gameObject, -6, 16);
        Run("1");
        Assert.True(gunner.muzzleFlash.activeSelf);
        // The first shot lands on the first step, taking about 10 health.
        Assert.InRange(P.health, 89, 93);
        Assert.True(gunner.gunAudio.isPlaying);
        Run("350");
        Assert.True(gunner.gunAudio2.isPlaying && gunner.gunAudio3.isPlaying);
        Assert.True(P.health < 75);
    }

    [Fact]
    public void DeadEnemiesRagdollExplodeOrFallOverAndAreRemoved()
    {
        var hooligan = Enemy("hooligan");
        var gunner = Enemy("gunner");
        // This clone has its animator cleared, so it covers an enemy without enemyAnim.
        var plain = Object.Instantiate(gunner.gameObject, new Vector3(-15, 1, 25), Quaternion.identity).GetComponent<enemyScript>();
        plain.enemyAnim = null;
        Run("2");
        gunner.transform.rotation = Quaternion.Euler(0, 90, 0);
        foreach (string name in Level.EnemyNames) Enemy(name).SendMessage("Hurt", 100f);
        plain.SendMessage("Hurt", 100f);
        Run("1");
        Assert.NotNull(GameObject.Find("HooliganRagdoll(Clone)"));
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.True(hooligan.enemyBody == null && Enemy("reaper").enemyBody == null);
        Run("25");
        // A pitch of 290 to 330 means the gunner is tipping 30 to 70 degrees while keeping yaw 90.
        Assert.InRange(gunner.transform.rotation.eulerAngles.x, 290, 330);
        Assert.Equal(90, gunner.transform.rotation.eulerAngles.y, 1);
        Run("80");
        Assert.Null(Enemy("reaper"));
        Run("200");
        Assert.Null(Enemy("gunner"));
        // Unity's bool conversion is false for a destroyed object, so this checks that the clone
        // was removed.
        Assert.False(plain);
        Run("100");
        Assert.Null(Enemy("hooligan"));
    }

    [Fact]
    public void DoorOpensOnFInItsZoneStaysClosesAndCrushes()
    {
        Transform door = GameObject.Find("Door").transform;
        Put(P.gameObject, 0, -5);
        // F pressed at z -5, outside the zone, leaves the door at 1.5.
        Run("1 F");
        Run("20");
        Assert.Equal(1.5f, door.position.y);

        Put(P.gameObject, 0, -8.5f);
        Run("1");
        Run("1 F");
        Put(P.gameObject, 0, -5);
        float openedAt = 0;
        int framesUp = 0;
        for (int i = 0; i < 200; i++)
        {
            Run("1");
            // Records the height at which the door's collider first turns off, expected near 3.
            if (openedAt == 0 && !door.GetComponent<Collider>().enabled) openedAt = door.position.y;
            if (door.position.y > 4.4f) framesUp++;
        }
        Assert.Equal(3, openedAt, 0.1);
        // Above 4.4 for 50 to 60 of the 200 steps, then back at 1.5 without harm.
        Assert.InRange(framesUp, 50, 60);
        Assert.Equal(1.5f, door.position.y, 0.1);
        Assert.Equal(100, P.health);

        // Starting at y -1, the door ends back at -1 and does no damage.
        door.position = new Vector3(0, -1, -10);
        Put(P.gameObject, 0, -8.5f);
        Run("1");
        Run("1 F");
        Put(P.gameObject, 0, -5);
        Run("200");
        Assert.Equal(-1, door.position.y, 0.1);
        Assert.Equal(100, P.health);
        door.position = new Vector3(0, 1.5f, -10);

        Put(P.gameObject, 0, -10);
        Run("1");
        Run("1 F");
        Run("200");
        // Standing at -10, under the door, the closing door takes all health.
        Assert.Equal(0, P.health);
    }

    [Fact]
    public void LavaBurnsEveryHalfSecondInsideOnly()
    {
        Put(P.gameObject, -10, 0);
        Run("1");
        // Each burn is 5: one on entry, then two more in the next 50 steps, so one every 25.
        Assert.Equal(95, P.health);
        Run("50");
        Assert.Equal(85, P.health);
        Put(P.gameObject, 0, 0);
        Run("10");
        Put(P.gameObject, -10, 0);
        // Re-entering burns at once again: three burns in 51 steps, 85 to 70.
        Run("51");
        Assert.Equal(70, P.health);
        Put(P.gameObject, 0, 0);
        Run("60");
        Assert.Equal(70, P.health);
    }

    [Fact]
    public void StairRampLiftsGravityPushesAndChangesSpeedInsideOnly()
    {
        var glue = Object.FindObjectsOfType<stairRampGlue>().Single();
        Put(P.gameObject, 10, 0);
        Run("2");
        Assert.False(P.playerRb.useGravity);
        Assert.True(Vector3.Dot(P.playerRb.velocity, -glue.forceDir.forward) > 0);
        float z = P.transform.position.z;
        Run("10 Vertical=1");
        // 10 steps move 1.6 units on the ramp against 1 unit off it.
        Assert.Equal(z + 1.6f, P.transform.position.z, 2);

        Put(P.gameObject, 0, 0);
        Run("1");
        Assert.True(P.playerRb.useGravity);
        z = P.transform.position.z;
        Run("10 Vertical=1");
        Assert.Equal(z + 1, P.transform.position.z, 2);
    }

    [Fact]
    public void PropsTurnAndScrollAsTheirValuesSay()
    {
        Transform spinner = GameObject.Find("Spinner").transform, block = GameObject.Find("Block").transform;
        GameObject flash = Weapon(1).muzzleFlash;
        flash.SetActive(true);
        Material lava = GameObject.Find("Lava").GetComponent<Renderer>().material;
        float spun = spinner.rotation.eulerAngles.y, turned = block.rotation.eulerAngles.y, scrolled = lava.GetTextureOffset("_MainTex").x;
        Run("10");
        // Over 10 steps the spinner turns 18 degrees, the block 5, the flash reaches 72 on z and
        // the lava offset grows by 0.1.
        Assert.Equal(spun + 18, spinner.rotation.eulerAngles.y, 2);
        Assert.Equal(turned + 5, block.rotation.eulerAngles.y, 2);
        Assert.Equal(72, flash.transform.rotation.eulerAngles.z, 2);
        Assert.Equal(scrolled + 0.1f, lava.GetTextureOffset("_MainTex").x, 4);
    }

    [Fact]
    public void MapCullingPutsEveryRendererInQueue1999()
    {
        Assert.All(Object.FindObjectsOfType<Renderer>(), r => Assert.Equal(1999, r.material.renderQueue));
    }
}
