/*
 * Animates one notebook page in two ways. A fade moves an overlay image between its active and
 * inactive colors, and a Y rotation turns the page edge-on (90°) or back flat (0°), switching its
 * content off or on when the turn ends. Fades and turns run as separate coroutines, each kept in
 * its own field so that starting a new one stops the previous one of the same kind. Initialize
 * shows as many rows as there is data for and fills them.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UINotebookPage : MonoBehaviour
{
    [Header("Options")]
    public Color activeColor = Color.white;
    public Color inactiveColor = new Color(0.9f,0.9f,0.9f,1);
    public AnimationCurve changeColorEasing = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public List<UILaboratoryPageRow> rows = new List<UILaboratoryPageRow>();

    [Header("References")]
    public Image overlayGraphic;
    public GameObject content;
    public UILabel pageNumber;
    Coroutine fadeRoutine;
    Coroutine moveRoutine;

    IEnumerator ChangeColorRoutine(Color endColor, float duration)
    {
        float time = 0;

        Color startColor = overlayGraphic.color;

        while(time < duration)
        {
            // MoveTowards caps time at duration, so the last step lands exactly on endColor; a
            // duration of 0 skips the loop and leaves the color unchanged.
            time = Mathf.MoveTowards(time, duration, Time.deltaTime);
            overlayGraphic.color = Color.Lerp(startColor, endColor, changeColorEasing.Evaluate(time / duration));
            yield return 0;
        }
    }

    IEnumerator ChangeAnimation(Quaternion endRotation, float duration, bool activeAtTheEnd)
    {
        Quaternion startRotation = transform.rotation;
        float time = 0;

        while(time < duration)
        {
            time = Mathf.MoveTowards(time, duration, Time.deltaTime);
            transform.rotation = Quaternion.Lerp(startRotation, endRotation, time / duration);
            yield return 0;
        }

        // Runs only once the turn has finished; with a duration of 0 the rotation is skipped and
        // only the content is switched.
        this.content.SetActive(activeAtTheEnd);

        yield break;
    }

    public void PlayFadeIn(float duration)
    {
        if(fadeRoutine != null)
            StopCoroutine(fadeRoutine);

        // Fade-in always restarts from inactiveColor, while fade-out starts from whatever color is
        // current.
        overlayGraphic.color = inactiveColor;
        fadeRoutine = StartCoroutine( ChangeColorRoutine(activeColor, duration) );
    }

    public void PlayFadeOut(float duration)
    {
        if(fadeRoutine != null)
            StopCoroutine(fadeRoutine);
            
        fadeRoutine = StartCoroutine( ChangeColorRoutine(inactiveColor, duration) );
    }

    public void PlayOutAnimation(float duration)
    {
        if(moveRoutine != null)
            StopCoroutine(moveRoutine);

        moveRoutine = StartCoroutine( ChangeAnimation(Quaternion.Euler(0, 90, 0), duration, false) );
    }

    public void PlayInAnimation(float duration)
    {
        if(moveRoutine != null)
            StopCoroutine(moveRoutine);

        // Content is shown before the turn starts, so the page is visible while it rotates back.
        this.content.SetActive(true);
        overlayGraphic.color = activeColor;

        moveRoutine = StartCoroutine( ChangeAnimation(Quaternion.Euler(0, 0, 0), duration, true) );
    }

    public void SetPageNumber(int number, int maxPages)
    {
        pageNumber.SetText($"{number}/{maxPages}");
    }

    private void SetMaxRows(int count)
    {
        for(int i = 0; i < rows.Count; i++)
        {
            rows[i].gameObject.SetActive(i < count);
        }
    }

    public void Initialize(List<LaboratoryPageRowInfo> rowInfos)
    {
        SetMaxRows(rowInfos.Count);
        
        // Rows are indexed directly, so rowInfos must not hold more entries than rows; rows beyond
        // the data stay hidden by SetMaxRows.
        for(int i = 0; i < rowInfos.Count; i++)
        {
            var row = rows[i];
            var info = rowInfos[i];
            row.Initialize(info);
        }
    }
}
