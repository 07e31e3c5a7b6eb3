/*
 * Builds a small level in code and checks that the GameManager totals its loot and keys, and that
 * taking the valuable updates the HUD. The level holds one valuable worth 20 and one stuck key
 * worth 5, which also count as loot.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CountingTests
{
    /// <summary>A scene with the GameManager, its HUD, the sounds, one valuable and the stuck key.</summary>
    static void TwoItems()
    {
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.collectedKeys = new List<DoorKey>();
        GameObject hud = new GameObject("HUD");
        gm.hudController = hud.AddComponent<HUDController>();
        foreach (string field in new[] { "objectiveText", "timerText", "lootText", "notificationText" })
            Scenes.Set(gm.hudController, field, new GameObject(field).AddComponent<TextMeshProUGUI>());
        Scenes.Set(new GameObject("Audio").AddComponent<AudioManager>(), "sfxAudioClips",
            new List<AudioClip> { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() });
        // Both objects carry a value, so the level total is 20 + 5 = 25. Only the stuck key adds
        // to the key count.
        Scenes.Set(new GameObject("Vase").AddComponent<Loot>(), "m_value", 20);
        Scenes.Set(new GameObject("Winch Key").AddComponent<DoorKeyStuck>(), "m_value", 5);
    }

    [Fact]
    public void GameManagerCountsLootAndKeysAndTheHudShowsThePercentStolen()
    {
        Game.Load("MainMenu");
        // The builder has to be registered under a name before LoadScene can ask for that name.
        SceneManager.Register("TwoItems", TwoItems);
        SceneManager.LoadScene("TwoItems");
        Game.Run("wait 0.1");
        GameManager gm = Singleton<GameManager>.Instance;
        Assert.Equal(25, gm.GetTotalLootValueInLevel());
        Assert.Equal(1, gm.GetNumOfKeys());
        Assert.Equal("Valuables Stolen: 0%", Game.Text("lootText"));

        Game.Get<Loot>("Vase").OnInteract();
        // The expected 50% is not the value ratio of 20 out of 25, which would be 80%. The HUD
        // figure and the stolen value are therefore asserted separately.
        Assert.Equal("Valuables Stolen: 50%", Game.Text("lootText"));
        Assert.Equal(20, gm.GetValueStolen());
    }
}
