/*
 * Drives the Alpha scene through host commands to check its moving fittings and presentation.
 * These cover lever-swung doors, a toggled door animator, billboards and a spinning chandelier,
 * crate pushing, the low-resolution render path, the player's animator flags, volume sliders and
 * the sound-clip lookup. Each test loads the scene afresh, so no state carries over between them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FittingsTests
{
    /// <summary>
    /// Compares local rotations to within half a degree and uses the object's name as the failure
    /// message.
    /// </summary>
    static void Turned(Quaternion expected, string objectName) =>
        Assert.True(Quaternion.Angle(expected, Host.Find(objectName).transform.localRotation) < 0.5f, objectName);

    /// <summary>
    /// Vectors count as equal within 0.01, which absorbs float drift from physics and transforms.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{expected} != {actual}");

    [Fact]
    public void LeversSwingTheHatchAboutZAndTheGateAboutYToAOrBAndBack()
    {
        Game.Load("Alpha");
        // Stop A turns each fitting by -90 degrees and stop B by +90: about Z for the hatch and
        // about Y for the gate. The 0.6 s wait lets each swing finish before the angle is read.
        Game.Run("wait 0.1", "click Cellar_Hatch ToggleDoorStopA", "click Iron_Gate ToggleDoorStopB", "wait 0.6");
        Turned(Quaternion.Euler(0f, 0f, -90f), "Cellar Hatch");
        Turned(Quaternion.Euler(0f, 90f, 0f), "Iron Gate");

        // Clicking the same stop a second time sends the fitting back to identity rather than
        // further round.
        Game.Run("click Cellar_Hatch ToggleDoorStopA", "click Iron_Gate ToggleDoorStopB", "wait 0.6");
        Turned(Quaternion.identity, "Cellar Hatch");
        Turned(Quaternion.identity, "Iron Gate");

        Game.Run("click Cellar_Hatch ToggleDoorStopB", "click Iron_Gate ToggleDoorStopA", "wait 0.6");
        Turned(Quaternion.Euler(0f, 0f, 90f), "Cellar Hatch");
        Turned(Quaternion.Euler(0f, -90f, 0f), "Iron Gate");

        // The other lever pulled while they swing shut takes over: each swings open the other way.
        Game.Run("click Cellar_Hatch ToggleDoorStopB", "click Iron_Gate ToggleDoorStopA", "wait 0.2");
        // The longer 0.9 s wait allows for the longer arc, from wherever 0.2 s of closing left
        // each fitting to the far stop.
        Game.Run("click Cellar_Hatch ToggleDoorStopA", "click Iron_Gate ToggleDoorStopB", "wait 0.9");
        Turned(Quaternion.Euler(0f, 0f, -90f), "Cellar Hatch");
        Turned(Quaternion.Euler(0f, 90f, 0f), "Iron Gate");
    }

    [Fact]
    public void EachEPressFlipsTheStableDoorFramesIsOpen()
    {
        Game.Load("Alpha");
        Animator frame = Game.Get<Animator>("Stable Door Frame");
        Game.Run("key E");
        Assert.True(frame.GetBool("IsOpen"));
        // The second press comes after a short wait. Each press flips the flag rather than setting
        // it.
        Game.Run("wait 0.1", "key E");
        Assert.False(frame.GetBool("IsOpen"));
    }

    [Fact]
    public void BillboardsFaceTheCameraAndTheChandelierTurnsAtItsSpeed()
    {
        Game.Load("Alpha");
        Quaternion before = Host.Find("Chandelier").transform.localRotation;
        Game.Run("wait 1");
        // One second of turning adds exactly 90 degrees about local Y, so the chandelier spins at
        // 90 degrees per second.
        Turned(before * Quaternion.Euler(0f, 90f, 0f), "Chandelier");

        Game.Stand(0f, 3f, 0f);
        Game.Run("look 30 -20");
        Transform camera = Camera.main.transform, banner = Host.Find("Banner").transform;
        // The two billboards follow different rules. The banner's forward points from the banner
        // to the camera's position, while the glow copies the camera's own forward.
        Near((camera.position - banner.position).normalized, banner.forward);
        Near(camera.forward, Host.Find("Torch Glow").transform.forward);
    }

    [Fact]
    public void WalkingIntoTheCratePushesItOnlyOnItsLayerWhenNotKinematicNorFromAbove()
    {
        Game.Load("Alpha");
        CharacterController player = Game.Get<CharacterController>("Player");
        Rigidbody crate = Game.Get<Rigidbody>("Crate");
        // The player faces yaw -90, so forward input drives them along -x into the crate.
        Game.Stand(-0.75f, -1f, -90f);
        Game.Run("wait 0.1");
        // Each of these three moves is blocked by exactly one rule in turn: a move that is mostly
        // downward, a kinematic crate, and a crate off the pushable layer. The crate still has
        // zero velocity after all three.
        player.Move(new Vector3(-0.1f, -1f, 0f));
        crate.isKinematic = true;
        player.Move(new Vector3(-0.1f, 0f, 0f));
        crate.isKinematic = false;
        crate.gameObject.layer = 0;
        player.Move(new Vector3(-0.1f, 0f, 0f));
        Assert.Equal(Vector3.zero, crate.velocity);

        crate.gameObject.layer = Scenes.PushableLayer;
        Game.Run("move 0 1 0.02");
        // The push is purely horizontal along the player's heading, with no y part.
        Near(new Vector3(-1.1f, 0f, 0f), crate.velocity);
    }

    [Fact]
    public void TheMainCameraRendersIntoASmallPointTextureShownEnlargedOnAnOverlay()
    {
        Game.Load("Alpha");
        RenderTexture texture = Camera.main.targetTexture;
        Assert.Equal((320, 240, FilterMode.Point), (texture.width, texture.height, texture.filterMode));
        RawImage image = Game.Get<RawImage>("LowResOutput");
        Assert.Same(texture, image.texture);
        Assert.Equal(RenderMode.ScreenSpaceOverlay, Game.Get<Canvas>("LowResOutputCanvas").renderMode);
        // The 320x240 texture is shown three times larger, at 960x720, matching the window size,
        // so each rendered pixel covers a 3x3 block.
        Assert.Equal((960f, 720f), (image.rectTransform.sizeDelta.x, image.rectTransform.sizeDelta.y));
        Assert.Equal((960, 720, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
    }

    [Fact]
    public void ThePlayersAnimatorWalksRunsWithShiftAndWalkBothDownJumpsAndCrouches()
    {
        Game.Load("Alpha");
        Animator animator = Game.Get<Animator>("Player");
        // Walk and Shift pressed in separate commands only walk; running needs them together.
        Game.Run("button Walk", "key LeftShift", "button Walk");
        Assert.True(animator.GetBool("IsWalking"));
        Assert.False(animator.GetBool("IsRunning"));
        Game.Run("button Walk key LeftShift", "button Jump", "key C");
        Assert.True(animator.GetBool("IsRunning") && animator.GetBool("IsJumping") && animator.GetBool("IsCrouching"));

        // Shift held while Walk is pressed, or Walk held while Shift is pressed, runs too.
        foreach ((string held, string pressed) in new[] { ("key LeftShift", "button Walk"), ("button Walk", "key LeftShift") })
        {
            // The scene is reloaded so the flags left from the first part cannot make this case
            // pass.
            Game.Load("Alpha");
            Game.Run($"hold {held} on", "wait 0.1", pressed);
            Assert.True(Game.Get<Animator>("Player").GetBool("IsRunning"), held);
        }
    }

    [Fact]
    public void SlidersSetTheVolumesAndTheLookupServesItsClipsToPickupsAndDoors()
    {
        Game.Load("MainMenu");
        Game.Run("click Sound_Manager ChangeMusicVolume 0.5", "click Sound_Manager ChangeSFXVolume 0.25");
        SoundManager sound = Game.Get<SoundManager>("Sound Manager");
        Assert.Equal(0.5f, ((AudioSource)Scenes.Get(sound, "musicSource")).volume);
        Assert.Equal(0.25f, ((AudioSource)Scenes.Get(sound, "sfxSource")).volume);

        Game.Load("Alpha");
        Game.Run("wait 0.1");
        // The lookup is filled from scene data, so it has to be read after the scene has had time
        // to start.
        Assert.Equal(5, AudioManager.sfxAudioClipsLookup.Count);
        Assert.All(AudioManager.sfxAudioClipsLookup, clip => Assert.Equal(clip.Key, clip.Value.name));
        // The two stand-and-interact steps each face a different object, one a pickup and one a
        // door, and each logs its own clip name.
        Game.Stand(0f, 2f, 90f);
        Game.Run("action Interact");
        Game.Stand(0f, 9f, 0f);
        Game.Run("action Interact");
        Assert.Contains("[sound] NormalPickupSound", Game.Output);
        Assert.Contains("[sound] DoorSound", Game.Output);
    }
}
