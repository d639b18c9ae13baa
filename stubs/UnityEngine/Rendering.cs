// Stand-in for the Unity 4 engine (UnityEngine): art and its renderers. Textures, materials,
// meshes and clips are blank placeholders with a name, so the host's text screen can tell them
// apart; GUITexture hit-tests the rectangle its transform gives on the screen.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's assets as named blank objects and its renderers as holders of mesh and
	/// material references; GUIElement places itself on screen from its transform alone.
	/// </summary>
	public class Texture : Object
	{
		public int width;
		public int height;

		public Texture() { }
		public Texture(string name, int width, int height) { this.name = name; this.width = width; this.height = height; }
	}

	public class Texture2D : Texture
	{
		private Color[] m_pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			m_pixels = new Color[width * height];
		}

		public Texture2D(string name, int width, int height) : this(width, height) { this.name = name; }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; ++j)
			{
				for (int i = 0; i < blockWidth; ++i)
				{
					block[j * blockWidth + i] = m_pixels[(y + j) * width + x + i];
				}
			}
			return block;
		}

		public void SetPixels(Color[] colors) { m_pixels = (Color[])colors.Clone(); }
		public void Apply() { }
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material(string name) { this.name = name; }
	}

	public class Mesh : Object
	{
		public Mesh() { }
		public Mesh(string name) { this.name = name; }
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class GUISkin : Object
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}
		/// <summary>
		/// Unity gives the renderer its own copy of the material on first read; this hands out the
		/// shared material instead, so a change shows on every renderer using it.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time = 1f;
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float farClipPlane = 1000f;
	}

	public class GUIElement : Behaviour
	{
		// The element's rectangle on the screen: centred on its normalized position, as large as its
		// normalized scale.
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			Vector3 s = transform.localScale;
			float fW = s.x * Screen.width;
			float fH = s.y * Screen.height;
			return new Rect(p.x * Screen.width - fW / 2f, p.y * Screen.height - fH / 2f, fW, fH);
		}

		public bool HitTest(Vector3 screenPosition)
		{
			return enabled && gameObject.activeInHierarchy && GetScreenRect().Contains(screenPosition);
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public Material material = new Material("Font Material");
	}
}
