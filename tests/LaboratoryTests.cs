/*
 * Tests the laboratory, where two unlocked heroes dragged into the left and right vessels are
 * combined for vials into a new hero. OpenLaboratory prepares PlayerData before the main menu
 * opens, and each test then drives the panel with drag, click, tap and wait commands, reading the
 * machine, PlayerData, texts and active objects. Each paid attempt costs 10 vials, so 25 falls to
 * 15 and then to 5 as the tests expect.
 */
using VoxelBusters.NativePlugins;
using Xunit;

public class LaboratoryTests : TestGame
{
    /// <summary>
    /// Vessel positions turned into the " x y" tail of a drag command, built once from Game's
    /// values.
    /// </summary>
    static readonly string Left = " " + Game.LeftVesselPosition.x + " " + Game.LeftVesselPosition.y;
    static readonly string Right = " " + Game.RightVesselPosition.x + " " + Game.RightVesselPosition.y;

    /// <summary>
    /// The listed heroes are unlocked on top of profesor, whom the first launch unlocks;
    /// tutorialSeen decides whether the laboratory tutorial runs on opening.
    /// </summary>
    static void OpenLaboratory(int vials, bool tutorialSeen, params string[] heroes)
    {
        TestGame.Start();
        foreach (string hero in heroes)
            PlayerData.SetNPCUnlocked(hero);
        PlayerData.SetTotalVialsCount(vials);
        PlayerData.SetHintSeen(HintID.WorldMap);
        if (tutorialSeen)
            PlayerData.SetHintSeen(HintID.Laboratory);
        Commands.Execute("scene MainMenu");
        Commands.Execute("wait 1");
        Commands.Execute("click LaboratoryButton");
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Execute(line);
    }

    static LaboratoryMachine Machine() => GlobalCanvas.GetPanel<UIPanelLaboratory>(UIPanelID.Laboratory).machine;

    [Fact]
    public void AKnownPairUnlocksItsOutcomeAndPaysAndTheRateAskComesOnce()
    {
        OpenLaboratory(25, true, "hela");

        // profesor plus hela gives cowboy and takes 10 of the 25 vials.
        Run("drag profesor" + Left, "drag hela" + Right, "click ConfirmButton");
        Assert.True(PlayerData.IsNPCUnlocked("cowboy"));
        Assert.Equal(15, PlayerData.GetTotalVialsCount());
        Assert.Equal("COWBOY", Text("HeroName"));
        Run("click CloseNewHeroButton");
        // Closing the first new-hero panel asks for a store review once.
        Assert.Equal(1, NPBinding.Utility.RateMyApp.reviewRequests);

        // A second unlock, profesor plus cowboy giving zombie, costs another 10 but asks for no
        // second review.
        Run("drag profesor" + Left, "drag cowboy" + Right, "click ConfirmButton", "click CloseNewHeroButton");
        Assert.True(PlayerData.IsNPCUnlocked("zombie"));
        Assert.Equal(5, PlayerData.GetTotalVialsCount());
        Assert.Equal(1, NPBinding.Utility.RateMyApp.reviewRequests);
    }

    [Fact]
    public void APairThatMakesNoNewHeroLosesTheVials()
    {
        OpenLaboratory(25, true, "hela", "cowboy");

        // The right vessel stays empty after the first hela drag.
        Run("drag profesor" + Left, "drag hela" + Right);
        Assert.Null(Machine().GetRightCharacterID());
        Run("drag cowboy" + Right, "drag hela" + Right, "click ConfirmButton");

        // Confirming spends the 10 vials, shows the loss and opens no unlocked panel.
        Assert.Equal("YOU LOST 10", Text("LostInfo"));
        Assert.Equal(15, PlayerData.GetTotalVialsCount());
        Assert.False(PlayerData.IsNPCUnlocked("zombie"));
        Assert.False(Active("CharacterUnlockedPanel"));
    }

