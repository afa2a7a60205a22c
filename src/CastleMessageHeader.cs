/*
 * Converts an 8-byte message header to and from bytes, with the body length at offset 0 and the
 * message id at offset 4, each a BitConverter int in machine byte order.
 */
using System;

public class CastleMessageHeader
{
	public byte[] GetBytes()
	{
		var ret = new byte[8];
		var byteMsgLength = BitConverter.GetBytes(MessageLength);
		Array.Copy(byteMsgLength, 0, ret, 0, byteMsgLength.Length);
		var byteMsgID = BitConverter.GetBytes(MessageID);
		Array.Copy(byteMsgID, 0, ret, 4, byteMsgLength.Length);
		return ret;
	}
	public CastleMessageHeader()
	{
			
	}
	public CastleMessageHeader(byte[] byteCastleMessageHeader)
	{
		// The array must hold at least 8 bytes, since the id is read from offset 4.
		MessageLength = BitConverter.ToInt32(byteCastleMessageHeader, 0);
		MessageID = BitConverter.ToInt32(byteCastleMessageHeader, 4);
	}
	public CastleMessageHeader(int messageLength, int messageId)
	{
		MessageLength = messageLength;
		MessageID = messageId;
	}
	public const int HeaderSize = 8;
	public int MessageLength;
	public int MessageID;
}
