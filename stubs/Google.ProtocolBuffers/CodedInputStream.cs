// Stand-in for protobuf-csharp-port's CodedInputStream: reads varints, little-endian fixed32/64 and length-delimited UTF-8 strings.
using System;
using System.IO;
using System.Text;

namespace Google.ProtocolBuffers
{
    public sealed class CodedInputStream
    {
        private readonly Stream m_Input;

        private CodedInputStream(Stream input)
        {
            m_Input = input;
        }

        public static CodedInputStream CreateInstance(Stream input)
        {
            return new CodedInputStream(input);
        }

        public bool ReadInt32(ref int value)
        {
            ulong raw;
            if (!ReadRawVarint64(out raw))
            {
                return false;
            }
            value = (int)raw;
            return true;
        }

        public bool ReadUInt32(ref uint value)
        {
            ulong raw;
            if (!ReadRawVarint64(out raw))
            {
                return false;
            }
            value = (uint)raw;
            return true;
        }

        public bool ReadInt64(ref long value)
        {
            ulong raw;
            if (!ReadRawVarint64(out raw))
            {
                return false;
            }
            value = (long)raw;
            return true;
        }

        public bool ReadUInt64(ref ulong value)
        {
            return ReadRawVarint64(out value);
        }

        public bool ReadFloat(ref float value)
        {
            byte[] bytes;
            if (!ReadRawLittleEndian(4, out bytes))
            {
                return false;
            }
            value = BitConverter.ToSingle(bytes, 0);
            return true;
        }

        public bool ReadDouble(ref double value)
        {
            byte[] bytes;
            if (!ReadRawLittleEndian(8, out bytes))
            {
                return false;
            }
            value = BitConverter.ToDouble(bytes, 0);
            return true;
        }

        public bool ReadString(ref string value)
        {
            ulong length;
            if (!ReadRawVarint64(out length) || length > int.MaxValue)
            {
                return false;
            }
            byte[] bytes;
            if (!ReadRawBytes((int)length, out bytes))
            {
                return false;
            }
            value = Encoding.UTF8.GetString(bytes);
            return true;
        }

        private bool ReadRawVarint64(out ulong value)
        {
            value = 0;
            for (int shift = 0; shift < 64; shift += 7)
            {
                int b = m_Input.ReadByte();
                if (b < 0)
                {
                    return false;
                }
                value |= (ulong)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                {
                    return true;
                }
            }
            // A varint of more than ten bytes gives false here; protobuf-csharp-port throws
            // InvalidProtocolBufferException.
            return false;
        }

        private bool ReadRawLittleEndian(int size, out byte[] bytes)
        {
            if (!ReadRawBytes(size, out bytes))
            {
                return false;
            }
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return true;
        }

        private bool ReadRawBytes(int size, out byte[] bytes)
        {
            bytes = new byte[size];
            int read = 0;
            while (read < size)
            {
                int n = m_Input.Read(bytes, read, size - read);
                if (n <= 0)
                {
                    // Input that ends early gives false here, where protobuf-csharp-port throws
                    // InvalidProtocolBufferException for a truncated message.
                    return false;
                }
                read += n;
            }
            return true;
        }
    }
}
