// Stand-in for Unity's UnityEngine.RectTransform.
namespace UnityEngine;

public sealed class RectTransform : Transform
{
    private Vector2 m_SizeDelta = new Vector2(100f, 100f);
    private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
    private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
    private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

    internal RectTransform() { }

    public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
    public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
    public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
    public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

    public Vector2 anchoredPosition
    {
        get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
        set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
    }

    /// <summary>
    /// Size comes from sizeDelta alone and the anchors are ignored, whereas Unity adds the parent's
    /// size times the anchor spread, so stretched anchors give a larger rect there.
    /// </summary>
    public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);

    public void GetWorldCorners(Vector3[] fourCornersArray)
    {
        if (fourCornersArray == null || fourCornersArray.Length < 4)
        {
            Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
            return;
        }
        float xMin = -m_Pivot.x * m_SizeDelta.x, yMin = -m_Pivot.y * m_SizeDelta.y;
        float xMax = xMin + m_SizeDelta.x, yMax = yMin + m_SizeDelta.y;
        fourCornersArray[0] = TransformPoint(new Vector3(xMin, yMin, 0f));
        fourCornersArray[1] = TransformPoint(new Vector3(xMin, yMax, 0f));
        fourCornersArray[2] = TransformPoint(new Vector3(xMax, yMax, 0f));
        fourCornersArray[3] = TransformPoint(new Vector3(xMax, yMin, 0f));
    }

    internal override void CopyValuesFrom(Transform source)
    {
        base.CopyValuesFrom(source);
        if (source is RectTransform rt)
        {
            m_SizeDelta = rt.m_SizeDelta;
            m_AnchorMin = rt.m_AnchorMin;
            m_AnchorMax = rt.m_AnchorMax;
            m_Pivot = rt.m_Pivot;
        }
    }
}
