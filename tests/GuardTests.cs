/*
 * Checks the guards' behaviour in the Alpha scene: patrol order and speed, sight-based chasing,
 * searching after losing the player, hearing footsteps, step timing, the catch sequence and the
 * barracks guard's trigger. Helpers load the scene, place the player or guard and run timed
 * commands. Later checks then read state, agent destinations and the console output captured since
 * load.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static EnemyChase.State;

public class GuardTests
{
    static EnemyChase Guard => Game.Get<EnemyChase>("Guard");
    static Animator GuardAnimator => Game.Get<Animator>("Guard");
    /// <summary>
    /// Counts every output line containing the text since the scene loaded. Callers subtract
    /// earlier counts to measure a single window.
    /// </summary>
    static int Count(string sound) => Game.Output.Split('\n').Count(l => l.Contains(sound));

    [Fact]
    public void GuardWalksItsPatrolPointsInOrderAtPatrolSpeedAndWrapsToTheFirst()
    {
        Game.Load("Alpha");
        var seen = new List<string>();
        // The four points form a 12 by 6 m loop of 36 m. At 1.5 m/s that takes 24 s, so 26
        // one-second samples get back round to the first point.
        for (int i = 0; i < 26; i++)
        {
            Game.Run("wait 1");
            string at = Guard.agent.destination.ToString();
            // Only a change of destination is recorded, so each point appears once per visit.
            if (seen.LastOrDefault() != at) seen.Add(at);
            Assert.Equal(1.5f, Guard.agent.velocity.magnitude, 2);
        }
        Assert.Equal("(6.00, 0.00, 32.00) (6.00, 0.00, 38.00) (-6.00, 0.00, 38.00) (-6.00, 0.00, 32.00) (6.00, 0.00, 32.00)", string.Join(" ", seen));
    }

    [Fact]
    public void GuardChasesAPlayerInItsRangeAndConeButNotThroughAWall()
    {
        Game.Load("Alpha");
        // Ahead 11 m off; behind the courtyard's east wall as the guard nears it; behind the
        // guard; then ahead in the open.
        foreach ((float x, float z, string wait, EnemyChase.State state) in new[] {
            (5f, 33f, "wait 0.1", PATROL), (11f, 33f, "wait 5", PATROL), (-3f, 32f, "wait 0.1", PATROL), (9f, 33f, "wait 0.1", CHASE) })
        {
            Game.Stand(x, z, 0f);
            Game.Run(wait);
            Assert.Equal(state, Guard.state);
        }
        // Chase speed is 3, double the 1.5 of patrol, and the destination is the player's spot.
        Assert.Equal(3f, Guard.agent.speed);
        Assert.Equal("(9.00, 0.00, 33.00)", Guard.agent.destination.ToString());
    }

    /// <summary>Seen at (0, 32), the player slips back to the start of the corridor.</summary>
    static void SeenAndLost(System.Action whileSeen)
    {
        // Standing at (0, 32) for 0.2 s is enough to be seen and chased. The jump to (0, 0) then
        // breaks sight.
        Game.Load("Alpha");
        Game.Stand(0f, 32f, 0f);
        Game.Run("wait 0.2");
        Assert.Equal(CHASE, Guard.state);
        whileSeen();
        Game.Stand(0f, 0f, 0f);
        Game.Run("wait 0.1");
    }

    [Fact]
    public void LostPlayerIsSearchedForAroundTheLastPlaceSeenThenTheGuardPatrols()
    {
        SeenAndLost(() => { });
        // The increment waits one second after every body, so states are checked from 0 to 28 s
        // after the loss. Patrol resumes by 30 s, and every search point stays within 4 m of where
        // the player was last seen.
        for (int i = 0; i < 29; i++, Game.Run("wait 1"))
        {
            Assert.Equal(SEARCH, Guard.state);
            Assert.InRange(Vector3.Distance(Guard.agent.destination, new Vector3(0f, 0f, 32f)), 0f, 4f);
        }
        Game.Run("wait 1");
        Assert.Equal(PATROL, Guard.state);
    }

    [Fact]
    public void GuardRunsOnlyWhileChasing()
    {
        SeenAndLost(() => Assert.True(GuardAnimator.GetBool("IsRunning")));
        Assert.False(GuardAnimator.GetBool("IsRunning"));
        Assert.True(GuardAnimator.GetBool("IsWalking"));
    }

    /// <summary>The guard at (gx, gz) facing north, the player at (px, pz) takes one step south.</summary>
    static EnemyChase Heard(float gx, float gz, float px, float pz, string how)
    {
        Game.Load("Alpha");
        Game.Get<Transform>("Guard").position = new Vector3(gx, 0f, gz);
        Game.Stand(px, pz, 0f);
        // The mode command comes first, so the single short step is taken walking, sprinting or
        // crouched.
        Game.Run(how, "move 0 -1 0.02");
        return Guard;
    }

    [Fact]
    public void GuardSearchesAtStepsItHearsWithinTheirLoudnessOrAroundAnEdge()
    {
        EnemyChase guard = Heard(-6f, 32f, -6f, 26f, "sprint off");
        Assert.Equal(SEARCH, guard.state);
        // The recorded place is where the player stood after the step, 0.07 m south of z = 26.
        Assert.Equal("(-6.00, 0.00, 25.93)", Scenes.Get(guard, "lastPlaceSeen").ToString());
        // A sprint is heard 12 m away, while a crouched step 5 m away is not.
        Assert.Equal(SEARCH, Heard(-6f, 32f, 6f, 32f, "sprint on").state);
        Assert.Equal(PATROL, Heard(-6f, 32f, -6f, 27f, "crouch on").state);
        Assert.Equal(PATROL, Heard(-6f, 32f, -12f, 32f, "sprint off").state); // west of the courtyard wall
        Assert.Equal(SEARCH, Heard(1.2f, 21f, 0.8f, 19.2f, "sprint off").state); // round the wall's end at the gate
    }

    [Fact]
    public void PlayerStepsComeAtTheirIntervalForWalkSprintAndCrouch()
    {
        Game.Load("Alpha");
        int steps = 0;
        // Walking, sprinting, then crouching with sprint still held: the crouch wins.
        foreach ((string how, int expected) in new[] { ("sprint off", 2), ("sprint on", 4), ("crouch on", 1) })
        {
            Game.Stand(0f, 2f, 0f);
            Game.Run(how, "move 0 1 1");
            // Subtracting the running total leaves only this pass's steps.
            Assert.Equal(expected, Count("[sound] Step") - steps);
            steps += expected;
        }
    }

    [Fact]
    public void GuardWalksOnPatrolAndStepsFasterTheFasterItGoesNeverTheSameClipTwice()
    {
        Game.Load("Alpha");
        Game.Run("wait 3");
        Assert.True(GuardAnimator.GetBool("IsWalking"));
        int slow = Count("GuardStep");
        // Doubling the speed from 1.5 to 3 must give more steps in the second 3 s than in the
        // first.
        Guard.patrolSpeed = 3f;
        Game.Run("wait 3");
        Assert.True(Count("GuardStep") - slow > slow);
        string[] clips = Game.Output.Split('\n').Where(l => l.Contains("GuardStep")).ToArray();
        // Neighbouring step lines must differ, so the same clip is never logged twice in a row.
        Assert.All(clips.Zip(clips.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
    }

    /// <summary>The guard sees the player, who faces away, at (0, 32) and catches them.</summary>
    static void Caught()
    {
        Game.Load("Alpha");
        // The loop advances in 0.02 s slices until the guard can no longer act, which marks the
        // start of the attack.
        Game.Stand(0f, 32f, 90f);
        while (Guard.canAct) Game.Run("wait 0.02");
    }

    [Fact]
    public void CaughtPlayerIsHeldAndTurnedToTheAttackingGuardAsTheScreenFadesToCaught()
    {
        Caught();
        PlayerInput input = Game.Get<PlayerInput>("Player");
        Assert.False(input.actions["Move"].enabled || input.actions["Look"].enabled);
        Assert.Equal("SwordSlash_Inward", GuardAnimator.currentState);
        // The shout and the two slashes add up to three sound lines in all.
        Assert.Equal(3, Count("GuardShout") + Count("SwordSlash1") + Count("SwordSlash2"));
        Vector3 at = Guard.transform.position;
        Game.Run("wait 1");
        // About halfway through the fade after one second; the check is to one decimal place.
        Assert.Equal(0.5f, Game.Get<Image>("Fade").color.a, 1);
        Game.Run("wait 0.2");
        Assert.Equal(at, Guard.transform.position);
        // The player, who faced 90 degrees, now faces 270, back towards the guard.
        Assert.Equal(270f, Game.Get<Transform>("Player").eulerAngles.y, 1);
        Game.Run("wait 0.9");
        // The result text appears after 2.1 s in all.
        Assert.Equal("Caught", Game.Text("Result"));
    }

    [Fact]
    public void CaughtPlayerLooksDownAtTheGuard()
    {
        Caught();
        Game.Run("wait 1.5");
        Transform eye = Game.Get<Transform>("PlayerCameraRoot");
        Assert.InRange(Vector3.Angle(eye.forward, Guard.transform.position - eye.position), 0f, 1f);
    }

    [Fact]
    public void ACatchIsRecordedAndStopsTheClock()
    {
        Caught();
        Game.Run("wait 2.1");
        GameManager gm = Singleton<GameManager>.Instance;
        // The time is read after the catch, and a second later it has not moved.
        float time = gm.GetElapsedTime();
        Game.Run("wait 1");
        Assert.True(gm.IsPlayerCaught());
        Assert.Equal(time, gm.GetElapsedTime());
    }

    [Fact]
    public void BarracksGuardChasesWhatItsTriggerSeesThenSearchesWhereItLeftOrBeyondTenMetres()
    {
        foreach ((float x, float z) in new[] { (-17.5f, 4f), (1f, 10f) })
        {
            Game.Load("Alpha");
            EnemyChase1 guard = Game.Get<EnemyChase1>("Barracks Guard");
            Game.Run("wait 0.2");
            // Before seeing anything, the barracks guard heads for (-18, 4).
            Assert.Equal("(-18.00, 0.00, 4.00)", guard.agent.destination.ToString());
            Game.Stand(-14f, 4f, 0f); // in its trigger, ahead of it
            Game.Run("wait 0.1");
            Assert.Equal("CHASE (-14.00, 0.00, 4.00)", $"{Scenes.Get(guard, "state")} {guard.agent.destination}");
            Game.Stand(x, z, 0f); // out of its trigger: ahead in sight, or behind it and 13 m off
            // One 0.02 s frame at the new spot is enough for it to be recorded, before the jump
            // out of range.
            Game.Run("wait 0.02");
            Game.Stand(0f, 0f, 0f);
            Game.Run("wait 0.02");
            // In both cases the search targets the last spot used, whether the player was still in
            // sight or 13 m away behind the guard.
            Assert.Equal($"SEARCH {new Vector3(x, 0f, z)}", $"{Scenes.Get(guard, "state")} {guard.agent.destination}");
            Game.Run("wait 7");
            // After 7 s of searching, the guard goes back to patrolling, towards (-18, 14).
            Assert.Equal("PATROL (-18.00, 0.00, 14.00)", $"{Scenes.Get(guard, "state")} {guard.agent.destination}");
        }

        // Walked west to x = -14, it sees the player ahead at x = -17 though the barracks wall stands 5 m behind.
        Game.Load("Alpha");
        Game.Run("wait 2");
        Game.Stand(-17f, 4f, 0f);
        Game.Run("wait 0.1");
        Assert.Equal("CHASE", Scenes.Get(Game.Get<EnemyChase1>("Barracks Guard"), "state").ToString());
    }
}