    [Fact]
    public void LockedHeroesAndTooFewVialsAreRefusedAndAVesselEmptiesWhenPressed()
    {
        OpenLaboratory(5, true, "hela");
        LaboratoryMachine machine = Machine();

        // cowboy is still locked, so its drag is refused and its name reads ???.
        Run("drag cowboy" + Left);
        Assert.Null(machine.GetLeftCharacterID());
        Assert.Equal("???", Text("cowboy/Name"));

        // Clicking a filled vessel empties it.
        Run("drag hela" + Left, "click LeftVessel");
        Assert.Null(machine.GetLeftCharacterID());

        // Both vessels fill, but with 5 vials the confirm button stays inactive, nothing is paid
        // and no hero unlocks.
        Run("drag profesor" + Left, "drag hela" + Right, "click ConfirmButton");
        Assert.Equal("hela", machine.GetRightCharacterID());
        Assert.True(Active("ConfirmButton/Inactive"));
        Assert.Equal(5, PlayerData.GetTotalVialsCount());
        Assert.False(PlayerData.IsNPCUnlocked("cowboy"));
    }

    [Fact]
    public void TheNotebookRowsShowWhichHeroesAreKnown()
    {
        OpenLaboratory(0, true, "hela", "cowboy");
        Run("click NotebookButton");

        // Two notebook pages: the first row is fully known, the second has an unknown outcome, and
        // page 2 has a single row whose outcome is marked unknown though its image already uses
        // the zombie skin.
        Assert.Equal("1/2", Text("Page1/PageNumber"));
        Assert.False(Active("Page1/Row1/LeftUnknown") || Active("Page1/Row1/RightUnknown") || Active("Page1/Row1/OutcomeUnknown"));
        Assert.True(Active("Page1/Row2/OutcomeUnknown"));
        Assert.True(Active("Page2/Row1/OutcomeUnknown"));
        Assert.False(Active("Page2/Row2"));
        Assert.Equal("zombie", Commands.Find("Page2/Row1/Outcome").GetComponent<Spine.Unity.SkeletonGraphic>().Skeleton.Skin.Name);
    }

    [Fact]
    public void TheFirstVisitWalksThroughProfesorAndHelaForFree()
    {
        // On a first visit the tutorial steps on with taps and refuses hela on the left; the
        // profesor and hela pair then unlocks cowboy with 0 vials, after which the tutorial is
        // closed and the cost reads 10.
        OpenLaboratory(0, false, "hela");

        Run("wait 1", "tap", "wait 1", "tap", "wait 1", "drag hela" + Left);
        Assert.Null(Machine().GetLeftCharacterID());
        Run("drag profesor" + Left, "drag hela" + Right, "click ConfirmButton", "click CloseNewHeroButton", "wait 1", "tap", "wait 1");

        Assert.True(PlayerData.IsNPCUnlocked("cowboy"));
        Assert.Equal(0, PlayerData.GetTotalVialsCount());
        Assert.False(Active("LaboratoryTutorial"));
        Assert.Equal("10", Text("ConfirmButton/Cost"));
    }

    [Fact]
    public void PressingAnUnlockedHeroChoosesTheHeroToPlay()
    {
        OpenLaboratory(0, true, "hela");

        // Clicking locked cowboy keeps profesor as the player model; clicking hela switches it and
        // moves the Selected mark.
        Run("click cowboy");
        Assert.Equal("profesor", GameManager.GetCurrentPlayerModel().characterID);
        Run("click hela");
        Assert.Equal("hela", GameManager.GetCurrentPlayerModel().characterID);
        Assert.True(Active("hela/Selected"));
        Assert.False(Active("profesor/Selected"));
    }

    [Fact]
    public void TheButtonShowsOnceTwoHeroesAreUnlocked()
    {
        // With only profesor unlocked the menu hides LaboratoryButton; with hela as well, the
        // click opens the panel.
        OpenLaboratory(0, true);
        Assert.False(Active("LaboratoryButton"));

        OpenLaboratory(0, true, "hela");
        Assert.True(Active("LaboratoryPanel"));
    }
}
