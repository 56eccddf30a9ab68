// Stand-in for Unity's UnityEngine.RaycastHit2D (engine not available here).
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        private Vector2 m_Point;
        private Vector2 m_Normal;
        private float m_Distance;
        private float m_Fraction;
        private Collider2D m_Collider;

        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance, float fraction)
        {
            m_Collider = collider;
            m_Point = point;
            m_Normal = normal;
            m_Distance = distance;
            m_Fraction = fraction;
        }

        public Vector2 point { get => m_Point; set => m_Point = value; }
        public Vector2 normal { get => m_Normal; set => m_Normal = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }
        public float fraction { get => m_Fraction; set => m_Fraction = value; }
        public Collider2D collider => m_Collider;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
}
