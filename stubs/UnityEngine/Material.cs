// Stand-in for Unity's UnityEngine.Material; nothing reads its values here.
namespace UnityEngine;

public class Material : Object
{
    public Material(Shader shader) { }
}
