/*
 * Serves a byte array one byte at a time through a cursor that only moves forward, and reports -1
 * once every byte has been read.
 */
namespace UniLua.Tools
{
    public class BytesLoadInfo : ILoadInfo
    {
        private byte[] Bytes;
        private int    Pos;

        public BytesLoadInfo(byte[] bytes)
        {
            Bytes = bytes;
            Pos   = 0;
        }

        public int ReadByte()
        {
            if(Pos >= Bytes.Length) return -1;
            return Bytes[Pos++];
        }

        public int PeekByte()
        {
            if(Pos >= Bytes.Length) return -1;
            // Peeking leaves Pos unchanged, so the next ReadByte returns this same byte.
            return Bytes[Pos];
        }
    }
}
