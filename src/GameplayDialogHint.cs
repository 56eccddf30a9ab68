using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each child is one page. A click after the delay advances one page, and the coordinator ends
/// after the last page.
/// </summary>
public class GameplayDialogHint : GameplayHint
{
    /// <summary>
    /// Index of currently shown hint
    /// </summary>
    protected int currentHintIndex = 0;
    protected float nextClickTime = 0.0f;

    public float delayBetweenHints = 1.0f;

    private void UpdateNextClickTime()
    {
        nextClickTime = Time.time + delayBetweenHints;
    }

    /// <summary>
    /// Resets to the first page and blocks clicks for delayBetweenHints, so the tap that opened the
    /// hint doesn't skip a page.
    /// </summary>
    protected virtual void OnEnable()
    {
        currentHintIndex = 0;
        UpdateNextClickTime();

        ShowHint(currentHintIndex);
    }

    public virtual void ShowHint(int index)
    {
        // Out-of-range indices are ignored, so advancing past the last page shows nothing.
        if (index >= GetHintsCount())
        {
            return;
        }
        Transform hintTransform = transform.GetChild(index);
        hintTransform.gameObject.SetActive(true);
    }

    public virtual void HideHint(int index)
    {
        Transform hintTransform = transform.GetChild(index);
        hintTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// returns count of all hints in this group
    /// </summary>
    /// <returns></returns>
    protected int GetHintsCount()
    {
        return transform.childCount;
    }

    protected virtual IEnumerator Coordinator()
    {
        // With 3 child pages, it ends after three accepted clicks.
        while (currentHintIndex < GetHintsCount())
        {
            yield return null;
        }
    }

    public override Coroutine GetCoordinator()
    {
        return StartCoroutine(Coordinator());
    }

    /// <summary>
    /// Hides current hint and shows new one
    /// </summary>
    protected virtual void MoveToNextHint()
    {
        // Ensure next valid hint index
        currentHintIndex++;
        // now show
        ShowHint(currentHintIndex);
    }

    private void Update()
    {
        if (Time.time < nextClickTime)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0) && currentHintIndex < GetHintsCount())
        {
            // hide current
            HideHint(currentHintIndex);
            // show next tip
            MoveToNextHint();

            UpdateNextClickTime();
        }
    }
}
