/*
 * Each test advances the scene with Run and then reads P's public fields, HUD texts, audio sources
 * and camera transforms to check movement, mouse look, jumping, damage, death and respawn, and
 * on-screen messages. Positions are compared as two-decimal ToString text or to a set number of
 * decimals, since the Vector3 stub has no tolerant equality.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : Play
{
    [Fact]
    public void SpawnsAtASpawnPointWithFullHealth()
    {
        Run("1");
        var spawns = GameObject.FindGameObjectsWithTag("SpawnPoint").Select(s => s.transform.position.ToString());
        Assert.Contains(P.transform.position.ToString(), spawns);
        Assert.Equal("100", P.statusHealth.text);
        Assert.False(P.blackAndWhiteShader.enabled);
    }

    [Fact]
    public void WalksAlongItsFacingAndTurnsWithTheMouse()
    {
        Vector3 start = P.transform.position;
        Run("10 Vertical=1");
        Assert.Equal(start.z + 1, P.transform.position.z, 2);
        Run("10 Horizontal=-1");
        Assert.Equal(start.x - 1, P.transform.position.x, 2);

        Run("10 MouseX=1");
        Run("20");
        float yaw = P.transform.rotation.eulerAngles.y;
        Assert.InRange(yaw, 10, 80);
        Assert.Equal(0, P.playCam.transform.localRotation.eulerAngles.x, 2);
        Vector3 before = P.transform.position, facing = P.transform.forward;
        Run("10 Vertical=1");
        // A dot product of 1 with the forward vector taken before the move means ten frames of
        // forward input, which moved z by 1 at the start, now move 1 unit along the turned facing.
        Assert.Equal(1, Vector3.Dot(P.transform.position - before, facing), 2);

        Run("10 MouseY=1");
        Assert.Equal(yaw, P.transform.rotation.eulerAngles.y, 2);
        // The pitch must lie between -90 and -10 degrees, which eulerAngles reports as 270 to 350
        // because its Wrap maps every angle into 0 to 360.
        Assert.InRange(P.playCam.transform.localRotation.eulerAngles.x, 270, 350);
    }

    [Fact]
    public void JumpsAndLandsBackOnTheFloor()
    {
        Run("10");
        // Stopping the sound here makes the isPlaying check below prove that the landing started
        // it again.
        P.fallAudio.Stop();
        Run("1 Space");
        Run("10");
        Assert.True(P.transform.position.y > 1.5f);
        Assert.False(P.isGrounded);
        Run("60");
        // Landing rests on the physics push-out, which lifts an overlapping body along its axis of
        // least overlap and zeroes its downward speed, so y settles instead of bouncing.
        Assert.Equal(1, P.transform.position.y, 3);
        Assert.True(P.isGrounded);
        Assert.True(P.fallAudio.isPlaying);
    }

    [Fact]
    public void TakesDamageAndDiesBelowTheLevel()
    {
        P.SendMessage("Hurt", 30f);
        Run("20");
        Assert.Equal("70", P.statusHealth.text);
        Assert.Null(Level.Message());
        // 100 - 30 - 65 leaves 5 health; only this second, larger hit is expected to show OUCH!.
        P.SendMessage("Hurt", 65f);
        Run("20");
        Assert.Equal("OUCH!", Level.Message());
        Put(P.gameObject, 40, 0);
        Run("25");
        Assert.True(P.transform.position.y < 0);
        Run("100");
        Assert.Equal(0, P.health);
        Assert.False(P.statusBar.activeSelf);
    }

    [Fact]
    public void DiesOnKAndRespawnsOnAClick()
    {
        var grayscale = P.blackAndWhiteShader;
        Run("1 K");
        Assert.False(P.statusBar.activeSelf);
        Assert.True(grayscale.enabled);
        Assert.Same(grayscale.textureRamp, grayscale.material.GetTexture("_RampTex"));
        Assert.Equal(grayscale.rampOffset, grayscale.material.GetFloat("_RampOffset"));
        // The skull's alpha must be 0 right after death although its colour is set.
        Assert.Equal(new Color(0.9f, 0.8f, 0.1f, 0), P.skull.color);
        Run("20 Vertical=1");
        Run("1 Mouse0");
        Run("1");
        Assert.Equal("100", P.statusHealth.text);
        Assert.True(P.statusBar.activeSelf);
        Assert.False(grayscale.enabled);
    }

    [Fact]
    public void QuitsOnEscape()
    {
        Run("1 Escape");
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void LocalPlayerSetupEnablesTheScriptCamerasAndCurrentModel()
    {
        Assert.True(P.enabled);
        Assert.True(P.playCam.enabled && P.weaponCam.enabled && P.weaponModelCam.enabled);
        Assert.Equal(new[] { true, false, false, false, false }, P.weaponWorldModels.Select(m => m.activeSelf));
    }

    [Fact]
    public void HudShowsHealthAmmoAndTypesOutMessages()
    {
        Assert.Equal("", P.statusAmmo.text);
        Assert.False(P.crosshair.enabled);
        // The message is written out over frames, so only PICKED is visible after five; later its
        // alpha must be partway through a fade, and after 40 more frames the message is cleared.
        P.SendMessage("GiveAmmo", new object[] { "pistol", 20 });
        Run("5");
        Assert.Equal("PICKED", Level.Message());
        Run("50");
        Assert.Equal("20", P.statusAmmo.text);
        Assert.True(P.crosshair.enabled);
        Assert.Equal("PICKED UP 20 SMG AMMO!", Level.Message());
        var text = Object.FindObjectsOfType<UnityEngine.UI.Text>().Single(t => t.text == Level.Message());
        Run("120");
        Assert.InRange(text.material.color.a, 0.01f, 0.79f);
        Run("40");
        Assert.Null(Level.Message());
    }

    [Fact]
    public void WalkingBobsTheCamerasAndPlaysSteps()
    {
        Run("20");
        Assert.Equal(Vector3.zero, P.weaponCam.transform.localPosition);
        Assert.Equal(P.cameraHeight, P.playCam.transform.localPosition.y);
        Assert.False(P.footstepAudio.isPlaying);
        Run("10 Vertical=1");
        Assert.True(P.weaponCam.transform.localPosition.x != 0 && P.weaponCam.transform.localPosition.y != 0);
        Assert.True(P.playCam.transform.localPosition.y < P.cameraHeight);
        Assert.True(P.footstepAudio.isPlaying);
    }
}
