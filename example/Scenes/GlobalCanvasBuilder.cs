/*
 * Builds the persistent UI canvas and hangs a GlobalCanvas component on it, which collects the
 * widgets and panels built here through AddWidget and AddPanel, keyed by UIWidgetID and UIPanelID.
 * BuildGlobalCanvas creates the pause and settings panels first, because later buttons and
 * registrations need references to them. It then adds the two counters, the four navigation
 * buttons and the world transfer screen, registers the two panels, and passes root and global on
 * to the store and laboratory builders. The laboratory button built here becomes the target of its
 * tutorial at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Game
{
    /// <summary>
    /// Appends without looking for an existing entry, so registering the same ID twice leaves two
    /// entries in widgetEntries.
    /// </summary>
    static void AddWidget(GlobalCanvas global, UIWidgetID id, UIWidget widget)
    {
        global.widgetEntries.Add(new UIWidgetEntry { ID = id, widget = widget });
    }

    /// <summary>
    /// Entries keep call order, so Pause and Settings are listed before the Laboratory and
    /// CharacterUnlocked entries that BuildLaboratoryPanels adds later.
    /// </summary>
    static void AddPanel(GlobalCanvas global, UIPanelID id, UIPanel panel)
    {
        global.panelEntries.Add(new UIPanelEntry { ID = id, panel = panel });
    }

    static void BuildGlobalCanvas(Transform parent)
    {
        Canvas canvas = CanvasNode("GlobalCanvas", parent);
        GlobalCanvas global = canvas.gameObject.AddComponent<GlobalCanvas>();
        Transform root = canvas.transform;

        UIPanel pause = BuildPausePanel(root, global);
        // Built before the settings button, because that button's click target is this panel's
        // Open method.
        UIPanelSettings settings = BuildSettingsPanel(root, global);

        UIBoltsCounterWidget bolts = Inactive(UINode("Bolts", root)).AddComponent<UIBoltsCounterWidget>();
        // Both counters start showing "0", and each keeps its Label in targetText.
        bolts.targetText = Label("Count", bolts.transform, "0");
        AddWidget(global, UIWidgetID.Bolts, bolts);

        UIVialsCounterWidget vials = Inactive(UINode("Vials", root)).AddComponent<UIVialsCounterWidget>();
        vials.targetText = Label("Count", vials.transform, "0");
        AddWidget(global, UIWidgetID.Vials, vials);

        UIButton pauseButton = UIButtonNode<UIButton>("PauseButton", root, global, "OnPauseButtonClicked");
        // Each of the four navigation buttons is deactivated right after creation but still
        // registered under its UIWidgetID.
        pauseButton.gameObject.SetActive(false);
        AddWidget(global, UIWidgetID.PauseButton, pauseButton);

        UIButton settingsButton = UIButtonNode<UIButton>("SettingsButton", root, settings, "Open");
        settingsButton.gameObject.SetActive(false);
        AddWidget(global, UIWidgetID.SettingsButton, settingsButton);

        LaboratoryButton laboratoryButton = UIButtonNode<LaboratoryButton>("LaboratoryButton", root, global, "OnLaboratoryButtonClicked");
        laboratoryButton.gameObject.SetActive(false);
        AddWidget(global, UIWidgetID.LaboratoryButton, laboratoryButton);

        UIButton mapButton = UIButtonNode<UIButton>("ReturnToMapButton", root, global, "OnMapButtonClicked");
        mapButton.gameObject.SetActive(false);
        AddWidget(global, UIWidgetID.ReturnToMapButton, mapButton);

        // The CanvasGroup fetched on the next line comes from the same node that UINode was asked
        // to give a CanvasGroup.
        UIWorldTransfer transfer = Inactive(UINode("WorldTransfer", root, typeof(CanvasGroup))).AddComponent<UIWorldTransfer>();
        transfer.canvasGroup = transfer.GetComponent<CanvasGroup>();
        Overlay("Overlay", transfer.transform, Color.white);
        Label("Text", transfer.transform, "WARPING TO THE NEXT WORLD");
        AddWidget(global, UIWidgetID.WorldTransfer, transfer);

        AddPanel(global, UIPanelID.Pause, pause);
        AddPanel(global, UIPanelID.Settings, settings);
        // The store and laboratory builders get the same root and global, so their panels sit
        // under this canvas. BuildLaboratoryPanels registers Laboratory and CharacterUnlocked
        // itself.
        BuildStorePanels(root, global);
        BuildLaboratoryPanels(root, global);

        // Needs laboratoryButton from above, so the tutorial refers to that registered widget.
        global.laboratoryButtonTutorial = BuildLaboratoryButtonTutorial(root, laboratoryButton);
    }

    static UIPanel BuildPausePanel(Transform parent, GlobalCanvas global)
    {
        GameObject node = Inactive(UINode("PausePanel", parent));
        UIPanel panel = node.AddComponent<UIPanelPause>();
        Overlay("Background", node.transform, new Color(0, 0, 0, 0.5f));
        LocalLabel("Title", node.transform, "PAUSE");

        ButtonNode("ResumeButton", node.transform, panel, "Close", "RESUME");

        // All three buttons are given the panel's Close. Restart and map also get a persistent
        // listener on global, so a single click reaches both Close and the global handler.
        Button restart = ButtonNode("PauseRestartButton", node.transform, panel, "Close", "RESTART");
        restart.onClick.AddPersistentListener(global, "OnRestartButtonClicked");

        Button map = ButtonNode("PauseMapButton", node.transform, panel, "Close", "MAP");
        map.onClick.AddPersistentListener(global, "OnMapButtonClicked");

        return panel;
    }

    /// <summary>
    /// Gives back the Picture's GameObject rather than its Image; the settings and laboratory
    /// builders store these in GameObject fields.
    /// </summary>
    static GameObject Marker(string name, Transform parent)
    {
        return Picture(name, parent).gameObject;
    }

    static UIPanelSettings BuildSettingsPanel(Transform parent, GlobalCanvas global)
    {
        GameObject node = Inactive(UINode("SettingsPanel", parent));
        UIPanelSettings settings = node.AddComponent<UIPanelSettings>();
        Overlay("Background", node.transform, new Color(0, 0, 0, 0.5f));
        LocalLabel("Title", node.transform, "SETTINGS");

        // Music and sound pass no button text and get a separate LocalLabel child instead, while
        // ads tracking passes its text to ButtonNode. Each of the three also gets a Marker child
        // stored on settings.
        Button music = ButtonNode("MusicButton", node.transform, settings, "OnToggleMusicButtonClicked");
        LocalLabel("Text", music.transform, "MUSIC");
        settings.musicEnabledMarker = Marker("MusicOff", music.transform);

        Button sfx = ButtonNode("SoundButton", node.transform, settings, "OnToggleSFXButtonClicked");
        LocalLabel("Text", sfx.transform, "SOUND");
        settings.sfxEnabledMarker = Marker("SoundOff", sfx.transform);

        Button tracking = ButtonNode("AdsTrackingButton", node.transform, settings, "OnToggleAdsTrackingButtonClicked", "ADS TRACKING");
        settings.adsTrackingEnabledMarker = Marker("AdsTrackingOff", tracking.transform);

        // Both leaderboard buttons call OnGameCenterButtonClicked. They are kept on settings as
        // GameObjects, in separate Android and iOS fields.
        settings.androidLeaderboard = ButtonNode("LeaderboardsButton", node.transform, settings, "OnGameCenterButtonClicked", "LEADERBOARDS").gameObject;
        settings.iOSLeaderboard = ButtonNode("GameCenterButton", node.transform, settings, "OnGameCenterButtonClicked", "GAME CENTER").gameObject;
        settings.achievementsButton = ButtonNode("AchievementsButton", node.transform, settings, "OnAchievementsButtonClicked", "ACHIEVEMENTS").gameObject;

        // These four buttons target global, not settings, so CLOSE goes through global's
        // CloseSettings rather than the panel's own Close.
        ButtonNode("NoAdsButton", node.transform, global, "OnNoAdsButtonClicked", "NO ADS");
        ButtonNode("RestorePurchasesButton", node.transform, global, "OnRestorePurchasesButtonClicked", "RESTORE PURCHASES");
        ButtonNode("ResetProgressButton", node.transform, global, "OnResetProgressButtonClicked", "RESET PROGRESS");
        ButtonNode("CloseSettingsButton", node.transform, global, "CloseSettings", "CLOSE");
        BuildLanguageButtons(node.transform);

        return settings;
    }

    static LaboratoryButtonTutorial BuildLaboratoryButtonTutorial(Transform parent, UIWidget laboratoryButton)
    {
        // The highlighter sits on the tutorial node itself. The hint node is not passed through
        // Inactive, while its Dialog child is.
        GameObject node = Inactive(UINode("LaboratoryButtonTutorial", parent));
        LaboratoryButtonTutorial tutorial = node.AddComponent<LaboratoryButtonTutorial>();
        tutorial.highlighter = node.AddComponent<ImageEffectHighlighter>();
        tutorial.laboratoryButton = laboratoryButton;

        GameObject hint = UINode("Hint_NewCharacterAvialable", node.transform);
        tutorial.labButtonHint = hint.AddComponent<GameplayDialogHint>();
        GameObject dialog = Inactive(UINode("Dialog", hint.transform));
        Label("Text", dialog.transform, "A NEW HERO IS WAITING IN THE LABORATORY!");

        tutorial.finger = Picture("Finger", node.transform).gameObject;
        return tutorial;
    }
}
