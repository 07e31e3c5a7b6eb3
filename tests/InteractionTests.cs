/*
 * Checks each kind of interactable in the Alpha level by standing the player at fixed positions
 * and yaws and pressing Interact. It covers valuables, the crown, locked and swinging doors, the
 * chess puzzle and its stuck key, notes, the wardrobe, the exit gate and look-at highlighting.
 * Results are read from the GameManager singleton, named scene objects, UI text and the sound
 * lines in the output. Positions are x and z on the ground plane, so each test depends on the
 * level layout matching these coordinates.
 */
using StarterAssets;
using UnityEngine;
using Xunit;

public class InteractionTests
{
    static GameManager Gm => Singleton<GameManager>.Instance;

    static void Level()
    {
        Game.Load("Alpha");
        // Lets 0.1 seconds of the loaded scene pass before the test stands or interacts.
        Game.Run("wait 0.1");
    }

    /// <summary>Stands the player at (x, 0, z) facing yaw and presses Interact.</summary>
    static void Use(float x, float z, float yaw)
    {
        Game.Stand(x, z, yaw);
        Game.Run("action Interact");
    }

    /// <summary>
    /// Rounds the yaw to whole degrees and folds 360 into 0, so a door settling at 359.7 degrees
    /// reads 0 while 270 stays 270.
    /// </summary>
    static int Yaw(string name) => (int)System.MathF.Round(Host.Find(name).transform.eulerAngles.y) % 360;

    [Fact]
    public void StealingAValuableAddsItsValueAndRemovesIt()
    {
        Level();
        Use(0, 2, 90);
        Assert.Null(Host.Find("Vase"));
        Assert.Equal(20, Gm.GetValueStolen());
        Assert.Equal("Picked up a valuable!", Game.Text("Notification"));
        // One valuable shows as 17% here, while two show as 33.33 on the results screen, so this
        // readout is rounded to whole percent.
        Assert.Equal("Valuables Stolen: 17%", Game.Text("Loot"));
        Assert.Contains("[sound] NormalPickupSound", Game.Output);
    }

    [Fact]
    public void StealingTheCrownCompletesItsObjective()
    {
        Level();
        Use(0, 15.5f, 0);
        Assert.Equal("Stole the King's Crown!", Game.Text("Notification"));
        Assert.True(Gm.GetObjectiveCompleteStatus("StealKingsCrown"));
        Assert.Equal("Objective: Find the Exit", Game.Text("Objective"));
        Assert.Contains("[sound] SpecialPickupSound", Game.Output);
    }

    [Fact]
    public void ALockedDoorOpensOnlyAfterItsKeyIsTaken()
    {
        Level();
        // The first try is refused, and taking the key unlocks the door. Unlocking alone leaves it
        // shut at yaw 0; only the next interact swings it to 270 within 0.6 seconds.
        Use(0, 13, 0);
        Assert.Equal("It's locked!", Game.Text("Notification"));
        Use(0, 6, 90);
        Assert.Equal("Picked up Treasury key!", Game.Text("Notification"));
        Assert.Null(Host.Find("Treasury Key"));
        Use(0, 13, 0);
        Assert.Equal("You unlocked it!", Game.Text("Notification"));
        Assert.Equal(0, Yaw("Treasury Door"));
        Use(0, 13, 0);
        Game.Run("wait 0.6");
        Assert.Equal(270, Yaw("Treasury Door"));
    }

    [Fact]
    public void EachSideSwingsTheDoorItsOwnWayAndTheNextInteractClosesIt()
    {
        Level();
        // The other side used mid-swing takes over the swing: the door goes back shut.
        Use(0, 9, 0);
        Game.Run("wait 0.1");
        Use(0, 11.5f, 180);
        Game.Run("wait 0.6");
        Assert.Equal(0, Yaw("Hall Door"));

        // Opened from z 9 the door swings to 270 and from z 11 to 90; while it is open, an
        // interact closes it back to 0.
        Use(0, 9, 0);
        Game.Run("wait 0.6");
        Assert.Equal(270, Yaw("Hall Door"));
        Use(0, 11, -90);
        Game.Run("wait 0.6");
        Assert.Equal(0, Yaw("Hall Door"));
        Use(0, 11, 180);
        Game.Run("wait 0.6");
        Assert.Equal(90, Yaw("Hall Door"));
    }

