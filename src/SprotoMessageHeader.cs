/*
 * Frames sproto messages for the network as a two-byte length prefix followed by a body. Outgoing
 * messages get a package header (type, optional session, timestamp) placed before the encoded
 * payload, and the whole is sproto-packed and then prefixed. Incoming frames are checked against
 * their prefix, unpacked and decoded into a NetMessage. When a request expects a response, it gets
 * a fresh session stored in a static map against its message id, so the reply carrying that
 * session can be matched back and its entry removed. The handshake methods add or strip the same
 * prefix without packing or a package header.
 */
using System;
using System.Collections.Generic;
public class NetMessage
{
    /// <summary>
    /// Message id; for replies it comes from the session map, not from the type field received.
    /// </summary>
    public int id;
    /// <summary>
    /// Decoded payload; stays null when the message carried no content.
    /// </summary>
    public Sproto.SprotoTypeBase data;
}
public class SprotoMessageHeader
{
    /// <summary>
    /// 消息头标识的长度
    /// </summary>
    public const ushort Size = sizeof(ushort);   //可能需要做兼容性考虑
    public SprotoMessageHeader(ushort length)
    {
        MessageLength = length;
    }
    public SprotoMessageHeader(byte[] datas)
    {
        // Reads only the first two bytes as a big-endian length on a little-endian host; for
        // example, bytes 0x01 0x02 give 258.
        byte[] tmpBytes = new byte[SprotoMessageHeader.Size];
        Buffer.BlockCopy(datas, 0, tmpBytes, 0, SprotoMessageHeader.Size);
        Array.Reverse(tmpBytes);
        MessageLength = BitConverter.ToUInt16(tmpBytes, 0);
    }

    public byte[] GetBytes()
    {
        byte[] headerData = new byte[SprotoMessageHeader.Size];

        // Byte order is reversed so the prefix goes out big-endian, matching the parsing
        // constructor.
        headerData = BitConverter.GetBytes(MessageLength);
        //先序转后序
        Array.Reverse(headerData);
        return headerData;
    }
    /// <summary>
    /// 内容长度
    /// </summary>
    public ushort MessageLength;
}

public class SprotoMessagePacker
{
    /// <summary>
    /// Last issued session number; shared by all callers through the static Session property.
    /// </summary>
    static long mSession = 0;
    /// <summary>
    /// Maps each outstanding session to the id of the request that created it, until its reply is
    /// handled.
    /// </summary>
    static Dictionary<long, int> mSessionMap = new Dictionary<long, int>();
    static long Session
    {
        // Pre-increment, so the first session handed out is 1 and each read yields a new value.
        get  {  return ++mSession; }
    }

    static bool GetMessageId(long session,out int id)
    {
        // When the session is absent, id is left at 0 and false is returned after logging.
        id = 0;
        if (!mSessionMap.TryGetValue(session, out id))
        {
            UnityEngine.Debug.Log(string.Format("Can NOT find the message id from session {0}", session));
            return false;
        }
        return true;
    }

    static void RemoveMessageId(long session,int id)
    {
        // Removes the entry only when it still maps to the same id.
        if (mSessionMap.ContainsKey(session) && mSessionMap[session] == id)
        {
            mSessionMap.Remove(session);
        }
    }
    static byte[] PackSprotoData(byte[] datas)
    {
        if (datas == null)
            return null;
        Sproto.SprotoPack pack = new Sproto.SprotoPack();
        byte[] new_datas = pack.pack(datas, 0);
        return new_datas;  
    }

    static byte[] UnpackSprotoData(byte[] datas)
    {
        if (datas == null)
            return null;
        Sproto.SprotoPack pack = new Sproto.SprotoPack();
        byte[] new_datas = pack.unpack(datas, 0);
        return new_datas;
    }

    static T GenProtocolObject<T>(byte[] datas)  where T : Sproto.SprotoTypeBase
    {
        return (T)GenProtocolObject(typeof(T), datas);
    }

