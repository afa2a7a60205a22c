/*
 * Provides 64-bit key agreement, keyed mixing, hashing and stream ciphering at the byte level.
 * RandomKey draws an 8-byte secret, DH_exchange raises G to it modulo P, and DH_Select raises a
 * received value to a local secret, all through PowModP, Pow_Mod_P and Mul_Mod_P. 64-bit values
 * cross to and from bytes in little-endian order. HMAC64 mixes two 8-byte values, Hash folds data
 * into 8 bytes, and RC4 keeps its stream state across calls.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class NetCrypt
{
    /// <summary>
    /// Keys, exchanged values and results in this class are 8 bytes long; DH_exchange and DH_Select
    /// reject any other length.
    /// </summary>
    public static readonly int DH_KEY_LENGTH = 8;
    private static readonly UInt64 P = 0xFFFFFFFFFFFFFFC5;
    private static readonly UInt64 G = 5;

    /// <summary>
    /// Fills DH_KEY_LENGTH-sized output from RNGCryptoServiceProvider.
    /// </summary>
    public static byte[] RandomKey() {
        int count = 8;
        byte[] result = new byte[count];
        RNGCryptoServiceProvider random = new RNGCryptoServiceProvider();
        random.GetBytes(result);
        return result;
    }

    /**Multiply two 64-bit numbers with modulus value. (a * b) % p
     * 
     * \param a first 64-bit unsigned integer.
     * \param b second 64-bit unsigned integer.
     * \return (a * b) % p
     */
    public static UInt64 Mul_Mod_P(UInt64 a, UInt64 b) {
        // Double-and-add: for each set bit of b, m gains the current a, and a doubles every round,
        // with both kept below P. Comparing m against P - a avoids ever forming a sum at or above
        // 2^64. When m >= P - a, m + a reaches P, so subtracting P - a gives m + a - P directly.
        // Both inputs must already be below P. Example with a=3, b=5 (binary 101): m=3 and a=6;
        // the next bit is clear and a=12; the last bit gives m=15.
        UInt64 m = 0;
        while (b != 0) {
            if ((b & 0x1) != 0) {
                UInt64 t = P - a;
                if (m >= t) {
                    m -= t;
                }
                else {
                    m += a;
                }
            }
            // Doubling uses the same check: when 2a would reach P, a*2 - P wraps through unsigned
            // arithmetic to the correct value below P.
            if (a >= (P - a)) {
                a = a * 2 - P;
            }
            else {
                a = a * 2;
            }
            b = b >> 1;
        }
        return m;
    }

    /**Value a power of value b. (a ^ b)
     * 
     * \param a base value.
     * \param b power value.
     * \return a ^ b.
     */
    public static UInt64 Pow_Mod_P(UInt64 a, UInt64 b) {
        // Square-and-multiply that recurses on b/2, one frame per bit of b. Example: a=5, b=5 gets
        // 5^2=25, squares it to 625, then multiplies by 5 for the odd exponent to reach 3125, with
        // every product reduced modulo P.
        if (b == 1) return a;
        UInt64 t = Pow_Mod_P(a, (UInt64)(b >> 1));
        t = Mul_Mod_P(t, t);
        if (b % 2 == 1) {
            t = Mul_Mod_P(t, a);
        }
        return t;
    }

    /**Value a power of value b. (a ^ b)
     * 
     * \param a base value.
     * \param b power value.
     * \return a ^ b % P.
     */
    public static UInt64 PowModP(UInt64 a, UInt64 b) {
        // The base is reduced first because Mul_Mod_P expects operands below P.
        if (a > P) { a %= P; }
        return Pow_Mod_P(a, b);
    }

    /// <summary>
    /// Writes the least significant byte first, the same order in which the methods below read
    /// bytes back.
    /// </summary>
    public static byte[] Push64(UInt64 r) {
        byte[] ret = new byte[8];
        ret[0] = (byte)(r & 0xff);
        ret[1] = (byte)((r >> 8) & 0xff);
        ret[2] = (byte)((r >> 16) & 0xff);
        ret[3] = (byte)((r >> 24) & 0xff);
        ret[4] = (byte)((r >> 32) & 0xff);
        ret[5] = (byte)((r >> 40) & 0xff);
        ret[6] = (byte)((r >> 48) & 0xff);
        ret[7] = (byte)((r >> 56) & 0xff);
        return ret;
    }

    /// <summary>
    /// Reads the bytes as two little-endian 32-bit words, low word first, and joins them into one
    /// 64-bit exponent. It returns G raised to that exponent modulo P. A null or wrongly sized
    /// array yields 0.
    /// </summary>
    public static UInt64 DH_exchange(byte[] bytes) {
        if (bytes == null || bytes.Length != DH_KEY_LENGTH) return 0;
        UInt32[] key = new uint[]{
            (UInt32)(bytes[0] | (bytes[1] << 8) | (bytes[2] << 16) | (bytes[3] << 24)),
            (UInt32)(bytes[4] | (bytes[5] << 8) | (bytes[6] << 16) | (bytes[7] << 24))};
        UInt64 r1 = PowModP(G, ((UInt64)key[1]) << 32 | key[0]);
        return r1;
    }

    /// <summary>
    /// Rotates x left by c bits within 32 bits; every amount in r lies between 4 and 23.
    /// </summary>
    static uint LEFTROTATE(uint x, uint c) {
        return ((x) << (int)(c)) | ((x) >> (int)(32 - (c)));
    }

    /// <summary>
    /// The rotation amount for each of the 64 rounds, indexed by the round number i.
    /// </summary>
    static uint[] r =
    {7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22,
     5,  9, 14, 20, 5,  9, 14, 20, 5,  9, 14, 20, 5,  9, 14, 20,
     4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23,
     6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21};

    // Use binary integer part of the sines of integers (Radians) as constants:
    static uint[] k =
    {0xd76aa478, 0xe8c7b756, 0x242070db, 0xc1bdceee,
     0xf57c0faf, 0x4787c62a, 0xa8304613, 0xfd469501,
     0x698098d8, 0x8b44f7af, 0xffff5bb1, 0x895cd7be,
     0x6b901122, 0xfd987193, 0xa679438e, 0x49b40821,
     0xf61e2562, 0xc040b340, 0x265e5a51, 0xe9b6c7aa,
     0xd62f105d, 0x02441453, 0xd8a1e681, 0xe7d3fbc8,
     0x21e1cde6, 0xc33707d6, 0xf4d50d87, 0x455a14ed,
     0xa9e3e905, 0xfcefa3f8, 0x676f02d9, 0x8d2a4c8a,
     0xfffa3942, 0x8771f681, 0x6d9d6122, 0xfde5380c,
     0xa4beea44, 0x4bdecfa9, 0xf6bb4b60, 0xbebfbc70,
     0x289b7ec6, 0xeaa127fa, 0xd4ef3085, 0x04881d05,
     0xd9d4d039, 0xe6db99e5, 0x1fa27cf8, 0xc4ac5665,
     0xf4292244, 0x432aff97, 0xab9423a7, 0xfc93a039,
     0x655b59c3, 0x8f0ccc92, 0xffeff47d, 0x85845dd1,
     0x6fa87e4f, 0xfe2ce6e0, 0xa3014314, 0x4e0811a1,
     0xf7537e82, 0xbd3af235, 0x2ad7d2bb, 0xeb86d391};

    // 编码 hmac
    private static UInt32[] HMAC64_decode(UInt32[] x, UInt32[] y) {   // x为 z, y为 x(key)
        // The 16-word message M repeats x[1], x[0], y[1], y[0] four times. Each of the 64 rounds
        // then combines a bit function F of three state words, k[i], the word M[g] and a rotation
        // by r[i]. The group of 16 rounds decides F and g: i=17 gives g=(85+1)%16=6, i=33 gives
        // (99+5)%16=8, and i=50 gives 350%16=14.
        UInt32[] M = new uint[16];                           
        UInt32 b = 0x67452301; // A 初始化十六进制
        UInt32 c = 0xefcdab89; // B
        UInt32 d = 0x98badcfe; // C
        UInt32 e = 0x10325476; // D

        // initialize the list(M)
        for (UInt32 i = 0; i < 16; i += 4) {
            M[i] = x[1];            // z, tmp
            M[i + 1] = x[0];        // z, tmp
            M[i + 2] = y[1];        // x, key
            M[i + 3] = y[0];        // x, key
        }

        // Main loop
        uint F;
        uint g;
        uint dTemp;

        for (uint i = 0; i < 64; ++i) {
            if (i < 16) {
                F = (c & d) | ((~c) & e);
                g = i;
            }
            else if (i < 32) {
                F = (e & c) | (~e & d);
                g = (5 * i + 1) % 16;
            }
            else if (i < 48) {
                F = c ^ d ^ e;
                g = (3 * i + 5) % 16;
            }
            else {
                F = d ^ (c | ~e);
                g = (7 * i) % 16;
            }

            // Shifts the four state words along one place, so only c takes a freshly mixed value
            // in each round.
            dTemp = e;
            e = d;
            d = c;
            c = c + LEFTROTATE(b + F + k[i] + M[g], r[i]);
            b = dTemp;
        }
        // XOR folds the four state words into two, giving a 64-bit result.
        UInt32[] result = new uint[] { d ^ e, b ^ c };
        return result;
    }

    public static byte[] DH_Select(byte[] x, byte[] y) {
        if (x == null || x.Length != DH_KEY_LENGTH) return null;
        if (y == null || y.Length != DH_KEY_LENGTH) return null;

        UInt32[] r1 = new uint[]{
            (UInt32)(x[0] | (x[1] << 8) | (x[2] << 16) | (x[3] << 24)),
            (UInt32)(x[4] | (x[5] << 8) | (x[6] << 16) | (x[7] << 24))};
        UInt32[] r2 = new uint[]{
            (UInt32)(y[0] | (y[1] << 8) | (y[2] << 16) | (y[3] << 24)),
            (UInt32)(y[4] | (y[5] << 8) | (y[6] << 16) | (y[7] << 24))};

        UInt64 r3 = PowModP(((UInt64)r1[1]) << 32 | r1[0], ((UInt64)r2[1]) << 32 | r2[0]);
        byte[] ret = Push64(r3);
        return ret;
    }

    /// <summary>
    /// Reads the first 8 bytes of each array as two little-endian words; only null makes the method
    /// return null. The two result words are written back little-endian, first word first.
    /// </summary>
    public static byte[] HMAC64(byte[] x, byte[] y) {
        if (x == null || y == null) return null;
        UInt32[] rr1 = new uint[]{
            (UInt32)(x[0] | (x[1] << 8) | (x[2] << 16) | (x[3] << 24)),
            (UInt32)(x[4] | (x[5] << 8) | (x[6] << 16) | (x[7] << 24))};
        UInt32[] rr2 = new uint[]{
            (UInt32)(y[0] | (y[1] << 8) | (y[2] << 16) | (y[3] << 24)),
            (UInt32)(y[4] | (y[5] << 8) | (y[6] << 16) | (y[7] << 24))};
        UInt32[] r = HMAC64_decode(rr1, rr2);
        byte[] ret = new byte[8];
        ret[0] = (byte)(r[0] & 0xff);
        ret[1] = (byte)((r[0] >> 8) & 0xff);
        ret[2] = (byte)((r[0] >> 16) & 0xff);
        ret[3] = (byte)((r[0] >> 24) & 0xff);
        ret[4] = (byte)(r[1] & 0xff);
        ret[5] = (byte)((r[1] >> 8) & 0xff);
        ret[6] = (byte)((r[1] >> 16) & 0xff);
        ret[7] = (byte)((r[1] >> 24) & 0xff);
        return ret;
    }

    /// <summary>
    /// Runs two separate 32-bit hashes over the first size bytes, and uint arithmetic wraps. The h1
    /// step is h1 = h1 * 33 + c, so a single byte 65 gives 5381 * 33 + 65 = 177638. size must not
    /// exceed datas.Length.
    /// </summary>
    public static byte[] Hash(byte[] datas, int size) {
        uint h1 = 5381;
        uint h2 = 0x4E67C6A7;
        for (int i = 0; i < size; ++i) {
            uint c = datas[i];
            h1 += (h1 << 5) + c;
            h2 ^= (h2 << 5) + c + (h2 >> 2);
        }
        byte[] r = new byte[] {
            (byte)(h1 & 0xff), (byte)((h1 >> 8) & 0xff), (byte)((h1 >> 16) & 0xff), (byte)((h1 >> 24) & 0xff),
            (byte)(h2 & 0xff), (byte)((h2 >> 8) & 0xff), (byte)((h2 >> 16) & 0xff), (byte)((h2 >> 24) & 0xff)
        };
        return r;
    }

    /// <summary>
    /// Hashes all the UTF-8 bytes of s, so equal strings give equal 8-byte results.
    /// </summary>
    public static byte[] HashKey(string s)
    {
        byte[] data = System.Text.Encoding.UTF8.GetBytes(s);
        var r1 = Hash(data, data.Length);
        return r1;
    }

    /// <summary>
    /// BitConverter produces text like AB-CD; removing the dashes leaves uppercase hex such as
    /// ABCD.
    /// </summary>
    public static string GetHexStringFromBytes(byte[] bytes) {
        string hash = BitConverter.ToString(bytes, 0, bytes.Length);
        hash = hash.Replace("-", string.Empty);
        return hash;
    }
}


