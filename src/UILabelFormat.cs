/*
 * Label that runs the value through string.Format; e.g. format "{0} pts" with 5 shows "5 pts".
 */
using UnityEngine;
using UnityEngine.UI;

public class UILabelFormat : UILabel
{
	public string format = string.Empty;

	public override void SetText(object value)
	{
		base.SetText(string.Format(this.format, value));
	}
}
