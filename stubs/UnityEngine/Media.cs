// Stand-in for the Unity engine: sprites, textures (real PNG output), meshes, animation, particles, sound and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Sprite : Object
	{
		Rect mR_Rect;
		Vector2 mV_Pivot;
		float mF_PixelsPerUnit;
		Texture2D mC_Texture;

		// The pivot goes from 0 to 1 across the rect.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite s = new Sprite();
			s.mC_Texture = texture;
			s.mR_Rect = rect;
			s.mV_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.mF_PixelsPerUnit = pixelsPerUnit;
			return s;
		}

		internal Sprite()
		{
		}

		public Rect rect { get { return mR_Rect; } }
		public Texture2D texture { get { return mC_Texture; } }

		// In units, around the pivot.
		public Bounds bounds
		{
			get
			{
				float ppu = mF_PixelsPerUnit;
				Vector3 c = new Vector3((mR_Rect.width * 0.5f - mV_Pivot.x) / ppu, (mR_Rect.height * 0.5f - mV_Pivot.y) / ppu, 0f);
				return new Bounds(c, new Vector3(mR_Rect.width / ppu, mR_Rect.height / ppu, 0.2f));
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		// The sprite's bounds scaled by the object's lossyScale, around its position.
		public Bounds bounds
		{
			get
			{
				if (sprite == null)
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				Bounds b = sprite.bounds;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(b.center), new Vector3(b.size.x * Math.Abs(s.x), b.size.y * Math.Abs(s.y), b.size.z * Math.Abs(s.z)));
			}
		}
	}

	public class Material : Object
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			normals = new Vector3[0];
		}

		/// <summary>
		/// An empty body: in Unity this only hints that the mesh will be rewritten often, so no
		/// mesh data changes either way.
		/// </summary>
		public void MarkDynamic() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class MeshRenderer : Renderer
	{
		public Material sharedMaterial;
		public bool receiveShadows = true;
		public bool useLightProbes = true;
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
	}

	// Keeps what it is asked; the state for a name is made when first asked for.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		[NonSerialized] Dictionary<string, AnimationState> mD_States = new Dictionary<string, AnimationState>();
		[NonSerialized] bool mB_Playing;

		/// <summary>
		/// A name with no clip still gets a fresh state here, unlike Unity, which gives null for a
		/// name the component holds no state for.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!mD_States.TryGetValue(name, out state))
				{
					state = new AnimationState();
					state.name = name;
					mD_States[name] = state;
				}
				return state;
			}
		}

		/// <summary>
		/// No time passes in this stub, so isPlaying stays true until Stop, whereas in Unity it
		/// turns false once a non-looping clip has finished.
		/// </summary>
		public bool isPlaying { get { return mB_Playing; } }
		public bool Play() { mB_Playing = clip != null; return mB_Playing; }
		public void Stop() { mB_Playing = false; }
	}

	public class ParticleSystem : Component
	{
		public float time;
		[NonSerialized] bool mB_Playing;

		/// <summary>
		/// Play only sets the flag: nothing is emitted and time is never advanced, whereas in Unity
		/// a non-looping system stops playing by itself when it ends.
		/// </summary>
		public bool isPlaying { get { return mB_Playing; } }
		public void Play() { mB_Playing = true; }
		public void Stop() { mB_Playing = false; }
		public void Clear() { }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		[NonSerialized] bool mB_Playing;

		/// <summary>
		/// The flag stays set until Stop, whereas in Unity isPlaying turns false once a non-looping
		/// clip has played through.
		/// </summary>
		public bool isPlaying { get { return mB_Playing; } }
		public void Play() { mB_Playing = clip != null; }
		public void Stop() { mB_Playing = false; }
	}

	public class TextAsset : Object
	{
		readonly string mS_Text = "";

		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			mS_Text = text;
		}

		public string text { get { return mS_Text; } }
	}

	// RGBA pixels, bottom row first, made when first needed.
	public class Texture2D : Object
	{
		readonly int mI_Width;
		readonly int mI_Height;
		byte[] mA_Pixels;
		static uint[] sm_CrcTable;

		public Texture2D(int width, int height)
		{
			mI_Width = width;
			mI_Height = height;
		}

		public int width { get { return mI_Width; } }
		public int height { get { return mI_Height; } }
		/// <summary>
		/// An empty body: in Unity this uploads pixel changes to the graphics card, which this stub
		/// does not have.
		/// </summary>
		public void Apply() { }

		// The screen is blank: black and opaque.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			mA_Pixels = mA_Pixels ?? new byte[mI_Width * mI_Height * 4];
			// source.x and source.y are ignored here and only the rect's size limits the area
			// written, whereas Unity reads from that position of the active render target.
			for (int y = Math.Max(0, destY); y < Math.Min(mI_Height, destY + (int)source.height); y++)
			{
				for (int x = Math.Max(0, destX); x < Math.Min(mI_Width, destX + (int)source.width); x++)
				{
					int i = (y * mI_Width + x) * 4;
					mA_Pixels[i] = mA_Pixels[i + 1] = mA_Pixels[i + 2] = 0;
					mA_Pixels[i + 3] = 255;
				}
			}
		}

		// A real PNG: 8-bit RGBA, rows unfiltered, zlib-packed, each chunk with its CRC.
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, mI_Width);
			BigEndian(header, 4, mI_Height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			MemoryStream data = new MemoryStream();
			using (ZLibStream z = new ZLibStream(data, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[mI_Width * 4 + 1];
				for (int y = mI_Height - 1; y >= 0; y--)
				{
					if (mA_Pixels != null)
					{
						Buffer.BlockCopy(mA_Pixels, y * mI_Width * 4, row, 1, mI_Width * 4);
					}
					z.Write(row, 0, row.Length);
				}
			}
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] buffer, int at, int value)
		{
			for (int i = 0; i < 4; i++)
			{
				buffer[at + i] = (byte)(value >> (24 - 8 * i));
			}
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, data.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			byte[] tail = new byte[4];
			BigEndian(tail, 0, (int)(Crc32(Crc32(0xFFFFFFFFu, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFFu));
			s.Write(tail, 0, 4);
		}

		static uint Crc32(uint crc, byte[] data, int start, int count)
		{
			if (sm_CrcTable == null)
			{
				sm_CrcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					sm_CrcTable[n] = c;
				}
			}
			for (int i = start; i < start + count; i++)
			{
				crc = sm_CrcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			}
			return crc;
		}
	}

	// Reads the folder "Resources" beside the program; a path has no extension. Text files give a
	// TextAsset, PNG images a Sprite, WAV files an AudioClip; each file is read, and each path looked
	// up, once.
	public static class Resources
	{
		static readonly Dictionary<string, Object> sm_Cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> sm_Paths = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
		internal static void ClearCache()
		{
			sm_Cache.Clear();
			sm_Paths.Clear();
		}

		public static Object Load(string path)
		{
			Object asset;
			if (sm_Paths.TryGetValue(path, out asset))
			{
				return asset;
			}
			string full = Path.Combine(Root, path);
			string folder = Path.GetDirectoryName(full);
			if (Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder))
				{
					asset = Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full) ? LoadFile(file) : null;
					if (asset != null)
					{
						break;
					}
				}
			}
			sm_Paths[path] = asset;
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static Object[] LoadAll(string path)
		{
			List<Object> found = new List<Object>();
			string folder = Path.Combine(Root, path);
			if (Directory.Exists(folder))
			{
				string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					Object asset = LoadFile(file);
					if (asset != null)
					{
						found.Add(asset);
					}
				}
			}
			return found.ToArray();
		}

		static Object LoadFile(string file)
		{
			Object asset;
			if (sm_Cache.TryGetValue(file, out asset))
			{
				return asset;
			}
			string ext = Path.GetExtension(file).ToLowerInvariant();
			// Only .txt and .json become TextAssets here, and other extensions such as .bytes,
			// .ogg or .mp3 give null, although Unity imports them.
			if (ext == ".txt" || ext == ".json")
			{
				asset = new TextAsset(File.ReadAllText(file));
			}
			else if (ext == ".png")
			{
				byte[] png = File.ReadAllBytes(file);
				int w = png.Length >= 24 ? (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19] : 0;
				int h = png.Length >= 24 ? (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23] : 0;
				// An image becomes only a Sprite whose texture has the header's size and no
				// pixels. So Load<Texture2D> on its path gives null here, and plain Load gives the
				// Sprite, whereas Unity returns the Texture2D for both.
				asset = Sprite.Create(new Texture2D(w, h), new Rect(0f, 0f, w, h), new Vector2(0.5f, 0.5f));
				((Sprite)asset).texture.name = Path.GetFileNameWithoutExtension(file);
			}
			else if (ext == ".wav")
			{
				AudioClip clip = new AudioClip();
				clip.length = WavLength(File.ReadAllBytes(file));
				asset = clip;
			}
			else
			{
				return null;
			}
			asset.name = Path.GetFileNameWithoutExtension(file);
			sm_Cache[file] = asset;
			return asset;
		}

		// The data chunk's size over the fmt chunk's bytes a second.
		static float WavLength(byte[] wav)
		{
			int byteRate = 0;
			for (int at = 12; at + 8 <= wav.Length; )
			{
				string id = System.Text.Encoding.ASCII.GetString(wav, at, 4);
				int size = BitConverter.ToInt32(wav, at + 4);
				if (id == "fmt " && at + 20 <= wav.Length)
				{
					byteRate = BitConverter.ToInt32(wav, at + 16);
				}
				else if (id == "data" || size < 0)
				{
					return id == "data" && byteRate > 0 ? (float)size / byteRate : 0f;
				}
				at += 8 + size + (size & 1);
			}
			return 0f;
		}
	}
}
