// Stand-in for Unity's UnityEngine.KeyCode, the keys used here.
namespace UnityEngine;

public enum KeyCode
{
    None = 0,
    Return = 13,
    Escape = 27,
    Space = 32
}
