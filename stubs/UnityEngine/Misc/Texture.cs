// Stand-in for UnityEngine.Texture / Texture2D / RenderTexture (Unity 5): sizes and pixels in memory; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		readonly TextureFormat m_Format;

		Texture2D() : this(0, 0) { }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// The mipmap argument is ignored, so no mip levels exist. The format only decides whether
		/// EncodeToPNG writes alpha. Colors are kept exactly as given whatever the format, whereas
		/// Unity rounds them to the format's channels and precision. So an RGB24 texture here can
		/// read back an alpha below 1.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			m_Format = format;
			m_Pixels = new Color[Math.Max(0, width * height)];
		}

		public TextureFormat format { get { return m_Format; } }

		public Color GetPixel(int x, int y)
		{
			// Out-of-range coordinates are always clamped to the edge here, whereas Unity clamps
			// or repeats them according to the texture's wrap mode.
			x = Mathf.Clamp(x, 0, m_Width - 1);
			y = Mathf.Clamp(y, 0, m_Height - 1);
			return m_Pixels[y * m_Width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
				return;
			m_Pixels[y * m_Width + x] = color;
		}

		public Color[] GetPixels()
		{
			return (Color[])m_Pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			// Only an array of exactly width*height is accepted here, whereas Unity also takes a
			// longer one.
			if (colors == null || colors.Length != m_Pixels.Length)
				throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, m_Pixels, colors.Length);
		}

		/// <summary>
		/// Both Apply overloads do nothing. In Unity they upload the pixels to the GPU, but here
		/// the pixels live only in this array, so every SetPixel is visible at once.
		/// </summary>
		public void Apply() { }

		public void Apply(bool updateMipmaps) { }

		// Reads from the active render texture, or from the screen, where nothing is drawn: the pixels read are clear (black).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Texture2D from = RenderTexture.active != null ? RenderTexture.active.m_Pixels : null;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					Color c = from != null && sx >= 0 && sy >= 0 && sx < from.width && sy < from.height ? from.GetPixel(sx, sy) : new Color(0f, 0f, 0f, 1f);
					SetPixel(destX + x, destY + y, c);
				}
		}

		// PNG: 8-bit RGB or RGBA rows, top row first, deflated.
		public byte[] EncodeToPNG()
		{
			bool alpha = m_Format != TextureFormat.RGB24;
			int channels = alpha ? 4 : 3;
			var raw = new MemoryStream();
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_Width; x++)
				{
					Color c = m_Pixels[y * m_Width + x];
					raw.WriteByte(ToByte(c.r));
					raw.WriteByte(ToByte(c.g));
					raw.WriteByte(ToByte(c.b));
					if (alpha)
						raw.WriteByte(ToByte(c.a));
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new MemoryStream();
			WriteInt(ihdr, m_Width);
			WriteInt(ihdr, m_Height);
			ihdr.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", ihdr.ToArray());
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
				raw.WriteTo(zs);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Baseline JPEG, 4:4:4, with the standard quantization tables scaled by quality and one Huffman
		// table pair for all three components (every DC code 4 bits, every AC code 8 bits).
		public byte[] EncodeToJPG()
		{
			return EncodeToJPG(75);
		}

		public byte[] EncodeToJPG(int quality)
		{
			int[] lum = { 16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55, 14, 13, 16, 24, 40, 57, 69, 56, 14, 17, 22, 29, 51, 87, 80, 62,
				18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92, 49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99 };
			int[] chr = new int[64];
			for (int i = 0; i < 64; i++)
				chr[i] = 99;
			int[] chrTop = { 17, 18, 24, 47, 18, 21, 26, 66, 24, 26, 56, 99, 47, 66, 99, 99 };
			for (int i = 0; i < 16; i++)
				chr[(i / 4) * 8 + i % 4] = chrTop[i];
			quality = Mathf.Clamp(quality, 1, 100);
			int scale = quality < 50 ? 5000 / quality : 200 - quality * 2;
			for (int i = 0; i < 64; i++)
			{
				lum[i] = Mathf.Clamp((lum[i] * scale + 50) / 100, 1, 255);
				chr[i] = Mathf.Clamp((chr[i] * scale + 50) / 100, 1, 255);
			}
			int[] zigzag = new int[64];
			for (int i = 0, d = 0; d < 15; d++)
				for (int k = 0; k <= d; k++)
				{
					int r = d % 2 == 0 ? d - k : k, c = d - r;
					if (r < 8 && c < 8)
						zigzag[i++] = r * 8 + c;
				}
			var acSymbols = new List<int> { 0x00, 0xF0 };
			for (int run = 0; run < 16; run++)
				for (int size = 1; size <= 10; size++)
					acSymbols.Add(run << 4 | size);
			var acCode = new int[256];
			for (int i = 0; i < acSymbols.Count; i++)
				acCode[acSymbols[i]] = i;

			var o = new MemoryStream();
			o.Write(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 16, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 }, 0, 20);
			o.Write(new byte[] { 0xFF, 0xDB, 0, 132 }, 0, 4);
			o.WriteByte(0);
			for (int i = 0; i < 64; i++)
				o.WriteByte((byte)lum[zigzag[i]]);
			o.WriteByte(1);
			for (int i = 0; i < 64; i++)
				o.WriteByte((byte)chr[zigzag[i]]);
			o.Write(new byte[] { 0xFF, 0xC0, 0, 17, 8, (byte)(m_Height >> 8), (byte)m_Height, (byte)(m_Width >> 8), (byte)m_Width, 3, 1, 0x11, 0, 2, 0x11, 1, 3, 0x11, 1 }, 0, 19);
			int dhtLength = 2 + (1 + 16 + 12) + (1 + 16 + acSymbols.Count);
			o.Write(new byte[] { 0xFF, 0xC4, (byte)(dhtLength >> 8), (byte)dhtLength, 0x00 }, 0, 5);
			for (int i = 0; i < 16; i++)
				o.WriteByte((byte)(i == 3 ? 12 : 0));
			for (int i = 0; i < 12; i++)
				o.WriteByte((byte)i);
			o.WriteByte(0x10);
			for (int i = 0; i < 16; i++)
				o.WriteByte((byte)(i == 7 ? acSymbols.Count : 0));
			foreach (int sym in acSymbols)
				o.WriteByte((byte)sym);
			o.Write(new byte[] { 0xFF, 0xDA, 0, 12, 3, 1, 0x00, 2, 0x00, 3, 0x00, 0, 63, 0 }, 0, 14);

			int bitBuffer = 0, bitCount = 0;
			Action<int, int> put = (value, bits) =>
			{
				for (int b = bits - 1; b >= 0; b--)
				{
					bitBuffer = bitBuffer << 1 | ((value >> b) & 1);
					if (++bitCount == 8)
					{
						o.WriteByte((byte)bitBuffer);
						if (bitBuffer == 0xFF)
							o.WriteByte(0);
						bitBuffer = 0;
						bitCount = 0;
					}
				}
			};
			Func<int, int> category = v =>
			{
				int a = Math.Abs(v), n = 0;
				while (a > 0) { n++; a >>= 1; }
				return n;
			};
			var block = new float[3][];
			for (int k = 0; k < 3; k++)
				block[k] = new float[64];
			int[] prevDC = new int[3];
			var coef = new float[64];
			for (int by = 0; by < m_Height; by += 8)
				for (int bx = 0; bx < m_Width; bx += 8)
				{
					for (int y = 0; y < 8; y++)
						for (int x = 0; x < 8; x++)
						{
							// JPEG rows run top down; the texture's rows bottom up.
							Color c = GetPixel(bx + x, m_Height - 1 - (by + y));
							float r = ToByte(c.r), g = ToByte(c.g), b = ToByte(c.b);
							block[0][y * 8 + x] = 0.299f * r + 0.587f * g + 0.114f * b - 128f;
							block[1][y * 8 + x] = -0.168736f * r - 0.331264f * g + 0.5f * b;
							block[2][y * 8 + x] = 0.5f * r - 0.418688f * g - 0.081312f * b;
						}
					for (int k = 0; k < 3; k++)
					{
						int[] q = k == 0 ? lum : chr;
						for (int v = 0; v < 8; v++)
							for (int u = 0; u < 8; u++)
							{
								double sum = 0;
								for (int y = 0; y < 8; y++)
									for (int x = 0; x < 8; x++)
										sum += block[k][y * 8 + x] * Math.Cos((2 * x + 1) * u * Math.PI / 16) * Math.Cos((2 * y + 1) * v * Math.PI / 16);
								double cu = u == 0 ? 1 / Math.Sqrt(2) : 1, cv = v == 0 ? 1 / Math.Sqrt(2) : 1;
								coef[v * 8 + u] = (float)(0.25 * cu * cv * sum);
							}
						int dc = (int)Math.Round(coef[0] / q[0]);
						int diff = dc - prevDC[k];
						prevDC[k] = dc;
						int size = category(diff);
						put(size, 4);
						if (size > 0)
							put(diff < 0 ? diff + (1 << size) - 1 : diff, size);
						int zeros = 0;
						for (int i = 1; i < 64; i++)
						{
							int a = (int)Math.Round(coef[zigzag[i]] / q[zigzag[i]]);
							if (a == 0)
							{
								zeros++;
								continue;
							}
							while (zeros > 15)
							{
								put(acCode[0xF0], 8);
								zeros -= 16;
							}
							size = Math.Min(category(a), 10);
							put(acCode[zeros << 4 | size], 8);
							put(a < 0 ? a + (1 << size) - 1 : a, size);
							zeros = 0;
						}
						if (zeros > 0)
							put(acCode[0x00], 8);
					}
				}
			if (bitCount > 0)
				put((1 << (8 - bitCount)) - 1, 8 - bitCount);
			o.WriteByte(0xFF);
			o.WriteByte(0xD9);
			return o.ToArray();
		}

		static byte ToByte(float v)
		{
			return (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255f);
		}

		static void WriteInt(Stream s, int v)
		{
			s.WriteByte((byte)(v >> 24));
			s.WriteByte((byte)(v >> 16));
			s.WriteByte((byte)(v >> 8));
			s.WriteByte((byte)v);
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			WriteInt(s, data.Length);
			byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
			s.Write(t, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = Crc(Crc(0xFFFFFFFFu, t), data) ^ 0xFFFFFFFFu;
			WriteInt(s, (int)crc);
		}

		static uint Crc(uint crc, byte[] data)
		{
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		// What a camera rendering into it would leave: nothing is rendered, so it stays clear.
		internal readonly Texture2D m_Pixels;

		RenderTexture() : this(0, 0, 0) { }

		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
			m_Pixels = new Texture2D(width, height);
		}

		public int depth { get; set; }

		public static RenderTexture active { get; set; }

		/// <summary>
		/// Create always returns true and Release does nothing. The pixel buffer exists from the
		/// constructor on and is never freed, unlike Unity's GPU allocation.
		/// </summary>
		public bool Create() { return true; }

		public void Release() { }
	}
}
