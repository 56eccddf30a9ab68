// Stand-in for Unity's UnityEngine.Camera, orthographic projection only (engine not available here).
namespace UnityEngine;

public class Camera : Behaviour
{
    [SerializeField] private bool m_Orthographic = true;
    [SerializeField] private float m_OrthographicSize = 5f;
    [SerializeField] private Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
    [SerializeField] private RenderTexture m_TargetTexture;
    [SerializeField] private float m_Depth;
    [SerializeField] private int m_CullingMask = -1;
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
                if (fallback == null)
                    fallback = camera;
            }
            return fallback;
        }
    }

    public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
    public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
    public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }
    public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }
    public float depth { get => m_Depth; set => m_Depth = value; }
    public int cullingMask { get => m_CullingMask; set => m_CullingMask = value; }

    public int pixelWidth => m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
    public int pixelHeight => m_TargetTexture != null ? m_TargetTexture.height : Screen.height;

    public float aspect
    {
        get
        {
            if (customAspect > 0f)
                return customAspect;
            return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;
        }
        set => customAspect = value;
    }

    public void ResetAspect()
    {
        customAspect = 0f;
    }

    private Vector3 HalfExtents => new Vector3(m_OrthographicSize * aspect, m_OrthographicSize, 1f);

    public Vector3 WorldToViewportPoint(Vector3 position)
    {
        Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
        Vector3 half = HalfExtents;
        return new Vector3(local.x / (2f * half.x) + 0.5f, local.y / (2f * half.y) + 0.5f, local.z);
    }

    public Vector3 ViewportToWorldPoint(Vector3 position)
    {
        Vector3 half = HalfExtents;
        Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
        return transform.position + transform.rotation * local;
    }

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Vector3 viewport = WorldToViewportPoint(position);
        return new Vector3(viewport.x * pixelWidth, viewport.y * pixelHeight, viewport.z);
    }

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        Vector3 viewport = new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        return ViewportToWorldPoint(viewport);
    }

    public Vector3 ScreenToViewportPoint(Vector3 position)
    {
        return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
    }

    public Vector3 ViewportToScreenPoint(Vector3 position)
    {
        return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
    }
}
