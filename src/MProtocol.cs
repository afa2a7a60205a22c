/*
 * Converts a family of small message objects to and from a flat binary stream of keyed entries,
 * where each entry is a 4-byte key/length header followed by that many value bytes. Every class
 * derives from MSerialize and overrides the same four members. The byte-array constructor hands
 * its buffer to Deco, which walks the entries and fills matching fields. Enco appends an optional
 * header and then one entry per non-default field, and EncoSize predicts that entry total without
 * the header. The header and the int and string codecs come from the inherited helpers, so a
 * field's key must match in Deco and Enco or the value is silently dropped on decode.
 */
using System;

/// <summary>
/// Carries four fields, and a field left at 0 or empty is not sent at all, so the receiver cannot
/// tell "absent" from "zero".
/// </summary>
public class SC_NotifyPlayerJoinFailue:MSerialize
{
    public int RecvPlayerId;
    public int GuildId;
    /// <summary>
    /// Starts as the empty string rather than null because Enco and EncoSize read GuildName.Length
    /// unguarded, so a null value would throw there.
    /// </summary>
    public string GuildName=string.Empty;
    public int Code;

    /// <summary>
    /// Decodes at construction time; any field whose key is missing from buff keeps its default of
    /// 0 or the empty string. A null buff throws on buff.Length inside Deco.
    /// </summary>
    public SC_NotifyPlayerJoinFailue(byte[] buff)
    {
        Deco(buff);
    }

    /// <summary>
    /// Used when building a message to send: set fields, then call Enco.
    /// </summary>
    public SC_NotifyPlayerJoinFailue()
    {
    }



    /// <summary>
    /// Reads entries until the buffer is used up or an entry is malformed. It does not clear fields
    /// first, so calling it again on the same instance merges the new values over the old ones.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        // Read cursor into buff; it only moves forward, by 4 for each header plus the declared
        // value length.
        int recv = 0;
        while (recv < buff.Length)
        {
            // A header needs 4 bytes. Trailing bytes shorter than that are ignored: for a 10-byte
            // buffer holding one 8-byte int entry, recv reaches 8, 8 + 4 > 10, and the last 2
            // bytes are skipped.
            if (recv + 4 > buff.Length)
            {
                break;
            }
            keyLen kl = ParseKL(buff, recv);
            recv = recv + 4;
            // A negative length or one running past the end stops decoding. Fields already decoded
            // stay set and no exception is raised, so a truncated message yields a partly filled
            // object.
            if (kl.Vlen < 0 || kl.Vlen > buff.Length - recv)
            {
                break;
            }
            // Copies just this entry's value so each parser sees a buffer holding exactly Vlen
            // bytes and nothing from the next entry.
            byte[] ssbyt = new byte[kl.Vlen];
            System.Array.Copy(buff, recv, ssbyt, 0, kl.Vlen);
            // Order on the wire does not matter here. A repeated key overwrites the earlier value
            // (last one wins), and an unknown key falls to default and is skipped.
            switch (kl.key)
            {
				      case 29905:  //RecvPlayerId
                RecvPlayerId = ParseInt(ssbyt);
                break;
			      case 12387:  //GuildId
                GuildId = ParseInt(ssbyt);
                break;
			      case 30421:  //GuildName
                GuildName = ParseString(ssbyt);
                break;
			      case 2088:  //Code
                Code = ParseInt(ssbyt);
                break;
                default:
                    break;
            }
            // Advancing by Vlen even for unmatched keys is what lets unknown entries be stepped
            // over without losing alignment with the next header.
            recv = recv + kl.Vlen;
        }
    }


    /// <summary>
    /// Returns a new array: header bytes first, when given, then entries in a fixed order. The
    /// output length is header.Length plus EncoSize().
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl = new keyLen();
        // AppendByte results are reassigned each time, so tmpbyt is treated as a growing value
        // rather than a buffer filled in place.
        byte [] tmpbyt = new byte[0];
        // A null or empty header adds nothing, and the result then holds only the field entries.
        if (header != null && header.Length > 0)
        {
            tmpbyt = AppendByte(tmpbyt, header);
        }
        // Zero is not encoded; the decoder's default of 0 reproduces it. For example, RecvPlayerId
        // = 5 with every other field default produces one 8-byte entry.
        if (RecvPlayerId != 0)                                                   // RecvPlayerId
        {
            kl.key = 29905;
            // Ints are written as a fixed 4-byte value, matching the 8 bytes per int that EncoSize
            // counts.
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(RecvPlayerId));
		}
        if (GuildId != 0)                                                   // GuildId
        {
            kl.key = 12387;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(GuildId));
		}
        // An empty string is skipped exactly like a zero int.
        if (GuildName.Length > 0)                                                   // GuildName
        {
            kl.key = 30421;
            byte[] __tmp_4__ = ByteOfString(GuildName);
            // The length comes from the encoded byte array, not from the character count, so
            // multi-byte characters are measured correctly.
            kl.Vlen = (short)__tmp_4__.Length;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, __tmp_4__);
		}
        if (Code != 0)                                                   // Code
        {
            kl.key = 2088;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(Code));
		}
        return tmpbyt;
    }

    /// <summary>
    /// Must test exactly the same conditions as Enco, or callers sizing buffers from it will
    /// disagree with the real output. The header passed to Enco is not included.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (RecvPlayerId != 0)
        {
            // 8 = 4-byte key/length header + 4-byte int value.
            len = len + 8;
        }
        if (GuildId != 0)
        {
            len = len + 8;
        }
        // A string entry counts the encoded byte length of GuildName plus 4 for its key/length header.
        if (GuildName.Length > 0)
        {
            len = len + ByteOfString(GuildName).Length + 4;
        }
        if (Code != 0)
        {
            len = len + 8;
        }
        return len;
    }

    /// <summary>
    /// Debug text that lists every field, including zero and empty ones, each followed by a comma,
    /// so the output ends with ",}".
    /// </summary>
    public override string ToString() {
        string output = "{";
        output = output + "RecvPlayerId=" +  RecvPlayerId.ToString() + "," ;
        output = output + "GuildId=" +  GuildId.ToString() + "," ;
        output = output + "GuildName=" +  "\"" + GuildName + "\"" + "," ;
        output = output + "Code=" +  Code.ToString() + "," ;

        output = output + "}";
        return output;
    }

}


