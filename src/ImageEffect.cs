/*
 * Blits the camera image through effectMaterial when one is set. Start picks the target camera,
 * trying its own Camera first, then the camera controller's, then any Camera in the scene.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ImageEffect : MonoBehaviour
{
    public Material effectMaterial;
    protected Camera targetCamera;

    protected virtual void Start()
    {
        targetCamera = GetComponent<Camera>();

        if(targetCamera == null)
        {
            if(Singleton<CameraControler>.self)
            {
                targetCamera = Singleton<CameraControler>.self.targetCamera;
            }
            else
            {
                targetCamera = Object.FindObjectOfType<Camera>();
            }
        }
    }

    protected virtual void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if(effectMaterial)
        {
            Graphics.Blit(src, dest, effectMaterial);
        }
    }

    public void SetMaterial(Material mat)
    {
        effectMaterial = mat;
    }

    /// <summary>
    /// DestroyImmediate removes an existing effect of the same type, so Camera.main keeps at most
    /// one and the new one can be added in the same frame.
    /// </summary>
    public static T AddImageEffectToMainCamera<T>() where T : ImageEffect
    {
        T oldEffect = Camera.main.gameObject.GetComponent<T>();

        if(oldEffect)
        {
            DestroyImmediate(oldEffect);
        }

        return Camera.main.gameObject.AddComponent<T>();
    }
}
