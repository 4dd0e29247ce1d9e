// Stand-in for the Unity engine's Camera: the main camera, its target texture, projection and the
// world-to-viewport mapping. Nothing is drawn.
using System;

namespace UnityEngine
{
	public enum DepthTextureMode { None, Depth }

	/// <summary>Looks along its transform's forward (+z), with a vertical fieldOfView in degrees.</summary>
	public class Camera : Behaviour
	{
		const float Near = 0.3f, Far = 1000f;

		float fixedAspect;
		bool aspectSet, matrixSet;
		Matrix4x4 customProjection;

		public RenderTexture targetTexture;
		public DepthTextureMode depthTextureMode = DepthTextureMode.None;
		public float fieldOfView = 60f;

		/// <summary>The first enabled camera on an active object tagged "MainCamera"; null if none.</summary>
		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.components)
					if (c is Camera && c.isLive && c.gameObject.tag == "MainCamera") return (Camera)c;
				return null;
			}
		}

		/// <summary>Width over height: as set, else the target texture's, else 16:9.</summary>
		public float aspect
		{
			get
			{
				if (aspectSet) return fixedAspect;
				if (targetTexture != null) return (float)targetTexture.width / targetTexture.height;
				return 16f / 9f;
			}
			set { fixedAspect = value; aspectSet = true; }
		}

		/// <summary>As set, else a perspective from fieldOfView, aspect and clip planes 0.3 and 1000.</summary>
		public Matrix4x4 projectionMatrix
		{
			get { return matrixSet ? customProjection : Perspective(); }
			set { customProjection = value; matrixSet = true; }
		}

		Matrix4x4 Perspective()
		{
			float f = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Matrix4x4 m = new Matrix4x4();
			m[0, 0] = f / aspect;
			m[1, 1] = f;
			m[2, 2] = (Far + Near) / (Near - Far);
			m[2, 3] = 2 * Far * Near / (Near - Far);
			m[3, 2] = -1;
			return m;
		}

		/// <summary>A camera with a target texture leaves its picture there: here the pixels the host wrote.</summary>
		public void Render() { }

		/// <summary>x and y from 0 to 1 across the view (0.5 at the centre), z the distance in front.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * p.z;
			return new Vector3(0.5f + p.x / (2 * halfHeight * aspect), 0.5f + p.y / (2 * halfHeight), p.z);
		}
	}
}
