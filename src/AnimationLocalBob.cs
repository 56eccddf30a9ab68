/*
 * Moves the object's local position from startPosition to endPosition and back, endlessly, with
 * each leg lasting duration seconds along the easing curve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationLocalBob : MonoBehaviour 
{
	[Header("Options")]
	public Vector3 startPosition;
	public Vector3 endPosition;
	public float duration = 1f;
	public AnimationCurve easing = AnimationCurve.EaseInOut(0, 0, 1, 1);

	private IEnumerator Translate(Vector3 startPos, Vector3 endPos)
	{
		float time = 0f;
		while(time < duration)
		{
			// Plain addition can overshoot duration, so the final frame of a leg may evaluate the
			// curve past 1, for example at 1.02.
			time += Time.deltaTime;

			transform.localPosition = Vector3.Lerp(startPos, endPos, easing.Evaluate(time/duration));
			yield return null;
		}
	}

	private IEnumerator Animation()
	{
		while(true)
		{
			yield return Translate(startPosition, endPosition);
			yield return Translate(endPosition, startPosition);
		}
	}

	private void OnEnable()
	{
		StartCoroutine(Animation());
	}
}
