/*
 * Holds one mail message's fields and converts them to and from a flat run of entries, each a
 * 4-byte key/length header followed by that many value bytes. Deco walks a buffer and assigns each
 * recognised key to its field. Enco writes the non-default fields in a fixed order after an
 * optional header, and EncoSize predicts the entry bytes Enco produces, not counting the header.
 * ParseKL, ParseInt, ParseString and the ByteOf helpers come from MSerialize, so both directions
 * depend on them agreeing. ToString gives a readable dump of every field.
 */
using System;
public class CS_MAIL:MSerialize
{
	/// <summary>
	/// Every int field is sent only when nonzero, so a zero value and an absent entry decode the
	/// same way.
	/// </summary>
	public int SendType;
	/// <summary>
	/// String fields start empty rather than null; Enco and EncoSize read Length on them, so they
	/// must stay non-null.
	/// </summary>
	public string Receivers = string.Empty;
	public string Title = string.Empty;
	public string Content = string.Empty;
	public int Gold;
	public int Meat;
	public int Crystal;
	public int Heart;
	public int CreateTime;
	public string Monsters0 = string.Empty;
	public string Sender1 = string.Empty;
	public int Blood12;
	public int Blood23;
	public int Blood34;
	public int Blood45;
	public int SpiritNum6;
	// required functions
	public CS_MAIL(byte[] buff){ Deco(buff); }
	/// <summary>
	/// Leaves every field at its default, ready to be filled and passed to Enco.
	/// </summary>
	public CS_MAIL(){}

