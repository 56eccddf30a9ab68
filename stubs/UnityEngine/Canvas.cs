// Stand-in for Unity's UnityEngine.Canvas and CanvasGroup.
namespace UnityEngine;

public class Canvas : Behaviour
{
    [SerializeField] private Camera m_Camera;

    public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
}

public class CanvasGroup : Behaviour
{
    [SerializeField] private float m_Alpha = 1f;

    public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
}
