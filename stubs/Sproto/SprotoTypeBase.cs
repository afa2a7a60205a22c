// Stands in for the sproto runtime's SprotoTypeBase: the base of every generated message class.
namespace Sproto
{
    public abstract class SprotoTypeBase
    {
        protected SprotoTypeFieldOP has_field;
        protected SprotoTypeSerialize serialize;
        protected SprotoTypeDeserialize deserialize;

        public SprotoTypeBase(int max_field_count)
        {
            has_field = new SprotoTypeFieldOP(max_field_count);
            serialize = new SprotoTypeSerialize();
            deserialize = new SprotoTypeDeserialize();
        }

        // The derived constructor calls decode() after this one.
        public SprotoTypeBase(int max_field_count, byte[] data) : this(max_field_count)
        {
            deserialize.init(data, 0);
        }

        /// <summary>Decodes the message that starts at offset; returns the number of bytes it takes.</summary>
        public int init(byte[] data, int offset)
        {
            deserialize.init(data, offset);
            decode();
            return deserialize.size();
        }

        public byte[] encode()
        {
            SprotoStream stream = new SprotoStream();
            encode(stream);
            return stream.ToArray();
        }

        public abstract int encode(SprotoStream stream);

        protected abstract void decode();
    }
}
