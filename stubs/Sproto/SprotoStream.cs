// Stands in for the sproto runtime's SprotoStream: the growable byte buffer an encoded message is written to.
using System;
using System.Buffers.Binary;

namespace Sproto
{
    public class SprotoStream
    {
        private byte[] buffer = new byte[64];
        private int length;

        internal int Length
        {
            get { return length; }
        }

        internal void Clear()
        {
            length = 0;
        }

        internal void Write(byte[] data, int offset, int count)
        {
            if (length + count > buffer.Length)
            {
                Array.Resize(ref buffer, Math.Max(buffer.Length * 2, length + count));
            }
            Buffer.BlockCopy(data, offset, buffer, length, count);
            length += count;
        }

        internal void Write(byte[] data)
        {
            Write(data, 0, data.Length);
        }

        // Little-endian, as every number on the sproto wire.
        internal void WriteUInt16(int value)
        {
            Write(new byte[] { (byte)value, (byte)(value >> 8) });
        }

        internal void WriteInt32(int value)
        {
            byte[] bytes = new byte[4];
            BinaryPrimitives.WriteInt32LittleEndian(bytes, value);
            Write(bytes);
        }

        internal void WriteInt64(long value)
        {
            byte[] bytes = new byte[8];
            BinaryPrimitives.WriteInt64LittleEndian(bytes, value);
            Write(bytes);
        }

        internal void Write(SprotoStream other)
        {
            Write(other.buffer, 0, other.length);
        }

        internal byte[] ToArray()
        {
            byte[] result = new byte[length];
            Buffer.BlockCopy(buffer, 0, result, 0, length);
            return result;
        }
    }
}
