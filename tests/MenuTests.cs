/*
 * Drives the menu scene that Scene.Build makes, the way a player would. Buttons are clicked by
 * sending OnClick to named objects, keys are pressed through Engine, time passes with Setup.Wait,
 * and results are read from PlayerData, the current view of the MenuController instance and which
 * named objects are active. Start clears and rebuilds the scene for every test and returns its
 * DailyBonusController, whose callbacks some tests call directly. The last test feeds scripted
 * lines to the example program and reads its printed output.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Through the menu scene as the example builds it, with clicks, keys and frames.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Clears before building, so each test starts from a newly built scene and the values it sets
    /// itself.
    /// </summary>
    private static DailyBonusController Start()
    {
        Setup.Clear();
        Scene.Build();
        return Scene.objects["DailyBonus"].GetComponent<DailyBonusController>();
    }

    /// <summary>
    /// Does what a UI button press would: every component on the named object gets OnClick.
    /// </summary>
    private static void Click(string name)
    {
        Scene.objects[name].SendMessage("OnClick");
    }

    /// <summary>
    /// Reads the object's own active flag and ignores its parents, so an object under a hidden
    /// parent still counts as shown.
    /// </summary>
    private static bool Shown(string name)
    {
        return Scene.objects[name].active;
    }

    private static UIViewType View
    {
        get { return MenuController.GetInstance().currentView; }
    }

    [Fact]
    public void EnergyPipsFollowTheEnergy()
    {
        Start();
        Assert.True(Shown("Pip5"));
        // Pips are shown up to the energy: at 2, Pip2 stays on while Pip3 and Pip5 go off.
        PlayerData.energy = 2;
        Assert.True(Shown("Pip2"));
        Assert.False(Shown("Pip3"));
        Assert.False(Shown("Pip5"));

        // An unloaded view no longer follows the energy.
        Setup.Clear();
        PlayerData.energy = 4;
        // Scene.objects still holds the cleared scene's pips, which stay as they were.
        Assert.False(Shown("Pip3"));
    }

    [Fact]
    public void BuyingEnergyTakesCoinsFillsTheEnergyAndClosesTheView()
    {
        Start();
        PlayerData.currency = 1500;
        PlayerData.energy = 1;
        MenuController.GetInstance().PushView(UIViewType.AddEnergy);
        Click("BuyEnergy");
        // Energy costs 1000 coins here: 1500 leaves 500. The energy is filled to 5 and the view
        // goes back to the main menu.
        Assert.Equal(500, PlayerData.currency);
        Assert.Equal(5, PlayerData.energy);
        Assert.True(Shown("Pip5"));
        Assert.Equal(UIViewType.MainMenu, View);
    }

    [Fact]
    public void BuyingEnergyWithTooFewCoinsChangesNothing()
    {
        Start();
        // One coin short of the 1000 price, so the coins, the energy and the open view must all
        // stay the same.
        PlayerData.currency = 999;
        PlayerData.energy = 1;
        MenuController.GetInstance().PushView(UIViewType.AddEnergy);
        Click("BuyEnergy");
        Assert.Equal(999, PlayerData.currency);
        Assert.Equal(1, PlayerData.energy);
        Assert.Equal(UIViewType.AddEnergy, View);
    }

    [Fact]
    public void DueStampOpensTheBonusWhoseChestAwardsTheNextItem()
    {
        Start();
        PlayerData.numCollectedStamp = 2;
        Click("AddDay");
        // The bonus view opens between 0.4 and 0.6 seconds after the day is added.
        Setup.Wait(0.4f);
        Assert.Equal(UIViewType.MainMenu, View);
        Setup.Wait(0.2f);
        Assert.Equal(UIViewType.DailyBonus, View);
        // Opening the view does not add the stamp; the card's addStamp step does that, as the
        // third-stamp test shows.
        Assert.Equal(2, PlayerData.numCollectedStamp);
        Assert.True(Shown("Stamp2"));
        Assert.False(Shown("Stamp3"));

        Click("Open");
        Assert.False(Shown("Open"));
        Assert.False(Shown("Describe"));
        // The chest award arrives within 4 seconds: the first reward entry (a resurrect), the
        // index moved to 1, and its icon, its +1 label and the smoke stopped.
        Setup.Wait(4f);
        Assert.Equal(1, PlayerData.utilsResurrect);
        Assert.Equal(1, PlayerData.dailyRewardIndex);
        Assert.True(Shown("GiftIcon"));
        Assert.Equal("UI_icon_resurrect", Scene.objects["BonusIcon"].GetComponent<UISprite>().spriteName);
        Assert.Equal("+1", Scene.objects["IncreaseItem"].GetComponent<UILabel>().text);
        Assert.Equal(0f, Scene.objects["Smoke"].GetComponent<ParticleSystem>().emissionRate);
    }

    [Fact]
    public void QKeyOpensTheBonusAndAStampTimeAheadDoesNot()
    {
        DailyBonusController bonus = Start();
        // Sets a collect time 60 ahead as reckoned by TimeManager; the check then must not open
        // the bonus within a second.
        PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(60).ToString();
        bonus.d_checkGetStamp();
        Setup.Wait(1f);
        Assert.Equal(UIViewType.MainMenu, View);

        // The Q key opens the bonus whatever the stored time is.
        Engine.PressKey(KeyCode.Q);
        Setup.Wait(0.6f);
        Assert.Equal(UIViewType.DailyBonus, View);
    }

    [Fact]
    public void ThirdStampPlaysTheChainToTheChestAndTheAward()
    {
        DailyBonusController bonus = Start();
        MenuController.GetInstance().PushView(UIViewType.DailyBonus);
        PlayerData.numCollectedStamp = 2;
        bonus.initDailyBonusPage();

        // The card's own step, as a tween or animation would send it.
        Scene.objects["DailyBonus"].SendMessage("addStamp");
        Assert.Equal(3, PlayerData.numCollectedStamp);
        Assert.True(Shown("Stamp3"));
        // The chain runs in steps. By 1.6 s Stamp3 has gone and Stamp1 is shown; 1.1 s later
        // Stamp1 has gone; the award lands in the following 0.6 s.
        Setup.Wait(1.6f);
        Assert.False(Shown("Stamp3"));
        Assert.True(Shown("Stamp1"));
        Setup.Wait(1.1f);
        Assert.False(Shown("Stamp1"));
        Assert.Equal(0, PlayerData.utilsResurrect);
        Setup.Wait(0.6f);
        Assert.Equal(1, PlayerData.utilsResurrect);

        // The next entry starts a new card.
        MenuController.GetInstance().PopView();
        MenuController.GetInstance().PushView(UIViewType.DailyBonus);
        // A full card is emptied when the bonus view is next entered.
        Assert.Equal(0, PlayerData.numCollectedStamp);
    }

    [Fact]
    public void CallbacksOutsideTheBonusDoNothing()
    {
        // The bonus view is never pushed here, so the same chain of callbacks must change neither
        // the stamps nor the items.
        DailyBonusController bonus = Start();
        PlayerData.numCollectedStamp = 3;
        bonus.initDailyBonusPage();
        bonus.coinThreeFinishTweening();
        bonus.coinOneFinishTweening();
        bonus.treasureFinishAnimation();
        Setup.Wait(2f);
        Assert.True(Shown("Stamp3"));
        Assert.True(Shown("Stamp1"));
        Assert.Equal(0, PlayerData.utilsResurrect);
    }

    /// <summary>
    /// Marks a bonus as being collected, then runs the chest's final step directly, skipping the
    /// open animation and the waits.
    /// </summary>
    private static void Award(DailyBonusController bonus)
    {
        bonus.gettingBonus = true;
        bonus.treasureFinishAnimation();
    }

    [Fact]
    public void AwardsFollowTheRewardListWithGearForTheBonusCharacter()
    {
        DailyBonusController bonus = Start();
        for (int i = 0; i < 3; i++)
        {
            Award(bonus);
        }
        Assert.Equal(1, PlayerData.utilsResurrect);
        Assert.Equal(1, PlayerData.utilsAhead1000);
        Assert.Equal(1, PlayerData.utilsAhead2500);

        Award(bonus);
        Assert.Equal(1, PlayerData.GetCharacterData("penguin").helmetLv);
        Assert.Equal("UI_icon_h", bonus.uis_bonusEquip.spriteName);
        Assert.True(bonus.uis_bonusCharacter.enabled);
        Assert.False(bonus.uis_bonusIcon.enabled);
        Award(bonus);
        Award(bonus);
        CharactarData gear = PlayerData.GetCharacterData("penguin");
        Assert.Equal(1, gear.shieldLv);
        Assert.Equal(1, gear.bootsLv);

        Award(bonus);
        Assert.True(PlayerData.getCharacterUnlocked("lizard"));
        Assert.Equal("lizard", bonus.uis_bonusIcon.spriteName);
        for (int i = 0; i < 4; i++)
        {
            Award(bonus);
        }
        Assert.Equal(1, PlayerData.GetCharacterData("lizard").helmetLv);
        Assert.Equal(4, PlayerData.dailyRewardIndex);
    }

    [Fact]
    public void LastCharacterWrapsToAllAwardedAfterWhichGearIsSkipped()
    {
        DailyBonusController bonus = Start();
        PlayerData.bonusCharacterIndex = 2;
        // Entry 6 with the last bonus character marks every character as awarded. That award then
        // gives the first entry, a resurrect, and leaves the index at 1.
        PlayerData.dailyRewardIndex = 6;
        Award(bonus);
        Assert.True(PlayerData.isAllCharacterAwarded);
        Assert.Equal(1, PlayerData.utilsResurrect);
        Assert.Equal(1, PlayerData.dailyRewardIndex);

        PlayerData.dailyRewardIndex = 3;
        // With every character awarded, a gear entry is skipped the same way: a resurrect is
        // given, the penguin's helmet stays at 0 and the index ends at 1.
        Award(bonus);
        Assert.Equal(2, PlayerData.utilsResurrect);
        Assert.Equal(0, PlayerData.GetCharacterData("penguin").helmetLv);
        Assert.Equal(1, PlayerData.dailyRewardIndex);
    }

    [Fact]
    public void DebugButtonsAndTheTestGetMenu()
    {
        DailyBonusController bonus = Start();
        Click("AddCoin");
        Assert.Equal(10000, PlayerData.currency);

        PlayerData.numCollectedStamp = 2;
        Click("ResetDay");
        Assert.Equal(0, PlayerData.numCollectedStamp);
        // ResetDay empties the card and sets the next collect time between 88000 and 88640 seconds
        // from now.
        Assert.InRange((DateTime.Parse(PlayerData.nextCollectStampTime) - DateTime.Now).TotalSeconds, 88000, 88640);

        PlayerData.isFirstTimeInCharStore = false;
        PlayerData.currentRoadTutorialProgress = 4;
        RoadTutorialController.LatestTutorialTriggered = 4;
        Click("TutorReset");
        Assert.True(PlayerData.isFirstTimeInCharStore);
        Assert.Equal(-1, PlayerData.currentRoadTutorialProgress);
        Assert.Equal(-1, RoadTutorialController.LatestTutorialTriggered);

        // Finds the non-public method marked with the Test Get context menu item and calls it the
        // way the editor menu would.
        foreach (MethodInfo method in typeof(DailyBonusController).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            ContextMenuAttribute menu = method.GetCustomAttribute<ContextMenuAttribute>();
            if (menu != null && menu.menuItem == "Test Get")
            {
                method.Invoke(bonus, null);
            }
        }
        // Test Get clears the stored collect time and puts the stamps back to 2, from the 0 that
        // ResetDay left.
        Assert.Equal(string.Empty, PlayerData.nextCollectStampTime);
        Assert.Equal(2, PlayerData.numCollectedStamp);
    }

    [Fact]
    public void ExampleReadsThePlayersInput()
    {
        Setup.Clear();
        // Each input line is a command (click a named object, wait some seconds, or show the
        // scene). An unknown object is reported as an error line, and the clicks change the shared
        // PlayerData.
        string output = Setup.Output(() => Program.Run(new StringReader("click AddCoin\nclick AddDay\nwait 1\nshow\nclick Open\nwait 4\nshow\nclick Nobody\n")));
        Assert.Contains("view: DailyBonus", output);
        Assert.Contains("Open label \"Open\"", output);
        Assert.Contains("BonusIcon sprite UI_icon_resurrect", output);
        Assert.Contains("IncreaseItem label \"+1\"", output);
        Assert.Contains("error: unknown input: click Nobody", output);
        Assert.Equal(10000, PlayerData.currency);
    }
}
