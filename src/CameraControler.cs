/*
 * Drives an orthographic camera by moving it to a point and changing its size, either at once or
 * through eased coroutines lasting transitionDuration. Requested sizes are scaled by
 * referenceAspectRatio divided by the camera aspect. When the aspect is near 0.75,
 * ipadCameraSizeOffset is also added, so the same requested size adapts to the screen shape. Each
 * kind of transition keeps its own coroutine handle, so a new request stops the one already
 * running. Initialize acts once per instance: it removes the AudioListener and FlareLayer from
 * this object and applies cameraSize.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CameraControler : Singleton<CameraControler>, ISceneObject 
{
	public float ipadCameraSizeOffset = 0f;

	[Header("References")]
	[Brinonex.BrinonexNonSerialized] public Camera targetCamera;

	private bool initialized;

	// Corutine used to smoothly translate camera to target position
	private Coroutine cameraTranslationRoutine;

	private Coroutine cameraSizeChangeRoutine;

	[Header("Camera Settings")]
	public float cameraSize = 8f;

	[Header("Options")]
	public float transitionDuration = 1f;
	public AnimationCurve transitionCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	[Brinonex.BrinonexNonSerialized] public float referenceAspectRatio = 0.5625f;

	/// <summary>
	/// Duplicates are kept: with this returning true, Singleton's reference update does not destroy
	/// a second CameraControler.
	/// </summary>
	protected override bool allowMultipleInstances => true;

	private float sizeMultiplier 
	{
		get 
		{
			// Example: a reference of 0.5625 with a camera aspect of 0.5 gives 1.125, so a
			// requested size of 8 becomes 9.
			return referenceAspectRatio / targetCamera.aspect;
		}
	}

	public void SetCameraBackgroundColor(Color color) 
	{
		targetCamera.backgroundColor = color;
	}

	public void MoveCameraToPosition(Vector3 position) 
	{
		// If there is camera transition running already, we should 
		// stop it as it will override our new one - and cause jitter
		if(cameraTranslationRoutine != null) 
		{
			StopCoroutine(cameraTranslationRoutine);
		}

		cameraTranslationRoutine = StartCoroutine(CameraTransition(position));
	}

	public void ChangeCameraSize(float targetSize) 
	{
		targetSize = targetSize * sizeMultiplier + (IsiPadResolution() ? ipadCameraSizeOffset : 0f);

		if(cameraSizeChangeRoutine != null) 
		{
			StopCoroutine(cameraSizeChangeRoutine);
		}

		cameraSizeChangeRoutine = StartCoroutine(CameraSizeChange(targetSize));
	}

	private bool IsiPadResolution() 
	{
		// The tolerance is 0.01, so an aspect of 0.745 still counts.
		return Mathf.Abs(targetCamera.aspect - 0.75f) < 0.01f;
	}

	// We need to set the camera size also sometimes directly, without a transition
	public void SetCameraSizeImmediate(float size) 
	{
		targetCamera.orthographicSize = size * sizeMultiplier + ( IsiPadResolution() ? ipadCameraSizeOffset : 0f);
	}

	private IEnumerator CameraSizeChange(float targetSize) 
	{
		float time = 0;
		// Starts from the current size, so a transition that was stopped midway continues from
		// where it stopped instead of jumping.
		float startSize = targetCamera.orthographicSize;
		while(time < transitionDuration)
		{
			time = Mathf.MoveTowards(time, transitionDuration, Time.deltaTime);
			targetCamera.orthographicSize = Mathf.Lerp(startSize, targetSize, transitionCurve.Evaluate(time/transitionDuration));
			yield return null;
		}
	}

	private IEnumerator CameraTransition(Vector3 targetPosition)
	{
		float time = 0;
		Vector3 startPosition = targetCamera.transform.position;
		// Keeps the camera's own z, so only x and y change.
		targetPosition.z = startPosition.z;
		// Play camera transition
		while(time < transitionDuration)
		{
			time = Mathf.MoveTowards(time, transitionDuration, Time.deltaTime);
			targetCamera.transform.position = Vector3.Lerp(startPosition, targetPosition, transitionCurve.Evaluate(time/transitionDuration));
			yield return null;
		} 
	}

	private void CleanupUnityComponents() 
	{
		var audioListenerComponent = GetComponent<AudioListener>();
		if(audioListenerComponent)
		{
			DestroyImmediate(audioListenerComponent);
		}	

		var flareLayerComponent = GetComponent<FlareLayer>();
		if(flareLayerComponent)
		{
			DestroyImmediate(flareLayerComponent);
		}
	}

	public void Initialize() 
	{
		if(!initialized) 
		{
			CleanupUnityComponents();
			SetCameraSizeImmediate(cameraSize);
			initialized = true;
		}
	}

	public void EditorInitialize()
	{

	}

}