// 公会新人加入通知
public class SC_NotifyGuildNewMember:MSerialize
{
    /// <summary>
    /// Same keyed layout as the class above. RecvPlayerId uses the same key, 29905, here and in
    /// every other notify class in this file.
    /// </summary>
    public int RecvPlayerId;
    public int PlayerId;
    public string PlayerName=string.Empty;
    public int PlayerLevel;
    public int Medal;
    public int LastLoginTime;

    /// <summary>
    /// Decodes immediately. Fields absent from buff keep 0 or the empty string.
    /// </summary>
    public SC_NotifyGuildNewMember(byte[] buff)
    {
        Deco(buff);
    }

    public SC_NotifyGuildNewMember()
    {
    }



    /// <summary>
    /// Same walk as every Deco in this file: stop on a short header or an out-of-range length, skip
    /// unknown keys, and let a repeated key overwrite.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int recv = 0;
        while (recv < buff.Length)
        {
            if (recv + 4 > buff.Length)
            {
                break;
            }
            keyLen kl = ParseKL(buff, recv);
            recv = recv + 4;
            if (kl.Vlen < 0 || kl.Vlen > buff.Length - recv)
            {
                break;
            }
            byte[] ssbyt = new byte[kl.Vlen];
            System.Array.Copy(buff, recv, ssbyt, 0, kl.Vlen);
            // The key constants here must match those written by Enco below. PlayerId's key,
            // 27535, is also used by the leave and position-change messages.
            switch (kl.key)
            {
				      case 29905:  //RecvPlayerId
                RecvPlayerId = ParseInt(ssbyt);
                break;
			      case 27535:  //PlayerId
                PlayerId = ParseInt(ssbyt);
                break;
			      case 32485:  //PlayerName
                PlayerName = ParseString(ssbyt);
                break;
			      case 11620:  //PlayerLevel
                PlayerLevel = ParseInt(ssbyt);
                break;
			      case 16884:  //Medal
                Medal = ParseInt(ssbyt);
                break;
			      case 25981:  //LastLoginTime
                LastLoginTime = ParseInt(ssbyt);
                break;
                default:
                    break;
            }
            // Skipping past the value keeps the cursor aligned even when the key is unrecognized.
            recv = recv + kl.Vlen;
        }
    }


    /// <summary>
    /// Writes up to six entries in declaration order. Only non-zero ints and non-empty PlayerName
    /// are emitted.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl = new keyLen();
        byte [] tmpbyt = new byte[0];
        if (header != null && header.Length > 0)
        {
            tmpbyt = AppendByte(tmpbyt, header);
        }
        if (RecvPlayerId != 0)                                                   // RecvPlayerId
        {
            kl.key = 29905;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(RecvPlayerId));
		}
        if (PlayerId != 0)                                                   // PlayerId
        {
            kl.key = 27535;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(PlayerId));
		}
        // PlayerName must not be null here, since its Length is read directly. The field
        // initializer guarantees that only until someone assigns null.
        if (PlayerName.Length > 0)                                                   // PlayerName
        {
            kl.key = 32485;
            byte[] __tmp_4__ = ByteOfString(PlayerName);
            kl.Vlen = (short)__tmp_4__.Length;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, __tmp_4__);
		}
        if (PlayerLevel != 0)                                                   // PlayerLevel
        {
            kl.key = 11620;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(PlayerLevel));
		}
        if (Medal != 0)                                                   // Medal
        {
            kl.key = 16884;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(Medal));
		}
        if (LastLoginTime != 0)                                                   // LastLoginTime
        {
            kl.key = 25981;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(LastLoginTime));
		}
        return tmpbyt;
    }

    /// <summary>
    /// Example: PlayerId = 3, PlayerLevel = 10, and a PlayerName encoding to 6 bytes gives 8 + 8 +
    /// (6 + 4) = 26.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (RecvPlayerId != 0)
        {
            len = len + 8;
        }
        if (PlayerId != 0)
        {
            len = len + 8;
        }
        if (PlayerName.Length > 0)
        {
            len = len + ByteOfString(PlayerName).Length + 4;
        }
        if (PlayerLevel != 0)
        {
            len = len + 8;
        }
        if (Medal != 0)
        {
            len = len + 8;
        }
        if (LastLoginTime != 0)
        {
            len = len + 8;
        }
        return len;
    }

    /// <summary>
    /// Prints all six fields regardless of whether Enco would send them.
    /// </summary>
    public override string ToString() {
        string output = "{";
        output = output + "RecvPlayerId=" +  RecvPlayerId.ToString() + "," ;
        output = output + "PlayerId=" +  PlayerId.ToString() + "," ;
        output = output + "PlayerName=" +  "\"" + PlayerName + "\"" + "," ;
        output = output + "PlayerLevel=" +  PlayerLevel.ToString() + "," ;
        output = output + "Medal=" +  Medal.ToString() + "," ;
        output = output + "LastLoginTime=" +  LastLoginTime.ToString() + "," ;

        output = output + "}";
        return output;
    }

}


