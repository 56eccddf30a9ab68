// Stand-in for Unity's UnityEngine.FlareLayer (engine not available here).
namespace UnityEngine;

public class FlareLayer : Behaviour
{
}
