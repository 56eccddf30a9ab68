/*
 * Holds static references to several Unity component types and sets properties on each one, so
 * that those property setters are referenced from code. Initialize runs the guards only once per
 * run, using a static flag. Only the animation curve guard creates its own object; each of the
 * other guards does nothing while its field is null.
 */
using UnityEngine;

// Class used to guard some properties against IL2CPP code stripping,
// The order of passed arguments to certain properties is unpredictable,
// due to that some values unnecessarily might be marked as unused.
// To stop unity from stripping our values, this class was created.
public class CodeStrippingGuard
{

	public static Camera camera;
	public static SpriteRenderer spriteRenderer;
	public static CircleCollider2D circleCollider2D;
	public static BoxCollider2D boxCollider2D;
	public static PolygonCollider2D polygonCollider2D;

	public static AnimationCurve animationCurve = null;

	private static bool initialized;

	private static void AnimationCurveGuard() 
	{
		animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		// Replaces the eased keys with an empty array, so the stored curve ends up with no keys.
		animationCurve.keys = new Keyframe[0];
		animationCurve.preWrapMode = WrapMode.Once;
		animationCurve.postWrapMode = WrapMode.Once;
		// This keyframe is built here only to assign each of its fields.
		Keyframe keyframe = new Keyframe();
		keyframe.time = 0f;
		keyframe.value = 0f;
		keyframe.inTangent = 0f;
		keyframe.outTangent = 0f;
		keyframe.tangentMode = 0;
	}

	private static void CameraGuard()
	{
		if(camera)
		{
			camera.orthographicSize = 1337;
		}
	}

	private static void SpriteRendererGuard() 
	{
		if(spriteRenderer) 
		{
			spriteRenderer.flipX = false;
			spriteRenderer.flipY = false;
			spriteRenderer.color = Color.white;
			spriteRenderer.sortingLayerName = string.Empty;
			spriteRenderer.sortingOrder = 0;
			spriteRenderer.drawMode = SpriteDrawMode.Simple;
			spriteRenderer.maskInteraction = SpriteMaskInteraction.None;
		}
	}

	private static void BoxCollider2DGuard() 
	{
		if(boxCollider2D) 
		{
			boxCollider2D.isTrigger = false;
			boxCollider2D.size = Vector2.one;
			boxCollider2D.offset = Vector2.zero;
			boxCollider2D.edgeRadius = 0f;
		}
	}

	private static void PolygonCollider2DGuard() 
	{
		if(polygonCollider2D) 
		{
			polygonCollider2D.isTrigger = false;
			polygonCollider2D.points = new Vector2[0];
			polygonCollider2D.offset = Vector2.zero;
		}
	}

	private static void CircleCollider2DGuard() 
	{
		if(circleCollider2D) 
		{
			// Unlike the box and polygon guards, this one sets isTrigger to true.
			circleCollider2D.isTrigger = true;
			circleCollider2D.radius = 1f;
			circleCollider2D.offset = Vector2.zero;	
		}
	}

	public static void Initialize() 
	{
		if(!initialized) 
		{
			AnimationCurveGuard();
			CameraGuard();
			SpriteRendererGuard();
			CircleCollider2DGuard();
			BoxCollider2DGuard();
			PolygonCollider2DGuard();
			initialized = true;
		}
	}

}
