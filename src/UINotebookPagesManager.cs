/*
 * Turns notebook pages with horizontal swipes. On pointer-up a swipe left opens the next page and
 * a swipe right the previous one, and the navigation dots follow the current index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UINotebookPagesManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [Header("References")]
    public NavigationDots naviagtionDots;
    
    int currentIndex = 0;

    List<UINotebookPage> pages = new List<UINotebookPage>();
    public float transitionDuration = 0.5f;

    Vector2 startPos = Vector2.zero;

    public void InitializePages()
    {
        pages.Clear();
        pages.AddRange(GetComponentsInChildren<UINotebookPage>(true));
        // Reversed so the page last in the hierarchy, which a UI canvas draws on top, becomes
        // index 0.
        pages.Reverse();
        UpdateDots();
    }

    void UpdateDots()
    {
        // Maps the index to 0..1: with 5 pages, index 2 gives 0.5; with a single page the divisor
        // stays 1, giving 0.
        naviagtionDots.SetValue(currentIndex / (float)Mathf.Max(pages.Count - 1, 1)); 
    }

    public void SelectNextPage()
    {
        if(currentIndex < pages.Count - 1)
        {
            pages[currentIndex].PlayOutAnimation(transitionDuration);
            currentIndex++;
            pages[currentIndex].PlayFadeIn(transitionDuration);
            UpdateDots();
        }
    }

    public void SelectPreviousPage()
    {
        if(currentIndex > 0)
        {
            pages[currentIndex].PlayFadeOut(transitionDuration);
            currentIndex--;
            pages[currentIndex].PlayInAnimation(transitionDuration);
            UpdateDots();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Vector2 dragDelta = eventData.pressPosition - eventData.position;
        // Horizontal drag as a fraction of screen width, positive for a leftward swipe: on a
        // 1000-pixel screen, pressing at x 600 and releasing at 450 gives 0.15, above 0.1, so the
        // next page opens.
        var deltaX = dragDelta.x / Screen.width;


        print("pointer up deltaX: " + deltaX);

        if(deltaX > 0.1)
        {
            SelectNextPage();
        }
        else if(deltaX < -0.1)
        {
            SelectPreviousPage();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        
    }
}
