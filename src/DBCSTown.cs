/*
 * Converts one record to and from a flat byte buffer of key-length-value entries, and back again.
 * The byte-array constructor hands the buffer to Deco. Deco walks the entries and fills the scalar
 * fields, appending to the lists for list keys. Enco writes the same keys, but only for non-zero
 * numbers, non-empty strings and the elements present in each list. EncoSize predicts how many
 * bytes Enco adds after any header, and nested objects are written by their own Enco and EncoSize.
 * ToString renders every field as brace-delimited text.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Scalar fields map one-to-one to a numeric key. List fields take one entry per repeated key, so
/// the key order inside a buffer does not matter to Deco.
/// </summary>
public class DBCSTown : MSerialize
{		
	/// <summary>
	/// Fills the fields straight from an encoded buffer. The lists start empty here, so the result
	/// holds only what the buffer carries.
	/// </summary>
	public DBCSTown(byte[] buff)
	{
		Deco(buff);
	}
	/// <summary>
	/// Leaves every number at zero, every string empty and every list empty. Enco on such an object
	/// emits nothing beyond the header it is given.
	/// </summary>
	public DBCSTown()
	{
	}
	/// <summary>
	/// String fields start as string.Empty rather than null. Enco and EncoSize read .Length without
	/// a null check, and Deco leaves the field unchanged when its key is absent.
	/// </summary>
	public string NickName = string.Empty;
	/// <summary>
	/// A zero number is never written by Enco. After a round trip, an absent key and a stored zero
	/// both decode to zero.
	/// </summary>
	public short Medal;
	public int CrystalNumber;
	public short CastleLevel;
	public short Level;
	public int Country;
	public int Experience;
	public int m_nRank;
	/// <summary>
	/// The char fields travel as a single value byte. Enco and EncoSize give them a length of 1,
	/// not the two bytes of a .NET char.
	/// </summary>
	public char LikeTimes;
	public short MedalForDailyGift;
	public char ClickPraise;
	public int FirstRechargeCountDown;
	public int FirstRechargeDisplayStartTime;
	public char HaveFinishFirstMoney;
	public string PveInfoes = string.Empty;
	public string AchievementInfo = string.Empty;
	public int HeartNumber;
	public int HeartStartTime;
	public int ProtectStartTime;
	public int ProtectTime;
	public int PlayerAccountId;
	public int Blood1;
	public int Blood2;
	public int Blood3;
	public int Blood4;
	public int SpiritNum;
	public string CastleStyle = string.Empty;
	public string TaskInfo = string.Empty;
	public short CastleChallengeStage;
	public int CastleChallengeOpponentAccountId;
	public int CastleChallengeEndTime;
	public char CastleChallengeStars;
	public char DailyTaskOfDay;
	public char ShareTime;
	public string BoughtProducts = string.Empty;
	public string BoughtProductInfo = string.Empty;
	public string ResExchangeInfo = string.Empty;
	public string CastleChallengeBonus = string.Empty;
	public int mGuildId;
	public string mGuildName = string.Empty;
	public short mWorldChatOff;
	public int HeroPiece;
	public int SummonEnergy;
	public int SummonGreenFreeTime;
	public int SummonBlueTypeFreeTime;
	public int SummonPurpleTypeFreeTime;
	public int DailyBloodExpTradeCount;
	public int PayVPCurrentId;
	public int PayVPCurrentStartTime;
	public int PayVPLastExpiryTime;
	public int PayUSL;
	public int PayUPC;
	public char LanguageType;
	public char DailySignLastIndex;
	public int DailySignLastTime;
	public int VIPExtLevel;
	public int RecvMailCount;
	/// <summary>
	/// Each element becomes its own entry with the same key and an 8-byte value. Decoding that
	/// buffer again appends the elements back in their written order.
	/// </summary>
	public List<long> RevengeToken = new List<long>();
	/// <summary>
	/// Each nested object is stored as one entry whose value is that object's own encoding without
	/// a header. It is rebuilt through its byte-array constructor.
	/// </summary>
	public List<PlayerBuff> PlayerBuffs = new List<PlayerBuff>();
	public List<int> DailyBloodExpTradeTypeCount = new List<int>();
	public List<int> DailyTasks = new List<int>();
	public List<DBMonsterInformation> Monsters = new List<DBMonsterInformation>();
	public List<DBGift> Gifts = new List<DBGift>();
	public List<DBPayOrder> PayOrders = new List<DBPayOrder>();
	public List<DBGuildContributeCD> GuildContributeCDs = new List<DBGuildContributeCD>();
	public List<DBHeroInformation> Heroes = new List<DBHeroInformation>();
	public List<DBFacility> Facilities = new List<DBFacility>();
 	/// <summary>
 	/// Reads entries until the buffer is used up or an entry does not fit. Scalar keys overwrite,
 	/// so a key repeated in the buffer keeps its last value. List keys append to the lists already
 	/// present, so calling Deco twice on one object duplicates their elements.
 	/// </summary>
 	public override void Deco(byte[] buff)
	{
		// The cursor `at` only moves forward, by a 4-byte header and then by the entry's value
		// length.
		int length = buff.Length;
		int at = 0;
		while( at < length)
		{
			// Fewer than 4 bytes left cannot hold a header. Trailing bytes shorter than that are
			// ignored rather than read past the end.
			if ( length - at < 4)
				break;
			// ParseKL reads the key and the value length from the 4 bytes at the cursor, and the
			// cursor then moves past them.
			keyLen kl = ParseKL( buff, at);
			at = at + 4;
			// A negative length, or one longer than what is left, stops decoding and keeps the
			// fields read so far. Take a 10-byte buffer: a 2-byte entry takes bytes 0 to 5. The
			// next header takes bytes 6 to 9 and claims 4 value bytes, but 0 are left, so the loop
			// ends.
			if ( kl.Vlen < 0 || kl.Vlen > length - at)
				break;
			// The value is copied into its own array, so each Parse call and nested constructor
			// sees only its entry and reads from index 0.
			byte[] subB = new byte[kl.Vlen];
			Array.Copy(buff, at, subB, 0, kl.Vlen);
			// No default case is present. An unknown key matches nothing, and its value is skipped
			// by the cursor step at the end of the loop, so newer keys do not stop decoding.
			switch(kl.key)
			{
			case 20579:
				{
					// A string value uses the whole entry, with no terminator or inner length. Its
					// size comes only from the entry length.
					NickName = ParseString(subB);
					break;
				}
			case 31355:
				{
					Medal = ParseShort(subB);
					break;
				}
			case 29564:
				{
					CrystalNumber = ParseInt(subB);
					break;
				}
			case 24368:
				{
					CastleLevel = ParseShort(subB);
					break;
				}
			case 31960:
				{
					Level = ParseShort(subB);
					break;
				}
			case 26863:
				{
					Country = ParseInt(subB);
					break;
				}
			case 22365:
				{
					Experience = ParseInt(subB);
					break;
				}
			case 20073:
				{
					m_nRank = ParseInt(subB);
					break;
				}
			case 16329:
				{
					LikeTimes = ParseChar(subB);
					break;
				}
			case 26587:
				{
					MedalForDailyGift = ParseShort(subB);
					break;
				}
			case 1858:
				{
					ClickPraise = ParseChar(subB);
					break;
				}
			case 14265:
				{
					FirstRechargeCountDown = ParseInt(subB);
					break;
				}
			case 13289:
				{
					FirstRechargeDisplayStartTime = ParseInt(subB);
					break;
				}
			case 20949:
				{
					HaveFinishFirstMoney = ParseChar(subB);
					break;
				}
			case 30098:
				{
					PveInfoes = ParseString(subB);
					break;
				}
			case 30196:
				{
					AchievementInfo = ParseString(subB);
					break;
				}
			case 16072:
				{
					HeartNumber = ParseInt(subB);
					break;
				}
			case 32168:
				{
					HeartStartTime = ParseInt(subB);
					break;
				}
			case 10875:
				{
					ProtectStartTime = ParseInt(subB);
					break;
				}
			case 2697:
				{
					ProtectTime = ParseInt(subB);
					break;
				}
			case 8012:
				{
					PlayerAccountId = ParseInt(subB);
					break;
				}
			case 31330:
				{
					Blood1 = ParseInt(subB);
					break;
				}
			case 31331:
				{
					Blood2 = ParseInt(subB);
					break;
				}
			case 31332:
				{
					Blood3 = ParseInt(subB);
					break;
				}
			case 31333:
				{
					Blood4 = ParseInt(subB);
					break;
				}
			case 30374:
				{
					SpiritNum = ParseInt(subB);
					break;
				}
			case 29704:
				{
					CastleStyle = ParseString(subB);
					break;
				}
			case 2288:
				{
					TaskInfo = ParseString(subB);
					break;
				}
			case 8431:
				{
					CastleChallengeStage = ParseShort(subB);
					break;
				}
			case 18615:
				{
					CastleChallengeOpponentAccountId = ParseInt(subB);
					break;
				}
			case 580:
				{
					CastleChallengeEndTime = ParseInt(subB);
					break;
				}
			case 7008:
				{
					CastleChallengeStars = ParseChar(subB);
					break;
				}
			case 27377:
				{
					DailyTaskOfDay = ParseChar(subB);
					break;
				}
			case 23314:
				{
					ShareTime = ParseChar(subB);
					break;
				}
			case 7960:
				{
					BoughtProducts = ParseString(subB);
					break;
				}
			case 21145:
				{
					BoughtProductInfo = ParseString(subB);
					break;
				}
			case 29696:
				{
					ResExchangeInfo = ParseString(subB);
					break;
				}
			case 26621:
				{
					CastleChallengeBonus = ParseString(subB);
					break;
				}
			case 6940:
				{
					mGuildId = ParseInt(subB);
					break;
				}
			case 4570:
				{
					mGuildName = ParseString(subB);
					break;
				}
			case 32178:
				{
					mWorldChatOff = ParseShort(subB);
					break;
				}
			case 10633:
				{
					HeroPiece = ParseInt(subB);
					break;
				}
			case 12920:
				{
					SummonEnergy = ParseInt(subB);
					break;
				}
			case 14036:
				{
					SummonGreenFreeTime = ParseInt(subB);
					break;
				}
			case 29661:
				{
					SummonBlueTypeFreeTime = ParseInt(subB);
					break;
				}
			case 4651:
				{
					SummonPurpleTypeFreeTime = ParseInt(subB);
					break;
				}
			case 30496:
				{
					DailyBloodExpTradeCount = ParseInt(subB);
					break;
				}
			case 19701:
				{
					PayVPCurrentId = ParseInt(subB);
					break;
				}
			case 14429:
				{
					PayVPCurrentStartTime = ParseInt(subB);
					break;
				}
			case 18717:
				{
					PayVPLastExpiryTime = ParseInt(subB);
					break;
				}
			case 30141:
				{
					PayUSL = ParseInt(subB);
					break;
				}
			case 29739:
				{
					PayUPC = ParseInt(subB);
					break;
				}
			case 30456:
				{
					LanguageType = ParseChar(subB);
					break;
				}
			case 27840:
				{
					DailySignLastIndex = ParseChar(subB);
					break;
				}
			case 23986:
				{
					DailySignLastTime = ParseInt(subB);
					break;
				}
			case 9445:
				{
					VIPExtLevel = ParseInt(subB);
					break;
				}
			case 11027:
				{
					RecvMailCount = ParseInt(subB);
					break;
				}
			case 32625:
				{
					// The list keys add one element per entry instead of replacing the field.
					RevengeToken.Add(ParseInt64(subB));
					break;
				}
			case 14724:
				{
					// The nested type decodes its own entries from the copied slice, so its keys
					// are read separately from this object's keys.
					PlayerBuffs.Add(new PlayerBuff( subB));
					break;
				}
			case 30705:
				{
					DailyBloodExpTradeTypeCount.Add(ParseInt(subB));
					break;
				}
			case 2629:
				{
					DailyTasks.Add(ParseInt(subB));
					break;
				}
			case 18560:
				{
					Monsters.Add(new DBMonsterInformation( subB));
					break;
				}
			case 7370:
				{
					Gifts.Add(new DBGift( subB));
					break;
				}
			case 13330:
				{
					PayOrders.Add(new DBPayOrder( subB));
					break;
				}
			case 21474:
				{
					GuildContributeCDs.Add(new DBGuildContributeCD( subB));
					break;
				}
			case 28343:
				{
					Heroes.Add(new DBHeroInformation( subB));
					break;
				}
			case 20243:
				{
					Facilities.Add(new DBFacility( subB));
					break;
				}
			}
			// The step uses the length from the header, not what the parser read. A value longer
			// than its type needs still leaves the cursor at the next entry.
			at = at + kl.Vlen;
		}
	}
	/// <summary>
	/// Builds the buffer as the header bytes followed by the entries in a fixed order. Scalars come
	/// first, then each list's elements in list order. The result decodes back with Deco, which
	/// does not depend on this order.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		byte[] buffersize = new byte[0];
		keyLen kl ;
		// A null or empty header yields a buffer of entries only. Callers encoding nested objects
		// pass null for that reason.
		if ( header != null && header.Length > 0)
			buffersize = AppendByte( buffersize,header);
		// An empty string is skipped entirely, matching Deco, which keeps string.Empty when no
		// entry is found.
		if ( NickName.Length > 0)
		{
			kl.key = 20579;
			byte[] subByte = ByteOfString( NickName);
			// The length is the byte count after ByteOfString encodes the text, which can differ
			// from the character count that the check above uses.
			kl.Vlen = (short)subByte.Length;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,subByte);
		}
		// Zero is the skip value, so a field set to 0 produces no bytes. For example, a 3-byte
		// header plus a Medal of 5 gives 3 + 4 + 2 = 9 bytes.
		if ( Medal != 0)
		{
			kl.key = 31355;
			// The declared length must match the bytes that follow, or Deco would read the next
			// entry from the wrong offset.
			kl.Vlen = 2;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfShort( Medal));
		}
		if ( CrystalNumber != 0)
		{
			kl.key = 29564;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( CrystalNumber));
		}
		if ( CastleLevel != 0)
		{
			kl.key = 24368;
			kl.Vlen = 2;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfShort( CastleLevel));
		}
		if ( Level != 0)
		{
			kl.key = 31960;
			kl.Vlen = 2;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfShort( Level));
		}
		if ( Country != 0)
		{
			kl.key = 26863;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( Country));
		}
		if ( Experience != 0)
		{
			kl.key = 22365;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( Experience));
		}
		if ( m_nRank != 0)
		{
			kl.key = 20073;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( m_nRank));
		}
		// A char compares with zero by its code, so only a char whose code is 0 is omitted.
		if ( LikeTimes != 0)
		{
			kl.key = 16329;
			kl.Vlen = 1;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfChar( LikeTimes));
		}
		if ( MedalForDailyGift != 0)
		{
			kl.key = 26587;
			kl.Vlen = 2;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfShort( MedalForDailyGift));
		}
		if ( ClickPraise != 0)
		{
			kl.key = 1858;
			kl.Vlen = 1;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfChar( ClickPraise));
		}
		if ( FirstRechargeCountDown != 0)
		{
			kl.key = 14265;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( FirstRechargeCountDown));
		}
		if ( FirstRechargeDisplayStartTime != 0)
		{
			kl.key = 13289;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( FirstRechargeDisplayStartTime));
		}
		if ( HaveFinishFirstMoney != 0)
		{
			kl.key = 20949;
			kl.Vlen = 1;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfChar( HaveFinishFirstMoney));
		}
		if ( PveInfoes.Length > 0)
		{
			kl.key = 30098;
			byte[] subByte = ByteOfString( PveInfoes);
			kl.Vlen = (short)subByte.Length;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,subByte);
		}
		if ( AchievementInfo.Length > 0)
		{
			kl.key = 30196;
			byte[] subByte = ByteOfString( AchievementInfo);
			kl.Vlen = (short)subByte.Length;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,subByte);
		}
		if ( HeartNumber != 0)
		{
			kl.key = 16072;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( HeartNumber));
		}
		if ( HeartStartTime != 0)
		{
			kl.key = 32168;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( HeartStartTime));
		}
		if ( ProtectStartTime != 0)
		{
			kl.key = 10875;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( ProtectStartTime));
		}
		if ( ProtectTime != 0)
		{
			kl.key = 2697;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( ProtectTime));
		}
		if ( PlayerAccountId != 0)
		{
			kl.key = 8012;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( PlayerAccountId));
		}
		if ( Blood1 != 0)
		{
			kl.key = 31330;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( Blood1));
		}
		if ( Blood2 != 0)
		{
			kl.key = 31331;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( Blood2));
		}
		if ( Blood3 != 0)
		{
			kl.key = 31332;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( Blood3));
		}
		if ( Blood4 != 0)
		{
			kl.key = 31333;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( Blood4));
		}
		if ( SpiritNum != 0)
		{
			kl.key = 30374;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( SpiritNum));
		}
		if ( CastleStyle.Length > 0)
		{
			kl.key = 29704;
			byte[] subByte = ByteOfString( CastleStyle);
			kl.Vlen = (short)subByte.Length;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,subByte);
		}
		if ( TaskInfo.Length > 0)
		{
			kl.key = 2288;
			byte[] subByte = ByteOfString( TaskInfo);
			kl.Vlen = (short)subByte.Length;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,subByte);
		}
		if ( CastleChallengeStage != 0)
		{
			kl.key = 8431;
			kl.Vlen = 2;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfShort( CastleChallengeStage));
		}
		if ( CastleChallengeOpponentAccountId != 0)
		{
			kl.key = 18615;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( CastleChallengeOpponentAccountId));
		}
		if ( CastleChallengeEndTime != 0)
		{
			kl.key = 580;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( CastleChallengeEndTime));
		}
		if ( CastleChallengeStars != 0)
		{
			kl.key = 7008;
			kl.Vlen = 1;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfChar( CastleChallengeStars));
		}
		if ( DailyTaskOfDay != 0)
		{
			kl.key = 27377;
			kl.Vlen = 1;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfChar( DailyTaskOfDay));
		}
		if ( ShareTime != 0)
		{
			kl.key = 23314;
			kl.Vlen = 1;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfChar( ShareTime));
		}
		if ( BoughtProducts.Length > 0)
		{
			kl.key = 7960;
			byte[] subByte = ByteOfString( BoughtProducts);
			kl.Vlen = (short)subByte.Length;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,subByte);
		}
		if ( BoughtProductInfo.Length > 0)
		{
			kl.key = 21145;
			byte[] subByte = ByteOfString( BoughtProductInfo);
			kl.Vlen = (short)subByte.Length;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,subByte);
		}
		if ( ResExchangeInfo.Length > 0)
		{
			kl.key = 29696;
			byte[] subByte = ByteOfString( ResExchangeInfo);
			kl.Vlen = (short)subByte.Length;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,subByte);
		}
		if ( CastleChallengeBonus.Length > 0)
		{
			kl.key = 26621;
			byte[] subByte = ByteOfString( CastleChallengeBonus);
			kl.Vlen = (short)subByte.Length;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,subByte);
		}
		if ( mGuildId != 0)
		{
			kl.key = 6940;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( mGuildId));
		}
		if ( mGuildName.Length > 0)
		{
			kl.key = 4570;
			byte[] subByte = ByteOfString( mGuildName);
			kl.Vlen = (short)subByte.Length;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,subByte);
		}
		if ( mWorldChatOff != 0)
		{
			kl.key = 32178;
			kl.Vlen = 2;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfShort( mWorldChatOff));
		}
		if ( HeroPiece != 0)
		{
			kl.key = 10633;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( HeroPiece));
		}
		if ( SummonEnergy != 0)
		{
			kl.key = 12920;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( SummonEnergy));
		}
		if ( SummonGreenFreeTime != 0)
		{
			kl.key = 14036;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( SummonGreenFreeTime));
		}
		if ( SummonBlueTypeFreeTime != 0)
		{
			kl.key = 29661;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( SummonBlueTypeFreeTime));
		}
		if ( SummonPurpleTypeFreeTime != 0)
		{
			kl.key = 4651;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( SummonPurpleTypeFreeTime));
		}
		if ( DailyBloodExpTradeCount != 0)
		{
			kl.key = 30496;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( DailyBloodExpTradeCount));
		}
		if ( PayVPCurrentId != 0)
		{
			kl.key = 19701;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( PayVPCurrentId));
		}
		if ( PayVPCurrentStartTime != 0)
		{
			kl.key = 14429;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( PayVPCurrentStartTime));
		}
		if ( PayVPLastExpiryTime != 0)
		{
			kl.key = 18717;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( PayVPLastExpiryTime));
		}
		if ( PayUSL != 0)
		{
			kl.key = 30141;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( PayUSL));
		}
		if ( PayUPC != 0)
		{
			kl.key = 29739;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( PayUPC));
		}
		if ( LanguageType != 0)
		{
			kl.key = 30456;
			kl.Vlen = 1;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfChar( LanguageType));
		}
		if ( DailySignLastIndex != 0)
		{
			kl.key = 27840;
			kl.Vlen = 1;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfChar( DailySignLastIndex));
		}
		if ( DailySignLastTime != 0)
		{
			kl.key = 23986;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( DailySignLastTime));
		}
		if ( VIPExtLevel != 0)
		{
			kl.key = 9445;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( VIPExtLevel));
		}
		if ( RecvMailCount != 0)
		{
			kl.key = 11027;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( RecvMailCount));
		}
		// Lists are written even when their elements are zero, one entry per element. An empty
		// list adds nothing.
		foreach (long item in RevengeToken) 
		{
			kl.key = 32625;
			kl.Vlen = 8;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt64( item));
		}
		foreach (PlayerBuff item in PlayerBuffs) 
		{
			kl.key = 14724;
			// The header length comes from EncoSize, while the bytes come from Enco(null). Those
			// two must agree for each nested type, or every entry after this one is misaligned for
			// Deco.
			kl.Vlen = (short)item.EncoSize();
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,item.Enco(null));
		}
		foreach (int item in DailyBloodExpTradeTypeCount) 
		{
			kl.key = 30705;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( item));
		}
		foreach (int item in DailyTasks) 
		{
			kl.key = 2629;
			kl.Vlen = 4;
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,ByteOfInt( item));
		}
		foreach (DBMonsterInformation item in Monsters) 
		{
			kl.key = 18560;
			kl.Vlen = (short)item.EncoSize();
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,item.Enco(null));
		}
		foreach (DBGift item in Gifts) 
		{
			kl.key = 7370;
			kl.Vlen = (short)item.EncoSize();
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,item.Enco(null));
		}
		foreach (DBPayOrder item in PayOrders) 
		{
			kl.key = 13330;
			kl.Vlen = (short)item.EncoSize();
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,item.Enco(null));
		}
		foreach (DBGuildContributeCD item in GuildContributeCDs) 
		{
			kl.key = 21474;
			kl.Vlen = (short)item.EncoSize();
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,item.Enco(null));
		}
		foreach (DBHeroInformation item in Heroes) 
		{
			kl.key = 28343;
			kl.Vlen = (short)item.EncoSize();
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,item.Enco(null));
		}
		foreach (DBFacility item in Facilities) 
		{
			kl.key = 20243;
			kl.Vlen = (short)item.EncoSize();
			buffersize = AppendByte(buffersize,ByteOfKL(kl));
			buffersize = AppendByte(buffersize,item.Enco(null));
		}
		// The returned array holds the header, if any, plus exactly EncoSize bytes of entries.
		return buffersize;
	}
 	/// <summary>
 	/// Sums the same conditions Enco tests, with 4 header bytes plus the value size per entry. It
 	/// leaves out Enco's header argument. Nested writers use it as an entry length, so any field
 	/// added to Enco needs the matching term here. For example, Medal = 5, Level = 3 and two
 	/// DailyTasks give 6 + 6 + 16 = 28.
 	/// </summary>
 	public override int EncoSize()
	{
		int ret = 0;
		// A string counts its encoded byte length plus 4. A name encoded in 5 bytes adds 9.
		if ( NickName.Length > 0) 
			ret += ByteOfString( NickName).Length + 4;
		// Each fixed-size term is written as value size plus 4 for the key-length header, so that
		// each term lines up with the matching block in Enco.
		if ( Medal != 0) 
			ret += 2 + 4;
		if ( CrystalNumber != 0) 
			ret += 4 + 4;
		if ( CastleLevel != 0) 
			ret += 2 + 4;
		if ( Level != 0) 
			ret += 2 + 4;
		if ( Country != 0) 
			ret += 4 + 4;
		if ( Experience != 0) 
			ret += 4 + 4;
		if ( m_nRank != 0) 
			ret += 4 + 4;
		if ( LikeTimes != 0) 
			ret += 1 + 4;
		if ( MedalForDailyGift != 0) 
			ret += 2 + 4;
		if ( ClickPraise != 0) 
			ret += 1 + 4;
		if ( FirstRechargeCountDown != 0) 
			ret += 4 + 4;
		if ( FirstRechargeDisplayStartTime != 0) 
			ret += 4 + 4;
		if ( HaveFinishFirstMoney != 0) 
			ret += 1 + 4;
		if ( PveInfoes.Length > 0) 
			ret += ByteOfString( PveInfoes).Length + 4;
		if ( AchievementInfo.Length > 0) 
			ret += ByteOfString( AchievementInfo).Length + 4;
		if ( HeartNumber != 0) 
			ret += 4 + 4;
		if ( HeartStartTime != 0) 
			ret += 4 + 4;
		if ( ProtectStartTime != 0) 
			ret += 4 + 4;
		if ( ProtectTime != 0) 
			ret += 4 + 4;
		if ( PlayerAccountId != 0) 
			ret += 4 + 4;
		if ( Blood1 != 0) 
			ret += 4 + 4;
		if ( Blood2 != 0) 
			ret += 4 + 4;
		if ( Blood3 != 0) 
			ret += 4 + 4;
		if ( Blood4 != 0) 
			ret += 4 + 4;
		if ( SpiritNum != 0) 
			ret += 4 + 4;
		if ( CastleStyle.Length > 0) 
			ret += ByteOfString( CastleStyle).Length + 4;
		if ( TaskInfo.Length > 0) 
			ret += ByteOfString( TaskInfo).Length + 4;
		if ( CastleChallengeStage != 0) 
			ret += 2 + 4;
		if ( CastleChallengeOpponentAccountId != 0) 
			ret += 4 + 4;
		if ( CastleChallengeEndTime != 0) 
			ret += 4 + 4;
		if ( CastleChallengeStars != 0) 
			ret += 1 + 4;
		if ( DailyTaskOfDay != 0) 
			ret += 1 + 4;
		if ( ShareTime != 0) 
			ret += 1 + 4;
		if ( BoughtProducts.Length > 0) 
			ret += ByteOfString( BoughtProducts).Length + 4;
		if ( BoughtProductInfo.Length > 0) 
			ret += ByteOfString( BoughtProductInfo).Length + 4;
		if ( ResExchangeInfo.Length > 0) 
			ret += ByteOfString( ResExchangeInfo).Length + 4;
		if ( CastleChallengeBonus.Length > 0) 
			ret += ByteOfString( CastleChallengeBonus).Length + 4;
		if ( mGuildId != 0) 
			ret += 4 + 4;
		if ( mGuildName.Length > 0) 
			ret += ByteOfString( mGuildName).Length + 4;
		if ( mWorldChatOff != 0) 
			ret += 2 + 4;
		if ( HeroPiece != 0) 
			ret += 4 + 4;
		if ( SummonEnergy != 0) 
			ret += 4 + 4;
		if ( SummonGreenFreeTime != 0) 
			ret += 4 + 4;
		if ( SummonBlueTypeFreeTime != 0) 
			ret += 4 + 4;
		if ( SummonPurpleTypeFreeTime != 0) 
			ret += 4 + 4;
		if ( DailyBloodExpTradeCount != 0) 
			ret += 4 + 4;
		if ( PayVPCurrentId != 0) 
			ret += 4 + 4;
		if ( PayVPCurrentStartTime != 0) 
			ret += 4 + 4;
		if ( PayVPLastExpiryTime != 0) 
			ret += 4 + 4;
		if ( PayUSL != 0) 
			ret += 4 + 4;
		if ( PayUPC != 0) 
			ret += 4 + 4;
		if ( LanguageType != 0) 
			ret += 1 + 4;
		if ( DailySignLastIndex != 0) 
			ret += 1 + 4;
		if ( DailySignLastTime != 0) 
			ret += 4 + 4;
		if ( VIPExtLevel != 0) 
			ret += 4 + 4;
		if ( RecvMailCount != 0) 
			ret += 4 + 4;
		// A RevengeToken element costs 8 value bytes plus the 4-byte header, which makes 12 each.
		ret += 12 * RevengeToken.Count;
		foreach (PlayerBuff item in PlayerBuffs) 
		{
			// Nested sizes come from each item's own EncoSize, the same figure Enco writes as that
			// entry's length.
			ret += item.EncoSize() + 4;
		}
		// An int list element takes 4 value bytes plus 4 header bytes, which makes 8 each, the
		// same as DailyTasks below.
		ret += 8 * DailyBloodExpTradeTypeCount.Count;
		ret += 8 * DailyTasks.Count;
		foreach (DBMonsterInformation item in Monsters) 
		{
			ret += item.EncoSize() + 4;
		}
		foreach (DBGift item in Gifts) 
		{
			ret += item.EncoSize() + 4;
		}
		foreach (DBPayOrder item in PayOrders) 
		{
			ret += item.EncoSize() + 4;
		}
		foreach (DBGuildContributeCD item in GuildContributeCDs) 
		{
			ret += item.EncoSize() + 4;
		}
		foreach (DBHeroInformation item in Heroes) 
		{
			ret += item.EncoSize() + 4;
		}
		foreach (DBFacility item in Facilities) 
		{
			ret += item.EncoSize() + 4;
		}
		return ret;
	}
	/// <summary>
	/// Lists every field, including zero and empty ones that Enco would omit, so the text does not
	/// show what would be encoded. Strings are quoted without escaping, and nested objects use
	/// their own ToString.
	/// </summary>
	public override string ToString()
	{
		string ret = "{";
		ret += "NickName=\"" + NickName + "\"" + ",";	
		ret += "Medal=" + Medal + ",";	
		ret += "CrystalNumber=" + CrystalNumber + ",";	
		ret += "CastleLevel=" + CastleLevel + ",";	
		ret += "Level=" + Level + ",";	
		ret += "Country=" + Country + ",";	
		ret += "Experience=" + Experience + ",";	
		ret += "m_nRank=" + m_nRank + ",";	
		// Concatenating a char appends the character itself, not its number. A LikeTimes of 3
		// shows as an unprintable character, not the digit.
		ret += "LikeTimes=" + LikeTimes + ",";	
		ret += "MedalForDailyGift=" + MedalForDailyGift + ",";	
		ret += "ClickPraise=" + ClickPraise + ",";	
		ret += "FirstRechargeCountDown=" + FirstRechargeCountDown + ",";	
		ret += "FirstRechargeDisplayStartTime=" + FirstRechargeDisplayStartTime + ",";	
		ret += "HaveFinishFirstMoney=" + HaveFinishFirstMoney + ",";	
		ret += "PveInfoes=\"" + PveInfoes + "\"" + ",";	
		ret += "AchievementInfo=\"" + AchievementInfo + "\"" + ",";	
		ret += "HeartNumber=" + HeartNumber + ",";	
		ret += "HeartStartTime=" + HeartStartTime + ",";	
		ret += "ProtectStartTime=" + ProtectStartTime + ",";	
		ret += "ProtectTime=" + ProtectTime + ",";	
		ret += "PlayerAccountId=" + PlayerAccountId + ",";	
		ret += "Blood1=" + Blood1 + ",";	
		ret += "Blood2=" + Blood2 + ",";	
		ret += "Blood3=" + Blood3 + ",";	
		ret += "Blood4=" + Blood4 + ",";	
		ret += "SpiritNum=" + SpiritNum + ",";	
		ret += "CastleStyle=\"" + CastleStyle + "\"" + ",";	
		ret += "TaskInfo=\"" + TaskInfo + "\"" + ",";	
		ret += "CastleChallengeStage=" + CastleChallengeStage + ",";	
		ret += "CastleChallengeOpponentAccountId=" + CastleChallengeOpponentAccountId + ",";	
		ret += "CastleChallengeEndTime=" + CastleChallengeEndTime + ",";	
		ret += "CastleChallengeStars=" + CastleChallengeStars + ",";	
		ret += "DailyTaskOfDay=" + DailyTaskOfDay + ",";	
		ret += "ShareTime=" + ShareTime + ",";	
		ret += "BoughtProducts=\"" + BoughtProducts + "\"" + ",";	
		ret += "BoughtProductInfo=\"" + BoughtProductInfo + "\"" + ",";	
		ret += "ResExchangeInfo=\"" + ResExchangeInfo + "\"" + ",";	
		ret += "CastleChallengeBonus=\"" + CastleChallengeBonus + "\"" + ",";	
		ret += "mGuildId=" + mGuildId + ",";	
		ret += "mGuildName=\"" + mGuildName + "\"" + ",";	
		ret += "mWorldChatOff=" + mWorldChatOff + ",";	
		ret += "HeroPiece=" + HeroPiece + ",";	
		ret += "SummonEnergy=" + SummonEnergy + ",";	
		ret += "SummonGreenFreeTime=" + SummonGreenFreeTime + ",";	
		ret += "SummonBlueTypeFreeTime=" + SummonBlueTypeFreeTime + ",";	
		ret += "SummonPurpleTypeFreeTime=" + SummonPurpleTypeFreeTime + ",";	
		ret += "DailyBloodExpTradeCount=" + DailyBloodExpTradeCount + ",";	
		ret += "PayVPCurrentId=" + PayVPCurrentId + ",";	
		ret += "PayVPCurrentStartTime=" + PayVPCurrentStartTime + ",";	
		ret += "PayVPLastExpiryTime=" + PayVPLastExpiryTime + ",";	
		ret += "PayUSL=" + PayUSL + ",";	
		ret += "PayUPC=" + PayUPC + ",";	
		ret += "LanguageType=" + LanguageType + ",";	
		ret += "DailySignLastIndex=" + DailySignLastIndex + ",";	
		ret += "DailySignLastTime=" + DailySignLastTime + ",";	
		ret += "VIPExtLevel=" + VIPExtLevel + ",";	
		ret += "RecvMailCount=" + RecvMailCount + ",";	
		// A list prints as braces around its elements, each followed by a comma, so an empty list
		// prints as {}.
		ret += "RevengeToken={"; 
		foreach (long item in RevengeToken) 
		{
			ret += item + ",";
		}
		// Every field, the last one included, ends with a comma, so the final field is followed by
		// "," just before the closing brace.
		ret += "}" + ",";
		ret += "PlayerBuffs={"; 
		foreach (PlayerBuff item in PlayerBuffs) 
		{
			ret += item.ToString() + ",";
		}
		ret += "}" + ",";
		ret += "DailyBloodExpTradeTypeCount={"; 
		foreach (int item in DailyBloodExpTradeTypeCount) 
		{
			ret += item + ",";
		}
		ret += "}" + ",";
		ret += "DailyTasks={"; 
		foreach (int item in DailyTasks) 
		{
			ret += item + ",";
		}
		ret += "}" + ",";
		ret += "Monsters={"; 
		foreach (DBMonsterInformation item in Monsters) 
		{
			ret += item.ToString() + ",";
		}
		ret += "}" + ",";
		ret += "Gifts={"; 
		foreach (DBGift item in Gifts) 
		{
			ret += item.ToString() + ",";
		}
		ret += "}" + ",";
		ret += "PayOrders={"; 
		foreach (DBPayOrder item in PayOrders) 
		{
			ret += item.ToString() + ",";
		}
		ret += "}" + ",";
		ret += "GuildContributeCDs={"; 
		foreach (DBGuildContributeCD item in GuildContributeCDs) 
		{
			ret += item.ToString() + ",";
		}
		ret += "}" + ",";
		ret += "Heroes={"; 
		foreach (DBHeroInformation item in Heroes) 
		{
			ret += item.ToString() + ",";
		}
		ret += "}" + ",";
		ret += "Facilities={"; 
		foreach (DBFacility item in Facilities) 
		{
			ret += item.ToString() + ",";
		}
		ret += "}" + ",";
		// The outer brace closes the object. Nested objects print inside their list braces with
		// the same layout.
		ret += "}";
		return ret;
	}
}