// 公会人员离开通知
public class SC_NotifyGuildMemberLeave:MSerialize
{
    /// <summary>
    /// A three-int message. IsKick is sent only when non-zero, so a zero value and a missing entry
    /// decode alike.
    /// </summary>
    public int RecvPlayerId;
    public int PlayerId;
    public int IsKick;

    public SC_NotifyGuildMemberLeave(byte[] buff)
    {
        Deco(buff);
    }

    public SC_NotifyGuildMemberLeave()
    {
    }



    /// <summary>
    /// Decodes only the three known keys and ignores the rest. Malformed trailing data ends the
    /// loop without error.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int recv = 0;
        while (recv < buff.Length)
        {
            if (recv + 4 > buff.Length)
            {
                break;
            }
            keyLen kl = ParseKL(buff, recv);
            recv = recv + 4;
            if (kl.Vlen < 0 || kl.Vlen > buff.Length - recv)
            {
                break;
            }
            byte[] ssbyt = new byte[kl.Vlen];
            System.Array.Copy(buff, recv, ssbyt, 0, kl.Vlen);
            switch (kl.key)
            {
				      case 29905:  //RecvPlayerId
                RecvPlayerId = ParseInt(ssbyt);
                break;
			      case 27535:  //PlayerId
                PlayerId = ParseInt(ssbyt);
                break;
			      case 2675:  //IsKick
                IsKick = ParseInt(ssbyt);
                break;
                default:
                    break;
            }
            recv = recv + kl.Vlen;
        }
    }


    /// <summary>
    /// With all three fields zero and no header, this returns an empty array, and Deco on that
    /// array leaves every field at 0.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl = new keyLen();
        byte [] tmpbyt = new byte[0];
        if (header != null && header.Length > 0)
        {
            tmpbyt = AppendByte(tmpbyt, header);
        }
        if (RecvPlayerId != 0)                                                   // RecvPlayerId
        {
            kl.key = 29905;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(RecvPlayerId));
		}
        if (PlayerId != 0)                                                   // PlayerId
        {
            kl.key = 27535;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(PlayerId));
		}
        if (IsKick != 0)                                                   // IsKick
        {
            kl.key = 2675;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(IsKick));
		}
        return tmpbyt;
    }

    /// <summary>
    /// Each non-zero int adds 8, so the result is 0, 8, 16 or 24.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (RecvPlayerId != 0)
        {
            len = len + 8;
        }
        if (PlayerId != 0)
        {
            len = len + 8;
        }
        if (IsKick != 0)
        {
            len = len + 8;
        }
        return len;
    }

    /// <summary>
    /// Output is always in the fixed order RecvPlayerId, PlayerId, IsKick.
    /// </summary>
    public override string ToString() {
        string output = "{";
        output = output + "RecvPlayerId=" +  RecvPlayerId.ToString() + "," ;
        output = output + "PlayerId=" +  PlayerId.ToString() + "," ;
        output = output + "IsKick=" +  IsKick.ToString() + "," ;

        output = output + "}";
        return output;
    }

}


// 公会职位改变
public class SC_NotifyGuildPositionChange:MSerialize
{
    /// <summary>
    /// Three ints with the same zero-means-omitted rule as the other messages.
    /// </summary>
    public int RecvPlayerId;
    public int PlayerId;
    public int PositionType;

