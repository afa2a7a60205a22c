/*
 * Reads a 4-byte unsigned size field from a byte array in the machine's byte order.
 */
using System;

namespace UniLua
{
    using lua_Number = System.Double;
    internal static class PlatformCfgX32
    {
        public const int SizeTypeLength = 4;

        public static UInt32 ToSizeT(byte[] bytes, int pos)
        {
            return BitConverter.ToUInt32(bytes, pos);
        }
    }
}
