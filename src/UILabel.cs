/*
 * Base label that writes any value's ToString into a Text reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILabel : UIWidget
{
    [Header("References - UILabel")]
    public Text targetText;

    public virtual void SetText(object value)
    {
        // A null value throws here.
        targetText.text = value.ToString();
    }

    protected virtual void Reset()
    {
        // Picks the first Text found on this object or its children.
        targetText = GetComponentInChildren<Text>();
    }
    public override void Initialize()
    {

    }
}
