/*
 * Pushes one value, converted with ToString, to every label in the labels array.
 */
using UnityEngine;

public class MultiTextLabel : MonoBehaviour {

    public UILabel[] labels;

    public void SetText(object text) {
        string stringText = text.ToString();
        foreach (UILabel label in labels) {
            label.SetText(stringText);
        }
    }

}
