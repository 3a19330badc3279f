// Stand-in for FluorineFx (AMF/Flash remoting): the AMF object as a dictionary and the big-endian byte buffer.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace FluorineFx
{
	/// <summary>An AMF object: its members by name.</summary>
	public class ASObject : Dictionary<string, object>
	{
		public string TypeName { get; set; }

		public ASObject() { }

		public ASObject(string typeName)
		{
			TypeName = typeName;
		}
	}
}

namespace FluorineFx.AMF3
{
	/// <summary>A growable byte buffer read and written big-endian, as ActionScript's ByteArray.</summary>
	public class ByteArray
	{
		MemoryStream stream;

		public ByteArray()
		{
			stream = new MemoryStream();
		}

		public ByteArray(byte[] buffer)
		{
			stream = new MemoryStream();
			stream.Write(buffer, 0, buffer.Length);
			stream.Position = 0;
		}

		public uint Length { get { return (uint)stream.Length; } }
		public uint Position { get { return (uint)stream.Position; } set { stream.Position = value; } }
		public uint BytesAvailable { get { return (uint)(stream.Length - stream.Position); } }

		public byte[] ToArray()
		{
			return stream.ToArray();
		}

		public byte ReadByte()
		{
			int b = stream.ReadByte();
			if (b < 0)
				throw new EndOfStreamException();
			return (byte)b;
		}

		public void WriteByte(byte value)
		{
			stream.WriteByte(value);
		}

		public void ReadBytes(byte[] bytes, uint offset, uint length)
		{
			if (stream.Read(bytes, (int)offset, (int)length) != length)
				throw new EndOfStreamException();
		}

		public void WriteBytes(byte[] bytes, int offset, int length)
		{
			stream.Write(bytes, offset, length);
		}

		byte[] ReadBigEndian(int n)
		{
			var b = new byte[n];
			ReadBytes(b, 0, (uint)n);
			if (BitConverter.IsLittleEndian)
				Array.Reverse(b);
			return b;
		}

		void WriteBigEndian(byte[] b)
		{
			if (BitConverter.IsLittleEndian)
				Array.Reverse(b);
			stream.Write(b, 0, b.Length);
		}

		public int ReadInt() { return BitConverter.ToInt32(ReadBigEndian(4), 0); }
		public uint ReadUnsignedInt() { return BitConverter.ToUInt32(ReadBigEndian(4), 0); }
		public short ReadShort() { return BitConverter.ToInt16(ReadBigEndian(2), 0); }
		public ushort ReadUnsignedShort() { return BitConverter.ToUInt16(ReadBigEndian(2), 0); }
		public double ReadDouble() { return BitConverter.ToDouble(ReadBigEndian(8), 0); }
		public void WriteInt(int value) { WriteBigEndian(BitConverter.GetBytes(value)); }
		public void WriteUnsignedInt(uint value) { WriteBigEndian(BitConverter.GetBytes(value)); }
		public void WriteShort(short value) { WriteBigEndian(BitConverter.GetBytes(value)); }
		public void WriteDouble(double value) { WriteBigEndian(BitConverter.GetBytes(value)); }

		public string ReadUTFBytes(uint length)
		{
			var b = new byte[length];
			ReadBytes(b, 0, length);
			return Encoding.UTF8.GetString(b);
		}

		public void WriteUTFBytes(string value)
		{
			byte[] b = Encoding.UTF8.GetBytes(value);
			stream.Write(b, 0, b.Length);
		}

		/// <summary>A string after its 16-bit length.</summary>
		public string ReadUTF()
		{
			return ReadUTFBytes(ReadUnsignedShort());
		}

		public void WriteUTF(string value)
		{
			byte[] b = Encoding.UTF8.GetBytes(value);
			WriteBigEndian(BitConverter.GetBytes((ushort)b.Length));
			stream.Write(b, 0, b.Length);
		}

		/// <summary>Replaces the content by its zlib compression; the position goes to the end.</summary>
		public void Compress()
		{
			var output = new MemoryStream();
			using (var z = new ZLibStream(output, CompressionLevel.Optimal, true))
				z.Write(stream.ToArray(), 0, (int)stream.Length);
			stream = new MemoryStream();
			output.Position = 0;
			output.CopyTo(stream);
		}

		/// <summary>Replaces zlib-compressed content by the plain bytes; the position goes to 0.</summary>
		public void Uncompress()
		{
			var output = new MemoryStream();
			using (var z = new ZLibStream(new MemoryStream(stream.ToArray()), CompressionMode.Decompress))
				z.CopyTo(output);
			stream = output;
			stream.Position = 0;
		}
	}
}

namespace FluorineFx.IO { internal static class NamespaceMarker { } }
