using System;

/// <summary>
/// Client message carrying the player's social ID and friend lists, each packed as a single string.
/// </summary>
public class CS_FriendsInfo : MSerialize
{
	public string myFBId = string.Empty;
	public string friendList = string.Empty;
	public string friendAccountIdList = string.Empty;
	public CS_FriendsInfo(byte[] buff)
	{
		this.Deco(buff);
	}

	public CS_FriendsInfo()
	{
	}

	/// <summary>
	/// Entries are matched by key in any order. Keys other than 353, 4016 and 4827 are skipped by
	/// length, and a repeated key keeps the last value.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int num = 0;
		while (num < buff.Length)
		{
			keyLen keyLen = MSerialize.ParseKL(buff, num);
			num += 4;
			byte[] array = new byte[keyLen.Vlen];
			Array.Copy(buff, num, array, 0, keyLen.Vlen);
			switch (keyLen.key)
			{
			case 353:
				this.friendList = MSerialize.ParseString(array);
				break;
			default:
				if (keyLen.key != 4016)
				{
					if (keyLen.key == 4827)
					{
						this.friendAccountIdList = MSerialize.ParseString(array);
					}
				}
				else
				{
					this.myFBId = MSerialize.ParseString(array);
				}
				break;
			}
			// Skipping Vlen keeps the next header aligned, even for entries that were ignored.
			num += keyLen.Vlen;
		}
	}

	/// <summary>
	/// Only non-empty strings are written. An empty list is left out rather than sent as a
	/// zero-length value.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen keyLen = default(keyLen);
		byte[] array = new byte[0];
		if (header != null && header.Length > 0)
		{
			array = MSerialize.AppendByte(array, header);
		}
		if (this.myFBId.Length > 0)
		{
			keyLen.key = 4016;
			byte[] array2 = MSerialize.ByteOfString(this.myFBId);
			// The length is stored as a short. A list whose encoded bytes do not fit in a short
			// cannot be described by this header.
			keyLen.Vlen = (short)array2.Length;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, array2);
		}
		if (this.friendList.Length > 0)
		{
			keyLen.key = 353;
			byte[] array3 = MSerialize.ByteOfString(this.friendList);
			keyLen.Vlen = (short)array3.Length;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, array3);
		}
		if (this.friendAccountIdList.Length > 0)
		{
			keyLen.key = 4827;
			byte[] array4 = MSerialize.ByteOfString(this.friendAccountIdList);
			keyLen.Vlen = (short)array4.Length;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, array4);
		}
		return array;
	}

	/// <summary>
	/// Each present string adds its Length plus 4. For example, myFBId "ab" with no other fields
	/// gives 6.
	/// </summary>
	public override int EncoSize()
	{
		int num = 0;
		if (this.myFBId.Length > 0)
		{
			num += this.myFBId.Length + 4;
		}
		if (this.friendList.Length > 0)
		{
			num += this.friendList.Length + 4;
		}
		if (this.friendAccountIdList.Length > 0)
		{
			num += this.friendAccountIdList.Length + 4;
		}
		return num;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "myFBId=\"" + this.myFBId + "\",";
		text = text + "friendList=\"" + this.friendList + "\",";
		text = text + "friendAccountIdList=\"" + this.friendAccountIdList + "\",";
		text += "}";
		return text;
	}
}
