/*
 * Collects copies of byte ranges in append order and turns them into a string in which each byte
 * becomes one character of the same code, 0 to 255, so no text decoding takes place.
 */
using System;
using System.Collections.Generic;

namespace UniLua
{
    class ByteStringBuilder
    {
        private LinkedList<byte[]> BufList;
        private int TotalLength;

        public ByteStringBuilder()
        {
            BufList = new LinkedList<byte[]>();
            TotalLength = 0;
        }

        public override string ToString()
        {
            // Nothing appended, or only zero-length ranges, gives the empty string.
            if(TotalLength <= 0) return string.Empty;

            // TotalLength equals the sum of all stored chunk lengths, so this array is filled
            // exactly once the loop reaches the last chunk.
            var charArr = new char[TotalLength];
            var i = 0;

            for(var node = BufList.First; node != null; node = node.Next)
            {
                var bytes = node.Value;
                for(var j = 0; j < bytes.Length; ++j) {
                    charArr[i++] = (char)bytes[j];
                }
            }

            return new string(charArr);
        }

        public ByteStringBuilder Append(byte[] bytes, int start, int length)
        {
            // The range is copied, so later changes to the caller's array don't show up in the
            // result.
            var subArr = new byte[length];
            Array.Copy(bytes, start, subArr, 0, length);

            BufList.AddLast(subArr);
            TotalLength += length;

            return this;
        }
    }
}
