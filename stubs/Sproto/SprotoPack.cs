// Stands in for the sproto runtime's SprotoPack: the 0-packing of sproto messages.
// The input is taken in groups of 8 bytes (the last one padded with zeros). A group is written as a
// bitmap byte (bit i set when byte i is not zero) followed by its non-zero bytes; a run of groups
// without zeros is written as 0xFF, the number of groups minus one, and the raw groups.
using System;
using System.IO;

namespace Sproto
{
    public class SprotoPack
    {
        /// <summary>Packs the first len bytes of data (all of it when len is 0).</summary>
        public byte[] pack(byte[] data, int len)
        {
            if (len <= 0)
                len = data.Length;
            MemoryStream output = new MemoryStream();
            int pos = 0;
            while (pos < len)
            {
                byte[] group = Group(data, pos, len);
                if (NonZero(group) == 8)
                {
                    int count = 1;
                    while (count < 256 && pos + count * 8 < len && NonZero(Group(data, pos + count * 8, len)) == 8)
                        count++;
                    output.WriteByte(0xFF);
                    output.WriteByte((byte)(count - 1));
                    for (int i = 0; i < count; i++)
                        output.Write(Group(data, pos + i * 8, len), 0, 8);
                    pos += count * 8;
                    continue;
                }
                int bitmap = 0;
                for (int i = 0; i < 8; i++)
                {
                    if (group[i] != 0)
                        bitmap |= 1 << i;
                }
                output.WriteByte((byte)bitmap);
                foreach (byte b in group)
                {
                    if (b != 0)
                        output.WriteByte(b);
                }
                pos += 8;
            }
            return output.ToArray();
        }

        /// <summary>Unpacks the first len bytes of data (all of it when len is 0); the result is a
        /// multiple of 8 bytes long.</summary>
        public byte[] unpack(byte[] data, int len)
        {
            if (len <= 0)
                len = data.Length;
            MemoryStream output = new MemoryStream();
            int pos = 0;
            while (pos < len)
            {
                int header = data[pos++];
                if (header == 0xFF)
                {
                    int count = (data[pos++] + 1) * 8;
                    output.Write(data, pos, count);
                    pos += count;
                    continue;
                }
                for (int i = 0; i < 8; i++)
                {
                    output.WriteByte((header & (1 << i)) != 0 ? data[pos++] : (byte)0);
                }
            }
            return output.ToArray();
        }

        private static byte[] Group(byte[] data, int pos, int len)
        {
            byte[] group = new byte[8];
            Buffer.BlockCopy(data, pos, group, 0, Math.Min(8, len - pos));
            return group;
        }

        private static int NonZero(byte[] group)
        {
            int n = 0;
            foreach (byte b in group)
            {
                if (b != 0)
                    n++;
            }
            return n;
        }
    }
}
