/*
 * Marks a pickup as collected the first time the player's trigger overlap passes the checks in
 * OnTriggerStay2D. It then plays a sound and runs the overridable Collect hook. After that it
 * raises the per-instance OnCollected and the static OnCollectedAny, adds to the "CLD" event sum
 * keyed by the concrete type name, and registers the item with GameManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Collectable : ImpulseSender
{
    [Brinonex.BrinonexNonSerialized]
    public bool onlyWhenGrounded;

    public static System.Action<Collectable> OnCollectedAny;

    [ImpulseEvent("")]
    public System.Action OnCollected;

    public bool isCollected
    {
        get;
        private set;
    }

    public virtual void Collect()
    {
    }
        
    void InvokeCollectedCallbackAndSaveData()
    {
        PlayerData.IncreaseEventSum("CLD", GetType().Name, 1);

        if(OnCollectedAny != null)
        {
            OnCollectedAny(this);
        }
    }

    /// <summary>
    /// This runs on every physics step while the overlap lasts. With onlyWhenGrounded set, the
    /// pickup waits for a later step on which the player controller reports grounded.
    /// </summary>
    protected virtual void OnTriggerStay2D(Collider2D other)
    {
        if(isInteractable)
        {
            #region Spike
            if(onlyWhenGrounded)
            {
                if(!Singleton<PlayerControler>.self.isGrounded)
                {
                    return;
                }
            }
            #endregion

            if (!isCollected)
            {
                // The flag is set before any callback runs, so later trigger steps, or a handler
                // that re-enters, can't collect the item twice.
                isCollected = true;

                Sound.PlaySFXRandomFromGroup("ItemCollected");

                Collect();

                if (OnCollected != null)
                {
                    OnCollected();
                }

                InvokeCollectedCallbackAndSaveData();
                GameManager.RegisterPlyerCollectedItem(this);
            }
        }
    }
}
