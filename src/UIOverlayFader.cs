/*
 * One-shot full-screen fade that survives scene loads. It fades the image's alpha in over half of
 * duration, holds for delay, fades out over the other half, then destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIOverlayFader : MonoBehaviour
{
	public Image targetGraphic;

	public float duration = 2;
	public float delay = 0.5f;

	private void Awake()
	{
		// Kept across scene loads so a fade begun before a load can finish after it.
		DontDestroyOnLoad(gameObject);

		StartCoroutine(Coordinator());
	}

	private IEnumerator Coordinator()
	{
		yield return Fade(0, 1, duration / 2);
		yield return new WaitForSeconds(delay);
		yield return Fade(1, 0, duration / 2);

		Destroy(gameObject);
	}
	private IEnumerator Fade(float startAlpha, float targetAlpha, float duration)
	{
		// Only alpha changes; the graphic's RGB is preserved.
		var color = targetGraphic.color;

		float time = 0;
		while(time < duration)
		{
			time = Mathf.MoveTowards(time, duration, Time.deltaTime);
			color.a = Mathf.Lerp(startAlpha, targetAlpha, time / duration);

			targetGraphic.color = color;

			yield return null;
		}
	}
}
