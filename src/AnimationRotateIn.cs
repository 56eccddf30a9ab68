/*
 * Once per enable, sets the Z rotation to startAngle, waits initialDelay seconds, then turns to
 * endAngle over duration seconds along the easing curve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationRotateIn : MonoBehaviour 
{
	[Header("Options")]
	public float startAngle = 0f;
	public float endAngle = 90f;
	public float duration = 1f;
	public float initialDelay = 2f;
	public AnimationCurve easing = AnimationCurve.EaseInOut(0, 0, 1, 1);
	
	private IEnumerator Animation()
	{
		Quaternion startRotation = Quaternion.Euler(0, 0, startAngle);
		Quaternion endRotation = Quaternion.Euler(0, 0, endAngle);

		// Applied before the delay so the object holds its start angle while waiting.
		transform.localRotation = startRotation;

		yield return new WaitForSeconds(initialDelay);

		float time = 0f;
		while(time < duration)
		{
			time = Mathf.MoveTowards(time, duration, Time.deltaTime);
			// Unclamped, so curve values above 1 or below 0 overshoot past the end or start angle.
			transform.localRotation = Quaternion.LerpUnclamped(startRotation, endRotation, easing.Evaluate(time/duration));
			yield return null;
		}
	}

	private void OnEnable()
	{
		StartCoroutine(Animation());
	}
}
