/*
 * Fits each overlay Image's width to its sprite: SetTexture gives every image the same sprite and
 * then resizes them, while Initialize resizes using whatever sprites are already set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BorderScreenOverlay : MonoBehaviour, ISceneObject 
{

	[Header("References")]
	[Brinonex.BrinonexNonSerialized] public Image[] images;
	public Canvas canvas;

	public void SetTexture(Sprite sprite) 
	{
		for(int i = 0; i < images.Length; i++) 
		{
			images[i].sprite = sprite;
		}
		InitializeImages();	
	}

	private void InitializeImages() 
	{
		for(int i = 0; i < images.Length; i++) 
		{
			if(images[i].sprite != null) 
			{
				Vector2 oldSize = images[i].rectTransform.sizeDelta;
				// Only the width changes: a sprite rect 64 pixels wide makes sizeDelta.x 64, and
				// the height stays as it was.
				oldSize.x = images[i].sprite.rect.width;
				images[i].rectTransform.sizeDelta = oldSize;
			}
		}
	}

	public void Initialize() 
	{
		InitializeImages();
	}

	public void EditorInitialize() 
	{
		
	}

	public void SetCanvasCamera(Camera camera) 
	{
		canvas.worldCamera = camera;	
	}

}
