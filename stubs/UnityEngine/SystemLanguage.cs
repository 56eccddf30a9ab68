// Stand-in for Unity's UnityEngine.SystemLanguage, the languages named here with Unity's values.
namespace UnityEngine;

public enum SystemLanguage
{
    English = 10,
    Polish = 27,
    Unknown = 42,
}
