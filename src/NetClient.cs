/*
 * Keeps one TCP connection to the server and moves frames between the socket and the static
 * ShareBuffer queues. Send(body, id) only queues a frame. Send() writes the front frame, and
 * SendCompleted pops it and clears ShareBuffer.SendingPack, so only one frame is in flight at a
 * time. Receiving alternates between a 4-byte separator header and the rest of the frame, which is
 * decrypted and queued. Connect success and failure reach the reader as locally built frames on
 * the receive queue.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
public class NetClient : IDisposable
{
    public bool Connected { get; set; }
    public ENetworkState State { get; set; }

    /// <summary>
    /// An empty saved address uses CommonSettings.IP and Port. A value containing '*' is split as
    /// address*port, and an optional non-empty third part overwrites CommonSettings.ClientVer. Any
    /// other value is an address used with the default port.
    /// </summary>
    public NetClient()
    {
        string ip = LocalSaved.Instance.IP;
        if (ip.Length == 0)
        {
            mEndPoint = new IPEndPoint(IPAddress.Parse(CommonSettings.IP), CommonSettings.Port);
        }
        else
        {
            if (ip.Contains("*"))
            {
                string[] ips = ip.Split('*');
                mEndPoint = new IPEndPoint(IPAddress.Parse(ips[0]), int.Parse(ips[1]));
                if (ips.Length > 2 && ips[2] != string.Empty)
                {
                    CommonSettings.ClientVer = ips[2];
                }
            }
            else
            {
                mEndPoint = new IPEndPoint(IPAddress.Parse(ip), CommonSettings.Port);
            }
        }

        mConnectTimeoutTimer = null;
        mReceiveSAEA = new SocketAsyncEventArgs();
        mReceiveSAEA.Completed += ReceiveCompleted;
        mConnectSAEA = new SocketAsyncEventArgs();
        mConnectSAEA.RemoteEndPoint = mEndPoint;
        mConnectSAEA.Completed += OnConnected;
        mSendSAEA = new SocketAsyncEventArgs();
        mSendSAEA.Completed += SendCompleted;
        Reset();
    }

    public static Int64 SendLength = 0;
    /// <summary>
    /// Returns receive parsing to the 4-byte header stage and re-arms the one-time failure notice;
    /// the socket itself is left as it is.
    /// </summary>
    public void Reset()
    {
        Connected = false;
        mReceiveHeader = true;
        mErrorNotifyOnce = false;
        State = ENetworkState.Connecting;
        mReceiveSAEA.SetBuffer(new byte[4], 0, 4);
    }

    public bool Connect()
    {
        Debug.Log("Connect");
        if (Connected)
        {
            return true;
        }
        try
        {
            mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // A false return means the connect finished synchronously and Completed will not fire,
            // so the handler is called directly; every async call here follows this pattern.
            if (!mSocket.ConnectAsync(mConnectSAEA))
            {
                OnConnected(this, mConnectSAEA);
            }
            // A one-shot 3-second timer releases the socket if the client is still not connected.
            // The returned value is false unless the connect has already finished.
            mConnectTimeoutTimer = new Timer(ConnectTimeout, null, 3000, 0);
            return Connected;
        }
        catch (Exception e)
        {
            Connected = false;
            OnError(e);
            return false;
        }
    }
    void ConnectTimeout(object state)
    {
        Debug.Log("ConnectTimeout");
        if (!Connected)
        {
            ReleaseSocket();
            mConnectTimeoutTimer.Dispose();
        }
    }
    /// <summary>
    /// The flush path writes every queued frame with blocking sends. The normal path starts at most
    /// one asynchronous send, and only when SendingPack is null, so frames leave one at a time in
    /// queue order.
    /// </summary>
    public void Send(bool flushAllImediate = false)
    {
        try
        {
            if (flushAllImediate)
            {
                byte[] data = null;
                data = ShareBuffer.SendList(ShareBuffer.Operate.GetFirst, data);
                ShareBuffer.SendList(ShareBuffer.Operate.PopFront, data);
                while (data != null)
                {
                    ShareBuffer.SendingPack = data;
                    XEncrypt encrypt = new XEncrypt();
                    // The offset 4 is the separator header size, the same offset the receiver
                    // passes to Decrypt.
                    encrypt.Encrypt(data, 4);
                    mSocket.Send(data, 0, data.Length, SocketFlags.None);
                    ShareBuffer.SendingPack = null;
                    data = ShareBuffer.SendList(ShareBuffer.Operate.GetFirst, data);
                    ShareBuffer.SendList(ShareBuffer.Operate.PopFront, data);
                }
            }
            else if (ShareBuffer.SendingPack == null)
            {
                byte[] data = null;
                data = ShareBuffer.SendList(ShareBuffer.Operate.GetFirst, data);
                if (data != null)
                {
                    ShareBuffer.SendingPack = data;
                    XEncrypt encrypt = new XEncrypt();
                    encrypt.Encrypt(data, 4);
                    mSendSAEA.SetBuffer(data, 0, data.Length);
                    if (!mSocket.SendAsync(mSendSAEA))
                    {
                        SendCompleted(this, mSendSAEA);
                    }
                }
            }
        }
        catch (SocketException e)
        {
            // Socket and disposed-object errors end the connection; any other exception is only
            // logged.
            ReleaseSocket();
            OnError(e);
        }
        catch (ObjectDisposedException e)
        {
            ReleaseSocket();
            OnError(e);
        }
        catch (Exception e)
        {
            OnError(e);
        }
    }


    /// <summary>
    /// Only frames and queues the body; nothing reaches the socket until Send() runs. Always
    /// returns true.
    /// </summary>
    public bool Send(MSerialize body, ECaslteProtoID id)
    {
        lock (this)
        {
            byte[] data = CastleProtocolParser.CreatePckStream(body, id);
            ShareBuffer.SendList(ShareBuffer.Operate.PushBack, data);
            Debug.Log("Send Length:" + data.Length.ToString());
            SendLength += data.Length;
        }

        return true;
    }

    #region private
    SocketAsyncEventArgs mConnectSAEA;
    SocketAsyncEventArgs mSendSAEA;
    SocketAsyncEventArgs mReceiveSAEA;
    Timer mConnectTimeoutTimer = null;
    EndPoint mEndPoint;
    Socket mSocket = null;
    bool mReceiveHeader;
    /// <summary>
    /// Set once the failure frame has been queued, so repeated teardowns report only once until
    /// Reset.
    /// </summary>
    bool mErrorNotifyOnce;
    #endregion
    #region IDisposable
    /// <summary>
    /// Goes through the same teardown, so it also queues a failure frame if none was queued since
    /// Reset.
    /// </summary>
    public void Dispose()
    {
        ReleaseSocket();
    }

    #endregion

    #region private

    /// <summary>
    /// On success, receiving starts, a connect-success frame is queued for the reader, and
    /// SendingPack is cleared so Send() may start. On failure the socket is released, which queues
    /// the failure frame.
    /// </summary>
    void OnConnected(object sender, SocketAsyncEventArgs e)
    {
        if (e.SocketError == SocketError.Success)
        {
            Connected = true;
            BeginReceive();
            State = ENetworkState.Connected;

            CC_ClientConnectSuccess msg = new CC_ClientConnectSuccess();
            ShareBuffer.ReceiveList(ShareBuffer.Operate.PushBack, CastleProtocolParser.CreatePckStream(msg, ECaslteProtoID.PT_CC_CLIENTCONNECTSUCCESS));
            ShareBuffer.SendingPack = null;
        }
        else
        {
            Connected = false;
            State = ENetworkState.Closed;
            ReleaseSocket();
        }
    }

    void OnError(Exception e)
    {
        try
        {
            Debug.Log(e.Message);
        }
        catch
        {

        }
    }

    void BeginReceive()
    {
        try
        {
            if (!mSocket.ReceiveAsync(mReceiveSAEA))
            {
                ReceiveCompleted(this, mReceiveSAEA);
            }
        }
        catch (SocketException e)
        {
            ReleaseSocket();
            OnError(e);
        }
        catch (ObjectDisposedException e)
        {
            ReleaseSocket();
            OnError(e);
        }
        catch (Exception e)
        {
            OnError(e);
        }
    }

    void ReceiveCompleted(object sender, SocketAsyncEventArgs e)
    {
        // Zero bytes transferred means the peer closed the connection, which is handled like an
        // error.
        if (e.SocketError == SocketError.Success && e.BytesTransferred > 0)
        {
            try
            {
                if (mReceiveHeader)
                {
                    NetworkSeparatorHeader header = new NetworkSeparatorHeader(e.Buffer);
                    // A length below 8 leaves no room for the message header; the upper bound
                    // keeps length + 4 from overflowing.
                    if (header.NetworkPackageLength < CastleMessageHeader.HeaderSize || header.NetworkPackageLength > int.MaxValue - 4)
                    {
                        ReleaseSocket();
                        return;
                    }
                    // The buffer holds the whole frame including its separator header, so a length
                    // of 18 gives 22 bytes, filled from offset 4.
                    byte[] buf = new byte[header.NetworkPackageLength + 4];
                    Array.Copy(header.GetBytes(), 0, buf, 0, 4);
                    mReceiveHeader = false;
                    mReceiveSAEA.SetBuffer(buf, 4, header.NetworkPackageLength);
                    BeginReceive();
                }
                else
                {
                    // A read may return fewer bytes than asked, so the window moves past what
                    // arrived. For example, with a 22-byte buffer at offset 4 and 10 bytes
                    // received, the next read is at offset 14 for 8 bytes.
                    if (e.Offset + e.BytesTransferred < e.Buffer.Length)
                    {
                        mReceiveSAEA.SetBuffer(e.Buffer, e.Offset + e.BytesTransferred, e.Buffer.Length - e.Offset - e.BytesTransferred);
                        BeginReceive();
                        return;
                    }

                    // The complete frame is queued whole, separator header included, which is the
                    // layout ParsePckStreamToMessageStream expects.
                    XEncrypt decrypt = new XEncrypt();
                    decrypt.Decrypt(e.Buffer, 4);
                    ShareBuffer.ReceiveList(ShareBuffer.Operate.PushBack, e.Buffer);
                    mReceiveHeader = true;
                    mReceiveSAEA.SetBuffer(new byte[4], 0, 4);
                    BeginReceive();
                }
            }
            catch (Exception ex)
            {
                ReleaseSocket();
                OnError(ex);
            }
        }
        else
        {
            ReleaseSocket();
        }
    }

    /// <summary>
    /// A partial write resends the remainder from the same array. Only a full write pops the send
    /// queue and clears SendingPack, which lets the next Send() go on.
    /// </summary>
    void SendCompleted(object sender, SocketAsyncEventArgs e)
    {
        if (e.SocketError == SocketError.Success && e.BytesTransferred > 0)
        {
            if (e.BytesTransferred < e.Count)
            {
                e.SetBuffer(e.Offset + e.BytesTransferred, e.Count - e.BytesTransferred);
                if (!mSocket.SendAsync(e))
                {
                    SendCompleted(this, e);
                }
            }
            else
            {
                ShareBuffer.SendList(ShareBuffer.Operate.PopFront, null);
                ShareBuffer.SendingPack = null;
                Debug.Log("Sending completed!");
            }
        }
        else
        {
            ReleaseSocket();
        }
    }
    /// <summary>
    /// Called from every failure path. It marks the client disconnected, queues the failure frame
    /// at most once per Reset, and closes the socket, ignoring any error from Close.
    /// </summary>
    void ReleaseSocket()
    {
        Connected = false;
        lock (this)
        {
            if (!mErrorNotifyOnce)
            {
                mErrorNotifyOnce = true;
                CC_ClientConnectFail msg = new CC_ClientConnectFail();
                ShareBuffer.ReceiveList(ShareBuffer.Operate.PushBack, CastleProtocolParser.CreatePckStream(msg, ECaslteProtoID.PT_CC_CLIENTCONNECTFAIL));
            }
            if (mSocket != null)
            {
                try
                {
                    if (mSocket != null)
                    {
                        mSocket.Close();
                        Debug.Log("Socket Close !");
                    }
                }
                catch
                {
                }
            }
            mSocket = null;
        }
    }

    #endregion
}
