// Stands in for the sproto runtime's SprotoTypeSerialize: writes one message in the sproto wire format.
// A message is a 2-byte field count, one 2-byte record per field, then the data parts. A record is
// (v+1)*2 for a small integer v, 0 when the value is in the next data part (4-byte length and
// content), or an odd n that skips (n+1)/2 tags. All numbers are little-endian.
using System.Collections.Generic;
using System.Text;

namespace Sproto
{
    public class SprotoTypeSerialize
    {
        private SprotoStream stream;
        private readonly List<int> records = new List<int>();
        private readonly SprotoStream data = new SprotoStream();
        private int lastTag;

        public void open(SprotoStream stream)
        {
            this.stream = stream;
            records.Clear();
            data.Clear();
            lastTag = -1;
        }

        /// <summary>Writes the message to the stream given to open; returns its size in bytes.</summary>
        public int close()
        {
            int start = stream.Length;
            stream.WriteUInt16(records.Count);
            foreach (int record in records)
            {
                stream.WriteUInt16(record);
            }
            stream.Write(data);
            return stream.Length - start;
        }

        private void write_record(int tag, int value)
        {
            int skip = tag - lastTag - 1;
            if (skip > 0)
            {
                records.Add(2 * skip - 1);
            }
            records.Add(value);
            lastTag = tag;
        }

        private void write_data(int tag, byte[] content)
        {
            write_record(tag, 0);
            data.WriteInt32(content.Length);
            data.Write(content);
        }

        private void write_data(int tag, SprotoStream content)
        {
            write_record(tag, 0);
            data.WriteInt32(content.Length);
            data.Write(content);
        }

        public void write_integer(long value, int tag)
        {
            if (value >= 0 && value < 0x7fff)
            {
                write_record(tag, (int)(value + 1) * 2);
            }
            else if (value >= int.MinValue && value <= int.MaxValue)
            {
                write_record(tag, 0);
                data.WriteInt32(4);
                data.WriteInt32((int)value);
            }
            else
            {
                write_record(tag, 0);
                data.WriteInt32(8);
                data.WriteInt64(value);
            }
        }

        // An integer list: one byte giving the element size (4 or 8), then the elements.
        public void write_integer(List<long> values, int tag)
        {
            SprotoStream content = new SprotoStream();
            if (values.Count > 0)
            {
                bool wide = values.Exists(v => v < int.MinValue || v > int.MaxValue);
                content.Write(new byte[] { (byte)(wide ? 8 : 4) });
                foreach (long v in values)
                {
                    if (wide)
                        content.WriteInt64(v);
                    else
                        content.WriteInt32((int)v);
                }
            }
            write_data(tag, content);
        }

        public void write_string(string value, int tag)
        {
            write_data(tag, Encoding.UTF8.GetBytes(value));
        }

        // A string list: each element as a 4-byte length and its bytes.
        public void write_string(List<string> values, int tag)
        {
            SprotoStream content = new SprotoStream();
            foreach (string v in values)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(v);
                content.WriteInt32(bytes.Length);
                content.Write(bytes);
            }
            write_data(tag, content);
        }

        public void write_obj(SprotoTypeBase value, int tag)
        {
            write_data(tag, value.encode());
        }

        // A struct list: each element as a 4-byte length and its encoded message.
        public void write_obj<T>(List<T> values, int tag) where T : SprotoTypeBase
        {
            write_data(tag, encode_list(values));
        }

        // A map goes on the wire as the list of its values; the reader rebuilds the keys from them.
        public void write_obj<TK, TV>(Dictionary<TK, TV> values, int tag) where TV : SprotoTypeBase
        {
            write_data(tag, encode_list(values.Values));
        }

        private static SprotoStream encode_list<T>(IEnumerable<T> values) where T : SprotoTypeBase
        {
            SprotoStream content = new SprotoStream();
            foreach (T v in values)
            {
                byte[] bytes = v.encode();
                content.WriteInt32(bytes.Length);
                content.Write(bytes);
            }
            return content;
        }
    }
}
