// Stand-in for FluorineFx's AMF3 ByteArray (a growable big-endian byte buffer with a read/write position).
using System;
using System.IO;
using System.Text;

namespace FluorineFx.AMF3
{
    public class ByteArray
    {
        private readonly MemoryStream stream;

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

        public uint Position
        {
            get { return (uint)stream.Position; }
            set { stream.Position = value; }
        }

        public uint BytesAvailable { get { return Length - Position; } }

        public byte[] ToArray()
        {
            return stream.ToArray();
        }

        public void WriteByte(byte value)
        {
            stream.WriteByte(value);
        }

        public byte ReadByte()
        {
            int b = stream.ReadByte();
            if (b < 0) throw new EndOfStreamException();
            return (byte)b;
        }

        public void WriteInt(int value)
        {
            WriteByte((byte)(value >> 24));
            WriteByte((byte)(value >> 16));
            WriteByte((byte)(value >> 8));
            WriteByte((byte)value);
        }

        public int ReadInt()
        {
            return (ReadByte() << 24) | (ReadByte() << 16) | (ReadByte() << 8) | ReadByte();
        }

        public void WriteBytes(byte[] bytes, int offset, int length)
        {
            stream.Write(bytes, offset, length);
        }

        public void ReadBytes(byte[] bytes, uint offset, uint length)
        {
            int read = 0;
            while (read < length)
            {
                int n = stream.Read(bytes, (int)offset + read, (int)length - read);
                if (n <= 0) throw new EndOfStreamException();
                read += n;
            }
        }

        /// <summary>UTF-8 text after a 16-bit length.</summary>
        public void WriteUTF(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            if (bytes.Length > ushort.MaxValue) throw new ArgumentException("string too long for WriteUTF");
            WriteByte((byte)(bytes.Length >> 8));
            WriteByte((byte)bytes.Length);
            WriteBytes(bytes, 0, bytes.Length);
        }

        public string ReadUTF()
        {
            int length = (ReadByte() << 8) | ReadByte();
            return ReadUTFBytes((uint)length);
        }

        /// <summary>UTF-8 text without a length.</summary>
        public void WriteUTFBytes(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WriteBytes(bytes, 0, bytes.Length);
        }

        public string ReadUTFBytes(uint length)
        {
            byte[] bytes = new byte[length];
            ReadBytes(bytes, 0, length);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
