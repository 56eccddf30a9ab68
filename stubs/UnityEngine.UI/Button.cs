// Stand-in for Unity's UnityEngine.UI.Button and Selectable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Button : Selectable, IPointerClickHandler
{
    [Serializable]
    public class ButtonClickedEvent : UnityEvent { }

    [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

    public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

    public bool Press()
    {
        if (!IsActive() || !interactable)
            return false;
        m_OnClick.Invoke();
        return true;
    }

    /// <summary>
    /// Presses on any pointer button, unlike Unity, which ignores clicks other than the left one.
    /// </summary>
    public virtual void OnPointerClick(PointerEventData eventData) => Press();
}

public class Selectable : UIBehaviour
{
    [SerializeField] private bool m_Interactable = true;

    public bool interactable { get => m_Interactable; set => m_Interactable = value; }
}
