/*
 * Scales the object between startScale and endScale and back in an endless loop started on enable,
 * with each leg taking duration seconds along the easing curve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationPulse : MonoBehaviour 
{
	public float duration = 1f;
	public Vector3 startScale = Vector3.one;
	public Vector3 endScale = Vector3.one * 1.25f;
	public AnimationCurve easing = AnimationCurve.EaseInOut(0, 0, 1, 1);

	private IEnumerator ScaleRoutine(Vector3 startScale, Vector3 endScale)
	{
		float time = 0f;
		while(time < duration)
		{
			// Clamped step: with duration 1 and frames of 0.3 s, time goes 0.3, 0.6, 0.9, 1.0, so
			// the leg ends exactly on the curve's value at 1.
			time = Mathf.MoveTowards(time, duration, Time.deltaTime);
			transform.localScale = Vector3.Lerp(startScale, endScale, easing.Evaluate(time/duration));
			yield return null;
		}
	}

	private IEnumerator Animation()
	{
		while(true)
		{
			yield return ScaleRoutine(startScale, endScale);
			yield return ScaleRoutine(endScale, startScale);
		}
	}

	private void OnEnable()
	{
		StartCoroutine(Animation());
	}
}
