// Stands in for the sproto runtime's ProtocolFunctionDictionary: the table from message id to the
// message classes of its request and response, and the factories that decode them.
using System;
using System.Collections.Generic;

namespace Sproto
{
    public class ProtocolFunctionDictionary
    {
        /// <summary>Decodes the message that starts at offset into a new object.</summary>
        public delegate SprotoTypeBase typeFunc(byte[] data, int offset);

        public class MetaInfo
        {
            public Type ProtocolType;
            public KeyValuePair<Type, typeFunc>? Request;
            public KeyValuePair<Type, typeFunc>? Response;
        }

        private readonly Dictionary<int, MetaInfo> table = new Dictionary<int, MetaInfo>();

        private MetaInfo Entry(int tag)
        {
            MetaInfo info;
            if (!table.TryGetValue(tag, out info))
            {
                info = new MetaInfo();
                table.Add(tag, info);
            }
            return info;
        }

        private static SprotoTypeBase Create<T>(byte[] data, int offset) where T : SprotoTypeBase, new()
        {
            T obj = new T();
            obj.init(data, offset);
            return obj;
        }

        public void SetProtocol<P>(int tag)
        {
            Entry(tag).ProtocolType = typeof(P);
        }

        public void SetRequest<T>(int tag) where T : SprotoTypeBase, new()
        {
            Entry(tag).Request = new KeyValuePair<Type, typeFunc>(typeof(T), Create<T>);
        }

        public void SetResponse<T>(int tag) where T : SprotoTypeBase, new()
        {
            Entry(tag).Response = new KeyValuePair<Type, typeFunc>(typeof(T), Create<T>);
        }

        public bool ContainTag(int tag)
        {
            return table.ContainsKey(tag);
        }

        /// <summary>The entry of the id, or null when the id is not in the table.</summary>
        public MetaInfo this[int tag]
        {
            get
            {
                MetaInfo info;
                table.TryGetValue(tag, out info);
                return info;
            }
        }

        /// <summary>Throws KeyNotFoundException when the id has no request type.</summary>
        public SprotoTypeBase GenRequest(int tag, byte[] data, int offset)
        {
            return Gen(table[tag].Request, tag, data, offset);
        }

        /// <summary>Throws KeyNotFoundException when the id has no response type.</summary>
        public SprotoTypeBase GenResponse(int tag, byte[] data, int offset)
        {
            return Gen(table[tag].Response, tag, data, offset);
        }

        private static SprotoTypeBase Gen(KeyValuePair<Type, typeFunc>? pair, int tag, byte[] data, int offset)
        {
            if (pair == null)
                throw new KeyNotFoundException("sproto: no message type for id " + tag);
            return pair.Value.Value(data, offset);
        }
    }
}