/// <summary>
/// index1, index2 and permutation persist between Crypt calls, so consecutive calls continue one
/// keystream. Calling Init again restarts it.
/// </summary>
public class RC4 {
    private const int RC4_BUFSIZE = 4079;
    private byte index1;
    private byte index2;
    private byte[] permutation = new byte[256];    
    public RC4() { }
    /// <summary>
    /// RC4初始化
    /// </summary>
    public void Init(byte[] key) {
        // A null key leaves the previous state untouched. An empty key would divide by zero in
        // key[i % keyLen].
        if (key == null) {
            return;
        }

        int keyLen = key.Length;
        int i = 0;
        byte j = 0;
        for (i = 0; i < 256; ++i)
        {
            permutation[i] = (byte)i;            //类型强制转换
        }
        index1 = index2 = 0;
        j = 0;
        for (i = 0; i < 256; i++) {
            // j wraps as a byte, and the key is reused cyclically over all 256 steps.
            j += (byte)(permutation[i] + key[i % keyLen]);
            Swap(ref permutation, permutation[i], permutation[j]);
        }
    }

    private void Swap(ref byte[] s, int i, int j) {
        var tempByte = s[i];
        s[i] = s[j];
        s[j] = tempByte;
    }

    /// <summary>
    /// The loop runs from inIndex up to, but not including, length, so length is an end position
    /// rather than a count. Sums on index1, index2 and t wrap at 256.
    /// </summary>
    private void RC4_Crypt(byte[] inbuf, ref byte[] outbuf, int inIndex, int length) {   //私有的方法 内部使用
        for (int i = inIndex; i < length; i++)
        {
            index1++;
            index2 += permutation[index1];
            Swap(ref permutation, index1, index2);
            byte t = (byte)(permutation[index1] + permutation[index2]);
            outbuf[i] = (byte)(inbuf[i] ^ permutation[t]);
        }
    }
    /// <summary>
    /// 加密数据
    /// </summary>
    public byte[] Crypt(byte[] data) {
        // Data is handled in chunks of at most RC4_BUFSIZE bytes. Because state carries over
        // between chunks, the chunk size does not change the output. Example: 10000 bytes run as
        // chunks of 4079, 4079 and 1842.
        int dataLen = data.Length;
        byte[] tempBuf = new byte[dataLen];
        int cryLen = 0;
        for (cryLen = 0; cryLen < dataLen; ) {
            int curLen = dataLen - cryLen;
            curLen = curLen <= RC4_BUFSIZE ? curLen : RC4_BUFSIZE;
            RC4_Crypt(data, ref tempBuf, cryLen, cryLen + curLen);
            cryLen += curLen;
        }
        byte[] result = new byte[cryLen];                    //返回数据的长度
        Buffer.BlockCopy(tempBuf, 0, result, 0, cryLen);
        return result;
    }