    public SC_NotifyGuildPositionChange(byte[] buff)
    {
        Deco(buff);
    }

    public SC_NotifyGuildPositionChange()
    {
    }


    /// <summary>
    /// PositionType is read with the int parser like the other two fields. Its key, 27186, must
    /// stay in step with Enco.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int recv = 0;
        while (recv < buff.Length)
        {
            if (recv + 4 > buff.Length)
            {
                break;
            }
            keyLen kl = ParseKL(buff, recv);
            recv = recv + 4;
            if (kl.Vlen < 0 || kl.Vlen > buff.Length - recv)
            {
                break;
            }
            byte[] ssbyt = new byte[kl.Vlen];
            System.Array.Copy(buff, recv, ssbyt, 0, kl.Vlen);
            switch (kl.key)
            {
				      case 29905:  //RecvPlayerId
                RecvPlayerId = ParseInt(ssbyt);
                break;
			      case 27535:  //PlayerId
                PlayerId = ParseInt(ssbyt);
                break;
			      case 27186:  //PositionType
                PositionType = ParseInt(ssbyt);
                break;
                default:
                    break;
            }
            recv = recv + kl.Vlen;
        }
    }


    /// <summary>
    /// Entries are emitted in declaration order. A receiver does not depend on that order because
    /// Deco matches by key.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl = new keyLen();
        byte [] tmpbyt = new byte[0];
        if (header != null && header.Length > 0)
        {
            tmpbyt = AppendByte(tmpbyt, header);
        }
        if (RecvPlayerId != 0)                                                   // RecvPlayerId
        {
            kl.key = 29905;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(RecvPlayerId));
		}
        if (PlayerId != 0)                                                   // PlayerId
        {
            kl.key = 27535;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(PlayerId));
		}
        if (PositionType != 0)                                                   // PositionType
        {
            kl.key = 27186;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(PositionType));
		}
        return tmpbyt;
    }

    /// <summary>
    /// Mirrors the three conditions in Enco, 8 bytes each.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (RecvPlayerId != 0)
        {
            len = len + 8;
        }
        if (PlayerId != 0)
        {
            len = len + 8;
        }
        if (PositionType != 0)
        {
            len = len + 8;
        }
        return len;
    }

    public override string ToString() {
        string output = "{";
        output = output + "RecvPlayerId=" +  RecvPlayerId.ToString() + "," ;
        output = output + "PlayerId=" +  PlayerId.ToString() + "," ;
        output = output + "PositionType=" +  PositionType.ToString() + "," ;

        output = output + "}";
        return output;
    }

}


// 公会信息改变
public class SC_NotifyGuildBaseChange:MSerialize
{
    /// <summary>
    /// The largest message here: six ints and four strings. Strings start empty so the Length
    /// checks in Enco and EncoSize do not meet null on a new instance.
    /// </summary>
    public int RecvPlayerId;
    public int Flag;
    public int IviteType;
    public int MedalMin;
    public int Level;
    public int Exp;
    /// <summary>
    /// Description, Banner, Notice and ContactWay are each encoded as a variable-length entry sized
    /// from their encoded bytes.
    /// </summary>
    public string Description=string.Empty;

    public string Banner=string.Empty;

    public string Notice=string.Empty;

    public string ContactWay=string.Empty;

    public SC_NotifyGuildBaseChange(byte[] buff)
    {
        Deco(buff);
    }

    public SC_NotifyGuildBaseChange()
    {
    }


    public override void Deco(byte[] buff)
    {
        int recv = 0;
        while (recv < buff.Length)
        {
            if (recv + 4 > buff.Length)
            {
                break;
            }
            keyLen kl = ParseKL(buff, recv);
            recv = recv + 4;
            if (kl.Vlen < 0 || kl.Vlen > buff.Length - recv)
            {
                break;
            }
            byte[] ssbyt = new byte[kl.Vlen];
            System.Array.Copy(buff, recv, ssbyt, 0, kl.Vlen);
            // Case order does not follow field or wire order; lookup is by key value only, so
            // reordering cases changes nothing.
            switch (kl.key)
            {
				      case 29905:  //RecvPlayerId
                RecvPlayerId = ParseInt(ssbyt);
                break;
			      case 9815:  //Flag
                Flag = ParseInt(ssbyt);
                break;
			      case 2252:  //IviteType
                IviteType = ParseInt(ssbyt);
                break;
			      case 7059:  //Description
                Description = ParseString(ssbyt);
                break;
			      case 12954:  //MedalMin
                MedalMin = ParseInt(ssbyt);
                break;
			      case 32749:  //Banner
                Banner = ParseString(ssbyt);
                break;
			      case 801:  //Notice
                Notice = ParseString(ssbyt);
                break;
			      case 22304:  //ContactWay
                ContactWay = ParseString(ssbyt);
                break;
            // Level and Exp are decoded here like any other int; a sender that omits them leaves
            // both at 0.
            case 17489:  //Level
                Level = ParseInt(ssbyt);
                break;
            case 17018:  //Exp
                Exp = ParseInt(ssbyt);
                break;
                default:
                    break;
            }
            recv = recv + kl.Vlen;
        }
    }


