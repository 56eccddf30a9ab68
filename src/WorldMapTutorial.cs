/*
 * Three-step world-map dialog hint that moves the highlight as its hint index advances: step 0
 * highlights the current map, step 1 the settings button and step 2 the laboratory button. Camera
 * control is off while it runs. The whole root object is deactivated and the camera re-enabled
 * after step 2, or at step 2 if the laboratory button is not active. The machine panel sits at the
 * bottom, except for the first two maps of World01, where it moves to the middle.
 */
using UnityEngine;
using System.Collections;

public class WorldMapTutorial : GameplayDialogHint
{
    [Header("References")]
    public ImageEffectHighlighter highlighter;
    public BoundedCameraControler cameraControler;
    public RectTransform machine;

    void SetMachinePositionBottom()
    {
        var position = machine.anchoredPosition;
        position.y = -62;
        machine.anchoredPosition = position;
    }

    void SetMachinePositionMiddle()
    {
        var position = machine.anchoredPosition;
        position.y = 1000;
        machine.anchoredPosition = position;
    }

    /// <summary>
    /// Averages the points; for the four corners read below, this is the centre of the map's
    /// content rectangle.
    /// </summary>
    Vector3 GetMiddlePint(Vector3[] points)
    {
        Vector3 middlePoint = Vector3.zero;

        foreach (var point in points)
        {
            middlePoint += point;
        }

        middlePoint /= points.Length;

        return middlePoint;
    }

    void HighlightMapButton()
    {
        highlighter.entries.Clear();

        UICurrentMapMarker marker = FindObjectOfType<UICurrentMapMarker>();
        Vector3[] points = new Vector3[4];
        // The corners come back in world space, and the highlighter converts their average to
        // viewport coordinates.
        marker.myMap.content.GetWorldCorners(points);

        // The map's grandparent name picks the world; only Map01 and Map02 in World01 move the
        // machine to the middle.
        if (marker.myMap.transform.parent.parent.name == "World01")
        {
            if (marker.myMap.name == "Map01" || marker.myMap.name == "Map02")
            {
                SetMachinePositionMiddle();
            }
            else
            {
                SetMachinePositionBottom();
            }
        }
        else
        {
            SetMachinePositionBottom();
        }

        highlighter.AddHighlightPoint(
            highlighter.WorldToViewportPosition(GetMiddlePint(points)),
            0.3f,
            1.25f
        );
    }

    void HighlightSettingsButton()
    {
        SetMachinePositionBottom();

        highlighter.entries.Clear();

        UIWidget button = GlobalCanvas.GetWidget<UIWidget>(UIWidgetID.SettingsButton);

        highlighter.AddHighlightPoint(button.GetViewportPosition(), 0.25f, 1.25f);
    }

    bool HighlightLaboratoryButton()
    {
        SetMachinePositionBottom();

        highlighter.entries.Clear();

        UIWidget button = GlobalCanvas.GetWidget<UIWidget>(UIWidgetID.LaboratoryButton);

        // Returns false when the button is inactive, which makes the caller end the tutorial at
        // step 2.
        if (button.gameObject.activeInHierarchy)
        {
            highlighter.AddHighlightPoint(button.GetViewportPosition(), 0.2f, 1.25f);
            return true;
        }

        return false;
    }

    IEnumerator Start()
    {
        // The marker lookup and highlight wait one frame, so they run after the scene's first
        // frame rather than during startup.
        yield return null;

        cameraControler.enabled = false;
        HighlightMapButton();
    }

    protected override void MoveToNextHint()
    {
        // The checks below run after the base call and read currentHintIndex as the base call
        // leaves it.
        base.MoveToNextHint();

        if(currentHintIndex == 1)
        {
            HighlightSettingsButton();
        }

        if(currentHintIndex == 2)
        {
            if(!HighlightLaboratoryButton())
            {
                transform.root.gameObject.SetActive(false);
                cameraControler.enabled = true;
            }
        }

        if(currentHintIndex > 2)
        {
            transform.root.gameObject.SetActive(false);
            cameraControler.enabled = true;
        }
    }
}
