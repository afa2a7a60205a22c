using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Sproto;
using SprotoType;

public partial class GameRun
{
    /// <summary>A second player on the game's server: a new account logged in over its own connection.</summary>
    public OtherPlayer NewPlayer()
    {
        return new OtherPlayer(Server.Port);
    }
}

/// <summary>
/// A second player for the tests that need two: a bare client over TCP that speaks the game's sproto with the game's
/// own Protocol and SprotoType classes, framed as stubs/GameServer/Connection.cs reads it (a 2-byte big-endian length,
/// then the packed header and body). It creates an account, logs in, and sends requests one at a time; the pushes
/// that come in between are kept.
/// </summary>
public sealed class OtherPlayer : IDisposable
{
    readonly TcpClient mClient;
    readonly NetworkStream mStream;
    long mSession;
    public readonly long Uid;
    public readonly List<KeyValuePair<int, SprotoTypeBase>> Pushes = new List<KeyValuePair<int, SprotoTypeBase>>();

    public OtherPlayer(int port)
    {
        mClient = new TcpClient("127.0.0.1", port);
        mStream = mClient.GetStream();
        mStream.ReadTimeout = 10000;
        Create.response account = Ask<Create.response>(Protocol.Create.Tag, null);
        Uid = account.uid;
        Ask<PlatformLogin.response>(Protocol.PlatformLogin.Tag,
            new PlatformLogin.request { account_type = 0, account_id = Uid.ToString(), token = account.token });
    }

    /// <summary>Sends a request and reads until its reply.</summary>
    public T Ask<T>(int id, SprotoTypeBase body) where T : SprotoTypeBase
    {
        long session = ++mSession;
        Write(id, session, body);
        while (true)
        {
            KeyValuePair<int, SprotoTypeBase> reply = Read(out long replySession);
            if (replySession == session) return (T)reply.Value;
        }
    }

    /// <summary>Sends a request that has no reply.</summary>
    public void Tell(int id, SprotoTypeBase body)
    {
        Write(id, 0, body);
    }

    /// <summary>The first push of this id that matches, read from the connection when it has not come yet.</summary>
    public T WaitPush<T>(int id, Func<T, bool> match) where T : SprotoTypeBase
    {
        for (int i = 0; ; )
        {
            if (i == Pushes.Count)
                Read(out _);
            else if (Pushes[i].Key == id && match((T)Pushes[i].Value))
                return (T)Pushes[i].Value;
            else
                i++;
        }
    }

    void Write(int id, long session, SprotoTypeBase body)
    {
        package head = new package { type = id };
        if (session > 0) head.session = session;
        byte[] headBytes = head.encode();
        byte[] bodyBytes = body != null ? body.encode() : new byte[0];
        byte[] data = new byte[headBytes.Length + bodyBytes.Length];
        Buffer.BlockCopy(headBytes, 0, data, 0, headBytes.Length);
        Buffer.BlockCopy(bodyBytes, 0, data, headBytes.Length, bodyBytes.Length);
        mStream.Write(SprotoMessagePacker.GenHandShakeCSMessage(new SprotoPack().pack(data, 0)));
    }

    /// <summary>One frame: a reply (session &gt; 0, the response type of its id) or a push (the request type).</summary>
    KeyValuePair<int, SprotoTypeBase> Read(out long session)
    {
        byte[] length = ReadFull(SprotoMessageHeader.Size);
        byte[] data = new SprotoPack().unpack(ReadFull(new SprotoMessageHeader(length).MessageLength), 0);
        package head = new package();
        int index = head.init(data, 0);
        int id = (int)head.type;
        session = head.HasSession ? head.session : 0;
        ProtocolFunctionDictionary.MetaInfo meta = Protocol.Instance.Protocol[id];
        KeyValuePair<Type, ProtocolFunctionDictionary.typeFunc>? type = session > 0 ? meta.Response : meta.Request;
        byte[] body = new byte[data.Length - index];
        Buffer.BlockCopy(data, index, body, 0, body.Length);
        SprotoTypeBase message = type == null ? null
            : body.Length > 0 ? type.Value.Value(body, 0) : (SprotoTypeBase)Activator.CreateInstance(type.Value.Key);
        if (session == 0) Pushes.Add(new KeyValuePair<int, SprotoTypeBase>(id, message));
        return new KeyValuePair<int, SprotoTypeBase>(id, message);
    }

    byte[] ReadFull(int count)
    {
        byte[] buffer = new byte[count];
        for (int offset = 0; offset < count; )
        {
            int read = mStream.Read(buffer, offset, count - offset);
            if (read <= 0) throw new System.IO.IOException("the server closed the connection");
            offset += read;
        }
        return buffer;
    }

    public void Dispose()
    {
        mClient.Close();
    }
}
