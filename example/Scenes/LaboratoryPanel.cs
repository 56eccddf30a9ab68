/*
 * Builds the laboratory panel with its mixing machine, hero bar, notebook and tutorial, plus the
 * separate hero-unlocked panel. Parts are wired by reference: LabVessel's children are read back
 * by index, the character bar and confirm button exist before BuildLaboratoryTutorial reads them
 * through laboratory, and the notebook button opens a UIPanel that BuildNotebook then fills. Every
 * LabHeroGraphic uses heroSkeletonData, so BuildHeroModels has to run first. Both finished panels
 * are registered on global with AddPanel.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Game
{
    /// <summary>
    /// Anchored positions of the two vessels inside the machine: 500 units apart and mirrored
    /// around x = 0. LabVessel sizes each vessel to 300 by 400.
    /// </summary>
    public static readonly Vector2 LeftVesselPosition = new Vector2(-250, 300), RightVesselPosition = new Vector2(250, 300);

    /// <summary>
    /// The cast throws InvalidCastException unless the node carries a RectTransform, so it relies
    /// on being given UI nodes.
    /// </summary>
    static RectTransform LabPlace(GameObject node, float x, float y, float width, float height)
    {
        RectTransform rect = (RectTransform)node.transform;
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    /// <summary>
    /// Sets only the shared hero data; no skin or animation is chosen here.
    /// </summary>
    static SkeletonGraphic LabHeroGraphic(string name, Transform parent)
    {
        SkeletonGraphic graphic = UINode(name, parent).AddComponent<SkeletonGraphic>();
        graphic.skeletonDataAsset = heroSkeletonData;
        return graphic;
    }

    /// <summary>
    /// Wraps a plain Label in a UILabel whose targetText is that same Text, for fields typed as
    /// UILabel.
    /// </summary>
    static UILabel LabLabel(string name, Transform parent, string text)
    {
        Text label = Label(name, parent, text);
        UILabel widget = label.gameObject.AddComponent<UILabel>();
        widget.targetText = label;
        return widget;
    }

    /// <summary>
    /// Dots are numbered from 1, so a count of 4 gives Dot1 to Dot4 and a count of 0 gives none.
    /// </summary>
    static NavigationDots LabDots(string name, Transform parent, int count)
    {
        NavigationDots dots = UINode(name, parent).AddComponent<NavigationDots>();
        for (int i = 1; i <= count; i++)
            Picture("Dot" + i, dots.transform);
        return dots;
    }

    /// <summary>
    /// Creates the Character graphic before the DropInfo label. BuildLaboratoryPanels reads them
    /// back as child 0 and child 1, so adding or reordering children here breaks those lookups.
    /// </summary>
    static RectTransform LabVessel(Transform machine, string side, Vector2 at)
    {
        RectTransform area = LabPlace(UINode(side + "Vessel", machine), at.x, at.y, 300, 400);
        LabHeroGraphic(side + "Character", area);
        Label(side + "DropInfo", area, "DROP A HERO HERE");
        return area;
    }

    static void BuildLaboratoryPanels(Transform root, GlobalCanvas global)
    {
        Transform node = Inactive(UINode("LaboratoryPanel", root)).transform;
        UIPanelLaboratory laboratory = node.gameObject.AddComponent<UIPanelLaboratory>();
        Overlay("Background", node, Color.white);
        Label("Title", node, "LABORATORY");
        Button close = ButtonNode("CloseLaboratoryButton", node, laboratory, "Close", "CLOSE");

        // Assigns machine on laboratory and to the local variable in one statement. All four
        // machine animations last 1 second.
        LaboratoryMachine machine = laboratory.machine = UINode("Machine", node).AddComponent<LaboratoryMachine>();
        machine.gameObject.AddComponent<SkeletonGraphic>().skeletonDataAsset = SpineData("laboratory_machine_SkeletonData",
            new[] { "off", "hero_z", "hero_r", "mix" }, new[] { 1f, 1f, 1f, 1f });
        machine.machineAnimator = machine.gameObject.AddComponent<SpineGraphicAnimator>();
        machine.leftDropArea = LabVessel(machine.transform, "Left", LeftVesselPosition);
        // Indexes 0 and 1 follow the creation order in LabVessel: the graphic first, then the drop
        // label.
        machine.leftCharacter = machine.leftDropArea.GetChild(0).GetComponent<SkeletonGraphic>();
        machine.leftDropInfo = machine.leftDropArea.GetChild(1).gameObject;
        machine.rightDropArea = LabVessel(machine.transform, "Right", RightVesselPosition);
        machine.rightCharacter = machine.rightDropArea.GetChild(0).GetComponent<SkeletonGraphic>();
        machine.rightDropInfo = machine.rightDropArea.GetChild(1).gameObject;

        // Given laboratory and "OnConfirmButtonClicked" as its click target.
        // BuildLaboratoryTutorial later adds a second listener to this same button.
        LaboratoryConfirmButton confirm = laboratory.confirmButton = UIButtonNode<LaboratoryConfirmButton>("ConfirmButton", node, laboratory, "OnConfirmButtonClicked", "MIX");
        LabPlace(confirm.gameObject, 0, -200, 300, 120);
        confirm.buttonActiveGraphic = Marker("Active", confirm.transform);
        // The inactive look is a 30% black overlay layered on the button, alongside the Active
        // marker.
        confirm.buttonInactiveGraphic = Overlay("Inactive", confirm.transform, new Color(0, 0, 0, 0.3f)).gameObject;
        confirm.costLabel = LabLabel("Cost", confirm.transform, "0");

        // Must be assigned before BuildLaboratoryTutorial, which reads charactersContainer and
        // scorller through laboratory.characterBar.
        laboratory.characterBar = BuildLaboratoryCharacterBar(node);

        GameObject failed = Inactive(UINode("MutationFailedScreen", node));
        laboratory.mutationFailedScreen = failed.AddComponent<LaboratoryCharacterMutationFailedScreen>();
        Overlay("Background", failed.transform, new Color(0, 0, 0, 0.5f));
        laboratory.mutationFailedScreen.lostInfoLabel = LabLabel("LostInfo", failed.transform, "");
        // The OK button targets a plain UIPanel added to the failed screen's own node, so OK calls
        // Close on that UIPanel, not on laboratory.
        ButtonNode("CloseFailedButton", failed.transform, failed.AddComponent<UIPanel>(), "Close", "OK");

        // The notebook UIPanel is created first so the notebook button can target its Open.
        // BuildNotebook then adds the page manager to the same node.
        UIPanel notebook = Inactive(UINode("Notebook", node)).AddComponent<UIPanel>();
        UIButton notebookButton = UIButtonNode<UIButton>("NotebookButton", node, notebook, "Open", "NOTEBOOK");
        LabPlace(notebookButton.gameObject, 400, 800, 150, 150);
        laboratory.notebook = BuildNotebook(notebook);

        laboratory.tutorial = BuildLaboratoryTutorial(laboratory, notebookButton, close);
        AddPanel(global, UIPanelID.Laboratory, laboratory);

        // Hangs from root, not from the laboratory node, so deactivating the laboratory does not
        // also deactivate this panel.
        Transform unlockedNode = Inactive(UINode("CharacterUnlockedPanel", root)).transform;
        LaboratoryCharacterUnlockedScreen unlocked = unlockedNode.gameObject.AddComponent<LaboratoryCharacterUnlockedScreen>();
        Overlay("Background", unlockedNode, new Color(0, 0, 0, 0.5f));
        Label("Title", unlockedNode, "NEW HERO!");
        unlocked.characterNameText = Label("HeroName", unlockedNode, "");
        unlocked.model = LabHeroGraphic("Model", unlockedNode);
        ButtonNode("CloseNewHeroButton", unlockedNode, unlocked, "Close", "OK");
        AddPanel(global, UIPanelID.CharacterUnlocked, unlocked);
    }

    static LaboratoryCharacterBar BuildLaboratoryCharacterBar(Transform parent)
    {
        GameObject node = UINode("HeroBar", parent);
        LaboratoryCharacterBar bar = node.AddComponent<LaboratoryCharacterBar>();
        bar.scorller = node.AddComponent<ScrollRect>();
        // The scroll view uses the bar's own rect, 1080 by 350 at y = -700, as its viewport, and
        // scrolls only horizontally.
        bar.scorller.viewport = LabPlace(node, 0, -700, 1080, 350);
        bar.scorller.vertical = false;
        bar.scorller.content = bar.charactersContainer = (RectTransform)UINode("Heroes", node.transform).transform;
        bar.rectSizeFitter = bar.charactersContainer.gameObject.AddComponent<UIMatchCombinedChildrenSize>();
        // A new RectOffset is all zeros, so the fitter adds no padding around the hero widgets.
        bar.rectSizeFitter.padding = new RectOffset();
        // One dot per hero; heroIds.Length is 4.
        bar.navigationDots = LabDots("Dots", node.transform, heroIds.Length);

        // The widget template is built with no parent. Its four colours and a new empty onClick
        // event are set explicitly here.
        bar.characterWidgetPrefab = Host.Asset(() =>
        {
            GameObject widgetNode = UINode("CharacterWidget", null);
            LabPlace(widgetNode, 0, 0, 250, 350);
            LaboratoryCharacterWidget widget = widgetNode.AddComponent<LaboratoryCharacterWidget>();
            widget.leftCharacterColor = Color.green;
            widget.rightCharacterColor = Color.blue;
            widget.lockedCharacterColor = Color.black;
            widget.notMixableColor = Color.gray;
            widget.onClick = new UnityEngine.Events.UnityEvent();
            widget.modelShadowGraphic = LabHeroGraphic("Shadow", widgetNode.transform);
            widget.modelDragableGraphic = LabHeroGraphic("Model", widgetNode.transform);
            widget.selectedMarker = Marker("Selected", widgetNode.transform);
            widget.lockedMarker = Marker("Locked", widgetNode.transform);
            widget.mixableMarker = Marker("NotMixable", widgetNode.transform);
            widget.label = LabLabel("Name", widgetNode.transform, "");
            return widget;
        });
        return bar;
    }

    static UINotebookPagesManager BuildNotebook(UIPanel panel)
    {
        Transform node = panel.transform;
        UINotebookPagesManager notebook = node.gameObject.AddComponent<UINotebookPagesManager>();
        Overlay("Background", node, new Color(0.9f, 0.85f, 0.7f, 1f));
        const int rowsPerPage = 2;
        // Rounds up: three mutations at two rows per page give (3 + 2 - 1) / 2 = 2 pages, which
        // hold four row slots for three entries.
        int pageCount = (heroMutations.Length + rowsPerPage - 1) / rowsPerPage;
        // Pages are created from the highest number down, so Page2 is made before Page1.
        for (int page = pageCount; page >= 1; page--)
        {
            UINotebookPage notebookPage = UINode("Page" + page, node).AddComponent<UINotebookPage>();
            notebookPage.overlayGraphic = Overlay("Overlay", notebookPage.transform, Color.white);
            notebookPage.content = UINode("Content", notebookPage.transform);
            notebookPage.pageNumber = LabLabel("PageNumber", notebookPage.transform, "");
            for (int row = 1; row <= rowsPerPage; row++)
            {
                UILaboratoryPageRow pageRow = UINode("Row" + row, notebookPage.content.transform).AddComponent<UILaboratoryPageRow>();
                Transform rowNode = pageRow.transform;
                pageRow.leftCharacter = LabHeroGraphic("Left", rowNode);
                pageRow.leftCharacterLockedMarker = Label("LeftUnknown", rowNode, "?").gameObject;
                pageRow.rightCharacter = LabHeroGraphic("Right", rowNode);
                pageRow.rightCharacterLockedMarker = Label("RightUnknown", rowNode, "?").gameObject;
                pageRow.outcomeCharacter = LabHeroGraphic("Outcome", rowNode);
                pageRow.outcomeCharacterLockedMarker = Label("OutcomeUnknown", rowNode, "?").gameObject;
                // Rows are appended to the page's rows list in Row1, Row2 order. Each row has
                // left, right and outcome graphics, each with a "?" label beside it.
                notebookPage.rows.Add(pageRow);
            }
        }
        // One dot per page, so three mutations give 2 dots.
        notebook.naviagtionDots = LabDots("PageDots", node, pageCount);
        ButtonNode("CloseNotebookButton", node, panel, "Close", "CLOSE");
        return notebook;
    }

    static LaboratoryTutorial BuildLaboratoryTutorial(UIPanelLaboratory laboratory, UIButton notebookButton, Button close)
    {
        // Lives under the laboratory node and reads machine, characterBar and confirmButton from
        // laboratory, so those must already be assigned.
        Transform node = Inactive(UINode("LaboratoryTutorial", laboratory.transform)).transform;
        LaboratoryTutorial tutorial = node.gameObject.AddComponent<LaboratoryTutorial>();
        tutorial.fingerDragEasing = AnimationCurve.EaseInOut(0, 0, 1, 1);
        tutorial.gradient = Overlay("Gradient", node, new Color(0, 0, 0, 0.5f)).gameObject;
        tutorial.screenBlocker = Overlay("ScreenBlocker", node, new Color(0, 0, 0, 0)).gameObject;
        tutorial.machine = Marker("Robot", node);
        // Two info texts for the steps, plus a separate notebook text; each is created and then
        // passed through Inactive.
        tutorial.infoTexts = new[] {
            Inactive(Label("Info1", node, "WELCOME TO THE LABORATORY! HERE TWO HEROES MIX INTO A NEW ONE").gameObject),
            Inactive(Label("Info2", node, "DRAG PROFESOR AND HELA INTO THE MACHINE, THEN PRESS MIX").gameObject),
        };
        tutorial.infoTextsBook = new[] { Inactive(Label("InfoBook", node, "EVERY MUTATION IS WRITTEN IN THE NOTEBOOK").gameObject) };
        tutorial.highlighter = Inactive(UINode("Highlighter", node)).AddComponent<ImageEffectHighlighter>();
        tutorial.finger = (RectTransform)Inactive(Marker("Finger", node)).transform;
        tutorial.tapper = tutorial.finger.gameObject.AddComponent<MovementTutorialFinger>();

        tutorial.labMachine = laboratory.machine;
        tutorial.leftVessel = laboratory.machine.leftDropArea;
        tutorial.rightVessel = laboratory.machine.rightDropArea;
        tutorial.charactersBar = laboratory.characterBar.charactersContainer;
        tutorial.scroller = laboratory.characterBar.scorller;
        tutorial.buyButton = laboratory.confirmButton.rectTransform;
        tutorial.laboratory = laboratory;
        tutorial.bookButton = notebookButton;
        // The laboratory's close button and the notebook button are the behaviours listed for
        // blocking.
        tutorial.behavioursToBlock = new MonoBehaviour[] { close, notebookButton.button };
        // Adds the tutorial as a second click target next to laboratory.OnConfirmButtonClicked, so
        // one MIX press reaches both.
        laboratory.confirmButton.button.onClick.AddPersistentListener(tutorial, "ConfirmButtonClicked");
        return tutorial;
    }
}