    /// <summary>
    /// Write order is RecvPlayerId, Flag, IviteType, Description, MedalMin, Banner, Notice,
    /// ContactWay, Level, Exp. Level and Exp come last even though they are declared earlier.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl = new keyLen();
        byte [] tmpbyt = new byte[0];
        if (header != null && header.Length > 0)
        {
            tmpbyt = AppendByte(tmpbyt, header);
        }
        if (RecvPlayerId != 0)                                                   // RecvPlayerId
        {
            kl.key = 29905;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(RecvPlayerId));
		}
        if (Flag != 0)                                                   // Flag
        {
            kl.key = 9815;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(Flag));
		}
        if (IviteType != 0)                                                   // IviteType
        {
            kl.key = 2252;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(IviteType));
		}
        // Each string block builds its bytes once and uses that same array for the length and the
        // payload, so header and data always agree.
        if (Description.Length > 0)                                                   // Description
        {
            kl.key = 7059;
            byte[] __tmp_4__ = ByteOfString(Description);
            kl.Vlen = (short)__tmp_4__.Length;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, __tmp_4__);
		}
        if (MedalMin != 0)                                                   // MedalMin
        {
            kl.key = 12954;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(MedalMin));
		}
        if (Banner.Length > 0)                                                   // Banner
        {
            kl.key = 32749;
            byte[] __tmp_9__ = ByteOfString(Banner);
            kl.Vlen = (short)__tmp_9__.Length;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, __tmp_9__);
		}
        if (Notice.Length > 0)                                                   // Notice
        {
            kl.key = 801;
            byte[] __tmp_10__ = ByteOfString(Notice);
            kl.Vlen = (short)__tmp_10__.Length;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, __tmp_10__);
		}
        if (ContactWay.Length > 0)                                                   // ContactWay
        {
            kl.key = 22304;
            byte[] __tmp_11__ = ByteOfString(ContactWay);
            kl.Vlen = (short)__tmp_11__.Length;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, __tmp_11__);
		}
        // Level and Exp are appended after all the strings. A new field added here must also be
        // added to Deco and EncoSize.
        if (Level != 0)                                                   // Level
        {
            kl.key = 17489;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(Level));
		}
        if (Exp != 0)                                                   // Exp
        {
            kl.key = 17018;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(Exp));
		}
        return tmpbyt;
    }

    /// <summary>
    /// Example: RecvPlayerId = 7, Level = 2, and a Description encoding to 12 bytes give 8 + (12 +
    /// 4) + 8 = 32.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (RecvPlayerId != 0)
        {
            len = len + 8;
        }
        if (Flag != 0)
        {
            len = len + 8;
        }
        if (IviteType != 0)
        {
            len = len + 8;
        }
        if (Description.Length > 0)
        {
            len = len + ByteOfString(Description).Length + 4;
        }
        if (MedalMin != 0)
        {
            len = len + 8;
        }
        if (Banner.Length > 0)
        {
            len = len + ByteOfString(Banner).Length + 4;
        }
        if (Notice.Length > 0)
        {
            len = len + ByteOfString(Notice).Length + 4;
        }
        if (ContactWay.Length > 0)
        {
            len = len + ByteOfString(ContactWay).Length + 4;
        }
        // Same 8-byte int entry as the others; keep this condition identical to the Level check in
        // Enco.
        if(Level !=0)
        {
            len = len + 8;
        }
        if (Exp != 0)
        {
            len = len + 8;
        }
        return len;
    }

    /// <summary>
    /// Lists all ten fields, quoting the four strings as they are, without escaping.
    /// </summary>
    public override string ToString() {
        string output = "{";
        output = output + "RecvPlayerId=" +  RecvPlayerId.ToString() + "," ;
        output = output + "Flag=" +  Flag.ToString() + "," ;
        output = output + "IviteType=" +  IviteType.ToString() + "," ;
        output = output + "Description=" +  "\"" + Description + "\"" + "," ;
        output = output + "MedalMin=" +  MedalMin.ToString() + "," ;
        output = output + "Banner=" +  "\"" + Banner + "\"" + "," ;
        output = output + "Notice=" +  "\"" + Notice + "\"" + "," ;
        output = output + "ContactWay=" +  "\"" + ContactWay + "\"" + "," ;
        output = output + "Level=" + Level.ToString() + ",";
        output = output + "Exp=" + Exp.ToString() + ",";
        output = output + "}";
        return output;
    }

}


