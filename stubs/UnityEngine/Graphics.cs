// Stand-in for the Unity engine's meshes, renderers, materials, shaders, textures, colliders and
// physics ray test. State only: nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Arrays go in and come out as copies, so changing a read array leaves the mesh as it was.</summary>
	public sealed class Mesh : Object
	{
		Vector3[] meshVertices = new Vector3[0];
		Vector3[] meshNormals = new Vector3[0];
		Vector2[] meshUv = new Vector2[0];
		int[] meshTriangles = new int[0];

		public Vector3[] vertices { get { return (Vector3[])meshVertices.Clone(); } set { meshVertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])meshNormals.Clone(); } set { meshNormals = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])meshUv.Clone(); } set { meshUv = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])meshTriangles.Clone(); } set { meshTriangles = (int[])value.Clone(); } }

		/// <summary>The smallest axis-aligned box around the vertices; zero for no vertices.</summary>
		public Bounds bounds
		{
			get
			{
				if (meshVertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Vector3 min = meshVertices[0], max = meshVertices[0];
				foreach (Vector3 v in meshVertices)
					for (int i = 0; i < 3; i++)
					{
						if (v[i] < min[i]) min[i] = v[i];
						if (v[i] > max[i]) max[i] = v[i];
					}
				return new Bounds(min, max);
			}
		}

		public void Clear()
		{
			meshVertices = new Vector3[0];
			meshNormals = new Vector3[0];
			meshUv = new Vector2[0];
			meshTriangles = new int[0];
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh filterMesh;

		public Mesh mesh { get { return filterMesh; } set { filterMesh = value; } }
	}

	/// <summary>
	/// Holds the shared materials. Reading material or materials first gives this renderer its own
	/// copy of each shared material, which then stands in its slot; a material set through
	/// material or materials counts as its own already.
	/// </summary>
	public class Renderer : Component
	{
		Material[] slots = new Material[0];
		List<Material> own = new List<Material>();

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return slots.Length == 0 ? null : slots[0]; }
			set { SetFirst(value); }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])slots.Clone(); }
			set { slots = (Material[])value.Clone(); }
		}

		public Material material
		{
			get { return slots.Length == 0 ? null : Own(0); }
			set { SetFirst(value); own.Add(value); }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < slots.Length; i++) Own(i);
				return (Material[])slots.Clone();
			}
			set
			{
				slots = (Material[])value.Clone();
				own.AddRange(slots);
			}
		}

		void SetFirst(Material value)
		{
			if (slots.Length == 0) slots = new Material[1];
			slots[0] = value;
		}

		Material Own(int slot)
		{
			Material shared = slots[slot];
			if ((object)shared == null || own.Contains(shared)) return shared;
			Material copy = new Material(shared);
			own.Add(copy);
			slots[slot] = copy;
			return copy;
		}

		internal override void AfterCopy()
		{
			slots = (Material[])slots.Clone();
			own = new List<Material>();
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer
	{
		public float lengthScale { get; set; }
		public float velocityScale { get; set; }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		Shader(string name) { this.name = name; }

		/// <summary>The shader of that name: the same one for each call with the name.</summary>
		public static Shader Find(string name)
		{
			Shader found;
			if (!shaders.TryGetValue(name, out found)) shaders[name] = found = new Shader(name);
			return found;
		}

		/// <summary>Numbers property names in the order they are first asked for.</summary>
		public static int PropertyToID(string name)
		{
			int id;
			if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
			return id;
		}
	}

	/// <summary>Properties are kept by id; a property never set reads as 0, a zero colour or null.</summary>
	public class Material : Object
	{
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
		readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();

		public Shader shader;
		public int renderQueue = 2000;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = (object)shader == null ? "" : shader.name;
		}

		/// <summary>A copy with the source's shader, render queue and every property.</summary>
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			floats = new Dictionary<int, float>(source.floats);
			colors = new Dictionary<int, Color>(source.colors);
			textures = new Dictionary<int, Texture>(source.textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public void SetFloat(int nameID, float value) { floats[nameID] = value; }
		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
		public void SetColor(int nameID, Color value) { colors[nameID] = value; }
		public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
		public void SetTexture(int nameID, Texture value) { textures[nameID] = value; }

		public float GetFloat(string name)
		{
			float value;
			floats.TryGetValue(Shader.PropertyToID(name), out value);
			return value;
		}

		public Color GetColor(string name)
		{
			Color value;
			colors.TryGetValue(Shader.PropertyToID(name), out value);
			return value;
		}

		public Texture GetTexture(string name)
		{
			Texture value;
			textures.TryGetValue(Shader.PropertyToID(name), out value);
			return value;
		}
	}

	/// <summary>
	/// A material whose textures are generated from its procedural inputs. isProcessing is true
	/// while a rebuild runs; the host may set it to stand for one in progress.
	/// </summary>
	public class ProceduralMaterial : Material
	{
		readonly Dictionary<string, float> inputs = new Dictionary<string, float>();

		public ProceduralMaterial(Shader shader) : base(shader) { }

		public bool isProcessing { get; set; }

		/// <summary>How many times RebuildTextures ran.</summary>
		public int rebuildCount { get; private set; }

		public void SetProceduralFloat(string inputName, float value) { inputs[inputName] = value; }

		public float GetProceduralFloat(string inputName)
		{
			float value;
			inputs.TryGetValue(inputName, out value);
			return value;
		}

		public void RebuildTextures() { rebuildCount++; }
	}

	public enum TextureFormat { RGB24 }

	/// <summary>Pixels row by row from the bottom-left: (x, y) is at y * width + x.</summary>
	public class Texture : Object
	{
		internal readonly Color[] pixels;

		internal Texture(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public int width { get; }
		public int height { get; }

		/// <summary>Coordinates outside the texture are clamped to its edge.</summary>
		internal Color Pixel(int x, int y)
		{
			return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		}

		internal bool Inside(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height; }
	}

	public class Texture2D : Texture
	{
		readonly TextureFormat textureFormat;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base(width, height)
		{
			textureFormat = format;
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.black;
		}

		public TextureFormat format { get { return textureFormat; } }

		public Color GetPixel(int x, int y) { return Pixel(x, y); }

		/// <summary>Writes a pixel; outside the texture nothing happens. RGB24 keeps no alpha: it reads as 1.</summary>
		public void SetPixel(int x, int y, Color color)
		{
			if (!Inside(x, y)) return;
			if (textureFormat == TextureFormat.RGB24) color.a = 1;
			pixels[y * width + x] = color;
		}

		/// <summary>Copies the source rectangle of RenderTexture.active to (destX, destY) here.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			if ((object)from == null) throw new InvalidOperationException("ReadPixels needs RenderTexture.active.");
			int x0 = (int)source.x, y0 = (int)source.y;
			for (int dy = 0; dy < (int)source.height; dy++)
				for (int dx = 0; dx < (int)source.width; dx++)
					if (from.Inside(x0 + dx, y0 + dy)) SetPixel(destX + dx, destY + dy, from.Pixel(x0 + dx, y0 + dy));
		}
	}

	/// <summary>
	/// A camera's target picture. The host writes the phone camera's picture with SetPixel; a
	/// camera rendering into it leaves those pixels there.
	/// </summary>
	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) : base(width, height) { this.depth = depth; }

		public int depth { get; }

		public Color GetPixel(int x, int y) { return Pixel(x, y); }

		public void SetPixel(int x, int y, Color color)
		{
			if (Inside(x, y)) pixels[y * width + x] = color;
		}
	}

	public sealed class Sprite : Object { }

	/// <summary>An axis-aligned box centred on the transform's position, sized by its lossyScale.</summary>
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		internal Bounds box
		{
			get
			{
				Vector3 centre = transform.position, s = transform.lossyScale;
				Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
				return new Bounds(centre - half, centre + half);
			}
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest hit within maxDistance on an enabled collider of a live object whose layer is
		/// in layerMask. A box the ray starts inside is not hit.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float length = direction.magnitude;
			if (length == 0) return false;
			Vector3 dir = direction / length;
			bool found = false;
			foreach (Component c in Engine.components)
			{
				Collider col = c as Collider;
				if (col == null || !col.enabled || !col.gameObject.activeInHierarchy || ((1 << col.gameObject.layer) & layerMask) == 0) continue;
				float distance;
				Vector3 normal;
				if (!Enter(col.box, origin, dir, out distance, out normal) || distance > maxDistance) continue;
				if (found && distance >= hitInfo.distance) continue;
				found = true;
				hitInfo = new RaycastHit { point = origin + dir * distance, normal = normal, distance = distance };
			}
			return found;
		}

		/// <summary>Slab test: where the ray enters the box, and the normal of the face it enters by.</summary>
		static bool Enter(Bounds box, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = -1;
			distance = 0;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (dir[i] == 0)
				{
					if (origin[i] < box.min[i] || origin[i] > box.max[i]) return false;
					continue;
				}
				float t1 = (box.min[i] - origin[i]) / dir[i], t2 = (box.max[i] - origin[i]) / dir[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > near) { near = t1; axis = i; }
				if (t2 < far) far = t2;
			}
			if (axis < 0 || near > far || near < 0) return false;
			distance = near;
			normal[axis] = dir[axis] > 0 ? -1 : 1;
			return true;
		}
	}
}
