/*
 * Builds and splits the frames passed through the client's queues: a 4-byte separator header, the
 * 8-byte message header, then the encoded body. CreatePckStream makes frames for sending and for
 * local connection notices, and ParsePckStreamToMessageStream turns a received frame back into a
 * body and protocol id.
 */
using System;
using UnityEngine;
using System.IO;
class NetPacker
{
    public MSerialize Body;
    public ECaslteProtoID Id;
}

class CastleProtocolParser
{
    public static uint Adler32(byte[] bytes)
    {
        uint a = 1, b = 0;
        for (int i = 0; i < bytes.Length; i++) {
            a = (a + bytes[i]) % 65521;
            b = (b + a) % 65521;
        }
        return (b << 16) | a;
    }

    public static byte[] CreatePckStream(MSerialize data, ECaslteProtoID proId)
    {
        byte[] tBody = data.Enco(null);
        // The separator value covers the message header plus the body, so a 10-byte body gives 18
        // here and a 22-byte frame overall.
        NetworkSeparatorHeader NSH = new NetworkSeparatorHeader(tBody.Length + 8);
        CastleMessageHeader CMH = new CastleMessageHeader(tBody.Length, (int)proId);
        byte[] res = new byte[12 + tBody.Length];
        Array.Copy(NSH.GetBytes(), 0, res, 0, 4);
        Array.Copy(CMH.GetBytes(), 0, res, 4, 8);
        Array.Copy(tBody, 0, res, 12, tBody.Length);
        return res;
    }

    public static NetPacker ParsePckStreamToMessageStream(byte[] pack)
    {
        if (pack == null || pack.Length < 4 + CastleMessageHeader.HeaderSize)
        {
            return null;
        }
        NetworkSeparatorHeader NSH = new NetworkSeparatorHeader(pack);
        byte[] t_CastleMessageHeader = new byte[8];
        Array.Copy(pack, 4, t_CastleMessageHeader, 0, 8);
        CastleMessageHeader CMH = new CastleMessageHeader(t_CastleMessageHeader);
        // Rejects a declared body length that is negative or longer than the bytes after the
        // 12-byte prefix; any extra trailing bytes are ignored.
        if (CMH.MessageLength < 0 || CMH.MessageLength > pack.Length - 4 - CastleMessageHeader.HeaderSize)
        {
            return null;
        }
        byte[] res = new byte[CMH.MessageLength];
        Array.Copy(pack, 12, res, 0, CMH.MessageLength);
        return new NetPacker() { Body = MSerialize.Create((short)CMH.MessageID, res), Id = (ECaslteProtoID)CMH.MessageID };
    }

    public class KLen
    {
        public short Key;
        public short Len;
    }
}
