/*
 * Lets the user pan an orthographic camera by dragging with the left mouse button, while keeping
 * the view inside the box around all unlocked world panels. Start computes the bounds, Update
 * moves the camera by the drag, and LateUpdate clamps the result each frame. Until any world is
 * unlocked, no bounds exist and panning is unlimited.
 */
using UnityEngine;

public class BoundedCameraControler : MonoBehaviour
{
    private bool boundsInitialized;
    private Vector2 boundsMin;
    private Vector2 boundsMax;
    private Vector3 lastMousePosition;

    /// <summary>
    /// Fetched on each access, so a Camera must sit on this same GameObject.
    /// </summary>
    public Camera targetCamera
    {
        get
        {
            return GetComponent<Camera>();
        }
    }

    public void InitializeBoundsFromWorlds()
    {
        // The bounds are rebuilt from scratch, so the method can run again after more worlds
        // unlock.
        boundsInitialized = false;

        Vector3[] corners = new Vector3[4];
        UIWorldPanel[] worlds = FindObjectsOfType<UIWorldPanel>();

        foreach (UIWorldPanel world in worlds)
        {
            if (!PlayerData.IsWorldUnlocked(world.worldIndex))
            {
                continue;
            }

            world.rectTransform.GetWorldCorners(corners);

            foreach (Vector3 corner in corners)
            {
                // The first corner seeds both min and max, so the box never includes the origin
                // unless a corner lies there.
                if (!boundsInitialized)
                {
                    boundsMin = corner;
                    boundsMax = corner;
                    boundsInitialized = true;
                }

                boundsMin.x = Mathf.Min(boundsMin.x, corner.x);
                boundsMin.y = Mathf.Min(boundsMin.y, corner.y);
                boundsMax.x = Mathf.Max(boundsMax.x, corner.x);
                boundsMax.y = Mathf.Max(boundsMax.y, corner.y);
            }
        }

        ClampPosition();
    }

    /// <summary>
    /// When the view is wider than the bounds, min exceeds max and the camera is centred. For
    /// example, bounds 0..10 with halfWidth 6 give min 6 and max 4, so x becomes 5.
    /// </summary>
    private float ClampAxis(float value, float min, float max)
    {
        if (min > max)
        {
            return (min + max) / 2.0f;
        }

        return Mathf.Clamp(value, min, max);
    }

    private void ClampPosition()
    {
        if (!boundsInitialized)
        {
            return;
        }

        // This treats orthographicSize as half the view height, which holds for an orthographic
        // camera.
        float halfHeight = targetCamera.orthographicSize;
        float halfWidth = halfHeight * targetCamera.aspect;

        Vector3 position = transform.position;
        position.x = ClampAxis(position.x, boundsMin.x + halfWidth, boundsMax.x - halfWidth);
        position.y = ClampAxis(position.y, boundsMin.y + halfHeight, boundsMax.y - halfHeight);
        transform.position = position;
    }

    void Start()
    {
        InitializeBoundsFromWorlds();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            lastMousePosition = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            Vector3 mouseDelta = Input.mousePosition - lastMousePosition;
            lastMousePosition = Input.mousePosition;

            // This converts pixels to world units. With orthographicSize 5 and a 1000-pixel
            // screen, one pixel moves the camera 0.01 units.
            float unitsPerPixel = targetCamera.orthographicSize * 2.0f / Screen.height;
            // The delta is subtracted so the content follows the pointer. Clamping waits until
            // LateUpdate.
            transform.position -= mouseDelta * unitsPerPixel;
        }
    }

    void LateUpdate()
    {
        ClampPosition();
    }
}
