// Stand-in for UnityEngine.Camera and Screen: a fixed 1280x720 screen and the real perspective and
// orthographic projections between world, viewport and screen; Render draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

	public static class Screen
	{
		/// <summary>
		/// Width and height are fixed at 1280 and 720 in this stub, unlike Unity, which reports the
		/// current screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public DepthTextureMode depthTextureMode { get; set; }
		public RenderTexture targetTexture { get; set; }

		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
				{
					if (c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Engine.EnumerateSceneObjects(typeof(Camera), false)) list.Add((Camera)o);
				return list.ToArray();
			}
		}

		/// <summary>
		/// Draws nothing in this stub, whereas Unity's Render draws the camera's view into its
		/// target.
		/// </summary>
		public void Render() { }

		// half the view's width and height at distance z in front of the camera
		Vector2 HalfSize(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * Screen.width / Screen.height, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 p = Quaternion.Inverse(t.rotation) * (position - t.position);
			Vector2 half = HalfSize(p.z);
			return new Vector3(0.5f + 0.5f * p.x / half.x, 0.5f + 0.5f * p.y / half.y, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfSize(position.z);
			Vector3 p = new Vector3((position.x / Screen.width - 0.5f) * 2f * half.x, (position.y / Screen.height - 0.5f) * 2f * half.y, position.z);
			return transform.position + transform.rotation * p;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane)) - near);
		}

		internal bool Sees(Vector3 position, int layer)
		{
			Vector3 v = WorldToViewportPoint(position);
			return (cullingMask & (1 << layer)) != 0 && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f && v.z >= nearClipPlane && v.z <= farClipPlane;
		}
	}
}
