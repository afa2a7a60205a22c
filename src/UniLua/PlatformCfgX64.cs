/*
 * Reads an 8-byte unsigned size field from a byte array in the machine's byte order.
 */
using System;

namespace UniLua
{
    using lua_Number = System.Double;
    internal static class PlatformCfgX64
    {
        public const int SizeTypeLength = 8;

        public static UInt64 ToSizeT(byte[] bytes, int pos)
        {
            return BitConverter.ToUInt64(bytes, pos);
        }
    }
}
