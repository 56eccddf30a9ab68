/*
 * Builds the game-mode prefab and its in-game UI. The UI is an overlay shown during play plus four
 * panels, created hidden, for a win, a loss, a paid continue and collecting missed bolts.
 * BuildGameModePrefab makes the UI an asset first and captures it in the mode's builder, so the
 * mode refers to that single UI prefab. Each panel builder creates its nodes under the given
 * parent and stores them in fields of its controller component. Many buttons get no listener here
 * and are only handed to the controller through fields and arrays.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Game
{
    static GameMode gameModePrefab;

    static void BuildGameModePrefab()
    {
        // The UI is built before the mode so the lambda below can capture it.
        GameUIStory gameUI = Host.Asset(BuildGameUI);

        gameModePrefab = Host.Asset(() =>
        {
            GameObject node = Node("GameModeBaseStory", null);
            GameModeBaseStory mode = node.AddComponent<GameModeBaseStory>();
            mode.gameUIPrefab = gameUI;
            mode.tutorialManager = node.AddComponent<GameModeBaseStoryTutorialManager>();
            mode.tutorialManager.mechanicTutorials.AddRange(BuildMechanicTutorials());
            // The cast makes the lambda's return type GameMode, matching the gameModePrefab field.
            return (GameMode)mode;
        });
    }

    static GameUIStory BuildGameUI()
    {
        Canvas canvas = CanvasNode("GameUIStory", null);
        GameUIStory gameUI = canvas.gameObject.AddComponent<GameUIStory>();
        gameUI.canvas = canvas;

        gameUI.overlay = BuildGameOverlay(canvas.transform);
        gameUI.winPanel = BuildWinSummary(canvas.transform);
        gameUI.loosePanel = BuildLoseSummary(canvas.transform);
        gameUI.continuePanel = BuildContinuePanel(canvas.transform);
        gameUI.collectBoltsPanel = BuildCollectBoltsPanel(canvas.transform);
        return gameUI;
    }

    static UIGameOverlayStory BuildGameOverlay(Transform parent)
    {
        GameObject node = UINode("Overlay", parent);
        UIGameOverlayStory overlay = node.AddComponent<UIGameOverlayStory>();

        GameObject boltsNode = UINode("BoltsWidget", node.transform);
        UIBoltGameplayWidget bolts = boltsNode.AddComponent<UIBoltGameplayWidget>();
        // The parent is the canvas node made by UINode, so this cast to RectTransform holds.
        bolts.root = (RectTransform)parent;
        bolts.model = boltsNode.AddComponent<Image>();
        // The prop starts inactive and is kept as its RectTransform.
        bolts.animationProp = Inactive(Picture("BoltProp", boltsNode.transform).gameObject).GetComponent<RectTransform>();
        overlay.boltsWidget = bolts;

        GameObject vialsNode = UINode("VialsProgress", node.transform);
        UIProgressVial vials = vialsNode.AddComponent<UIProgressVial>();
        vials.fill = Picture("Fill", vialsNode.transform).rectTransform;
        vials.markersContainer = UINode("Markers", vialsNode.transform).GetComponent<RectTransform>();
        // The marker is kept inactive beside the Markers container, not inside it.
        vials.markerPrefab = Inactive(Picture("Marker", vialsNode.transform).gameObject);
        vials.progressText = Label("VialsCount", vialsNode.transform, "0/0");
        vials.maxFillWidth = 300;
        overlay.vialProgressBar = vials;

        GameObject boardNode = UINode("LevelBoard", node.transform);
        UICurrentLevelBoard board = boardNode.AddComponent<UICurrentLevelBoard>();
        board.backgroundImage = boardNode.AddComponent<Image>();
        board.targetText = Label("Text", boardNode.transform, "");
        overlay.levelBoard = board;

        GameObject nameNode = UINode("LevelName", node.transform);
        UILabel levelName = nameNode.AddComponent<UILabel>();
        levelName.targetText = nameNode.AddComponent<Text>();
        overlay.levelNameLabel = levelName;

        return overlay;
    }

    static ImageProp BuildImageProp(string name)
    {
        // Each call builds a separate asset, so the vial and bolt props are two distinct prefabs.
        return Host.Asset(() =>
        {
            GameObject node = UINode(name, null);
            node.AddComponent<Image>();
            return node.AddComponent<ImageProp>();
        });
    }

    static UIWorldProgressBar BuildWorldProgressBar(Transform parent)
    {
        GameObject node = UINode("WorldProgress", parent);
        UIWorldProgressBar bar = node.AddComponent<UIWorldProgressBar>();
        bar.fill = Picture("Fill", node.transform).rectTransform;
        bar.changeValueTime = 1f;
        bar.currentWorldText = Label("CurrentWorld", node.transform, "1");
        bar.nextWorldText = Label("NextWorld", node.transform, "2");
        return bar;
    }

    static UISummaryScreenWinStory BuildWinSummary(Transform parent)
    {
        GameObject node = Inactive(UINode("WinSummary", parent));
        UISummaryScreenWinStory win = node.AddComponent<UISummaryScreenWinStory>();
        win.canvasGroup = node.AddComponent<CanvasGroup>();
        // A half-opacity black tint sits behind the panel's content.
        Overlay("Background", node.transform, new Color(0, 0, 0, 0.5f));
        // The title gets the localization key LEVEL_COMPLETE, an entry BuildLocalization
        // registers, while the lose panel's title is fixed text.
        LocalLabel("Title", node.transform, "LEVEL_COMPLETE");

        GameObject levelBoard = UINode("LevelNumber", node.transform);
        win.levelNameText = levelBoard.AddComponent<Text>();

        win.playerModel = UINode("PlayerModel", node.transform).AddComponent<SkeletonGraphic>();
        win.playerModel.skeletonDataAsset = heroSkeletonData;
        win.modelAnimator = win.playerModel.gameObject.AddComponent<SpineGraphicAnimator>();
        win.stamp = UINode("Stamp", node.transform).AddComponent<SkeletonGraphic>();
        win.stamp.skeletonDataAsset = SpineData("stamp_SkeletonData", "animation", 0.5f);

        win.worldProgressBar = BuildWorldProgressBar(node.transform);
        win.propsContainer = UINode("Props", node.transform).transform;
        win.propSpawnAnchor = UINode("PropSpawnAnchor", node.transform).transform;
        win.propVialPrefab = BuildImageProp("VialProp");
        win.propBoltPrefab = BuildImageProp("BoltProp");

        // Three state groups follow, each active under the hidden panel and each with its own
        // buttons. Several buttons share the names RestartButton, NextLevelButton and MapButton,
        // so a name lookup needs the state name in its path to reach a particular one.
        GameObject normal = UINode("StateNormal", node.transform);
        win.stateNormalObject = normal;
        // These buttons get no listener here and reach the win component only through its fields
        // and the arrays below.
        win.restartButton = ButtonNode("RestartButton", normal.transform, null, null, "RESTART");
        win.nextLevelButton = ButtonNode("NextLevelButton", normal.transform, null, null, "NEXT");
        win.backToMapButton = ButtonNode("MapButton", normal.transform, null, null, "MAP");

        GameObject notEnough = UINode("StateNotEnoughBolts", node.transform);
        win.stateNotEnoughBoltsObject = notEnough;
        UILabelFormat needMoreLabel = FormatLabel("NeedMoreBolts", notEnough.transform, "YOU NEED {0} MORE BOLTS");
        win.needMoreBoltsInfo = needMoreLabel.gameObject.AddComponent<MultiTextLabel>();
        // A MultiTextLabel with this single formatted label holds the bolts message.
        win.needMoreBoltsInfo.labels = new UILabel[] { needMoreLabel };
        Button notEnoughRestart = ButtonNode("RestartButton", notEnough.transform, null, null, "RESTART");
        Button notEnoughMap = ButtonNode("MapButton", notEnough.transform, null, null, "MAP");

        GameObject warp = UINode("StateWarpToNextWorld", node.transform);
        win.stateWarpTonExtWorldObject = warp;
        Label("Text", warp.transform, "THE WARP MACHINE IS READY");
        Button warpButton = ButtonNode("WarpButton", warp.transform, null, null, "WARP");
        Button warpRestart = ButtonNode("RestartButton", warp.transform, null, null, "RESTART");
        Button warpNext = ButtonNode("NextLevelButton", warp.transform, null, null, "NEXT");
        Button warpMap = ButtonNode("MapButton", warp.transform, null, null, "MAP");
        // The warp state's restart and next buttons are also handed over as whole objects,
        // separately from the arrays.
        win.worldReadyRestartButton = warpRestart.gameObject;
        win.worldReadyNextLevelButton = warpNext.gameObject;

        // The arrays group equivalent buttons across the three states: three restart, two next,
        // one warp and three map buttons.
        win.restartButtons = new Button[] { win.restartButton, notEnoughRestart, warpRestart };
        win.nextLevelButtons = new Button[] { win.nextLevelButton, warpNext };
        win.warpToNextWorldButtons = new Button[] { warpButton };
        win.mapButtons = new Button[] { win.backToMapButton, notEnoughMap, warpMap };

        return win;
    }

    static UISummaryScreenLooseStory BuildLoseSummary(Transform parent)
    {
        GameObject node = Inactive(UINode("LoseSummary", parent));
        UISummaryScreenLooseStory lose = node.AddComponent<UISummaryScreenLooseStory>();
        lose.canvasGroup = node.AddComponent<CanvasGroup>();
        Overlay("Background", node.transform, new Color(0, 0, 0, 0.5f));
        Label("Title", node.transform, "LEVEL FAILED");

        GameObject barNode = UINode("VialsBar", node.transform);
        UIVialsBar bar = barNode.AddComponent<UIVialsBar>();
        bar.backgroundImage = barNode.AddComponent<Image>();
        bar.levelNumberText = Label("LevelNumber", barNode.transform, "");
        bar.valueText = Label("VialsCount", barNode.transform, "");
        // Five vial images are named Vial1 to Vial5, because the name uses i + 1.
        bar.vials = new Image[5];
        for (int i = 0; i < bar.vials.Length; i++)
            bar.vials[i] = Picture("Vial" + (i + 1), barNode.transform);
        lose.vialsBar = bar;

        lose.boltCollected = Picture("BoltCollected", node.transform).gameObject;
        lose.boltNotCollected = Picture("BoltNotCollected", node.transform).gameObject;

        lose.restartButton = ButtonNode("RestartButton", node.transform, null, null, "RESTART");
        lose.skipLevelWidget = UINode("SkipLevel", node.transform);
        Label("Text", lose.skipLevelWidget.transform, "SKIP THIS LEVEL? WATCH A VIDEO");
        lose.skipLevelButton = ButtonNode("SkipLevelButton", lose.skipLevelWidget.transform, null, null, "SKIP");

        lose.worldProgressBar = BuildWorldProgressBar(node.transform);
        return lose;
    }

    static UILabelFormat FormatLabel(string name, Transform parent, string format)
    {
        GameObject node = UINode(name, parent);
        UILabelFormat label = node.AddComponent<UILabelFormat>();
        // format holds a {0} slot, and the Text it writes to is on the same node.
        label.format = format;
        label.targetText = node.AddComponent<Text>();
        return label;
    }

    static UIPanelContinue BuildContinuePanel(Transform parent)
    {
        GameObject node = Inactive(UINode("ContinuePanel", parent));
        UIPanelContinue panel = node.AddComponent<UIPanelContinue>();
        Overlay("Background", node.transform, new Color(0, 0, 0, 0.5f));
        Label("Title", node.transform, "CONTINUE?");

        panel.costLabel = FormatLabel("Cost", node.transform, "PAY {0} VIALS");

        // Listeners are bound to the panel by method name, so these names must match methods of
        // UIPanelContinue. Only the inner Button is stored, and the UIButton with its Animator
        // stays on the node.
        panel.payButton = UIButtonNode<UIButton>("PayButton", node.transform, panel, "OnPayButtonClicked", "PAY").button;
        // The video button is stored as its GameObject, and the close button is not stored at all.
        panel.videoButton = ButtonNode("VideoButton", node.transform, panel, "OnVideoButtonClicked", "WATCH A VIDEO").gameObject;
        ButtonNode("CloseButton", node.transform, panel, "OnCloseButtonClicked", "NO THANKS");
        return panel;
    }

    static UIPanelCollectLeftoverBolts BuildCollectBoltsPanel(Transform parent)
    {
        GameObject node = Inactive(UINode("CollectBoltsPanel", parent));
        UIPanelCollectLeftoverBolts panel = node.AddComponent<UIPanelCollectLeftoverBolts>();
        Overlay("Background", node.transform, new Color(0, 0, 0, 0.5f));
        Label("Title", node.transform, "COLLECT THE BOLTS YOU MISSED?");

        // A formatted label with a single slot, built the same way as the continue panel's cost
        // label.
        panel.levelNumberLabel = FormatLabel("LevelNumber", node.transform, "LVL {0}");

        ButtonNode("VideoButton", node.transform, panel, "OnVideoButtonClicked", "WATCH A VIDEO");
        ButtonNode("CloseButton", node.transform, panel, "OnCloseButtonClicked", "NO THANKS");
        return panel;
    }
}
