/*
 * Reports the display rect's size as an aspect ratio and a Vector2INT pixel resolution, and shows
 * a given texture on its RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMonitor : MonoBehaviour {

    [Header("References")]
    public RawImage display;

    public float aspect {
        get {
            var size = this.display.rectTransform.sizeDelta;
            return size.x / size.y;
        }
    }

    public Vector2INT resolution {
        get {
            return (Vector2INT)this.display.rectTransform.sizeDelta;
        }
    }

    public void SetSourceTexture(Texture texture) {
        this.display.texture = texture;
    }
}
