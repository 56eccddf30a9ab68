/*
 * Base for scene objects with an interactable state. Initialize sets that state from
 * startInteractable, and it can be switched later through the two procedures marked
 * [ImpulseProcedure]. The connection indicator methods do nothing here and are meant to be
 * overridden by subclasses.
 */
using UnityEngine;

public class ImpulseReceiver : MonoBehaviour, ISceneObject
{
    [Header("Options - ImpulseReceiver")]
    public bool startInteractable = true;
    public Color connectionColor = Color.white;

    public bool isInteractable
    {
        get;
        private set;
    }

    public virtual void Initialize()
    {
        if (startInteractable)
        {
            SetInteractable();
        }
        else
        {
            SetNoninteractable();
        }
    }

    public virtual void EditorInitialize()
    {

    }

    [ImpulseProcedure]
    public virtual void SetInteractable()
    {
        isInteractable = true;
    }

    [ImpulseProcedure]
    public virtual void SetNoninteractable()
    {
        isInteractable = false;
    }

    public virtual void SetConnectionIndicatorState(bool active)
    {

    }

    public virtual void SetConnectionIndicatorColor(Color color)
    {

    }
}
