// Stand-in for Unity's UnityEngine.UI.LayoutRebuilder: there is no layout pass.
namespace UnityEngine.UI;

public static class LayoutRebuilder
{
    public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
}