// 科技点改变
public class SC_NotifyGuildTechChange:MSerialize
{
    /// <summary>
    /// Three ints; TechTemplateId and Point each travel only when non-zero.
    /// </summary>
    public int RecvPlayerId;
    public int TechTemplateId;
    public int Point;

    public SC_NotifyGuildTechChange(byte[] buff)
    {
        Deco(buff);
    }

    public SC_NotifyGuildTechChange()
    {
    }



    /// <summary>
    /// Same bounded key/length walk. An entry for a key not in this switch is skipped whole.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int recv = 0;
        while (recv < buff.Length)
        {
            if (recv + 4 > buff.Length)
            {
                break;
            }
            keyLen kl = ParseKL(buff, recv);
            recv = recv + 4;
            if (kl.Vlen < 0 || kl.Vlen > buff.Length - recv)
            {
                break;
            }
            byte[] ssbyt = new byte[kl.Vlen];
            System.Array.Copy(buff, recv, ssbyt, 0, kl.Vlen);
            switch (kl.key)
            {
				      case 29905:  //RecvPlayerId
                RecvPlayerId = ParseInt(ssbyt);
                break;
			      case 3678:  //TechTemplateId
                TechTemplateId = ParseInt(ssbyt);
                break;
			      case 17105:  //Point
                Point = ParseInt(ssbyt);
                break;
                default:
                    break;
            }
            recv = recv + kl.Vlen;
        }
    }


    /// <summary>
    /// At most three 8-byte entries after the optional header.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl = new keyLen();
        byte [] tmpbyt = new byte[0];
        if (header != null && header.Length > 0)
        {
            tmpbyt = AppendByte(tmpbyt, header);
        }
        if (RecvPlayerId != 0)                                                   // RecvPlayerId
        {
            kl.key = 29905;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(RecvPlayerId));
		}
        if (TechTemplateId != 0)                                                   // TechTemplateId
        {
            kl.key = 3678;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(TechTemplateId));
		}
        if (Point != 0)                                                   // Point
        {
            kl.key = 17105;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(Point));
		}
        return tmpbyt;
    }

    /// <summary>
    /// Returns between 0 and 24 depending on which fields are non-zero.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (RecvPlayerId != 0)
        {
            len = len + 8;
        }
        if (TechTemplateId != 0)
        {
            len = len + 8;
        }
        if (Point != 0)
        {
            len = len + 8;
        }
        return len;
    }

    public override string ToString() {
        string output = "{";
        output = output + "RecvPlayerId=" +  RecvPlayerId.ToString() + "," ;
        output = output + "TechTemplateId=" +  TechTemplateId.ToString() + "," ;
        output = output + "Point=" +  Point.ToString() + "," ;

        output = output + "}";
        return output;
    }

}


// 加载公会数据包
public class SS_LoadGuildData:MSerialize
{
    /// <summary>
    /// The only field. Since 0 is not encoded, a default instance produces no entries, and the
    /// message amounts to just the header passed to Enco.
    /// </summary>
    public int Nothing;

    public SS_LoadGuildData(byte[] buff)
    {
        Deco(buff);
    }

    public SS_LoadGuildData()
    {
    }



    /// <summary>
    /// Matches only key 12238. Any other entry is skipped, so a payload meant for another message
    /// type decodes here without error and leaves Nothing at 0.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int recv = 0;
        while (recv < buff.Length)
        {
            if (recv + 4 > buff.Length)
            {
                break;
            }
            keyLen kl = ParseKL(buff, recv);
            recv = recv + 4;
            if (kl.Vlen < 0 || kl.Vlen > buff.Length - recv)
            {
                break;
            }
            byte[] ssbyt = new byte[kl.Vlen];
            System.Array.Copy(buff, recv, ssbyt, 0, kl.Vlen);
            switch (kl.key)
            {
				      case 12238:  //Nothing
                Nothing = ParseInt(ssbyt);
                break;
                default:
                    break;
            }
            recv = recv + kl.Vlen;
        }
    }


    /// <summary>
    /// With Nothing at 0 the result is exactly the header bytes, or an empty array when the header
    /// is null or empty.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl = new keyLen();
        byte [] tmpbyt = new byte[0];
        if (header != null && header.Length > 0)
        {
            tmpbyt = AppendByte(tmpbyt, header);
        }
        if (Nothing != 0)                                                   // Nothing
        {
            kl.key = 12238;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(Nothing));
		}
        return tmpbyt;
    }

    /// <summary>
    /// Either 0 or 8, following the same Nothing != 0 test as Enco.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (Nothing != 0)
        {
            len = len + 8;
        }
        return len;
    }

    public override string ToString() {
        string output = "{";
        output = output + "Nothing=" +  Nothing.ToString() + "," ;

        output = output + "}";
        return output;
    }

}


