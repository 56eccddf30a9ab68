/// <summary>
/// Scene objects with separate runtime and editor setup entry points.
/// </summary>
public interface ISceneObject
{
    void Initialize();
    void EditorInitialize();
}