    [Fact]
    public void SolvingTheChessPuzzleFreesTheStuckKey()
    {
        Level();
        Use(0, 8, 90);
        Assert.Equal("It won't budge!", Game.Text("Notification"));
        // Interacting with the board facing the other way moves the knight to (-2, 1.5, 9) and
        // removes the king, after which the same key comes free.
        Use(0, 8, -90);
        Assert.Equal(new Vector3(-2f, 1.5f, 9f), Host.Find("Chess Knight").transform.position);
        Assert.Null(Host.Find("Chess King"));
        Use(0, 8, 90);
        Assert.Equal("Picked up WinchRoom key!", Game.Text("Notification"));
        Assert.Null(Host.Find("Winch Room Key"));
    }

    [Fact]
    public void ANoteStopsTimeAndControlsUntilEscape()
    {
        Level();
        // A note freezes time and disables both the first-person controller and the selection
        // manager until Escape closes its canvas.
        Use(0, 2, -90);
        Assert.StartsWith("Be certain to abide", Game.Text("Note Text"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Game.Get<FirstPersonController>("Player").enabled);
        Assert.False(Game.Get<SelectionManager>("SelectionManager").enabled);
        Game.Run("key Escape");
        Assert.Null(Host.Find("Note Canvas"));
        Assert.True(Game.Get<FirstPersonController>("Player").enabled);
        Assert.True(Game.Get<SelectionManager>("SelectionManager").enabled);
    }

    [Fact]
    public void TheKitchenNoteShowsItsOwnText()
    {
        Level();
        Use(0, 4, -90);
        // Each note shows its own text rather than a shared one.
        Assert.Equal("Cook: the King's feast is at dusk. Keep the cellar barred.", Game.Text("Note Text"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TheWardrobeHidesThePlayerWithoutMovementAndLetsThemOut()
    {
        Level();
        Use(0, 12, 90);
        // Movement input while hidden leaves the player at the wardrobe spot (1.9, 0, 12). After a
        // second interact lets them out, a quarter second of input moves them to x near -0.6,
        // compared to one decimal place.
        Game.Run("move 0 1 0.5");
        Assert.Equal(new Vector3(1.9f, 0f, 12f), Host.Find("Player").transform.position);
        Game.Run("action Interact", "move 0 1 0.25");
        Assert.Equal(-0.6f, Host.Find("Player").transform.position.x, 1);
    }

    [Fact]
    public void TheExitOpensOnlyOnceBothObjectivesAreDone()
    {
        Level();
        Use(0, -1, 180);
        // Before the objectives are done the gate only refuses; after the vase and crown it
        // accepts, and the results read Escaped 0.1 seconds later.
        Assert.Equal("I cannot leave just yet.", Game.Text("Notification"));
        Use(0, 2, 90);
        Use(0, 15.5f, 0);
        Use(0, -1, 180);
        Game.Run("wait 0.1");
        Assert.Equal("Escaped", Game.Text("Result"));
    }

    [Fact]
    public void AKeyThatReachesTheThresholdCompletesTheValueObjective()
    {
        Level();
        Use(0, 2, 90);
        Use(0, 6, -90);
        // The vase and coins together stay short of the threshold; the key taken next pushes the
        // stolen value over it.
        Assert.False(Gm.GetObjectiveCompleteStatus("StealXAmount"));
        Use(0, 6, 90);
        Assert.True(Gm.GetObjectiveCompleteStatus("StealXAmount"));
    }

    [Fact]
    public void LookingAtAnInteractableWithinThreeUnitsHighlightsIt()
    {
        Level();
        // From x 1.3 the coins are out of range and keep the Default material in slot 1. From x 0
        // they switch to the highlight material, and looking away restores Default.
        Game.Stand(1.3f, 6, -90);
        Game.Run("wait 0.1");
        MeshRenderer coins = Game.Get<MeshRenderer>("Coins");
        Assert.Equal("Default", coins.materials[1].name);
        Game.Stand(0, 6, -90);
        Game.Run("wait 0.1");
        Assert.Equal("HighlightCoins", coins.materials[1].name);
        Game.Run("look 180 0", "wait 0.1");
        Assert.Equal("Default", coins.materials[1].name);
    }
}
