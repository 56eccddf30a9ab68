/*
 * Fades a UI Graphic's color from startColor to endColor and back, endlessly, while the component
 * is enabled; each leg lasts duration seconds and is shaped by the easing curve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimationGraphicColorPulse : MonoBehaviour 
{
	[Header("References")]
	public Graphic targetGraphic;

	[Header("Options")]
	public Color startColor = Color.clear;
	public Color endColor = Color.white;
	public float duration = 1f;
	public AnimationCurve easing = AnimationCurve.EaseInOut(0, 0, 1, 1);

	private IEnumerator ChangeColor(Color startColor, Color endColor, float duration)
	{
		float time = 0f;
		while(time < duration)
		{
			// MoveTowards caps time at duration, so the last frame of each leg evaluates the curve
			// at exactly 1.
			time = Mathf.MoveTowards(time, duration, Time.deltaTime);
			targetGraphic.color = Color.Lerp(startColor, endColor, easing.Evaluate(time/duration));
			yield return null;
		}
	}

	private IEnumerator Animation()
	{
		while(true)
		{
			yield return ChangeColor(startColor, endColor, duration);
			yield return ChangeColor(endColor, startColor, duration);
		}
	}

	private void OnEnable()
	{
		// Disabling a component does not stop its coroutines, so this keeps a re-enable from
		// running two color loops at once.
		StopAllCoroutines();
		StartCoroutine(Animation());
	}
}