    /// <summary>
    /// Builds a fresh table from key on every call and rewrites bytes in place, so applying it
    /// twice with the same key restores the input. key must be non-empty.
    /// </summary>
    public static void Crypt(ref byte[] bytes, byte[] key) {
        byte[] box1 = new byte[256];
        byte[] box2 = new byte[256];

        long ii;
        for (ii = 0; ii < 256; ii++) {
            box1[ii] = (byte)ii;
            box2[ii] = key[ii % key.Length];
        }
        byte aa = 0;
        for (ii = 0; ii < 256; ii++) {
            aa = (byte)((aa + box1[ii] + box2[ii]) % 256);
            byte bb = box1[ii];
            box1[ii] = box1[aa];
            box1[aa] = bb;
        }

        aa = 0;
        ii = 0;
        // ii advances before it is used, so the first output byte draws on table position 1.
        for (int aaa = 0; aaa < bytes.Length; ++aaa) {
            ii++;
            ii %= 256;
            aa = (byte)((aa + box1[ii]) % 256);
            byte bb = box1[ii];
            box1[ii] = box1[aa];
            box1[aa] = bb;
            int k = (box1[ii] + box1[aa]) % 256;
            bytes[aaa] = (byte)(bytes[aaa] ^ box1[k]);
        }
    }
}
