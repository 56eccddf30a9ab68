using UnityEngine;

/*
 * BackgroundColorPlane is used to create range floor that stetches behind the level.
 * This background is by default set to the same color as the reference tileset corresponds to.
 *
 * But there is a way to offset this default color by certain amount.
 * Mixing values has been implemented. See ColorMixMode values.
 *
 */
public class BackgroundColorPlane : MonoBehaviour, ISceneObject 
{
	[Header("Options")]
	public Color color;
	public ColorMixMode tilesetColorMixMode;

	[Header("Refernces")]
	[Brinonex.BrinonexNonSerialized] public SpriteRenderer spriteRenderer;

	// Gets applied when tileset contributed color only
 	public bool useDefaultTilesetColor = true;

	/// <summary>
	/// Black when no TilesManager instance exists.
	/// </summary>
	private Color GetTilesetColor() 
	{
		if(TilesManager.self) {
			return TilesManager.self.GetActiveTileset().defaultRoomColor;
		}
		return Color.black;	
	}

	/// <summary>
	/// Per-channel division; a zero channel in B gives infinity, or NaN when both are zero.
	/// </summary>
	private Color DiviceColors(Color A, Color B) 
	{
		return new Color(A.r/B.r, A.g/B.g, A.b/B.b, A.a/B.a);
	}

	// Either mix tileset's color with given color or just use tileset's color
	private void InitializeRendererColor() 
	{
		// When false, color is used as-is and tilesetColorMixMode is ignored.
		if(useDefaultTilesetColor) 
		{
			switch(tilesetColorMixMode) 
			{
				// Color arithmetic is not clamped and includes alpha, so Add can push channels
				// above 1 and Substract below 0.
				case ColorMixMode.Add:
					 spriteRenderer.color = GetTilesetColor() + color;
					break;
				case ColorMixMode.Substract:
					 spriteRenderer.color = GetTilesetColor() - color;
					break;
				case ColorMixMode.Multiply:
					 spriteRenderer.color = GetTilesetColor() * color;
					break;
				case ColorMixMode.Divide:
					 spriteRenderer.color = DiviceColors(GetTilesetColor(), color);
					break;
				case ColorMixMode.None:
					 spriteRenderer.color = GetTilesetColor();
				break;
			}
		}else{
			spriteRenderer.color = color;
		}
	}

	public void Initialize()
	{
		InitializeRendererColor();
	}

	public void EditorInitialize()
	{
		InitializeRendererColor();
	}
}
