/*
 * Forwards drag events to the ScrollRect so the list can be scrolled by dragging on a button. The
 * isDragging flag makes clicks that arrive while a drag is in progress get ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelListButton : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler 
{
	public ScrollRect scrollRect;
	public Text levelNameText;

	private bool isDragging;
	private System.Action onClickedCallback;

	public void OnBeginDrag(PointerEventData eventData)
	{
		scrollRect.OnBeginDrag(eventData);
		isDragging = true;
	}

	public void OnDrag(PointerEventData eventData)
	{
		scrollRect.OnDrag(eventData);	
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		scrollRect.OnEndDrag(eventData);
		isDragging = false;
	}

	public void SetLevelName(string name)
	{
		levelNameText.text = name;
	}

	public void SetOnClickAction(System.Action action)
	{
		onClickedCallback = action;
	}

	public void OnButtonClicked()
	{
		// If no callback has been set, a click does nothing.
		if(!isDragging && onClickedCallback != null)
		{
			onClickedCallback();
		}
	}

}
