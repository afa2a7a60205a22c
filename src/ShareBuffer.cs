/*
 * Holds the two process-wide frame queues between the socket code and the rest of the client: one
 * for frames waiting to be sent, and one for frames received or generated locally. A single static
 * lock guards both lists, so socket callbacks and the consumer can push and pop from different
 * threads. SendingPack marks the one send in flight and is read and written outside that lock.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

class ShareBuffer
{
    static System.Object mLockData = new System.Object();
    public static byte[] SendingPack = null;

    /// <summary>
    /// Pops the oldest received frame and parses it. It returns null both when the queue is empty
    /// and when the frame fails the length checks, and a frame that fails is dropped.
    /// </summary>
    public static NetPacker ReceiveMessage()
    {
        var data = ReceiveList(Operate.PopFront, null);
        if (data == null)
        {
            return null;
        }
        return CastleProtocolParser.ParsePckStreamToMessageStream(data);
    }

    /// <summary>
    /// Reads from the same queue as ReceiveMessage, so a frame taken here is gone for the other
    /// reader.
    /// </summary>
    public static NetMessage ReceiveSprotoMessage()
    {
        var data = ReceiveList(Operate.PopFront, null);
        if (data == null)
        {
            return null;
        }
        return SprotoMessagePacker.GenNetMessage(data);
    }

    public enum Operate
    {
        PushBack,
        PopFront,
        GetFirst,
        GetLast,
    }
    /// <summary>
    /// The single entry point for all send-queue operations. Data is used only by PushBack, which
    /// returns the pushed array. Peek and pop return null on an empty queue. GetFirst followed by
    /// PopFront takes the lock twice, so another thread may act between the two calls.
    /// </summary>
    public static byte[] SendList(Operate operate, byte[] data)
    {
        byte[] value = null;
        lock (mLockData)
        {
            switch (operate)
            {
                case Operate.GetFirst:
                    {
                        if (mStreamListSend.Count > 0)
                        {
                            LinkedListNode<byte[]> node = mStreamListSend.First;
                            value = node.Value;
                        }
                        break;
                    }
                case Operate.GetLast:
                    {
                        if (mStreamListSend.Count > 0)
                        {
                            LinkedListNode<byte[]> node = mStreamListSend.Last;
                            value = node.Value;
                        }
                        break;
                    }
                case Operate.PushBack:
                    {
                        value = data;
                        mStreamListSend.AddLast(data);
                        break;
                    }
                case Operate.PopFront:
                    {
                        if (mStreamListSend.Count > 0)
                        {
                            LinkedListNode<byte[]> node = mStreamListSend.First;
                            value = node.Value;
                            mStreamListSend.RemoveFirst();
                        }
                        break;
                    }
            }
        }
        return value;
    }


     
    /// <summary>
    /// Performs the same operations as SendList on the receive queue. The socket side pushes
    /// decrypted frames and connect success or failure notices, and readers pop from the front.
    /// </summary>
    public static byte[] ReceiveList(Operate operate, byte[] data)
    {
        byte[] value = null;
        lock (mLockData)
        {
            switch (operate)
            {
                case Operate.GetFirst:
                    {
                        if (mStreamLisReceive.Count > 0)
                        {
                            LinkedListNode<byte[]> node = mStreamLisReceive.First;
                            value = node.Value;
                        }
                        break;
                    }
                case Operate.GetLast:
                    {
                        if (mStreamLisReceive.Count > 0)
                        {
                            LinkedListNode<byte[]> node = mStreamLisReceive.Last;
                            value = node.Value;
                        }
                        break;
                    }
                case Operate.PushBack:
                    {
                        value = data;
                        mStreamLisReceive.AddLast(data);
                        break;
                    }
                case Operate.PopFront:
                    {
                        if (mStreamLisReceive.Count > 0)
                        {
                            LinkedListNode<byte[]> node = mStreamLisReceive.First;
                            value = node.Value;
                            mStreamLisReceive.RemoveFirst();
                        }
                        break;
                    }
            }
        }
        return value;
    }

    //发送缓冲区
    static LinkedList<byte[]> mStreamListSend = new LinkedList<byte[]>();

    //接收缓冲区
    static LinkedList<byte[]> mStreamLisReceive = new LinkedList<byte[]>();
}
