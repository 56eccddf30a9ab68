using UnityEngine;

public class GameplayHint : MonoBehaviour
{
    /// <summary>
    /// ID of this hint, gets parsed from game object name
    /// </summary>
    public HintID ID
    {
        get
        {
            // The name must contain an exact HintID name after the first underscore, e.g.
            // "Hint_TapToGrab". Otherwise indexing or Enum.Parse throws.
            string[] nameParts = name.Split('_');
            return (HintID)System.Enum.Parse(typeof(HintID), nameParts[1]);
        }
    }

    /// <summary>
    /// Called every time this hint is avaliable to be shown
    /// </summary>
    public virtual void Show()
    {
        // Recorded as seen as soon as it is shown, not when it is dismissed.
        gameObject.SetActive(true);
        PlayerData.SetHintSeen(ID);
    }

    public virtual Coroutine GetCoordinator()
    {
        return null;
    }
}
