// Stand-in for UnityEngine.Ray (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// A half-line with an origin and a normalized direction.
    /// </summary>
    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.m_Origin = origin;
            this.m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return this.m_Origin; } set { this.m_Origin = value; } }
        public Vector3 direction { get { return this.m_Direction; } set { this.m_Direction = value.normalized; } }

        public Vector3 GetPoint(float distance)
        {
            return this.m_Origin + this.m_Direction * distance;
        }

        public override string ToString()
        {
            return "Origin: " + this.m_Origin + ", Dir: " + this.m_Direction;
        }
    }
}
