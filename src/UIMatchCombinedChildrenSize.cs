/// <summary>
/// Resizes its own RectTransform every frame, in edit mode as well, to the summed sizes of its
/// direct children plus padding. The width also gets one spacing added per child.
/// </summary>
[UnityEngine.ExecuteInEditMode]
public class UIMatchCombinedChildrenSize : UnityEngine.MonoBehaviour {
    public UnityEngine.RectOffset padding;
    public float spacing;
    
    [UnityEngine.HeaderAttribute("Settings")]
    public bool updateWidth = true;
    public bool updateHeight = true;

    public UnityEngine.RectTransform rectTransform {
        get {
            return (UnityEngine.RectTransform)transform;
        }
    }
    
    public UnityEngine.Vector2 GetCombinedChildrenSize() {
        UnityEngine.Vector2 size = UnityEngine.Vector2.zero;
        for (int i = 0; i < transform.childCount; i++) {
            UnityEngine.RectTransform childRect = transform.GetChild(i) as UnityEngine.RectTransform;
            // Both axes are summed over all children, so the height is also the total of the
            // children's heights.
            size += childRect.sizeDelta;
        }

        return size;
    }
   
    public void UpdateSize() {
        UnityEngine.Vector2 combinedSize = GetCombinedChildrenSize();

        UnityEngine.Vector2 newSize = rectTransform.sizeDelta;

        if (updateWidth) {
            // Two children 100 and 50 wide, padding of 10 on each side and spacing of 5 give 150 +
            // 20 + 2 * 5 = 180; spacing counts once per child, not once per gap.
            newSize.x = combinedSize.x + (padding.left + padding.right) + transform.childCount * spacing;
        }

        if (updateHeight) {
            newSize.y = combinedSize.y + (padding.top + padding.bottom);
        }
        
        rectTransform.sizeDelta = newSize;
    }

    void Update() {
        UpdateSize();
    }
}
