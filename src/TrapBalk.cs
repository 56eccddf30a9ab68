/*
 * A trap whose model turns between two fixed angles about the z axis: In at 0 degrees and Out at
 * -90 degrees. Initialize snaps the model to the start orientation. If automatic changes are on,
 * it then starts a looping coordinator that waits the in or out duration and starts an eased
 * rotation to the other angle. The public ImpulseProcedure methods switch that loop on or off or
 * force one direction. Forcing a direction stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using Brinonex;
using UnityEngine;
using UnityEngine.UI;

public class TrapBalk : TriggerEnterTrap
{
    [Header("Options")]
    public ObjectOrientation startOrientation;
    public bool autoChangeOrientation = true;

    [HideInInspector]
    [SerializeField]
    private ObjectOrientation currentOrientation;

    [Header("References")]
    [BrinonexNonSerialized]
    public Transform modelTransform;
    [BrinonexNonSerialized]
    public SpriteRenderer modelRenderer;
    [BrinonexNonSerialized]
    public SpriteRenderer connectionColorBar;

    [Header("Animation")]
    public float changeOrientationDuration = 0.15f;
    public float inDuration = 1f;
    public float outDuration = 1f;
    public AnimationCurve inToOutCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve outToInCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    /// <summary>
    /// Angles in degrees about the z axis, applied to modelTransform.localRotation.
    /// </summary>
    private float orientationInAngle = 0;
    private float orientationOutAngle = -90;

    /// <summary>
    /// Kept so a new rotation can stop the running one first.
    /// </summary>
    private Coroutine rotationRoutine;
    private Coroutine coordinatorRoutine;

    private bool canMakeTransition
    {
        get
        {
            if (PlayerControler.isFlying)
                return false;

            return true;
        }
    }

    IEnumerator ChangeOrientationRoutine(Quaternion startRotation, Quaternion endRotation, float duration, AnimationCurve curve)
    {
        float time = 0;

        while(time < duration)
        {
            // MoveTowards caps time at duration, so the last step evaluates the curve at exactly 1
            // and the loop ends. With duration 0.15 and deltaTime 0.1, time goes 0.1 then 0.15.
            // With duration 0 the body never runs and the model keeps its rotation.
            time = Mathf.MoveTowards(time, duration, TimeManager.deltaTime);

            // LerpUnclamped lets curve values above 1 or below 0 rotate past the target angle.
            modelTransform.localRotation = Quaternion.LerpUnclamped(startRotation, endRotation, curve.Evaluate(time / duration));
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator Coordinate()
    {
        while (true)
        {
            // Reads the orientation each cycle. From In with inDuration 1, it waits 1 second,
            // starts the Out rotation, then waits outDuration.
            if(currentOrientation == ObjectOrientation.In)
            {
                yield return TimeManager.WaitForSeconds(inDuration);
                StartChangeOrientationOut();
            }
            else
            {
                yield return TimeManager.WaitForSeconds(outDuration);
                StartChangeOrientationIn();
            }
        }
    }

    void StartChangeOrientationRoutine(float targetRotation, AnimationCurve curve)
    {
        if(rotationRoutine != null)
        {
            StopCoroutine(rotationRoutine);
        }

        // Starts from the current local rotation, so an interrupted turn carries on from where it
        // stopped instead of jumping.
        rotationRoutine = StartCoroutine(ChangeOrientationRoutine(modelTransform.localRotation, Quaternion.Euler(0, 0, targetRotation), changeOrientationDuration, curve));
    }

    [ImpulseProcedure]
    public void TurnOnAutoRotation()
    {
        StartCoordinatorRoutine();
    }

    [ImpulseProcedure]
    public void TurnOffAutoRotation()
    {
        StopCoordinatorRoutine();
    }

    [ImpulseProcedure]
    public void SetRotationIn()
    {
        // Stops the loop so its next automatic flip cannot undo this manual choice.
        if (coordinatorRoutine != null)
        {
            StopCoroutine(coordinatorRoutine);
        }

        StartChangeOrientationIn();
    }

    [ImpulseProcedure]
    public void SetRotationOut()
    {
        if (coordinatorRoutine != null)
        {
            StopCoroutine(coordinatorRoutine);
        }

        StartChangeOrientationOut();
    }

    [ImpulseProcedure]
    public void ToggleRotation()
    {
        if(currentOrientation == ObjectOrientation.In)
        {
            SetRotationOut();
        }
        else
        {
            SetRotationIn();
        }
    }

    public override void SetInteractable()
    {
        base.SetInteractable();

        if (modelRenderer)
        {
            modelRenderer.color = Color.white;
        }
    }

    public override void SetNoninteractable()
    {
        base.SetNoninteractable();

        if (modelRenderer)
        {
            modelRenderer.color = ColorExtensions.sceneBackgroundColor;
        }
    }

    void StartChangeOrientationIn()
    {
        currentOrientation = ObjectOrientation.In;
        // Going In uses outToInCurve; going Out uses inToOutCurve.
        StartChangeOrientationRoutine(orientationInAngle, outToInCurve);
    }

    void StartChangeOrientationOut()
    {
        currentOrientation = ObjectOrientation.Out;
        StartChangeOrientationRoutine(orientationOutAngle, inToOutCurve);
    }

    void StartCoordinatorRoutine()
    {
        // Stopping first keeps a single coordinator running.
        if(coordinatorRoutine != null)
        {
            StopCoordinatorRoutine();
        }

        coordinatorRoutine = StartCoroutine(Coordinate());
    }

    void StopCoordinatorRoutine()
    {
        if(coordinatorRoutine != null)
        {
            StopCoroutine(coordinatorRoutine);
        }

        coordinatorRoutine = null;
    }

    void PrintCurveInfo(AnimationCurve curve)
    {
        string str = string.Empty;
        // Key entries are appended with no separator between them.
        foreach (var key in curve.keys)
        {
            str += "KeyValue: " + key.value + " KeyTime: " + key.time;
        }

        print(str);
    }

    public override void SetConnectionIndicatorColor(Color color)
    {
        base.SetConnectionIndicatorColor(color);

        connectionColorBar.color = color;
    }

    public override void SetConnectionIndicatorState(bool active)
    {
        // Only shows or hides the bar, without calling the base method.
        connectionColorBar.gameObject.SetActive(active);
    }

    void InitializeRotation()
    {
        currentOrientation = startOrientation;

        if(startOrientation == ObjectOrientation.In)
        {
            modelTransform.localRotation = Quaternion.Euler(0, 0, orientationInAngle);
        }
        else
        {
            modelTransform.localRotation = Quaternion.Euler(0, 0, orientationOutAngle);
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        // Orientation is set before the coordinator starts, so its first wait uses the start
        // orientation's duration.
        InitializeRotation();

        if (autoChangeOrientation)
        {
            StartCoordinatorRoutine();
        }
    }
}