	/// <summary>
	/// deserialization
	/// </summary>
	public override void Deco(byte[] buff)
	{
		// kpos is the offset of the next key/length header; each pass moves it past the 4 header
		// bytes and then past the value.
		int kpos = 0;
		// A tail shorter than 4 bytes cannot hold a header and is ignored; an empty buffer leaves
		// all fields untouched.
		while (buff.Length - kpos >= 4)
		{
			keyLen kl = ParseKL(buff, kpos);
			kpos += 4;
			// A negative length, or one running past the buffer end, stops decoding; fields set so
			// far keep their new values and the rest keep what they held before.
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - kpos)
			{
				break;
			}
			byte[] vbuff = new byte[kl.Vlen];
			Array.Copy(buff, kpos, vbuff, 0, kl.Vlen);
			// Keys not listed fall through with no action, but kpos still advances by Vlen, so
			// unknown entries are skipped. A key seen twice leaves the later value. Fields are not
			// reset first, so decoding into a used object keeps old values for keys that are
			// absent.
			switch (kl.key)
            {
            	case 2781:
		            SendType = ParseInt(vbuff);
		            break;
            	case 31587:
		            Receivers = ParseString(vbuff);
		            break;
            	case 13155:
		            Title = ParseString(vbuff);
		            break;
            	case 628:
		            Content = ParseString(vbuff);
		            break;
            	case 17067:
		            Gold = ParseInt(vbuff);
		            break;
            	case 28770:
		            Meat = ParseInt(vbuff);
		            break;
            	case 8147:
		            Crystal = ParseInt(vbuff);
		            break;
            	case 29183:
		            Heart = ParseInt(vbuff);
		            break;
            	case 3900:
		            CreateTime = ParseInt(vbuff);
		            break;
            	case 2094:
		            Monsters0 = ParseString(vbuff);
		            break;
            	case 30111:
		            Sender1 = ParseString(vbuff);
		            break;
            	case 8280:
		            Blood12 = ParseInt(vbuff);
		            break;
            	case 8412:
		            Blood23 = ParseInt(vbuff);
		            break;
            	case 8544:
		            Blood34 = ParseInt(vbuff);
		            break;
            	case 8676:
		            Blood45 = ParseInt(vbuff);
		            break;
            	case 14120:
		            SpiritNum6 = ParseInt(vbuff);
		            break;
			}
			kpos += kl.Vlen;
		}
	}

	/// <summary>
	/// serialization
	/// </summary>
	/// <remarks> notice: header data will be filled if provided </remarks>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		// The header, if given, is copied in front unchanged and is not counted by EncoSize.
		byte[] outMsg = new byte[0];
		if (header != null && header.Length > 0)
		{
			outMsg = AppendByte(outMsg, header);
		}

		// Entries follow declaration order; each int entry is a header with Vlen 4 plus 4 value
		// bytes, so SendType 1 and Gold 5 with everything else default give 16 bytes.
		if (SendType != default(int)) {
			kl.key = 2781;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(SendType));
		}
		// String entries carry the encoded byte count as Vlen, so a reader can skip the value
		// without knowing its encoding.
		if (Receivers.Length > 0) {
			kl.key = 31587;
			byte[] m3 = ByteOfString(Receivers);
			kl.Vlen = (short)m3.Length;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, m3);
		}
		if (Title.Length > 0) {
			kl.key = 13155;
			byte[] m5 = ByteOfString(Title);
			kl.Vlen = (short)m5.Length;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, m5);
		}
		if (Content.Length > 0) {
			kl.key = 628;
			byte[] m8 = ByteOfString(Content);
			kl.Vlen = (short)m8.Length;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, m8);
		}
		if (Gold != default(int)) {
			kl.key = 17067;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(Gold));
		}
		if (Meat != default(int)) {
			kl.key = 28770;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(Meat));
		}
		if (Crystal != default(int)) {
			kl.key = 8147;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(Crystal));
		}
		if (Heart != default(int)) {
			kl.key = 29183;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(Heart));
		}
		if (CreateTime != default(int)) {
			kl.key = 3900;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(CreateTime));
		}
		if (Monsters0.Length > 0) {
			kl.key = 2094;
			byte[] m15 = ByteOfString(Monsters0);
			kl.Vlen = (short)m15.Length;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, m15);
		}
		if (Sender1.Length > 0) {
			kl.key = 30111;
			byte[] m16 = ByteOfString(Sender1);
			kl.Vlen = (short)m16.Length;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, m16);
		}
		if (Blood12 != default(int)) {
			kl.key = 8280;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(Blood12));
		}
		if (Blood23 != default(int)) {
			kl.key = 8412;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(Blood23));
		}
		if (Blood34 != default(int)) {
			kl.key = 8544;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(Blood34));
		}
		if (Blood45 != default(int)) {
			kl.key = 8676;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(Blood45));
		}
		if (SpiritNum6 != default(int)) {
			kl.key = 14120;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(SpiritNum6));
		}

		return outMsg;
	}

	/// <summary>
	/// calculate corresponding serialized data size
	/// </summary>
	public override int EncoSize()
	{
		// Mirrors Enco's conditions field by field; any field added to Enco needs the same test
		// here, or the two sizes will disagree.
		int len = 0;
		if (SendType != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
		}
		if (Receivers.Length > 0) {
			// Encoded byte count is used here, so this agrees with Enco for any characters.
			len += ByteOfString(Receivers).Length + 4 /* size of kl */;
		}
		if (Title.Length > 0) {
			len += ByteOfString(Title).Length + 4 /* size of kl */;
		}
		if (Content.Length > 0) {
			len += ByteOfString(Content).Length + 4 /* size of kl */;
		}
		if (Gold != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
		}
		if (Meat != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
		}
		if (Crystal != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
		}
		if (Heart != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
		}
		if (CreateTime != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
		}
		if (Monsters0.Length > 0) {
			len += ByteOfString(Monsters0).Length + 4 /* size of kl */;
		}
		if (Sender1.Length > 0) {
			len += ByteOfString(Sender1).Length + 4 /* size of kl */;
		}
		if (Blood12 != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
		}
		if (Blood23 != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
		}
		if (Blood34 != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
		}
		if (Blood45 != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
		}
		if (SpiritNum6 != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
		}
		
		return len;
	}


	/// <summary>
	/// dump all properties to string
	/// </summary>
	public override string ToString()
	{
		// Unlike Enco, every field is printed even when zero or empty, and a trailing comma stays
		// before the closing brace.
		string outString = "{";
		
		outString += "SendType=" + SendType.ToString() + ",";
		outString += "Receivers=\"" + Receivers + "\",";
		outString += "Title=\"" + Title + "\",";
		outString += "Content=\"" + Content + "\",";
		outString += "Gold=" + Gold.ToString() + ",";
		outString += "Meat=" + Meat.ToString() + ",";
		outString += "Crystal=" + Crystal.ToString() + ",";
		outString += "Heart=" + Heart.ToString() + ",";
		outString += "CreateTime=" + CreateTime.ToString() + ",";
		outString += "Monsters0=\"" + Monsters0 + "\",";
		outString += "Sender1=\"" + Sender1 + "\",";
		outString += "Blood12=" + Blood12.ToString() + ",";
		outString += "Blood23=" + Blood23.ToString() + ",";
		outString += "Blood34=" + Blood34.ToString() + ",";
		outString += "Blood45=" + Blood45.ToString() + ",";
		outString += "SpiritNum6=" + SpiritNum6.ToString() + ",";
		
		outString += "}";
		return outString;
	}
}
