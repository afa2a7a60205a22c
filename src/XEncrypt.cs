/*
 * Scrambles bytes in place from an offset onward, leaving the leading header bytes as they are.
 * Decrypt undoes Encrypt byte for byte.
 */
using UnityEngine;

public class XEncrypt
{
    public XEncrypt()
    {
    }

    /// <summary>
    /// 文件加密过程（偏移混淆）
    /// </summary>
    /// <param name="inbuf">输入缓冲</param>
    /// <param name="offset">偏移字节，留给文件头作为识别符</param>
    /// <returns>加密结果</returns>
    public virtual byte[] Encrypt(byte[] inBuff, int offset)
    {
        // outbuff is the same array, so the input is overwritten and then returned.
        var outbuff = inBuff;
        for (int i = offset; i < inBuff.Length; ++i)
        {
            // The new high nibble is the inverted low nibble and the new low nibble is the old
            // high nibble: 0x12 becomes 0xD1.
            outbuff[i] = (byte)((((~inBuff[i]) << 4) & 0xF0) + ((inBuff[i] >> 4) & 0x0F));
        }

        return outbuff;
    }

    /// <summary>
    /// 文件解密过程（偏移混淆）
    /// </summary>
    /// <param name="inbuf">输入缓冲</param>
    /// <param name="offset">偏移字节，留给文件头作为识别符</param>
    /// <returns>解密结果</returns>
    public virtual byte[] Decrypt(byte[] inBuff, int offset)
    {
        var outbuff = inBuff;
        for (int i = offset; i < outbuff.Length; ++i)
        {
            // Reverses Encrypt: 0xD1 yields high nibble 1 and inverted-then-shifted low nibble 2,
            // giving 0x12.
            outbuff[i] = (byte)((((inBuff[i]) << 4) & 0xF0) + ((~inBuff[i] >> 4) & 0x0F));
        }

        return outbuff;
    }
}
