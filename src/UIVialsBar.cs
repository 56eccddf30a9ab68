/// <summary>
/// Shows a level number, a current/max vial readout and one icon per possible vial, and lengthens
/// the bar as the maximum grows.
/// </summary>
public class UIVialsBar : UIWidget {
    [UnityEngine.HeaderAttribute("References")]
    public UnityEngine.UI.Text levelNumberText;
    public UnityEngine.UI.Text valueText;
    public UnityEngine.UI.Image[] vials;
    public UnityEngine.UI.Image backgroundImage;
    
    public float baseBarLength = 550f;
    public float lengthPerVial = 75f;
    public UnityEngine.Color vialInactiveColor = new UnityEngine.Color(1f, 1f, 1f, 0.2f);

    public void SetBackgroundSprite(UnityEngine.Sprite sprite) {
        backgroundImage.sprite = sprite;
    }

    public void SetValues(int levelIndex, int vialsCurrent, int vialsMax) {
        levelNumberText.text = levelIndex.ToString();

        for (int i = 0; i < vials.Length; i++) {
            vials[i].color = (i < vialsCurrent) ? UnityEngine.Color.white : vialInactiveColor;
            // Icons below the current count are opaque and the rest use vialInactiveColor; icons
            // at or past vialsMax are hidden.
            vials[i].gameObject.SetActive(i < vialsMax);
        }

        valueText.text = string.Format("{0}/{1}", vialsCurrent, vialsMax);

        UnityEngine.Vector2 sizeDelta = rectTransform.sizeDelta;
        // A vialsMax of 3 gives 550 + 2 * 75 = 700; a vialsMax of 0 gives 475, which is shorter
        // than the base length.
        sizeDelta.x = baseBarLength + (vialsMax - 1) * lengthPerVial;
        rectTransform.sizeDelta = sizeDelta;
    }
}
