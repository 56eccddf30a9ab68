/*
 * Base for game modes. The most recently awakened instance is exposed as current, and the
 * remaining methods are empty hooks for subclasses.
 */
using UnityEngine;

public class GameMode : MonoBehaviour
{
    public static GameMode current { get; private set; }

    protected virtual void Awake()
    {
        current = this;
    }

    protected virtual void OnDestroy()
    {
        // Clearing only when still current means destroying an older mode cannot clear a newer
        // one.
        if (current == this)
            current = null;
    }

    public virtual void Initialize()
    {

    }

    public virtual void StartLevel(string levelName)
    {

    }

    public virtual void Restart()
    {

    }

    public virtual void RegisterPlayerCollectedItem(Collectable collectable)
    {

    }

    public virtual void RegisterPlayerDamaged(ISceneObject source, float damage)
    {

    }
}
