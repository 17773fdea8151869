// Stand-in for UnityEngine (engine): sprites, textures, materials, shaders, sprite renderers, particles, Animator and audio; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Blank placeholder art: a 100x100-pixel image at 100 pixels per unit, pivot in the centre.</summary>
	public class Sprite : Object
	{
		public Bounds bounds
		{
			get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); }
		}
	}

	public class Texture : Object
	{
		[SerializeField] private int m_Width;
		[SerializeField] private int m_Height;

		public int width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		public int height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Takes the size of a PNG or JPEG image (no pixels are kept); false, with the size left
		/// as it was, when the data is neither.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!PngSize(data, out w, out h) && !JpegSize(data, out w, out h))
			{
				return false;
			}
			width = w;
			height = h;
			return true;
		}

		private static int BigEndian(byte[] data, int offset, int count)
		{
			int value = 0;
			for (int i = 0; i < count; i++)
			{
				value = (value << 8) | data[offset + i];
			}
			return value;
		}

		// Signature, then the IHDR chunk: width and height as 4-byte big-endian numbers.
		private static bool PngSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24)
			{
				return false;
			}
			for (int i = 0; i < signature.Length; i++)
			{
				if (data[i] != signature[i])
				{
					return false;
				}
			}
			width = BigEndian(data, 16, 4);
			height = BigEndian(data, 20, 4);
			return width > 0 && height > 0;
		}

		// Walks the segments up to a start-of-frame one, which holds height then width.
		private static bool JpegSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			if (data == null || data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
			{
				return false;
			}
			int i = 2;
			while (i + 9 < data.Length && data[i] == 0xFF)
			{
				byte marker = data[i + 1];
				int length = BigEndian(data, i + 2, 2);
				bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
				if (startOfFrame)
				{
					height = BigEndian(data, i + 5, 2);
					width = BigEndian(data, i + 7, 2);
					return width > 0 && height > 0;
				}
				i += 2 + length;
			}
			return false;
		}
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public void SetFloat(string name, float value)
		{
		}
	}

	public enum SpriteDrawMode
	{
		Simple = 0,
		Sliced = 1,
		Tiled = 2
	}

	public class SpriteRenderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private SpriteDrawMode m_DrawMode;
		[SerializeField] private Vector2 m_Size = Vector2.one;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public SpriteDrawMode drawMode
		{
			get { return m_DrawMode; }
			set { m_DrawMode = value; }
		}

		/// <summary>Size of the drawn sprite in sliced or tiled mode.</summary>
		public Vector2 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}
	}

	public class ParticleSystem : Component
	{
	}

	/// <summary>
	/// Keeps the integers set on it (no states or clips); Rebind puts them back to 0.
	/// </summary>
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public void SetTrigger(string name)
		{
		}

		public void SetBool(string name, bool value)
		{
		}

		public void SetInteger(string name, int value)
		{
			ints[name] = value;
		}

		public int GetInteger(string name)
		{
			int value;
			return ints.TryGetValue(name, out value) ? value : 0;
		}

		public void Rebind()
		{
			ints.Clear();
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>All audio is silent; the listener's state is kept.</summary>
	public class AudioListener : Behaviour
	{
		private static float s_Volume = 1f;

		public static float volume
		{
			get { return s_Volume; }
			set { s_Volume = Mathf.Clamp01(value); }
		}

		public static bool pause { get; set; }
	}

	/// <summary>Plays nothing.</summary>
	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private float m_Pitch = 1f;
		[SerializeField] private bool m_Mute;
		[SerializeField] private bool m_IgnoreListenerVolume;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set { m_Pitch = value; }
		}

		public bool mute
		{
			get { return m_Mute; }
			set { m_Mute = value; }
		}

		public bool ignoreListenerVolume
		{
			get { return m_IgnoreListenerVolume; }
			set { m_IgnoreListenerVolume = value; }
		}

		public void Play()
		{
		}

		public void Stop()
		{
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			PlayClipAtPoint(clip, position, 1f);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}
	}
}
