/*
 * Level label that prefixes the shown value with "LVL " and can swap its background sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICurrentLevelBoard : UILabel
{
	[Header("References")]
	public Image backgroundImage;

	public override void SetText(object value)
	{
		base.SetText("LVL " + value);
	}

	public void SetBackgroundImage(Sprite sprite, bool setNativeSize = true)
	{
		backgroundImage.sprite = sprite;

		// Resizes the image to the sprite's own pixel size.
		if (setNativeSize)
			backgroundImage.SetNativeSize();
	}
}
