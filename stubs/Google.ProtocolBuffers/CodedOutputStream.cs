// Stand-in for protobuf-csharp-port's CodedOutputStream: writes varints, little-endian fixed32 and UTF-8 strings straight through to the stream.
using System;
using System.IO;
using System.Text;

namespace Google.ProtocolBuffers
{
    public sealed class CodedOutputStream
    {
        private readonly Stream m_Output;

        private CodedOutputStream(Stream output)
        {
            m_Output = output;
        }

        /// <summary>
        /// Unlike protobuf-csharp-port, whose CreateInstance(Stream) puts a 4096-byte buffer in
        /// front of the stream that only Flush empties, each write here reaches the stream at once.
        /// </summary>
        public static CodedOutputStream CreateInstance(Stream output)
        {
            return new CodedOutputStream(output);
        }

        public void WriteRawVarint32(uint value)
        {
            WriteRawVarint64(value);
        }

        public void WriteInt64NoTag(long value)
        {
            WriteRawVarint64((ulong)value);
        }

        public void WriteFloatNoTag(float value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            m_Output.Write(bytes, 0, bytes.Length);
        }

        public void WriteStringNoTag(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WriteRawVarint64((ulong)bytes.Length);
            m_Output.Write(bytes, 0, bytes.Length);
        }

        // Nothing is buffered here: every write already went to the stream at its current position.
        public void Flush()
        {
            m_Output.Flush();
        }

        private void WriteRawVarint64(ulong value)
        {
            while (value >= 0x80)
            {
                m_Output.WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            m_Output.WriteByte((byte)value);
        }
    }
}
