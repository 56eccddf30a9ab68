// Stand-in for Unity's UnityEngine.Camera, orthographic projection only, and FlareLayer.
namespace UnityEngine;

public class Camera : Behaviour
{
    [SerializeField] private float m_OrthographicSize = 5f;
    [SerializeField] private Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
    [SerializeField] private RenderTexture m_TargetTexture;
    private float customAspect;

    public static Camera main
    {
        get
        {
            Camera fallback = null;
            foreach (Camera camera in Object.FindObjectsOfType<Camera>())
            {
                if (camera == null || !camera.enabled || !camera.gameObject.activeInHierarchy)
                    continue;
                if (camera.CompareTag("MainCamera"))
                    return camera;
                // With no tagged camera, this falls back to the first enabled camera; Unity's
                // Camera.main gives null instead.
                fallback ??= camera;
            }
            return fallback;
        }
    }

    public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
    public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }
    public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }

    private int pixelWidth => m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
    private int pixelHeight => m_TargetTexture != null ? m_TargetTexture.height : Screen.height;

    public float aspect
    {
        get => customAspect > 0f ? customAspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;
        set => customAspect = value;
    }

    /// <summary>
    /// Always projects orthographically; a Unity camera uses a perspective projection unless
    /// orthographic is set.
    /// </summary>
    public Vector3 WorldToViewportPoint(Vector3 position)
    {
        Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
        return new Vector3(local.x / (2f * m_OrthographicSize * aspect) + 0.5f, local.y / (2f * m_OrthographicSize) + 0.5f, local.z);
    }
}

public class FlareLayer : Behaviour
{
}