// 加载公会活动包
public class SS_LoadGuildActivity:MSerialize
{
    /// <summary>
    /// Same single-int shape and key 12238 as the load-data message. The bytes alone do not tell
    /// the two apart; the class chosen to decode them decides.
    /// </summary>
    public int Nothing;

    public SS_LoadGuildActivity(byte[] buff)
    {
        Deco(buff);
    }

    public SS_LoadGuildActivity()
    {
    }



    /// <summary>
    /// The same walk as the other single-field messages: a short or overrunning entry ends decoding
    /// quietly.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int recv = 0;
        while (recv < buff.Length)
        {
            if (recv + 4 > buff.Length)
            {
                break;
            }
            keyLen kl = ParseKL(buff, recv);
            recv = recv + 4;
            if (kl.Vlen < 0 || kl.Vlen > buff.Length - recv)
            {
                break;
            }
            byte[] ssbyt = new byte[kl.Vlen];
            System.Array.Copy(buff, recv, ssbyt, 0, kl.Vlen);
            switch (kl.key)
            {
				      case 12238:  //Nothing
                Nothing = ParseInt(ssbyt);
                break;
                default:
                    break;
            }
            recv = recv + kl.Vlen;
        }
    }


    /// <summary>
    /// Empty output apart from the header unless Nothing is non-zero.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl = new keyLen();
        byte [] tmpbyt = new byte[0];
        if (header != null && header.Length > 0)
        {
            tmpbyt = AppendByte(tmpbyt, header);
        }
        if (Nothing != 0)                                                   // Nothing
        {
            kl.key = 12238;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(Nothing));
		}
        return tmpbyt;
    }

    /// <summary>
    /// 0 or 8 bytes, excluding the header.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (Nothing != 0)
        {
            len = len + 8;
        }
        return len;
    }

    public override string ToString() {
        string output = "{";
        output = output + "Nothing=" +  Nothing.ToString() + "," ;

        output = output + "}";
        return output;
    }

}


// 保存公会数据
public class SS_SaveGuildData:MSerialize
{
    /// <summary>
    /// Another single-int message sharing key 12238, so its encoded form is identical to the other
    /// Nothing-only classes for the same value.
    /// </summary>
    public int Nothing;

    public SS_SaveGuildData(byte[] buff)
    {
        Deco(buff);
    }

    public SS_SaveGuildData()
    {
    }


    /// <summary>
    /// Decodes Nothing if present. Repeated entries leave the last value.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int recv = 0;
        while (recv < buff.Length)
        {
            if (recv + 4 > buff.Length)
            {
                break;
            }
            keyLen kl = ParseKL(buff, recv);
            recv = recv + 4;
            if (kl.Vlen < 0 || kl.Vlen > buff.Length - recv)
            {
                break;
            }
            byte[] ssbyt = new byte[kl.Vlen];
            System.Array.Copy(buff, recv, ssbyt, 0, kl.Vlen);
            switch (kl.key)
            {
				      case 12238:  //Nothing
                Nothing = ParseInt(ssbyt);
                break;
                default:
                    break;
            }
            recv = recv + kl.Vlen;
        }
    }


    /// <summary>
    /// Produces header + at most one 8-byte entry.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl = new keyLen();
        byte [] tmpbyt = new byte[0];
        if (header != null && header.Length > 0)
        {
            tmpbyt = AppendByte(tmpbyt, header);
        }
        if (Nothing != 0)                                                   // Nothing
        {
            kl.key = 12238;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(Nothing));
		}
        return tmpbyt;
    }

    public override int EncoSize()
    {
        int len = 0;
        if (Nothing != 0)
        {
            len = len + 8;
        }
        return len;
    }

    public override string ToString() {
        string output = "{";
        output = output + "Nothing=" +  Nothing.ToString() + "," ;

        output = output + "}";
        return output;
    }

}

/// <summary>
/// Has the same single-field layout and key as the other Nothing-only messages, so Enco and Deco
/// behave identically to theirs.
/// </summary>
public class SS_GuildTopRank:MSerialize
{
    public int Nothing;

    public SS_GuildTopRank(byte[] buff)
    {
        Deco(buff);
    }

    public SS_GuildTopRank()
    {
    }


