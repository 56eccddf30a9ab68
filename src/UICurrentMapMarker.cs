/*
 * Each LateUpdate moves this marker to the map widget's character pin, whenever a map is set.
 */
using UnityEngine;

public class UICurrentMapMarker : MonoBehaviour
{
    public UIMapWidget myMap;

    void LateUpdate()
    {
        if (myMap != null)
        {
            transform.position = myMap.GetCharacterPinPointPosition();
        }
    }
}
