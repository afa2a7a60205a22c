/// <summary>
/// Holds one record of seven fields and converts it to and from a key-length-value byte stream.
/// Enco writes each non-default field as a 4-byte key/length header followed by its value. Deco
/// walks that stream back into the fields. EncoSize adds up entry sizes using the same non-default
/// tests Enco uses.
/// </summary>
public class DBGuildActivityGift : MSerialize {
	/// <summary>
	/// Each __KEY_ constant is the wire key that tags its field in the stream: Enco writes it and
	/// Deco switches on it, so changing one stops Deco from reading bytes written with the old
	/// value. Keys must stay distinct within a class, because C# rejects duplicate case labels in
	/// the Deco switch.
	/// </summary>
	public const int __KEY_status = 25340;
	/// <summary>
	/// status is a char, so its entry declares a value length of 1 instead of the 4 used for the
	/// int fields.
	/// </summary>
	public char status;
	public const int __KEY_playerId = 27887;
	public int playerId;
	public const int __KEY_Id = 9638;
	public int Id;
	public const int __KEY_Timestamp = 11079;
	public int Timestamp;
	public const int __KEY_ActivityTypeId = 10275;
	public int ActivityTypeId;
	public const int __KEY_ActivityDesc = 24157;
	/// <summary>
	/// String fields start as string.Empty rather than null so Enco and EncoSize can read .Length
	/// directly; assigning null to one makes both of them throw.
	/// </summary>
	public string ActivityDesc = string.Empty;
	public const int __KEY_Res = 25163;
	public string Res = string.Empty;
	/// <summary>
	/// Builds an instance straight from a serialized buffer; buff must not be null, since Deco
	/// reads buff.Length before anything else.
	/// </summary>
	public DBGuildActivityGift(byte[] buff){
		Deco(buff);
	}
	/// <summary>
	/// Leaves every field at its default (0, '\0' or empty), which Enco treats as absent and does
	/// not write.
	/// </summary>
	public DBGuildActivityGift(){
	}
	/// <summary>
	/// Reads a stream of entries, each a 4-byte header parsed by ParseKL followed by Vlen value
	/// bytes. A field whose key does not appear keeps the value it had before the call. If a key
	/// appears twice, the later value wins.
	/// </summary>
	public override void Deco(byte[] buff){
		int index = 0;
		while (index < buff.Length) {
			// Fewer than 4 remaining bytes cannot hold a header, so decoding stops and keeps the
			// fields read so far.
			if(buff.Length - index < 4){
				break;
			}
			keyLen kl = MSerialize.ParseKL(buff, index);
			index += 4;
			// A negative length, or one that runs past the end, stops decoding before Array.Copy
			// can go out of range. For a 10-byte buffer, index is 4 after the first header, so
			// Vlen may be at most 6.
			if(kl.Vlen < 0 || kl.Vlen > buff.Length - index){
				break;
			}
			// The value is copied into its own array so each Parse helper sees only this entry's
			// bytes.
			byte[] tmpbyte = new byte[kl.Vlen];
			System.Array.Copy(buff, index, tmpbyte, 0, (int)kl.Vlen);
			// A key that matches no case is skipped without error, because the index still
			// advances by Vlen after the switch.
			switch(kl.key){
			case __KEY_status:
				status = MSerialize.ParseChar(tmpbyte);
				break;
			case __KEY_playerId:
				playerId = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_Id:
				Id = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_Timestamp:
				Timestamp = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_ActivityTypeId:
				ActivityTypeId = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_ActivityDesc:
				ActivityDesc = MSerialize.ParseString(tmpbyte);
				break;
			case __KEY_Res:
				Res = MSerialize.ParseString(tmpbyte);
				break;
			}
			// Together with the 4 added after ParseKL, each pass consumes 4 + Vlen bytes, which
			// lands the index on the next header.
			index += kl.Vlen;
		}
	}
	/// <summary>
	/// Appends the optional header, then one entry per non-default field in the fixed order below,
	/// reassigning buff after each AppendByte call. Zero numbers, a '\0' status and empty strings
	/// are left out. On a freshly built instance Deco leaves those fields at their defaults, so
	/// leaving them out matches what a fresh decode would hold.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] buff = new byte[0];
		// A null or empty header adds nothing, and the output then begins with the first field
		// entry.
		if(header != null && header.Length > 0){
			buff = MSerialize.AppendByte(buff, header);
		}
		if(status != 0){
			kl.key = __KEY_status;
			// This declared length of 1 is what Deco uses to step over the status value.
			kl.Vlen = 1;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfChar(status));
		}
		if(playerId != 0){
			kl.key = __KEY_playerId;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(playerId));
		}
		if(Id != 0){
			kl.key = __KEY_Id;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Id));
		}
		if(Timestamp != 0){
			kl.key = __KEY_Timestamp;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Timestamp));
		}
		if(ActivityTypeId != 0){
			kl.key = __KEY_ActivityTypeId;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(ActivityTypeId));
		}
		// The string is encoded first so the header carries the encoded byte count, which is what
		// Deco uses to find where the value ends.
		if(ActivityDesc.Length > 0){
			kl.key = __KEY_ActivityDesc;
			byte[] tmpByte = MSerialize.ByteOfString(ActivityDesc);
			kl.Vlen = (short)tmpByte.Length;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, tmpByte);
		}
		if(Res.Length > 0){
			kl.key = __KEY_Res;
			byte[] tmpByte = MSerialize.ByteOfString(Res);
			kl.Vlen = (short)tmpByte.Length;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, tmpByte);
		}
		return buff;
	}
	/// <summary>
	/// Uses the same non-default tests as Enco. Each int entry counts 8 (4-byte header plus 4-byte
	/// value) and status counts 5 (header plus one byte). With playerId = 7, Id = 3 and everything
	/// else default, the result is 16. The header passed to Enco is not part of this count.
	/// </summary>
	public override int EncoSize(){
		int возврат = 0;
		if(status != 0){
			возврат += 5;
		}
		if(playerId != 0){
			возврат += 8;
		}
		if(Id != 0){
			возврат += 8;
		}
		if(Timestamp != 0){
			возврат += 8;
		}
		if(ActivityTypeId != 0){
			возврат += 8;
		}
		// String entries count the string's character count plus the 4-byte header, so an
		// ActivityDesc of "abc" adds 7.
		if(ActivityDesc.Length > 0){
			возврат += ActivityDesc.Length + 4;
		}
		if(Res.Length > 0){
			возврат += Res.Length + 4;
		}
		return возврат;
	}
	/// <summary>
	/// Prints every field as name=value, including defaults that Enco leaves out. Strings are
	/// wrapped in double quotes without escaping, and a comma follows the last pair as well, giving
	/// a result that ends in ",}". status is a char, so concatenation shows the character itself
	/// rather than its numeric code.
	/// </summary>
	public override string ToString(){
		string str = "{";
		str += "status=" + status + ",";
		str += "playerId=" + playerId + ",";
		str += "Id=" + Id + ",";
		str += "Timestamp=" + Timestamp + ",";
		str += "ActivityTypeId=" + ActivityTypeId + ",";
		str += "ActivityDesc=\"" + ActivityDesc + "\",";
		str += "Res=\"" + Res + "\",";
		str += "}";
		return str;
	}
}
/// <summary>
/// Uses the same key-length-value scheme with twenty int fields only, so every entry Enco writes is
/// a 4-byte header plus a 4-byte value.
/// </summary>
public class DBLordwarContext : MSerialize {
	public const int __KEY_ActivityId = 6433;
	public int ActivityId;
	public const int __KEY_TemplateId = 16292;
	public int TemplateId;
	public const int __KEY_StartTime = 18424;
	public int StartTime;
	public const int __KEY_StopTime = 20922;
	public int StopTime;
	public const int __KEY_DeclareStopTime = 27246;
	public int DeclareStopTime;
	public const int __KEY_FightDuration = 18345;
	public int FightDuration;
	public const int __KEY_IsRedeclareEnable = 31385;
	public int IsRedeclareEnable;
	public const int __KEY_IsRookiePlayable = 25448;
	public int IsRookiePlayable;
	public const int __KEY_DeclareCooldown = 30282;
	public int DeclareCooldown;
	public const int __KEY_IsNeedMatching = 5840;
	public int IsNeedMatching;
	public const int __KEY_MatchingNumber = 31681;
	public int MatchingNumber;
	public const int __KEY_IsNotifyWhenActivityEnd = 9452;
	public int IsNotifyWhenActivityEnd;
	public const int __KEY_InitRemainTimes = 16151;
	public int InitRemainTimes;
	public const int __KEY_BattleEndDelay = 14459;
	public int BattleEndDelay;
	public const int __KEY_MatchInterval = 28423;
	public int MatchInterval;
	public const int __KEY_MatchMaxCount = 22285;
	public int MatchMaxCount;
	/// <summary>
	/// This key has the same value as Status in DBLordwarGuildDefTown. Keys only need to be unique
	/// within one class, because each Deco switches only on its own constants.
	/// </summary>
	public const int __KEY_Status = 18741;
	public int Status;
	public const int __KEY_NextBattleId = 24465;
	public int NextBattleId;
	public const int __KEY_NextDeclareId = 8339;
	public int NextDeclareId;
	public const int __KEY_NextMatchTime = 18444;
	public int NextMatchTime;
	/// <summary>
	/// buff must not be null; Deco reads its Length first.
	/// </summary>
	public DBLordwarContext(byte[] buff){
		Deco(buff);
	}
	public DBLordwarContext(){
	}
	/// <summary>
	/// Runs the same header-then-value walk as the other classes. Missing keys leave their fields
	/// unchanged, and unknown keys are stepped over by their declared length.
	/// </summary>
	public override void Deco(byte[] buff){
		int index = 0;
		while (index < buff.Length) {
			if(buff.Length - index < 4){
				break;
			}
			keyLen kl = MSerialize.ParseKL(buff, index);
			index += 4;
			// Rejects negative or overrunning lengths before the copy; decoding then stops and
			// keeps the fields already set.
			if(kl.Vlen < 0 || kl.Vlen > buff.Length - index){
				break;
			}
			byte[] tmpbyte = new byte[kl.Vlen];
			System.Array.Copy(buff, index, tmpbyte, 0, (int)kl.Vlen);
			switch(kl.key){
			case __KEY_ActivityId:
				// The whole value slice is handed to ParseInt whatever its length; Vlen only
				// decides how far the index moves afterwards.
				ActivityId = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_TemplateId:
				TemplateId = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_StartTime:
				StartTime = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_StopTime:
				StopTime = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_DeclareStopTime:
				DeclareStopTime = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_FightDuration:
				FightDuration = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_IsRedeclareEnable:
				IsRedeclareEnable = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_IsRookiePlayable:
				IsRookiePlayable = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_DeclareCooldown:
				DeclareCooldown = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_IsNeedMatching:
				IsNeedMatching = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_MatchingNumber:
				MatchingNumber = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_IsNotifyWhenActivityEnd:
				IsNotifyWhenActivityEnd = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_InitRemainTimes:
				InitRemainTimes = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_BattleEndDelay:
				BattleEndDelay = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_MatchInterval:
				MatchInterval = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_MatchMaxCount:
				MatchMaxCount = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_Status:
				Status = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_NextBattleId:
				NextBattleId = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_NextDeclareId:
				NextDeclareId = MSerialize.ParseInt(tmpbyte); break;
			case __KEY_NextMatchTime:
				NextMatchTime = MSerialize.ParseInt(tmpbyte); break;
			}
			index += kl.Vlen;
		}
	}
	/// <summary>
	/// Writes entries in declaration order, from ActivityId to NextMatchTime, after the optional
	/// header. Any field equal to 0 is left out entirely, so a fresh decode leaves it at 0.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] buff = new byte[0];
		if(header != null && header.Length > 0){
			buff = MSerialize.AppendByte(buff, header);
		}
		// Each block writes the key/length header first and then the value, because Deco expects a
		// header at every entry boundary.
		if(ActivityId != 0){
			kl.key = __KEY_ActivityId;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(ActivityId));
		}
		if(TemplateId != 0){
			kl.key = __KEY_TemplateId;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(TemplateId));
		}
		if(StartTime != 0){
			kl.key = __KEY_StartTime;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(StartTime));
		}
		if(StopTime != 0){
			kl.key = __KEY_StopTime;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(StopTime));
		}
		if(DeclareStopTime != 0){
			kl.key = __KEY_DeclareStopTime;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(DeclareStopTime));
		}
		if(FightDuration != 0){
			kl.key = __KEY_FightDuration;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(FightDuration));
		}
		if(IsRedeclareEnable != 0){
			kl.key = __KEY_IsRedeclareEnable;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(IsRedeclareEnable));
		}
		if(IsRookiePlayable != 0){
			kl.key = __KEY_IsRookiePlayable;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(IsRookiePlayable));
		}
		if(DeclareCooldown != 0){
			kl.key = __KEY_DeclareCooldown;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(DeclareCooldown));
		}
		if(IsNeedMatching != 0){
			kl.key = __KEY_IsNeedMatching;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(IsNeedMatching));
		}
		if(MatchingNumber != 0){
			kl.key = __KEY_MatchingNumber;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(MatchingNumber));
		}
		if(IsNotifyWhenActivityEnd != 0){
			kl.key = __KEY_IsNotifyWhenActivityEnd;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(IsNotifyWhenActivityEnd));
		}
		if(InitRemainTimes != 0){
			kl.key = __KEY_InitRemainTimes;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(InitRemainTimes));
		}
		if(BattleEndDelay != 0){
			kl.key = __KEY_BattleEndDelay;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(BattleEndDelay));
		}
		if(MatchInterval != 0){
			kl.key = __KEY_MatchInterval;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(MatchInterval));
		}
		if(MatchMaxCount != 0){
			kl.key = __KEY_MatchMaxCount;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(MatchMaxCount));
		}
		if(Status != 0){
			kl.key = __KEY_Status;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Status));
		}
		if(NextBattleId != 0){
			kl.key = __KEY_NextBattleId;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(NextBattleId));
		}
		if(NextDeclareId != 0){
			kl.key = __KEY_NextDeclareId;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(NextDeclareId));
		}
		if(NextMatchTime != 0){
			kl.key = __KEY_NextMatchTime;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(NextMatchTime));
		}
		return buff;
	}
	/// <summary>
	/// Adds 8 per non-zero field: all twenty non-zero gives 160. All zero gives 0, and Enco then
	/// returns only the header bytes.
	/// </summary>
	public override int EncoSize(){
		int возврат = 0;
		if(ActivityId != 0){
			возврат += 8;
		}
		if(TemplateId != 0){
			возврат += 8;
		}
		if(StartTime != 0){
			возврат += 8;
		}
		if(StopTime != 0){
			возврат += 8;
		}
		if(DeclareStopTime != 0){
			возврат += 8;
		}
		if(FightDuration != 0){
			возврат += 8;
		}
		if(IsRedeclareEnable != 0){
			возврат += 8;
		}
		if(IsRookiePlayable != 0){
			возврат += 8;
		}
		if(DeclareCooldown != 0){
			возврат += 8;
		}
		if(IsNeedMatching != 0){
			возврат += 8;
		}
		if(MatchingNumber != 0){
			возврат += 8;
		}
		if(IsNotifyWhenActivityEnd != 0){
			возврат += 8;
		}
		if(InitRemainTimes != 0){
			возврат += 8;
		}
		if(BattleEndDelay != 0){
			возврат += 8;
		}
		if(MatchInterval != 0){
			возврат += 8;
		}
		if(MatchMaxCount != 0){
			возврат += 8;
		}
		if(Status != 0){
			возврат += 8;
		}
		if(NextBattleId != 0){
			возврат += 8;
		}
		if(NextDeclareId != 0){
			возврат += 8;
		}
		if(NextMatchTime != 0){
			возврат += 8;
		}
		return возврат;
	}
	/// <summary>
	/// Lists all twenty fields in declaration order with a trailing comma before the closing brace,
	/// zeros included.
	/// </summary>
	public override string ToString(){
		string str = "{";
		str += "ActivityId=" + ActivityId + ",";
		str += "TemplateId=" + TemplateId + ",";
		str += "StartTime=" + StartTime + ",";
		str += "StopTime=" + StopTime + ",";
		str += "DeclareStopTime=" + DeclareStopTime + ",";
		str += "FightDuration=" + FightDuration + ",";
		str += "IsRedeclareEnable=" + IsRedeclareEnable + ",";
		str += "IsRookiePlayable=" + IsRookiePlayable + ",";
		str += "DeclareCooldown=" + DeclareCooldown + ",";
		str += "IsNeedMatching=" + IsNeedMatching + ",";
		str += "MatchingNumber=" + MatchingNumber + ",";
		str += "IsNotifyWhenActivityEnd=" + IsNotifyWhenActivityEnd + ",";
		str += "InitRemainTimes=" + InitRemainTimes + ",";
		str += "BattleEndDelay=" + BattleEndDelay + ",";
		str += "MatchInterval=" + MatchInterval + ",";
		str += "MatchMaxCount=" + MatchMaxCount + ",";
		str += "Status=" + Status + ",";
		str += "NextBattleId=" + NextBattleId + ",";
		str += "NextDeclareId=" + NextDeclareId + ",";
		str += "NextMatchTime=" + NextMatchTime + ",";
		str += "}";
		return str;
	}
}
/// <summary>
/// Holds nine fields, two of them strings (PlayerName and Town) and the rest ints, using the same
/// entry format. Five of its keys have the same values as the matching fields in
/// DBLordwarGuildDefTown.
/// </summary>
public class DBLordwarGuildLoadTown : MSerialize {
	public const int __KEY_PlayerName = 32485;
	public string PlayerName = string.Empty;
	public const int __KEY_PlayerId = 27535;
	public int PlayerId;
	public const int __KEY_Position = 27744;
	public int Position;
	public const int __KEY_Level = 17489;
	public int Level;
	public const int __KEY_LoadCount = 28390;
	public int LoadCount;
	public const int __KEY_LastLoadTime = 5828;
	public int LastLoadTime;
	public const int __KEY_IsReady = 5494;
	public int IsReady;
	public const int __KEY_PlaceLevel = 10252;
	public int PlaceLevel;
	public const int __KEY_Town = 2155;
	public string Town = string.Empty;
	/// <summary>
	/// Decodes immediately; a null buff throws as soon as Deco reads its Length.
	/// </summary>
	public DBLordwarGuildLoadTown(byte[] buff){
		Deco(buff);
	}
	public DBLordwarGuildLoadTown(){
	}
	/// <summary>
	/// Fills fields by key, so entry order in the buffer does not matter. An entry with a length of
	/// 0 still reaches its case and passes an empty array to the parser.
	/// </summary>
	public override void Deco(byte[] buff){
		int index = 0;
		while (index < buff.Length) {
			// A trailing fragment shorter than a header ends decoding quietly.
			if(buff.Length - index < 4){
				break;
			}
			keyLen kl = MSerialize.ParseKL(buff, index);
			index += 4;
			// A bad length ends the loop, so entries after it are never read, even valid ones.
			if(kl.Vlen < 0 || kl.Vlen > buff.Length - index){
				break;
			}
			byte[] tmpbyte = new byte[kl.Vlen];
			System.Array.Copy(buff, index, tmpbyte, 0, (int)kl.Vlen);
			switch(kl.key){
			case __KEY_PlayerName:
				PlayerName = MSerialize.ParseString(tmpbyte);
				break;
			case __KEY_PlayerId:
				PlayerId = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_Position:
				Position = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_Level:
				Level = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_LoadCount:
				LoadCount = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_LastLoadTime:
				LastLoadTime = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_IsReady:
				IsReady = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_PlaceLevel:
				PlaceLevel = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_Town:
				Town = MSerialize.ParseString(tmpbyte);
				break;
			}
			// Advancing by the declared length keeps the walk aligned even when the key was not
			// recognized.
			index += kl.Vlen;
		}
	}
	/// <summary>
	/// Writes PlayerName first and Town last, with the int fields between them. Empty strings and
	/// zero ints are left out.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] buff = new byte[0];
		if(header != null && header.Length > 0){
			buff = MSerialize.AppendByte(buff, header);
		}
		// An empty PlayerName is left out, and Deco on a fresh instance then keeps string.Empty,
		// not null.
		if(PlayerName.Length > 0){
			kl.key = __KEY_PlayerName;
			// The header length is taken from these encoded bytes, not from PlayerName.Length.
			byte[] tmpByte = MSerialize.ByteOfString(PlayerName);
			kl.Vlen = (short)tmpByte.Length;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, tmpByte);
		}
		if(PlayerId != 0){
			kl.key = __KEY_PlayerId;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(PlayerId));
		}
		if(Position != 0){
			kl.key = __KEY_Position;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Position));
		}
		if(Level != 0){
			kl.key = __KEY_Level;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Level));
		}
		if(LoadCount != 0){
			kl.key = __KEY_LoadCount;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(LoadCount));
		}
		if(LastLoadTime != 0){
			kl.key = __KEY_LastLoadTime;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(LastLoadTime));
		}
		if(IsReady != 0){
			kl.key = __KEY_IsReady;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(IsReady));
		}
		if(PlaceLevel != 0){
			kl.key = __KEY_PlaceLevel;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(PlaceLevel));
		}
		if(Town.Length > 0){
			kl.key = __KEY_Town;
			byte[] tmpByte = MSerialize.ByteOfString(Town);
			kl.Vlen = (short)tmpByte.Length;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, tmpByte);
		}
		return buff;
	}
	/// <summary>
	/// Uses string character counts for the two string fields. With PlayerName "Ann", Level 5 and
	/// everything else default, the result is (3 + 4) + 8 = 15.
	/// </summary>
	public override int EncoSize(){
		int возврат = 0;
		if(PlayerName.Length > 0){
			возврат += PlayerName.Length + 4;
		}
		if(PlayerId != 0){
			возврат += 8;
		}
		if(Position != 0){
			возврат += 8;
		}
		if(Level != 0){
			возврат += 8;
		}
		if(LoadCount != 0){
			возврат += 8;
		}
		if(LastLoadTime != 0){
			возврат += 8;
		}
		if(IsReady != 0){
			возврат += 8;
		}
		if(PlaceLevel != 0){
			возврат += 8;
		}
		if(Town.Length > 0){
			возврат += Town.Length + 4;
		}
		return возврат;
	}
	/// <summary>
	/// String fields are quoted and int fields are not. Every field appears, even when Enco would
	/// leave it out.
	/// </summary>
	public override string ToString(){
		string str = "{";
		str += "PlayerName=\"" + PlayerName + "\",";
		str += "PlayerId=" + PlayerId + ",";
		str += "Position=" + Position + ",";
		str += "Level=" + Level + ",";
		str += "LoadCount=" + LoadCount + ",";
		str += "LastLoadTime=" + LastLoadTime + ",";
		str += "IsReady=" + IsReady + ",";
		str += "PlaceLevel=" + PlaceLevel + ",";
		str += "Town=\"" + Town + "\",";
		str += "}";
		return str;
	}
}
/// <summary>
/// Holds eight fields in the same entry format. PlayerName, PlayerId, Position, Level and Town use
/// the same key values as in DBLordwarGuildLoadTown, and Status uses the same key as in
/// DBLordwarContext.
/// </summary>
public class DBLordwarGuildDefTown : MSerialize {
	public const int __KEY_OrderId = 10366;
	public int OrderId;
	public const int __KEY_IndexId = 26066;
	public int IndexId;
	public const int __KEY_Status = 18741;
	public int Status;
	public const int __KEY_PlayerId = 27535;
	public int PlayerId;
	public const int __KEY_PlayerName = 32485;
	public string PlayerName = string.Empty;
	public const int __KEY_Position = 27744;
	public int Position;
	public const int __KEY_Level = 17489;
	public int Level;
	public const int __KEY_Town = 2155;
	public string Town = string.Empty;
	/// <summary>
	/// Like the other buffer constructors, this one needs a non-null buff.
	/// </summary>
	public DBLordwarGuildDefTown(byte[] buff){
		Deco(buff);
	}
	public DBLordwarGuildDefTown(){
	}
	/// <summary>
	/// Fills fields by key, so a buffer produced by Enco, whatever the order of its entries,
	/// decodes the same.
	/// </summary>
	public override void Deco(byte[] buff){
		int index = 0;
		while (index < buff.Length) {
			if(buff.Length - index < 4){
				break;
			}
			keyLen kl = MSerialize.ParseKL(buff, index);
			index += 4;
			// Negative or overrunning lengths stop decoding here, so Array.Copy never reads past
			// the buffer.
			if(kl.Vlen < 0 || kl.Vlen > buff.Length - index){
				break;
			}
			byte[] tmpbyte = new byte[kl.Vlen];
			System.Array.Copy(buff, index, tmpbyte, 0, (int)kl.Vlen);
			// Fields whose keys are absent from the buffer keep their current values.
			switch(kl.key){
			case __KEY_OrderId:
				OrderId = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_IndexId:
				IndexId = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_Status:
				Status = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_PlayerId:
				PlayerId = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_PlayerName:
				PlayerName = MSerialize.ParseString(tmpbyte);
				break;
			case __KEY_Position:
				Position = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_Level:
				Level = MSerialize.ParseInt(tmpbyte);
				break;
			case __KEY_Town:
				Town = MSerialize.ParseString(tmpbyte);
				break;
			}
			index += kl.Vlen;
		}
	}
	/// <summary>
	/// Writes OrderId, IndexId, Status and PlayerId before PlayerName, an order that differs from
	/// DBLordwarGuildLoadTown. Deco matches by key, so this order has no effect on decoding.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] buff = new byte[0];
		if(header != null && header.Length > 0){
			buff = MSerialize.AppendByte(buff, header);
		}
		if(OrderId != 0){
			kl.key = __KEY_OrderId;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(OrderId));
		}
		if(IndexId != 0){
			kl.key = __KEY_IndexId;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(IndexId));
		}
		if(Status != 0){
			kl.key = __KEY_Status;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Status));
		}
		if(PlayerId != 0){
			kl.key = __KEY_PlayerId;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(PlayerId));
		}
		// Only a non-empty name produces an entry, and its length comes from the encoded bytes.
		if(PlayerName.Length > 0){
			kl.key = __KEY_PlayerName;
			byte[] tmpByte = MSerialize.ByteOfString(PlayerName);
			kl.Vlen = (short)tmpByte.Length;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, tmpByte);
		}
		if(Position != 0){
			kl.key = __KEY_Position;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Position));
		}
		if(Level != 0){
			kl.key = __KEY_Level;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Level));
		}
		if(Town.Length > 0){
			kl.key = __KEY_Town;
			byte[] tmpByte = MSerialize.ByteOfString(Town);
			kl.Vlen = (short)tmpByte.Length;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, tmpByte);
		}
		return buff;
	}
	/// <summary>
	/// Counts 8 for each non-zero int and the character count plus 4 for each non-empty string.
	/// With OrderId 2 and Town "ab", the result is 8 + 6 = 14.
	/// </summary>
	public override int EncoSize(){
		int возврат = 0;
		if(OrderId != 0){
			возврат += 8;
		}
		if(IndexId != 0){
			возврат += 8;
		}
		if(Status != 0){
			возврат += 8;
		}
		if(PlayerId != 0){
			возврат += 8;
		}
		if(PlayerName.Length > 0){
			возврат += PlayerName.Length + 4;
		}
		if(Position != 0){
			возврат += 8;
		}
		if(Level != 0){
			возврат += 8;
		}
		if(Town.Length > 0){
			возврат += Town.Length + 4;
		}
		return возврат;
	}
	/// <summary>
	/// Dumps all eight fields with quoted strings and a trailing comma before the closing brace.
	/// </summary>
	public override string ToString(){
		string str = "{";
		str += "OrderId=" + OrderId + ",";
		str += "IndexId=" + IndexId + ",";
		str += "Status=" + Status + ",";
		str += "PlayerId=" + PlayerId + ",";
		str += "PlayerName=\"" + PlayerName + "\",";
		str += "Position=" + Position + ",";
		str += "Level=" + Level + ",";
		str += "Town=\"" + Town + "\",";
		str += "}";
		return str;
	}
}
