/*
 * Drives whole scenes through the Game helper's scripted commands and checks the host-level flow.
 * It covers the main menu buttons, pausing with Escape, the pause menu's restart and menu exits,
 * the timer and notification fade timing, and the results screen after an escape. Each test loads
 * its own scene first. Manager reads the GameManager singleton again on each access, so after a
 * scene change it returns whatever instance is current.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HostTests
{
    static GameManager Manager => Singleton<GameManager>.Instance;

    [Fact]
    public void MainMenuPlayLoadsTheLevelASecondAfterTheSwordAndExitQuits()
    {
        Game.Load("MainMenu");
        // The two waits bracket the delay: 0.9 seconds after the click the sword sound has played
        // but the menu is still active, and by 1.1 seconds the level has loaded.
        Game.Run("click Main_Menu LoadTutorial", "wait 0.9");
        Assert.Contains("[sound] SwordSFX", Game.Output);
        Assert.Equal("MainMenu", SceneManager.activeSceneName);
        Game.Run("wait 0.2");
        Assert.Equal("Alpha", SceneManager.activeSceneName);

        Game.Load("MainMenu");
        Game.Run("click Main_Menu ExitGame");
        Assert.True(Host.quit);
    }

    [Fact]
    public void EscapePausesAndResumesAndThePauseMenuRestartsOrLeaves()
    {
        Game.Load("Alpha");
        // Pausing hides the loot readout, stops time and frees the cursor; the second Escape
        // restores all four.
        Game.Run("key Escape");
        Assert.NotNull(Host.Find("Paused"));
        Assert.Null(Host.Find("Loot"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Game.Run("key Escape");
        Assert.Null(Host.Find("Paused"));
        Assert.NotNull(Host.Find("Loot"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Game.Stand(0f, 2f, 90f);
        // Steals the vase, then restarts from the pause menu. The reload resets stolen value to
        // zero, keeps the level total at 100, brings the vase back and leaves time running even
        // though the game was paused.
        Game.Run("action Interact", "key Escape", "click HUD_Canvas RestartLevel", "wait 0.1");
        Assert.Equal(0, Manager.GetValueStolen());
        Assert.Equal(100, Manager.GetTotalLootValueInLevel());
        Assert.NotNull(Host.Find("Vase"));
        Assert.Equal(1f, Time.timeScale);

        Game.Run("key Escape", "click HUD_Canvas LoadMainMenu");
        Assert.Equal("MainMenu", SceneManager.activeSceneName);
        // Unity's overloaded equality treats a destroyed object as null, so this passes whether
        // the instance is gone or destroyed; either way no live GameManager carries into the menu.
        Assert.True(Manager == null);
    }

    [Fact]
    public void TheTimerHoldsWhilePausedAndANotificationFadesInStaysAndFadesOut()
    {
        Game.Load("Alpha");
        Game.Run("wait 2.5");
        // The timer shows whole seconds: 2.5 seconds displays as 00:02, and the three paused
        // seconds add nothing.
        Assert.Equal("Time: 00:02", Game.Text("Timer"));
        Game.Run("key Escape", "wait 3", "key Escape");
        Assert.Equal("Time: 00:02", Game.Text("Timer"));

        Game.Stand(0f, 0f, 180f);
        Game.Run("action Interact", "wait 0.1");
        // 0.1 seconds after the interact the fade-in is partway; at 3.1 seconds the text is fully
        // opaque, and by 4.1 seconds it has faded out.
        float fadingIn = Game.Get<TMPro.TMP_Text>("Notification").color.a;
        Assert.InRange(fadingIn, 0.1f, 0.9f);
        Game.Run("wait 3");
        Assert.Equal(1f, Game.Get<TMPro.TMP_Text>("Notification").color.a);
        Game.Run("wait 1");
        Assert.Equal(0f, Game.Get<TMPro.TMP_Text>("Notification").color.a);

        // A second notification while the first fades out stays shown, its fade alone on the alpha.
        Game.Run("action Interact", "wait 3.4", "action Interact", "wait 1");
        Assert.Equal(1f, Game.Get<TMPro.TMP_Text>("Notification").color.a);
    }

    /// <summary>Steals the vase and the crown, then leaves by the exit gate.</summary>
    static void Escape()
    {
        Game.Load("Alpha");
        Game.Stand(0f, 2f, 90f);
        Game.Run("action Interact");
        Game.Stand(0f, 15.5f, 0f);
        Game.Run("action Interact");
        Game.Stand(0f, 0f, 180f);
        Game.Run("action Interact", "wait 0.1");
    }

    [Fact]
    public void ResultsShowTheEscapeAndItsStatsThenReplayOrReturnToTheMenu()
    {
        Escape();
        Assert.Equal("Escaped", Game.Text("Result"));
        // The 50 is the vase's 20 plus the crown, no keys were taken, and the time reads 00:00
        // because the escape happens within the first second.
        Assert.Equal("Value Stolen: 50 of 100\nKeys Stolen: 0 of 2\nValuable Items Stolen %: 33.33\nCrown Stolen: Yes\nTime: 00:00", Game.Text("Stats"));
        Game.Run("click Results_Canvas ReplayLevel", "wait 0.1");
        Assert.Equal("Alpha", SceneManager.activeSceneName);
        // Replay reloads the level with fresh state: not escaped and nothing stolen.
        Assert.False(Manager.IsPlayerEscaped());
        Assert.Equal(0, Manager.GetValueStolen());

        Escape();
        Game.Run("click Results_Canvas ReturnToMenu");
        Assert.Equal("MainMenu", SceneManager.activeSceneName);
    }
}