    static Sproto.SprotoTypeBase GenProtocolObject(Type protocolType, byte[] datas)
    {
        return (Sproto.SprotoTypeBase)Activator.CreateInstance(protocolType, datas);
    }

    //生成握手包
    /// 生成C2S信息包
    static public byte[] GenHandShakeCSMessage(byte[] data)
    {
        // For a 5-byte input the result is 7 bytes: 0x00 0x05 followed by the data.
        int contentLength = data.Length;
        SprotoMessageHeader header = new SprotoMessageHeader((ushort)contentLength);
        byte[] headerData = header.GetBytes();
        //添加数据包头
        byte[] msg_data = new byte[contentLength + SprotoMessageHeader.Size];
        Buffer.BlockCopy(headerData, 0, msg_data, 0, SprotoMessageHeader.Size);
        Buffer.BlockCopy(data, 0, msg_data, SprotoMessageHeader.Size, contentLength);
        return msg_data;
    }
    /// 生成S2C信息包 (组包后)
    static public byte[] GenHandShakeSCMessage(byte[] data)
    {
        if (data == null) return null;
        SprotoMessageHeader header = new SprotoMessageHeader(data);
        //长度不对,返回空
        if (data.Length != (SprotoMessageHeader.Size + header.MessageLength))
            return null;
        byte[] msg_data = new byte[header.MessageLength];
        Buffer.BlockCopy(data, SprotoMessageHeader.Size, msg_data, 0, header.MessageLength);
        return msg_data;
    }

    static public byte[] GenSprotoMessageData(Sproto.SprotoTypeBase data,int id,out bool response)
    {
        // Reports whether the message expects a reply, so a session was allocated and recorded.
        response = true;
        bool containDataField = (data != null);
        byte[] msgContent = null;

        if (containDataField)
        {
            msgContent = data.encode();
        }
        //头包
        SprotoType.package PackageHead = new SprotoType.package(); 
        if(Protocol.Instance.Protocol == null)
        {
            return null;
        }

        // Unknown message ids yield null, and no session is allocated.
        if (!Protocol.Instance.Protocol.ContainTag(id))
        {
            return null; 
        }
        var cs = Protocol.Instance.Protocol[id];
        if (cs == null)
        {
            UnityEngine.Debug.LogError("Can NOT find metaInfo of message:" + id);
            return null;
        }
        KeyValuePair<Type, Sproto.ProtocolFunctionDictionary.typeFunc>? response_pair = cs.Response;
        // A reply is expected when the protocol entry has a response pair whose function value is
        // non-null.
        response = response_pair != null && response_pair != null && null != response_pair.Value.Value;
        if (response)
        {
            long session = Session;
            // The session is recorded before sending, so GenNetMessageWithoutHeader can later turn
            // the reply's session back into this id.
            mSessionMap.Add(session, id);
            PackageHead.session = session;
        }
        PackageHead.type = id;
        PackageHead.timestamp = GameApp.GameSystemTime;
        byte []packageHeadByte = PackageHead.encode(); 
        //组包后的总长度
        int totalLength = packageHeadByte.Length + (containDataField ? msgContent.Length : 0);
        byte[] datas = new byte[totalLength];
        //copy包头
        Buffer.BlockCopy(packageHeadByte, 0, datas, 0, packageHeadByte.Length);
        //有数据包，copy数据包
        if (containDataField) 
        {
            Buffer.BlockCopy(msgContent, 0, datas, packageHeadByte.Length, msgContent.Length);
        }

        // The package header and payload are packed together, and the length prefix is computed
        // from the packed size.
        byte[] datas_back = PackSprotoData(datas);
        totalLength = datas_back.Length;
        SprotoMessageHeader header = new SprotoMessageHeader((ushort)totalLength);
        byte[] msg_data = new byte[totalLength + SprotoMessageHeader.Size];
        Buffer.BlockCopy(header.GetBytes(), 0, msg_data, 0, SprotoMessageHeader.Size);
        Buffer.BlockCopy(datas_back, 0, msg_data, SprotoMessageHeader.Size, (datas_back.Length));
        return msg_data;
    }

