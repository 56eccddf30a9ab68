// Stand-in for Unity's UnityEngine.Rigidbody2D (engine not available here): marks a body that moves, so its colliders get trigger messages.
namespace UnityEngine;

public class Rigidbody2D : Component
{
    [SerializeField] private bool m_IsKinematic = true;

    public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
}
