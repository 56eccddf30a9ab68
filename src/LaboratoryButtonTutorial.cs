/*
 * Points the player at the laboratory button. On enable it moves the finger onto the button,
 * highlights it, waits for the hint's coordinator to finish and then hides itself.
 */
using UnityEngine;
using System.Collections;

public class LaboratoryButtonTutorial : UIWidget
{
    public GameplayHint labButtonHint;
    public ImageEffectHighlighter highlighter;
    public GameObject finger;

    public UIWidget laboratoryButton;

    IEnumerator Coordinator()
    {
        highlighter.entries.Clear();
        highlighter.AddHighlightPoint(laboratoryButton.GetViewportPosition(), 0.2f, 1.25f);

        // The nested yield waits until the hint's own routine completes.
        yield return labButtonHint.GetCoordinator();

        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        finger.transform.position = laboratoryButton.transform.position;
        StartCoroutine(Coordinator());
    }
}
