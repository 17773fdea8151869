// Stand-in for UnityEngine (engine): Camera and Ray; orthographic, and a screen point is the same world point.
namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }

		public override string ToString()
		{
			return "Origin: " + m_Origin + ", Dir: " + m_Direction;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect = 0.5625f;

		/// <summary>The first enabled camera of an active object; one named "Main Camera" is made when there is none.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera != null && camera.isActiveAndEnabled)
						return camera;
				}
				return new GameObject("Main Camera").AddComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 pos)
		{
			return new Ray(new Vector3(pos.x, pos.y, pos.z), Vector3.forward);
		}
	}
}
