// Stand-in for the game engine's textures, materials, renderers and particle systems: the data
// the game sets and reads, with nothing drawn.
namespace UnityEngine
{
	public class Texture : Object
	{
		[SerializeField] protected int m_Width;
		[SerializeField] protected int m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;

		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			_pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) { _pixels[y * m_Width + x] = color; }
		public Color GetPixel(int x, int y) { return _pixels[y * m_Width + x]; }
		public void Apply() { }
	}

	public class Material : Object
	{
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			color = source.color;
		}
		public Material() { color = Color.white; }

		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Color color;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material _instance;

		/// <summary>This renderer's own copy of its material, made on first use as the engine does.</summary>
		public Material material
		{
			get
			{
				if (_instance == null)
				{
					_instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					sharedMaterial = _instance;
				}
				return _instance;
			}
			set { _instance = value; sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
