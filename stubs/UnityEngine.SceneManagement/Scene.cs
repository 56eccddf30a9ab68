// Stand-in for Unity's UnityEngine.SceneManagement.Scene (engine not available here).
namespace UnityEngine.SceneManagement;

public struct Scene
{
    private readonly string m_Name;

    internal Scene(string name)
    {
        m_Name = name;
    }

    public string name => m_Name ?? "";

    public override string ToString() => name;
}
