/*
 * Converts between ASObject messages and the byte bodies that NetChannel frames. Encode and Decode
 * handle the outer member list, while ToByteArray and FromByteArray handle the name-plus-JSON
 * payload carried inside a ByteArray member. Each pair must keep the same layout on both sides, so
 * changing one method needs the mirror change in its partner.
 */
using System;
using System.Text;
using FluorineFx;
using FluorineFx.AMF3;
using Server.Tools;

namespace Server.Protocal
{
    /// <summary>
    /// Turns messages into bytes and back.
    /// A message is an ASObject whose members are ints, strings or ByteArrays; "0" holds the command id.
    /// Command 8 carries in "1" a ByteArray with the API message: its name (the api, or the signature of
    /// a reply) and its content, a JSON string shortened by CodeMapper.
    /// </summary>
    public class MsgCoder
    {
        /// <summary>
        /// Type tags written before each member's value; Decode accepts only these three.
        /// </summary>
        private const byte TYPE_INT = 0x04;
        private const byte TYPE_STRING = 0x06;
        private const byte TYPE_BYTEARRAY = 0x0C;

        public static ByteArray ToByteArray(string name, string content)
        {
            ByteArray bytes = new ByteArray();
            bytes.WriteUTF(name);
            string packed = CodeMapper.EnMacthStringMap(content);
            // The prefix counts UTF-8 bytes, not characters: "é" counts as 2.
            bytes.WriteInt(Encoding.UTF8.GetByteCount(packed));
            bytes.WriteUTFBytes(packed);
            return bytes;
        }

        public static ASObject FromByteArray(ByteArray bytes)
        {
            // Reading starts from the beginning even if the ByteArray was read before.
            bytes.Position = 0;
            ASObject msg = new ASObject();
            msg["name"] = bytes.ReadUTF();
            int length = bytes.ReadInt();
            // Undoes CodeMapper's shortening, so content holds the full JSON text.
            msg["content"] = CodeMapper.MacthStringMap(bytes.ReadUTFBytes((uint)length));
            return msg;
        }

        public static byte[] Encode(ASObject msg)
        {
            ByteArray bytes = new ByteArray();
            // The member count takes one byte, which Decode reads back with ReadByte.
            bytes.WriteByte((byte)msg.Count);
            foreach (var item in msg)
            {
                bytes.WriteUTF(item.Key);
                // Ints and ByteArrays keep their type; anything else becomes text, so a long 5 is
                // sent as "5" and decodes as a string.
                if (item.Value is int)
                {
                    bytes.WriteByte(TYPE_INT);
                    bytes.WriteInt((int)item.Value);
                }
                else if (item.Value is ByteArray)
                {
                    // A nested ByteArray goes as its raw bytes after a 4-byte length.
                    byte[] inner = ((ByteArray)item.Value).ToArray();
                    bytes.WriteByte(TYPE_BYTEARRAY);
                    bytes.WriteInt(inner.Length);
                    bytes.WriteBytes(inner, 0, inner.Length);
                }
                else
                {
                    string text = Convert.ToString(item.Value);
                    bytes.WriteByte(TYPE_STRING);
                    bytes.WriteInt(Encoding.UTF8.GetByteCount(text));
                    bytes.WriteUTFBytes(text);
                }
            }
            return bytes.ToArray();
        }

        public static ASObject Decode(byte[] data)
        {
            ByteArray bytes = new ByteArray(data);
            ASObject msg = new ASObject();
            int count = bytes.ReadByte();
            for (int i = 0; i < count; i++)
            {
                string key = bytes.ReadUTF();
                byte type = bytes.ReadByte();
                switch (type)
                {
                    case TYPE_INT:
                        msg[key] = bytes.ReadInt();
                        break;
                    case TYPE_BYTEARRAY:
                        byte[] inner = new byte[bytes.ReadInt()];
                        bytes.ReadBytes(inner, 0, (uint)inner.Length);
                        msg[key] = new ByteArray(inner);
                        break;
                    case TYPE_STRING:
                        msg[key] = bytes.ReadUTFBytes((uint)bytes.ReadInt());
                        break;
                    default:
                        // An unknown tag throws; in NetChannel's reader this ends the link.
                        throw new FormatException("unknown member type " + type);
                }
            }
            return msg;
        }
    }
}