    static public NetMessage GenNetMessage(byte[] msg_data)
    {
        if(msg_data == null)
        {
            UnityEngine.Debug.LogError("Can NOT parse s2c message data.");
            return null;
        }

        SprotoMessageHeader header = new SprotoMessageHeader(msg_data);
        //长度不对,返回空
        if (msg_data.Length != (SprotoMessageHeader.Size + header.MessageLength))
            return null;
        // After the prefix check, the body is exactly MessageLength bytes starting at offset 2.
        byte[] packed_content_data = new byte[header.MessageLength];
        Buffer.BlockCopy(msg_data, SprotoMessageHeader.Size, packed_content_data, 0, header.MessageLength);

        return GenNetMessageWithoutHeader(packed_content_data);
    }

    static public NetMessage GenNetMessageWithoutHeader(byte[] packed_content_data)
    {
        if (packed_content_data == null)
        {
            UnityEngine.Debug.LogError("Can NOT parse message data.");
            return null;
        }
        byte[] unpakcData = UnpackSprotoData(packed_content_data);
        SprotoType.package PackageHead = new SprotoType.package();
        // init returns the offset just past the package header; any bytes after it are the
        // payload.
        int index = PackageHead.init(unpakcData, 0);
        bool response = false;
        if (PackageHead.HasSession)
        {
            // Only a positive session marks the message as a reply; otherwise it is treated as a
            // request pushed from the other side.
            response = PackageHead.session > 0;
        }

        int messageId = 0;
        if (response && !GetMessageId(PackageHead.session, out messageId))
        {
            UnityEngine.Debug.LogError("Can not find messageId from session " + PackageHead.session);
            return null;
        }

        if (response)
        {
            // For replies the stored id wins; a differing type field is only logged.
            if (PackageHead.HasType && PackageHead.type != messageId)
            {
                UnityEngine.Debug.Log(string.Format("Invalid id, sc session{0}, cache session{1}:", PackageHead.session, messageId));
            }
        }
        else
        {
            messageId = (int)PackageHead.type;
        }
        //避免lastACK也有包头则以下代码执行报错
        int rowContentLength = unpakcData.Length - index;
        NetMessage netMsg = new NetMessage();
        netMsg.id = messageId;
        //是否包含数据部分
        if (rowContentLength > 0)
        {
            byte[] rowData = new byte[rowContentLength];
            Buffer.BlockCopy(unpakcData, index, rowData, 0, rowContentLength);
            Sproto.SprotoTypeBase responseData = null;
            bool deserializeFailed = false;
            try
            {
                if (response)
                {
                    // Replies are decoded with the response type of the request's id, other
                    // messages with the request type of their own id.
                    responseData = Protocol.Instance.Protocol.GenResponse(messageId, rowData, 0);
                }
                else
                {
                    responseData = Protocol.Instance.Protocol.GenRequest(messageId, rowData, 0);
                }
            }
            catch (KeyNotFoundException)
            {
                UnityEngine.Debug.Log(string.Format("<color=yellow>Protocol id:{0} only existed in server but client maybe.</color>",messageId));
                deserializeFailed = true;
            }
            
            if (deserializeFailed)
            {
                netMsg = null;
            }
            else
            {
                netMsg.data = responseData;
                UnityEngine.Debug.Log("<color=green>" + "Receive : " + responseData.GetType() + "</color>" + responseData.ToString());
            }
            
        }
        else
        {
            UnityEngine.Debug.Log(string.Format("Recv protocol id:{0} without data content.", messageId));
        }

        if (response)
        {
            // The session entry is dropped once the reply has been handled, whether or not
            // decoding succeeded, so each session matches at most one reply.
            RemoveMessageId(PackageHead.session, messageId);
        }

        return netMsg;
    }

}
