// Stand-in for UnityEngine.Matrix4x4: real 4x4 math for the transforms a renderer reports.
namespace UnityEngine
{
	public struct Matrix4x4
	{
		Vector4 m_Col0, m_Col1, m_Col2, m_Col3;

		public static Matrix4x4 identity { get { return TRS(Vector3.zero, Quaternion.identity, Vector3.one); } }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 m;
			m.m_Col0 = q * new Vector3(s.x, 0f, 0f);
			m.m_Col1 = q * new Vector3(0f, s.y, 0f);
			m.m_Col2 = q * new Vector3(0f, 0f, s.z);
			m.m_Col3 = new Vector4(pos.x, pos.y, pos.z, 1f);
			return m;
		}

		static Vector4 Mul(Matrix4x4 a, Vector4 v) { return a.m_Col0 * v.x + a.m_Col1 * v.y + a.m_Col2 * v.z + a.m_Col3 * v.w; }

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m;
			m.m_Col0 = Mul(a, b.m_Col0);
			m.m_Col1 = Mul(a, b.m_Col1);
			m.m_Col2 = Mul(a, b.m_Col2);
			m.m_Col3 = Mul(a, b.m_Col3);
			return m;
		}
	}
}