    /// <summary>
    /// Stops at the first malformed header or length, keeping whatever was already read.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int recv = 0;
        while (recv < buff.Length)
        {
            if (recv + 4 > buff.Length)
            {
                break;
            }
            keyLen kl = ParseKL(buff, recv);
            recv = recv + 4;
            if (kl.Vlen < 0 || kl.Vlen > buff.Length - recv)
            {
                break;
            }
            byte[] ssbyt = new byte[kl.Vlen];
            System.Array.Copy(buff, recv, ssbyt, 0, kl.Vlen);
            switch (kl.key)
            {
                case 12238:  //Nothing
                    Nothing = ParseInt(ssbyt);
                    break;
                default:
                    break;
            }
            recv = recv + kl.Vlen;
        }
    }


    /// <summary>
    /// A default instance encodes to the header alone.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl = new keyLen();
        byte[] tmpbyt = new byte[0];
        if (header != null && header.Length > 0)
        {
            tmpbyt = AppendByte(tmpbyt, header);
        }
        if (Nothing != 0)                                                   // Nothing
        {
            kl.key = 12238;
            kl.Vlen = 4;
            tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(Nothing));
        }
        return tmpbyt;
    }

    /// <summary>
    /// Stays in step with Enco: 8 when Nothing is non-zero, otherwise 0.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (Nothing != 0)
        {
            len = len + 8;
        }
        return len;
    }

    public override string ToString()
    {
        string output = "{";
        output = output + "Nothing=" + Nothing.ToString() + ",";

        output = output + "}";
        return output;
    }

}
// 保存公会活动
public class SS_SaveGuildActivity:MSerialize
{
    /// <summary>
    /// Single int, key 12238, omitted when zero.
    /// </summary>
    public int Nothing;

    public SS_SaveGuildActivity(byte[] buff)
    {
        Deco(buff);
    }

    public SS_SaveGuildActivity()
    {
    }


    /// <summary>
    /// Any other key is stepped over by its declared length.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int recv = 0;
        while (recv < buff.Length)
        {
            if (recv + 4 > buff.Length)
            {
                break;
            }
            keyLen kl = ParseKL(buff, recv);
            recv = recv + 4;
            if (kl.Vlen < 0 || kl.Vlen > buff.Length - recv)
            {
                break;
            }
            byte[] ssbyt = new byte[kl.Vlen];
            System.Array.Copy(buff, recv, ssbyt, 0, kl.Vlen);
            switch (kl.key)
            {
				      case 12238:  //Nothing
                Nothing = ParseInt(ssbyt);
                break;
                default:
                    break;
            }
            recv = recv + kl.Vlen;
        }
    }


    /// <summary>
    /// Returns the header followed by at most one entry.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl = new keyLen();
        byte [] tmpbyt = new byte[0];
        if (header != null && header.Length > 0)
        {
            tmpbyt = AppendByte(tmpbyt, header);
        }
        if (Nothing != 0)                                                   // Nothing
        {
            kl.key = 12238;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(Nothing));
		}
        return tmpbyt;
    }

    public override int EncoSize()
    {
        int len = 0;
        if (Nothing != 0)
        {
            len = len + 8;
        }
        return len;
    }

    public override string ToString() {
        string output = "{";
        output = output + "Nothing=" +  Nothing.ToString() + "," ;

        output = output + "}";
        return output;
    }

}


// 检测活动
public class SS_CheckActivity:MSerialize
{
    /// <summary>
    /// Last of the Nothing-only messages; the same encoding rules apply unchanged.
    /// </summary>
    public int Nothing;

    public SS_CheckActivity(byte[] buff)
    {
        Deco(buff);
    }

    public SS_CheckActivity()
    {
    }


    /// <summary>
    /// A fresh instance decoded from an empty array stays at Nothing = 0, because the loop body
    /// never runs.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int recv = 0;
        while (recv < buff.Length)
        {
            if (recv + 4 > buff.Length)
            {
                break;
            }
            keyLen kl = ParseKL(buff, recv);
            recv = recv + 4;
            if (kl.Vlen < 0 || kl.Vlen > buff.Length - recv)
            {
                break;
            }
            byte[] ssbyt = new byte[kl.Vlen];
            System.Array.Copy(buff, recv, ssbyt, 0, kl.Vlen);
            switch (kl.key)
            {
				      case 12238:  //Nothing
                Nothing = ParseInt(ssbyt);
                break;
                default:
                    break;
            }
            recv = recv + kl.Vlen;
        }
    }


    /// <summary>
    /// With a null header and Nothing = 0, this returns an empty array.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl = new keyLen();
        byte [] tmpbyt = new byte[0];
        if (header != null && header.Length > 0)
        {
            tmpbyt = AppendByte(tmpbyt, header);
        }
        if (Nothing != 0)                                                   // Nothing
        {
            kl.key = 12238;
            kl.Vlen = 4;
    	    tmpbyt = AppendByte(tmpbyt, ByteOfKL(kl));
            tmpbyt = AppendByte(tmpbyt, ByteOfInt(Nothing));
		}
        return tmpbyt;
    }

    /// <summary>
    /// Add 4 header bytes and 4 value bytes when Nothing is sent; the header given to Enco is not
    /// counted.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (Nothing != 0)
        {
            len = len + 8;
        }
        return len;
    }

    /// <summary>
    /// Produces "{Nothing=&lt;value&gt;,}", with the same trailing-comma format as every ToString
    /// above.
    /// </summary>
    public override string ToString() {
        string output = "{";
        output = output + "Nothing=" +  Nothing.ToString() + "," ;

        output = output + "}";
        return output;
    }

}
