/*
 * Static game-time scales for the world and for the player, with scaled delta times and a
 * coroutine wait that follows the world scale.
 */
using System.Collections;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    /// <summary>
    /// Static float properties start at 0, so both delta times are 0 until Reset runs, as it does
    /// in Awake.
    /// </summary>
    public static float timeScale { get; private set; }
    public static float timeScalePlayer { get; private set; }
    
    public static float deltaTime
    {
        get
        {
            return Time.deltaTime * timeScale;
        }
    }

    public static float deltaTimePlayer
    {
        get
        {
            return Time.deltaTime * timeScalePlayer;
        }
    }

    public static void SetTimeScale(float scale)
    {
        timeScale = scale;
    }

    public static void SetPlayerTimeScale(float scale)
    {
        timeScalePlayer = scale;
    }

    /// <summary>
    /// Advances by the scaled delta time, so at scale 0.5 a 1-second wait takes about 2 real
    /// seconds, and at scale 0 it waits until the scale changes.
    /// </summary>
    public static IEnumerator WaitForSeconds(float duration)
    {
        float time = 0f;

        while (time < duration)
        {
            time = Mathf.MoveTowards(time, duration, deltaTime);
            yield return null;
        }
    }

    void Awake()
    {
        Reset();
    }

    public static void Reset()
    {
        timeScale = 1f;
        timeScalePlayer = 1f;
    }
}
