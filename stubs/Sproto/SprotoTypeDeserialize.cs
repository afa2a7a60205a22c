// Stands in for the sproto runtime's SprotoTypeDeserialize: reads one message in the sproto wire
// format (see SprotoTypeSerialize.cs), field by field: read_tag gives the next field's tag (-1 at
// the end) and one read_* call then gives its value.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Text;

namespace Sproto
{
    public class SprotoTypeDeserialize
    {
        /// <summary>Gives the key a map element is stored under.</summary>
        public delegate TK gen_key_func<TK, TV>(TV v);

        private byte[] data;
        private int begin;
        private int fieldCount;
        private int fieldIndex;
        private int tag;
        private int value;       // the inline value of the current field, -1 when it is in a data part
        private int dataPos;     // where the next data part starts
        private int curData;     // content of the current field's data part
        private int curLen;

        public void init(byte[] data, int offset)
        {
            this.data = data;
            begin = offset;
            fieldCount = data.Length - offset >= 2 ? BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(offset)) : 0;
            fieldIndex = 0;
            tag = -1;
            dataPos = offset + 2 + 2 * fieldCount;
        }

        /// <summary>Bytes taken by the message, once every field has been read.</summary>
        public int size()
        {
            return dataPos - begin;
        }

        public int read_tag()
        {
            while (fieldIndex < fieldCount)
            {
                int record = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(begin + 2 + 2 * fieldIndex));
                fieldIndex++;
                tag++;
                if ((record & 1) != 0)
                {
                    tag += record / 2;
                    continue;
                }
                value = record / 2 - 1;
                if (record == 0)
                {
                    curLen = read_int32(dataPos);
                    curData = dataPos + 4;
                    dataPos = curData + curLen;
                }
                return tag;
            }
            return -1;
        }

        private int read_int32(int pos)
        {
            return BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(pos));
        }

        private long read_int64(int pos)
        {
            return BinaryPrimitives.ReadInt64LittleEndian(data.AsSpan(pos));
        }

        public long read_integer()
        {
            if (value >= 0)
                return value;
            if (curLen == 4)
                return read_int32(curData);
            if (curLen == 8)
                return read_int64(curData);
            throw new FormatException("sproto: integer of " + curLen + " bytes");
        }

        public List<long> read_integer_list()
        {
            List<long> list = new List<long>();
            if (curLen == 0)
                return list;
            int width = data[curData];
            for (int pos = curData + 1; pos + width <= curData + curLen; pos += width)
            {
                list.Add(width == 8 ? read_int64(pos) : read_int32(pos));
            }
            return list;
        }

        public string read_string()
        {
            return Encoding.UTF8.GetString(data, curData, curLen);
        }

        public List<string> read_string_list()
        {
            List<string> list = new List<string>();
            for (int pos = curData; pos < curData + curLen; )
            {
                int len = read_int32(pos);
                list.Add(Encoding.UTF8.GetString(data, pos + 4, len));
                pos += 4 + len;
            }
            return list;
        }

        public T read_obj<T>() where T : SprotoTypeBase, new()
        {
            T obj = new T();
            obj.init(data, curData);
            return obj;
        }

        public List<T> read_obj_list<T>() where T : SprotoTypeBase, new()
        {
            List<T> list = new List<T>();
            for (int pos = curData; pos < curData + curLen; )
            {
                int len = read_int32(pos);
                T obj = new T();
                obj.init(data, pos + 4);
                list.Add(obj);
                pos += 4 + len;
            }
            return list;
        }

        public Dictionary<TK, TV> read_map<TK, TV>(gen_key_func<TK, TV> gen_key) where TV : SprotoTypeBase, new()
        {
            Dictionary<TK, TV> map = new Dictionary<TK, TV>();
            foreach (TV v in read_obj_list<TV>())
            {
                map[gen_key(v)] = v;
            }
            return map;
        }

        // read_tag has already stepped over the field's data part, so there is nothing left to skip.
        public void read_unknow_data()
        {
        }
    }
}
