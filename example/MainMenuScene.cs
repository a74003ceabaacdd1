// Scene "Demo1_Down": the main menu. The overseer (RROverseerScript, which survives every load) and the
// NGUI menu: the main buttons, the game selection sub-menu (1-4 players) and the options sub-menu (the
// four graphics checkboxes), wired to MainMenuControlsAlpha's public methods as the inspector would be.
using UnityEngine;

/// <summary>
/// Builds the main menu scene: the overseer and the NGUI menu with its buttons, panels and
/// checkboxes.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// Builds the overseer before the UI and wires the menu's fields once every button exists. It
    /// hides the sub-menus and the loading message only at the end, which leaves the main buttons
    /// as the one visible panel.
    /// </summary>
    public static void Build()
    {
        GameObject overseer = Scenes.Obj("RROverseer");
        // The overseer starts at alpha build level 1. Its weapon list below is the same
        // Weapons.OverseerList that the levels index for the AI riders' weapons.
        Scenes.Add<RROverseerScript>(overseer, o => { o.shouldWeUseTheOverseer = true; o.alphaBuildLevel = 1; });
        Scenes.Add<WeaponListScript>(overseer, w => w.possibleMeleeWeaponsToEquip = Weapons.OverseerList());

        GameObject root = Scenes.Obj("UI Root");
        Scenes.Add<UICamera>(Scenes.Obj("Camera", root));
        MainMenuControlsAlpha menu = Scenes.Add<MainMenuControlsAlpha>(root, m => m.customGuiStyle = new GUIStyle());

        GameObject mainButtons = Scenes.Obj("MainButtons", root);
        GameObject gameSelection = Scenes.Obj("GameSelectionMenu", root);
        GameObject options = Scenes.Obj("OptionsMenu", root);
        GameObject loading = Scenes.Obj("LoadingMessage", root);

        // Play and Options both call the menu's method and switch panels through Opens. Quit only
        // calls its method.
        GameObject play = Button("PlayButton", mainButtons, menu, "onGameSelectionSubMenu");
        Opens(play, gameSelection, mainButtons);
        GameObject optionsButton = Button("OptionsButton", mainButtons, menu, "onOptionsSubMenu");
        Opens(optionsButton, options, mainButtons);
        Button("QuitButton", mainButtons, menu, "exitClicked");

        GameObject onePlayer = Button("OnePlayerButton", gameSelection, menu, "singlePlayerButtonClicked");
        Button("TwoPlayerButton", gameSelection, menu, "twoPlayerButtonClicked");
        Button("ThreePlayerButton", gameSelection, menu, "threePlayerButtonClicked");
        Button("FourPlayerButton", gameSelection, menu, "fourPlayerButtonClicked");
        // A null target leaves this back button with no click method, so it only switches the
        // panels back.
        GameObject gameSelectionBack = Button("GameSelectionBackButton", gameSelection, null, null);
        Opens(gameSelectionBack, mainButtons, gameSelection);

        // The checkboxes are stored on the options menu, and the top one also becomes the menu's
        // first option to select.
        OptionsMenuAlpha optionsMenu = Scenes.Add<OptionsMenuAlpha>(options);
        optionsMenu.highGraphicsCheckBox = CheckBox("HighGraphicsCheckBox", options, menu, "setGraphicsQualityHigh");
        optionsMenu.mediumGraphicsCheckBox = CheckBox("MediumGraphicsCheckBox", options, menu, "setGraphicsQualityMedium");
        optionsMenu.lowGraphicsCheckBox = CheckBox("LowGraphicsCheckBox", options, menu, "setGraphicsQualityLow");
        optionsMenu.veryLowGraphicsCheckBox = CheckBox("VeryLowGraphicsCheckBox", options, menu, "setGraphicsQualityVeryLow");
        GameObject optionsBack = Button("OptionsBackButton", options, menu, "visibleOptionsBackButtonPressed");
        Opens(optionsBack, mainButtons, options);

        menu.LoadingMessage = loading;
        menu.GameSelectionMenu = gameSelection;
        menu.gameSelectionBackButton = gameSelectionBack;
        menu.playButton = play;
        menu.optionsBackButton = optionsBack;
        menu.optionsButton = optionsButton;
        // The top buttons are the first item of each sub-menu: the one-player button and the high
        // graphics checkbox.
        menu.topButtonOfGameSelectionMenu = onePlayer;
        menu.topButtonOfOptionsMenu = optionsMenu.highGraphicsCheckBox;

        // These panels are hidden last, after their children were made. Play is made NGUI's
        // selected object, so selection starts on it.
        gameSelection.SetActive(false);
        options.SetActive(false);
        loading.SetActive(false);
        UICamera.selectedObject = play;
    }

    // An NGUI button whose click calls target.method (none if target is null).
    static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method)
    {
        GameObject go = Scenes.Obj(name, parent);
        UIButton button = Scenes.Add<UIButton>(go);
        // With a null target no delegate is added, so the click calls nothing beyond the button's
        // other components.
        if (target != null) button.onClick.Add(new EventDelegate(target, method));
        return go;
    }

    // The button's click shows one panel and hides another (NGUI's UIButtonActivate, twice).
    static void Opens(GameObject button, GameObject show, GameObject hide)
    {
        // Two UIButtonActivate components sit on one button. On the same click, the first switches
        // show on and the second switches hide off.
        Scenes.Add<UIButtonActivate>(button, a => { a.target = show; a.state = true; });
        Scenes.Add<UIButtonActivate>(button, a => { a.target = hide; a.state = false; });
    }

    // An NGUI checkbox of the graphics group whose change calls target.method.
    static GameObject CheckBox(string name, GameObject parent, MonoBehaviour target, string method)
    {
        GameObject go = Scenes.Obj(name, parent);
        // Group 1 puts the four graphics checkboxes in one NGUI toggle group, so checking one
        // unchecks the others.
        UIToggle toggle = Scenes.Add<UIToggle>(go, t => t.group = 1);
        toggle.onChange.Add(new EventDelegate(target, method));
        return go;
    }
}
