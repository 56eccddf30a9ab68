/*
 * Base class for UI elements. It gives a RectTransform view of the transform and converts between
 * the element's position and normalized coordinates of the root rect. In those coordinates (0,0)
 * is the lower-left corner and (1,1) the upper-right, assuming a centred root pivot.
 */
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public RectTransform rectTransform
    {
        get
        {
            return (RectTransform)transform;
        }
    }

    public virtual void Initialize()
    {

    }

    public RectTransform GetRootRectTransfrom()
    {
        return transform.root as RectTransform;
    }

    public Vector3 GetViewportPosition()
    {
        RectTransform root = GetRootRectTransfrom();
        Vector3 localSpacePosition = root.InverseTransformPoint(transform.position);
        // Shifts centre-based local coordinates to corner-based ones. For a 1920x1080 root, local
        // (0,0) becomes (960,540), which gives viewport (0.5,0.5).
        Vector3 halfSize = root.sizeDelta / 2.0f;
        localSpacePosition += halfSize;
        return new Vector3(localSpacePosition.x / root.sizeDelta.x, localSpacePosition.y / root.sizeDelta.y);
    }

    public Vector3 ViewportToRootLocalPosition(Vector3 viewportPosition)
    {
        RectTransform root = GetRootRectTransfrom();
        Vector3 halfSize = root.sizeDelta / 2.0f;
        return new Vector3(root.sizeDelta.x * viewportPosition.x, root.sizeDelta.y * viewportPosition.y) - halfSize;
    }
}
