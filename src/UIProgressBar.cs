/*
 * Base progress bar that stores a value clamped to 0..1; the virtual setters let subclasses show
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProgressBar : UIWidget
{
	protected float currentValue;

	public float GetValue()
	{
		return currentValue;
	}

	public virtual void SetValue(float normalizedValue)
	{
		normalizedValue = Mathf.Clamp01(normalizedValue);
		currentValue = normalizedValue;
	}
	/// <summary>
	/// Identical to SetValue(float) here; UIProgressVial overrides it to skip its animation.
	/// </summary>
	public virtual void SetValueImmediately(float normalizedValue)
	{
        normalizedValue = Mathf.Clamp01(normalizedValue);
        currentValue = normalizedValue;
    }

	public virtual void SetValue(int currentValue, int maxValue)
	{
		// Float division, e.g. 3 of 4 gives 0.75; this calls the virtual SetValue(float), so an
		// override's animation applies.
		SetValue((float)currentValue / (float)maxValue);
	}
	public virtual void SetValue(float currentValue, float maxValue)
	{
		SetValue(currentValue / maxValue);
	}
}
