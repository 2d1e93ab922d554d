/*
 * Builds the menu scene in code for the example. Build creates every GameObject through make,
 * which files it in objects by name so that click input and show can find it. It then wires the
 * controllers, the energy view and the daily bonus view field by field. The helpers each add one
 * component with the settings the bonus animations need. Program.Run calls Build right after
 * Engine.Clear, and views lists the two roots that show walks, in the order printed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu scene that the editor would hold, wired as the inspector would: the game's
/// controllers, the energy view, the daily bonus view and its debug buttons. The sprites and the
/// atlas are blank placeholders.
/// </summary>
public static class Scene
{
    // Every object by name, for clicks.
    public static Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// The roots that Program's show prints, energy view first. The controllers and debug buttons
    /// have no parent among them, so show leaves them out, though they can still be clicked by
    /// name.
    /// </summary>
    public static GameObject[] views;

    public static void Build()
    {
        // Drops the names from an earlier build so that clicks reach only this scene's objects.
        objects.Clear();
        // Kept so that the debug buttons at the end can be handed the controller.
        GameController gameController = make("GameController", null).AddComponent<GameController>();
        make("MenuController", null).AddComponent<MenuController>();
        make("PurchaseController", null).AddComponent<PurchaseController>();

        // Inactive until wired, so that Awake sees the pips.
        GameObject energyView = make("EnergyView", null);
        energyView.SetActive(false);
        AddEnergyViewController energy = energyView.AddComponent<AddEnergyViewController>();
        // Five pips, Pip1 to Pip5, all using the UI_energy sprite.
        energy.counter = new UISprite[5];
        for (int i = 0; i < 5; i++)
        {
            energy.counter[i] = sprite("Pip" + (i + 1), energyView, "UI_energy", null);
        }
        make("BuyEnergy", energyView).AddComponent<BuyEnergyButton>();
        energyView.SetActive(true);

        GameObject bonusView = make("DailyBonus", null);
        DailyBonusController bonus = bonusView.AddComponent<DailyBonusController>();
        bonus.bonusGiftIconName = new string[] { "UI_icon_resurrect", "UI_icon_ahead1000", "UI_icon_ahead2500" };
        // The first character is the owned one, "penguin" as the settings stand, so the list pairs
        // it with lizard and rabbit.
        bonus.bonusCharacter = new string[] { GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar, "lizard", "rabbit" };
        UIAtlas atlas = make("Atlas", null).AddComponent<UIAtlas>();
        List<string> spriteNames = new List<string>(bonus.bonusGiftIconName);
        spriteNames.AddRange(bonus.bonusCharacter);
        // Nine blank atlas entries in all: the three gift icons, the three characters and three
        // further icon names, each with a 100 by 100 inner rect.
        spriteNames.AddRange(new string[] { "UI_icon_h", "UI_icon_i", "UI_icon_j" });
        foreach (string spriteName in spriteNames)
        {
            UIAtlas.Sprite blank = new UIAtlas.Sprite();
            blank.name = spriteName;
            blank.inner = new Rect(0f, 0f, 100f, 100f);
            atlas.spriteList.Add(blank);
        }

        // Stamp i reports to the bonus view with the callback at index i when its hide tween ends,
        // so Stamp1 sends coinOneFinishTweening.
        string[] hideCallbacks = { "coinOneFinishTweening", "coinTwoFinishTweening", "coinThreeFinishTweening" };
        bonus.dialogInfo_Stamp = new DialogInfo[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject stamp = sprite("Stamp" + (i + 1), bonusView, "UI_stamp", null).gameObject;
            scaleTween(stamp);
            DialogInfo info = stamp.AddComponent<DialogInfo>();
            // The display tween has no receiver, so playing it only scales the stamp in; the hide
            // tween on the same object ends with the callback.
            info.uib_Display = buttonTween(stamp, null, null);
            info.uib_Hide = buttonTween(stamp, bonusView, hideCallbacks[i]);
            bonus.dialogInfo_Stamp[i] = info;
        }

        GameObject chest = make("Chest", bonusView);
        bonus.uiss_Treasure = chest.AddComponent<UISlicedSprite>();
        bonus.uiss_Treasure.spriteName = "UI_chest";
        scaleTween(chest);
        // The chest's tween sends treasureFinishAnimation to the bonus view when its 0.5 s run
        // ends.
        bonus.uibt_Treasure = buttonTween(chest, bonusView, "treasureFinishAnimation");

        bonus.go_GiftIcon = make("GiftIcon", bonusView);
        scaleTween(bonus.go_GiftIcon);
        bonus.uibt_GiftIcon = buttonTween(bonus.go_GiftIcon, null, null);
        bonus.uis_bonusIcon = sprite("BonusIcon", bonus.go_GiftIcon, string.Empty, atlas);
        bonus.uis_bonusCharacter = sprite("BonusCharacter", bonus.go_GiftIcon, string.Empty, atlas);
        bonus.uis_bonusEquip = sprite("BonusEquip", bonus.go_GiftIcon, string.Empty, atlas);
        // Hides the icon and its three atlas sprites; UIButtonTween.Play activates the target
        // again when the gift is shown.
        bonus.go_GiftIcon.SetActiveRecursively(false);

        bonus.uiLabel_IncreaseItem = label("IncreaseItem", bonusView, string.Empty);
        // While disabled, the label's text is left out of show's output.
        bonus.uiLabel_IncreaseItem.enabled = false;
        scaleTween(bonus.uiLabel_IncreaseItem.gameObject);
        bonus.uibt_IncreaseItem = buttonTween(bonus.uiLabel_IncreaseItem.gameObject, bonusView, "getBonusGiftTweeningFinish");

        bonus.ps_smoke = make("Smoke", bonusView).AddComponent<ParticleSystem>();
        bonus.go_describeLabel = label("Describe", bonusView, "Collect three stamps to open the chest").gameObject;
        bonus.go_confirmButton = label("Open", bonusView, "Open").gameObject;
        // Clicking Open goes through GameController.guiEvent, which raises
        // OnDailyBonusOpenButtonPressed.
        bonus.go_confirmButton.AddComponent<GuiEvents>().eventType = GuiEvents.GuiEventType.DailyBonusOpen;

        // Each debug button is a root object, so it can be reached by a click on its name but is
        // not printed by show.
        debugButton("AddDay", dailyBonusDebug.debugdb.addDay, bonus, gameController);
        debugButton("ResetDay", dailyBonusDebug.debugdb.resetDay, bonus, gameController);
        debugButton("AddCoin", dailyBonusDebug.debugdb.addCoin, bonus, gameController);
        debugButton("TutorReset", dailyBonusDebug.debugdb.tutorRest, bonus, gameController);

        views = new GameObject[] { energyView, bonusView };
    }

    private static GameObject make(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        // A later object of the same name replaces the earlier one in the dictionary; the names
        // used in Build are all distinct.
        objects[name] = go;
        return go;
    }

    private static UISprite sprite(string name, GameObject parent, string spriteName, UIAtlas atlas)
    {
        UISprite sprite = make(name, parent).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        sprite.atlas = atlas;
        return sprite;
    }

    private static UILabel label(string name, GameObject parent, string text)
    {
        UILabel label = make(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    private static void scaleTween(GameObject go)
    {
        TweenScale tween = go.AddComponent<TweenScale>();
        tween.duration = 0.5f;
        // The to scale stays at one, so a forward finish sets the scale to one and a backward
        // finish sets it to 0.1 on each axis. With wait frames of 1/30 s, the finish comes about
        // 15 frames after Play.
        tween.from = new Vector3(0.1f, 0.1f, 0.1f);
    }

    private static UIButtonTween buttonTween(GameObject go, GameObject eventReceiver, string callWhenFinished)
    {
        UIButtonTween tween = go.AddComponent<UIButtonTween>();
        tween.eventReceiver = eventReceiver;
        // callWhenFinished is sent to eventReceiver only when both are set, so a null in either
        // gives a tween with no callback.
        tween.callWhenFinished = callWhenFinished;
        return tween;
    }

    private static void debugButton(string name, dailyBonusDebug.debugdb action, DailyBonusController bonus, GameController gameController)
    {
        dailyBonusDebug button = make(name, null).AddComponent<dailyBonusDebug>();
        button.ddb = action;
        button.dbc = bonus;
        button.gameController = gameController;
    }
}
