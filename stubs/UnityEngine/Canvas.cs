// Stand-in for Unity's UnityEngine.Canvas and RenderMode (engine not available here).
namespace UnityEngine;

public enum RenderMode
{
    ScreenSpaceOverlay = 0,
    ScreenSpaceCamera = 1,
    WorldSpace = 2,
}

public class Canvas : Behaviour
{
    [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
    [SerializeField] private Camera m_Camera;
    [SerializeField] private float m_PlaneDistance = 100f;
    [SerializeField] private bool m_OverrideSorting;
    [SerializeField] private string m_SortingLayerName = "Default";
    [SerializeField] private int m_SortingOrder;
    [SerializeField] private float m_ScaleFactor = 1f;

    public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
    public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
    public float planeDistance { get => m_PlaneDistance; set => m_PlaneDistance = value; }
    public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }
    public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
    public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    public float scaleFactor { get => m_ScaleFactor; set => m_ScaleFactor = value; }
}
