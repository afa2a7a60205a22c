// Stands in for CLZF2, the LZF compressor the game uses for its data files and battle records.
// Raw LZF blocks, no header. A block starts with a control byte c:
//   c < 32: a run of c + 1 literal bytes follows;
//   else  : a back reference; length n = c >> 5 (7 means: add the next byte), then one more byte
//           gives the offset: the copy starts ((c & 31) << 8) + that byte + 1 bytes back and is n + 2 long.
using System;
using System.IO;

public static class CLZF2
{
    const int HashLog = 14;
    const int MaxLiteral = 1 << 5;               // 32
    const int MaxOffset = 1 << 13;               // 8192
    const int MaxMatch = (1 << 8) + (1 << 3);    // 264

    public static byte[] Compress(byte[] input)
    {
        int len = input.Length;
        byte[] output = new byte[len + len / MaxLiteral + 16];
        int[] table = new int[1 << HashLog];
        for (int i = 0; i < table.Length; i++) table[i] = -1;

        int ip = 0, op = 0, lit = 0;
        int litPos = op++;                       // control byte of the current literal run
        while (ip < len - 2)
        {
            int hval = (input[ip] << 16) | (input[ip + 1] << 8) | input[ip + 2];
            int slot = (int)(((uint)hval * 2654435761u) >> (32 - HashLog));
            int reference = table[slot];
            table[slot] = ip;
            int off = ip - reference - 1;
            if (reference >= 0 && off < MaxOffset
                && input[reference] == input[ip] && input[reference + 1] == input[ip + 1] && input[reference + 2] == input[ip + 2])
            {
                int maxLen = Math.Min(MaxMatch, len - ip);
                int n = 3;
                while (n < maxLen && input[reference + n] == input[ip + n]) n++;

                output = Ensure(output, op + 3);
                if (lit > 0) output[litPos] = (byte)(lit - 1); else op--;
                int code = n - 2;
                if (code < 7)
                {
                    output[op++] = (byte)((off >> 8) + (code << 5));
                }
                else
                {
                    output[op++] = (byte)((off >> 8) + (7 << 5));
                    output[op++] = (byte)(code - 7);
                }
                output[op++] = (byte)off;
                ip += n;
                lit = 0;
                output = Ensure(output, op + 1);
                litPos = op++;
            }
            else
            {
                AddLiteral(ref output, ref op, ref lit, ref litPos, input[ip++]);
            }
        }
        while (ip < len) AddLiteral(ref output, ref op, ref lit, ref litPos, input[ip++]);
        if (lit > 0) output[litPos] = (byte)(lit - 1); else op--;

        Array.Resize(ref output, op);
        return output;
    }

    static void AddLiteral(ref byte[] output, ref int op, ref int lit, ref int litPos, byte b)
    {
        output = Ensure(output, op + 2);
        output[op++] = b;
        if (++lit == MaxLiteral)
        {
            output[litPos] = MaxLiteral - 1;
            lit = 0;
            litPos = op++;
        }
    }

    public static byte[] Decompress(byte[] input)
    {
        byte[] output = new byte[Math.Max(16, input.Length * 2)];
        int ip = 0, op = 0;
        while (ip < input.Length)
        {
            int ctrl = input[ip++];
            if (ctrl < MaxLiteral)
            {
                int n = ctrl + 1;
                if (ip + n > input.Length) throw new InvalidDataException("LZF: literal run past the end of the input");
                output = Ensure(output, op + n);
                Buffer.BlockCopy(input, ip, output, op, n);
                ip += n;
                op += n;
            }
            else
            {
                int n = ctrl >> 5;
                if (n == 7)
                {
                    if (ip >= input.Length) throw new InvalidDataException("LZF: length past the end of the input");
                    n += input[ip++];
                }
                if (ip >= input.Length) throw new InvalidDataException("LZF: offset past the end of the input");
                int reference = op - ((ctrl & 0x1f) << 8) - 1 - input[ip++];
                if (reference < 0) throw new InvalidDataException("LZF: back reference before the start of the output");
                n += 2;
                output = Ensure(output, op + n);
                for (int i = 0; i < n; i++) output[op++] = output[reference++];
            }
        }
        Array.Resize(ref output, op);
        return output;
    }

    static byte[] Ensure(byte[] buffer, int size)
    {
        if (size <= buffer.Length) return buffer;
        Array.Resize(ref buffer, Math.Max(size, buffer.Length * 2));
        return buffer;
    }
}
