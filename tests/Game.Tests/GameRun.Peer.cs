using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Sproto;
using SprotoType;

/// <summary>
/// Another player for a test: a client of its own over TCP to the run's server stand-in, speaking the game's sproto
/// with the game's Protocol table, message classes and SprotoPack, framed as the stand-in's Connection frames them.
/// It makes a guest account and logs in; a test sends it what the other player would send and waits for what the
/// server pushes to it.
/// </summary>
public partial class GameRun
{
    /// <summary>A new player, logged in to the run's server.</summary>
    public Peer NewPeer()
    {
        return new Peer(Server.Port);
    }

    public sealed class Peer : IDisposable
    {
        readonly TcpClient mClient;
        readonly NetworkStream mStream;
        long mSession;

        /// <summary>The player's uid.</summary>
        public readonly long Uid;

        /// <summary>The pushes the server sent so far (id and body), oldest first.</summary>
        public readonly List<KeyValuePair<int, SprotoTypeBase>> Pushes = new List<KeyValuePair<int, SprotoTypeBase>>();

        public Peer(int port)
        {
            mClient = new TcpClient("127.0.0.1", port) { NoDelay = true };
            mStream = mClient.GetStream();
            mStream.ReadTimeout = 60000;
            Create.response account = Call<Create.response>(Protocol.Create.Tag, null);
            Uid = Call<PlatformLogin.response>(Protocol.PlatformLogin.Tag,
                new PlatformLogin.request { account_type = 0, account_id = account.uid.ToString(), token = account.token }).uid;
        }

        /// <summary>
        /// Sends a request and returns the server's answer; a message that has none (null then) is followed by a
        /// Ping, so that on return the server has taken it.
        /// </summary>
        public T Call<T>(int id, SprotoTypeBase request) where T : SprotoTypeBase
        {
            bool answered = Protocol.Instance.Protocol[id].Response != null;
            package head = new package { type = id };
            if (answered)
                head.session = ++mSession;
            byte[] headBytes = head.encode();
            byte[] body = request != null ? request.encode() : new byte[0];
            byte[] data = new byte[headBytes.Length + body.Length];
            Buffer.BlockCopy(headBytes, 0, data, 0, headBytes.Length);
            Buffer.BlockCopy(body, 0, data, headBytes.Length, body.Length);
            byte[] packed = new SprotoPack().pack(data, 0);
            byte[] frame = new byte[SprotoMessageHeader.Size + packed.Length];
            Buffer.BlockCopy(new SprotoMessageHeader((ushort)packed.Length).GetBytes(), 0, frame, 0, SprotoMessageHeader.Size);
            Buffer.BlockCopy(packed, 0, frame, SprotoMessageHeader.Size, packed.Length);
            mStream.Write(frame, 0, frame.Length);
            if (!answered)
            {
                Call<Ping.response>(Protocol.Ping.Tag, new Ping.request());
                return null;
            }
            while (true)
            {
                SprotoTypeBase reply = ReadMessage(id);
                if (reply != null)
                    return (T)reply;
            }
        }

        /// <summary>The first push of this id that matches, read from the connection when it has not come yet.</summary>
        public T WaitPush<T>(int id, Func<T, bool> match) where T : SprotoTypeBase
        {
            for (int i = 0; ; )
            {
                if (i == Pushes.Count)
                    ReadMessage(0);
                else if (Pushes[i].Key == id && match((T)Pushes[i].Value))
                    return (T)Pushes[i].Value;
                else
                    i++;
            }
        }

        /// <summary>One message: the reply to the request of this id (returned) or a push (kept; null returned).</summary>
        SprotoTypeBase ReadMessage(int id)
        {
            byte[] size = Read(SprotoMessageHeader.Size);
            byte[] message = new SprotoPack().unpack(Read(new SprotoMessageHeader(size).MessageLength), 0);
            package head = new package();
            int index = head.init(message, 0);
            byte[] content = new byte[message.Length - index];
            Buffer.BlockCopy(message, index, content, 0, content.Length);
            if (head.HasSession && head.session == mSession)
                return Protocol.Instance.Protocol.GenResponse(id, content, 0);
            Pushes.Add(new KeyValuePair<int, SprotoTypeBase>((int)head.type, Protocol.Instance.Protocol.GenRequest((int)head.type, content, 0)));
            return null;
        }

        byte[] Read(int count)
        {
            byte[] buffer = new byte[count];
            for (int offset = 0; offset < count; )
            {
                int read = mStream.Read(buffer, offset, count - offset);
                if (read <= 0)
                    throw new System.IO.IOException("the server closed the connection");
                offset += read;
            }
            return buffer;
        }

        /// <summary>The player leaves its guild as it goes, so that no test's guild is left for a later war to take.</summary>
        public void Dispose()
        {
            Call<GuildQuit.response>(Protocol.GuildQuit.Tag, null);
            mClient.Close();
        }
    }
}
