/*
 * Converts between byte arrays and the primitive values and UTF-8 strings that messages are built
 * from, and turns a numeric message id plus its payload into a message object. The static helpers
 * all go through BitConverter or Encoding.UTF8, so multi-byte numbers use the host's byte order
 * and strings carry no length prefix of their own. A 4-byte header pairs a 2-byte key with a
 * 2-byte value length, written by ByteOfKL and read back by ParseKL. Subclasses supply decoding,
 * sizing, encoding and text form through the abstract members. Create keeps no state: each call
 * either constructs a new subclass from the raw buffer or returns null for an id it does not list.
 */
using UnityEngine;

/// <summary>
/// Base for message types. Each concrete subclass must implement the four abstract members, and
/// every class named in Create must have a public constructor that takes a byte array. The static
/// helpers need no instance and can be called directly on the class name.
/// </summary>
public abstract class MSerialize
{
    /// <summary>
    /// Bytes of a key/length header (keyLen): a 2-byte key and a 2-byte value length.
    /// </summary>
    public const int KEY_LEN_WIDTH = 4;

    /// <summary>
    /// Reads the first four bytes as a signed 32-bit integer in host byte order and ignores any
    /// later bytes, so it gives the same result as ParseInt. For example, bytes 01 00 00 00 give 1
    /// on a little-endian host. A null array throws ArgumentNullException, and an array shorter
    /// than four bytes throws ArgumentException.
    /// </summary>
    public static int Parse4ByteInt(byte[] data) {
        return System.BitConverter.ToInt32(data, 0);
    }

    /// <summary>
    /// Reads the four bytes at startIndex through startIndex + 3. With an 8-byte buffer, startIndex
    /// 4 reads bytes 4 to 7. startIndex 5 throws ArgumentException because fewer than four bytes
    /// remain, and a startIndex outside the array throws ArgumentOutOfRangeException. The caller
    /// must track offsets itself, because nothing here moves a cursor forward.
    /// </summary>
    public static int Parse4ByteInt(byte[] data, int startIndex) {
        return System.BitConverter.ToInt32(data, startIndex);
    }

    /// <summary>
    /// Decodes the whole array as UTF-8. An empty array gives an empty string. Invalid byte
    /// sequences become U+FFFD through the default replacement fallback of Encoding.UTF8, so no
    /// exception is thrown for them. A null array throws ArgumentNullException.
    /// </summary>
    public static string ParseString(byte[] data) {
        return System.Text.Encoding.UTF8.GetString(data);
    }

    /// <summary>
    /// Decodes len bytes starting at startIndex. len counts bytes, not characters: "é" takes two
    /// bytes in UTF-8, so "aé" needs len 3. If len stops partway through a multi-byte character,
    /// the partial sequence decodes as U+FFFD. If startIndex + len runs past the array, an
    /// ArgumentOutOfRangeException is thrown.
    /// </summary>
    public static string ParseString(byte[] data, int startIndex, int len) {
        return System.Text.Encoding.UTF8.GetString(data, startIndex, len);
    }

    /// <summary>
    /// Reads a 4-byte header at startIndex: the key from bytes startIndex and startIndex + 1, and
    /// Vlen from the next two. The bytes at startIndex through startIndex + 3 must exist, which
    /// matches KEY_LEN_WIDTH. Both values are signed 16-bit, so each lies between -32768 and 32767.
    /// For example, bytes 05 00 0A 00 on a little-endian host give key 5 and Vlen 10.
    /// </summary>
    public static keyLen ParseKL(byte[] data, int startIndex) {
        // rtn is declared without new, so C# requires both fields to be assigned before the struct
        // is returned. If either assignment is removed, the method no longer compiles.
        keyLen rtn;
        rtn.key = System.BitConverter.ToInt16(data, startIndex);
        rtn.Vlen = System.BitConverter.ToInt16(data, startIndex + 2);
        return rtn;
    }

    /// <summary>
    /// Encodes the string as UTF-8 with no terminator or length prefix, so the caller must record
    /// the byte count, for example in a header's Vlen. The byte count can exceed the character
    /// count: "abc" gives 3 bytes, while "é" gives 2 bytes for one character. A null string throws
    /// ArgumentNullException.
    /// </summary>
    public static byte[] ByteOfString(string str) {
        return System.Text.Encoding.UTF8.GetBytes(str);
    }

    /// <summary>
    /// Builds the 4-byte header that ParseKL reads: the key in bytes 0 and 1, Vlen in bytes 2 and
    /// 3. With key 5 and Vlen 10 on a little-endian host, the result is 05 00 0A 00, and ParseKL of
    /// that array at index 0 gives back 5 and 10 on a host with the same byte order.
    /// </summary>
    public static byte[] ByteOfKL(keyLen kl) {
        byte[] rtn = new byte[4];
        byte[] tmp = System.BitConverter.GetBytes(kl.key);
        // Only the first two bytes of each BitConverter result are copied, so the header stays
        // exactly four bytes wide. The rest of rtn's layout depends on these fixed offsets, 0 and
        // 2.
        System.Array.Copy(tmp, 0, rtn, 0, 2);
        tmp = System.BitConverter.GetBytes(kl.Vlen);
        System.Array.Copy(tmp, 0, rtn, 2, 2);
        return rtn;
    }

    /// <summary>
    /// Returns a new array holding dest followed by src, and leaves both inputs unchanged. For
    /// example, dest of length 3 and src of length 2 give a 5-byte result with src starting at
    /// index 3. Two empty arrays give an empty array. Each call copies both inputs in full, so
    /// appending in a loop copies the growing prefix again on every call.
    /// </summary>
    public static byte[] AppendByte(byte[] dest, byte[] src) {
        var rtn = new byte[dest.Length + src.Length];
        System.Array.Copy(dest, 0, rtn, 0, dest.Length);
        System.Array.Copy(src, 0, rtn, dest.Length, src.Length);
        return rtn;
    }

    /// <summary>
    /// Reads only data[0] and widens it to a char, so byte values 0 to 255 map to U+0000 to U+00FF
    /// and any later bytes are ignored. An empty array throws IndexOutOfRangeException.
    /// </summary>
    public static char ParseChar(byte[] data) {
        return (char)data[0];
    }

    /// <summary>
    /// Reads the first two bytes as a signed 16-bit value in host byte order. For example, FF FF
    /// gives -1. An array shorter than two bytes throws ArgumentException.
    /// </summary>
    public static short ParseShort(byte[] data) {
        return System.BitConverter.ToInt16(data, 0);
    }

    /// <summary>
    /// Reads the first four bytes as a signed 32-bit value in host byte order. This matches
    /// Parse4ByteInt(data) byte for byte.
    /// </summary>
    public static int ParseInt(byte[] data) {
        return System.BitConverter.ToInt32(data, 0);
    }

    /// <summary>
    /// Reads the first eight bytes as a signed 64-bit value in host byte order. An array shorter
    /// than eight bytes throws ArgumentException.
    /// </summary>
    public static long ParseInt64(byte[] data) {
        return System.BitConverter.ToInt64(data, 0);
    }

    /// <summary>
    /// BitConverter.GetBytes(char) returns the two-byte UTF-16 code unit in host byte order. For
    /// example, 'A' gives 41 00 on a little-endian host.
    /// </summary>
    public static byte[] ByteOfChar(char c) {
        return System.BitConverter.GetBytes(c);
    }

    /// <summary>
    /// Returns two bytes in host byte order. For example, -1 gives FF FF, and 258 gives 02 01 on a
    /// little-endian host.
    /// </summary>
    public static byte[] ByteOfShort(short s) {
        return System.BitConverter.GetBytes(s);
    }

    /// <summary>
    /// Returns four bytes in host byte order. For example, 258 gives 02 01 00 00 on a little-endian
    /// host, which Parse4ByteInt or ParseInt read back as 258.
    /// </summary>
    public static byte[] ByteOfInt(int data) {
        return System.BitConverter.GetBytes(data);
    }

    /// <summary>
    /// Returns eight bytes in host byte order, which ParseInt64 reads back on a host with the same
    /// byte order.
    /// </summary>
    public static byte[] ByteOfInt64(long data) {
        return System.BitConverter.GetBytes(data);
    }

    /// <summary>
    /// Each concrete subclass must supply these hooks. This class gives no default for any of them
    /// and does not call them itself, so how Deco, EncoSize and Enco relate to one another is set
    /// entirely by each subclass.
    /// </summary>
    public abstract void Deco(byte[] buff);
    public abstract int EncoSize();
    /// <summary>
    /// Takes a header array and returns a byte array. Whether and how the header ends up in the
    /// output is decided by each subclass.
    /// </summary>
    public abstract byte[] Enco(byte[] header);
    /// <summary>
    /// Declared abstract, so every concrete subclass must provide its own string form.
    /// </summary>
    public abstract string ToString();

    /// <summary>
    /// Maps the id to a subclass and passes the raw buffer to that subclass's constructor. An id
    /// that no case matches returns null, so callers must check for null before using the result.
    /// Many ids share one class, and the constructor receives only buff, not the id. The resulting
    /// object therefore cannot tell which of its ids produced it, and a caller that needs the id
    /// must keep it separately. A new message type also needs a case here, or Create returns null
    /// for it.
    /// </summary>
    public static MSerialize Create(short id, byte[] buff) {
        // Casting a short to the enum does not check that the value is defined. Any short passes
        // the cast, and values that match no case reach default.
        switch ((ECaslteProtoID)id) {
            case ECaslteProtoID.PT_KVSTRING :
                return new KVString(buff);
			case ECaslteProtoID.PT_LOCTEXT :
                return new LocText(buff);
			case ECaslteProtoID.PT_MUTLILANGUAGETEXT :
                return new MutliLanguageText(buff);
			// These three ids all build a DBMailServerLetter from the same buffer.
			case ECaslteProtoID.PT_DBMAILSERVERLETTER :
                return new DBMailServerLetter(buff);
			case ECaslteProtoID.PT_ZM_SENDLETTER :
                return new DBMailServerLetter(buff);
			case ECaslteProtoID.PT_MM_SAVELETTER :
                return new DBMailServerLetter(buff);
			case ECaslteProtoID.PT_DBMAILSERVERPLAYER :
                return new DBMailServerPlayer(buff);
			case ECaslteProtoID.PT_MM_SAVEPLAYER :
                return new DBMailServerPlayer(buff);
			// PT_MR_SYSTEMMAIL and PT_MR_EXCHANGECODE both build MR_SystemMail, while
			// PT_RM_EXCHANGECODE below builds RM_ExchangeCode. Names that look alike do not imply
			// the same class, so check each case on its own.
			case ECaslteProtoID.PT_MR_SYSTEMMAIL :
                return new MR_SystemMail(buff);
			case ECaslteProtoID.PT_MR_EXCHANGECODE :
                return new MR_SystemMail(buff);
			case ECaslteProtoID.PT_SS_LOADMAILSERVERDATA :
                return new SS_LoadMailServerData(buff);
			case ECaslteProtoID.PT_RM_REQUESTSYSTEMMAIL :
                return new RM_RequestSystemMail(buff);
			case ECaslteProtoID.PT_RM_EXCHANGECODE :
                return new RM_ExchangeCode(buff);
			case ECaslteProtoID.PT_GR_LUACOMMAND :
                return new GR_LuaCommand(buff);
			// PT_GC_CLEARDEVICEBIND builds GC_ClearFacebookBind, the same class as
			// PT_GC_CLEARFACEBOOKBIND.
			case ECaslteProtoID.PT_GC_CLEARFACEBOOKBIND :
                return new GC_ClearFacebookBind(buff);
			case ECaslteProtoID.PT_GC_CLEARDEVICEBIND :
                return new GC_ClearFacebookBind(buff);
			// In each of these pairs, the GR_ id and the RG_ id build the same GR_ class.
			case ECaslteProtoID.PT_GR_BANDACCOUNT :
                return new GR_BandAccount(buff);
			case ECaslteProtoID.PT_RG_BANDACCOUNT :
                return new GR_BandAccount(buff);
			case ECaslteProtoID.PT_GR_STOPBANDACCOUNT :
                return new GR_StopBandAccount(buff);
			case ECaslteProtoID.PT_RG_STOPBANDACCOUNT :
                return new GR_StopBandAccount(buff);
			// The two GR_ ids share GR_GetPlayerData, but the two matching RG_ ids below build two
			// different classes, RG_GetPlayerData and RG_GetPlayerFaciData.
			case ECaslteProtoID.PT_GR_GETPLAYERDATA :
                return new GR_GetPlayerData(buff);
			case ECaslteProtoID.PT_GR_GETPLAYERFACIDATA :
                return new GR_GetPlayerData(buff);
			case ECaslteProtoID.PT_RG_GETPLAYERDATA :
                return new RG_GetPlayerData(buff);
			case ECaslteProtoID.PT_RG_GETPLAYERFACIDATA :
                return new RG_GetPlayerFaciData(buff);
			// PT_RG_MODIFYUSERDATA, PT_GR_MODIFYUSERDATA and PT_GR_MODIFYALLUSERDATA all build
			// RG_ModifyUserData.
			case ECaslteProtoID.PT_RG_MODIFYUSERDATA :
                return new RG_ModifyUserData(buff);
			case ECaslteProtoID.PT_GR_MODIFYUSERDATA :
                return new RG_ModifyUserData(buff);
			case ECaslteProtoID.PT_GR_MODIFYALLUSERDATA :
                return new RG_ModifyUserData(buff);
			case ECaslteProtoID.PT_RG_MAIL :
                return new RG_Mail(buff);
			case ECaslteProtoID.PT_GR_MAIL :
                return new GR_Mail(buff);
			case ECaslteProtoID.PT_DBCENTERACCOUNT :
                return new DBCenterAccount(buff);
			// These 22 ids, from PT_NETTRANSDATA through PT_DISCONNETMAIL, all build NetTransData.
			// Changing NetTransData's byte layout affects every one of them.
			case ECaslteProtoID.PT_NETTRANSDATA :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_ACCEPTPORT :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_ACCEPTREGION :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_ACCEPTGUILD :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_ACCEPTMAIL :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_ACCEPTBASE :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_ACCEPTCHAT :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_ACCEPTCLIENT :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_CONNECTEDREGION :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_CONNECTEDCENTER :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_CONNECTEDCHAT :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_CONNECTEDBASE :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_CONNECTEDGUILD :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_CONNECTEDMAIL :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_DISCONNETBASE :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_DISCONNETCLIENT :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_DISCONNETREGION :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_DISCONNETCENTER :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_DISCONNETCHAT :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_DISCONNETPORT :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_DISCONNETGUILD :
                return new NetTransData(buff);
			case ECaslteProtoID.PT_DISCONNETMAIL :
                return new NetTransData(buff);
			// These ten ids, from PT_REGISTERSERVER through PT_PR_REGISTERREGION, all build
			// RegisterServer.
			case ECaslteProtoID.PT_REGISTERSERVER :
                return new RegisterServer(buff);
			case ECaslteProtoID.PT_RP_REGISTERPORTTOREGION :
                return new RegisterServer(buff);
			case ECaslteProtoID.PT_REGISTERPORTTOCHAT :
                return new RegisterServer(buff);
			case ECaslteProtoID.PT_RB_REGISTERREGION :
                return new RegisterServer(buff);
			case ECaslteProtoID.PT_BR_REGISTERREGION :
                return new RegisterServer(buff);
			case ECaslteProtoID.PT_TP_REGISTERPORTTOCHAT :
                return new RegisterServer(buff);
			case ECaslteProtoID.PT_RD_REGISTERREGION :
                return new RegisterServer(buff);
			case ECaslteProtoID.PT_ZM_REGISTERREGION :
                return new RegisterServer(buff);
			case ECaslteProtoID.PT_DR_REGISTERREGION :
                return new RegisterServer(buff);
			case ECaslteProtoID.PT_PR_REGISTERREGION :
                return new RegisterServer(buff);
			// These six ids all build PC_JoinServerNetwork.
			case ECaslteProtoID.PT_PC_JOINSERVERNETWORK :
                return new PC_JoinServerNetwork(buff);
			case ECaslteProtoID.PT_RC_JOINSERVERNETWORK :
                return new PC_JoinServerNetwork(buff);
			case ECaslteProtoID.PT_TC_JOINSERVERNETWORK :
                return new PC_JoinServerNetwork(buff);
			case ECaslteProtoID.PT_DC_JOINSERVERNETWORK :
                return new PC_JoinServerNetwork(buff);
			case ECaslteProtoID.PT_MC_JOINSERVERNETWORK :
                return new PC_JoinServerNetwork(buff);
			case ECaslteProtoID.PT_BC_JOINSERVERNETWORK :
                return new PC_JoinServerNetwork(buff);
			// These seven ids all build CB_JoinServerNetwork, including PT_BB_INITLOADPLAYER,
			// whose name does not follow the JOINSERVERNETWORK pattern of the others.
			case ECaslteProtoID.PT_CB_JOINSERVERNETWORK :
                return new CB_JoinServerNetwork(buff);
			case ECaslteProtoID.PT_CP_JOINSERVERNETWORK :
                return new CB_JoinServerNetwork(buff);
			case ECaslteProtoID.PT_CR_JOINSERVERNETWORK :
                return new CB_JoinServerNetwork(buff);
			case ECaslteProtoID.PT_CT_JOINSERVERNETWORK :
                return new CB_JoinServerNetwork(buff);
			case ECaslteProtoID.PT_CD_JOINSERVERNETWORK :
                return new CB_JoinServerNetwork(buff);
			case ECaslteProtoID.PT_CM_JOINSERVERNETWORK :
                return new CB_JoinServerNetwork(buff);
			case ECaslteProtoID.PT_BB_INITLOADPLAYER :
                return new CB_JoinServerNetwork(buff);
			// PT_RC_REGIONSERVERINFO has its own class, while the five PT_NOTIFY ids that follow
			// all share NotifyRegionInfo.
			case ECaslteProtoID.PT_RC_REGIONSERVERINFO :
                return new RC_RegionServerInfo(buff);
			case ECaslteProtoID.PT_NOTIFYREGIONINFO :
                return new NotifyRegionInfo(buff);
			case ECaslteProtoID.PT_NOTIFYCHATINFO :
                return new NotifyRegionInfo(buff);
			case ECaslteProtoID.PT_NOTIFYGUILDINFO :
                return new NotifyRegionInfo(buff);
			case ECaslteProtoID.PT_NOTIFYMAILINFO :
                return new NotifyRegionInfo(buff);
			case ECaslteProtoID.PT_NOTIFYBASEINFO :
                return new NotifyRegionInfo(buff);
			// These four ids all build RP_SaveQuit.
			case ECaslteProtoID.PT_RP_SAVEQUIT :
                return new RP_SaveQuit(buff);
			case ECaslteProtoID.PT_SC_SAVEQUIT :
                return new RP_SaveQuit(buff);
			case ECaslteProtoID.PT_RP_CLOSECLIENTCONN :
                return new RP_SaveQuit(buff);
			case ECaslteProtoID.PT_CP_CLOSECLIENTCONN :
                return new RP_SaveQuit(buff);
			// PT_CP_GAMESERVICE and PT_CR_GAMESERVICE share CP_GameService. PT_CP_WHITEIP and the
			// three SS_ ids after it each have a class of their own.
			case ECaslteProtoID.PT_CP_GAMESERVICE :
                return new CP_GameService(buff);
			case ECaslteProtoID.PT_CR_GAMESERVICE :
                return new CP_GameService(buff);
			case ECaslteProtoID.PT_CP_WHITEIP :
                return new CP_WhiteIp(buff);
			case ECaslteProtoID.PT_SS_RECONNCENTERSERVER :
                return new SS_RECONNCENTERSERVER(buff);
			case ECaslteProtoID.PT_SS_LOADACCOUNTDATA :
                return new SS_LOADACCOUNTDATA(buff);
			case ECaslteProtoID.PT_SS_SAVEACCOUNTDATA :
                return new SS_SAVEACCOUNTDATA(buff);
			case ECaslteProtoID.PT_RP_MAINTAIN :
                return new RP_Maintain(buff);
			// PT_CR_WORLDRANK builds RC_RegionRankInfo, the same class as PT_RC_REGIONRANKINFO.
			case ECaslteProtoID.PT_RC_REGIONRANKINFO :
                return new RC_RegionRankInfo(buff);
			case ECaslteProtoID.PT_CR_WORLDRANK :
                return new RC_RegionRankInfo(buff);
			// PT_BR_INITLOADPLAYER has its own class. The next three ids, including the two RB_
			// save ids, all build BR_InitLoadReciept.
			case ECaslteProtoID.PT_BR_INITLOADPLAYER :
                return new BR_InitLoadPlayer(buff);
			case ECaslteProtoID.PT_BR_INITLOADRECIEPT :
                return new BR_InitLoadReciept(buff);
			case ECaslteProtoID.PT_RB_PLAYERSAVE :
                return new BR_InitLoadReciept(buff);
			case ECaslteProtoID.PT_RB_RECIEPTSAVE :
                return new BR_InitLoadReciept(buff);
			// These three ids, including PT_CC_SAVECHANGEDACCOUNTDATA, all build
			// BB_SaveChangedPlayerData.
			case ECaslteProtoID.PT_BB_SAVECHANGEDPLAYERDATA :
                return new BB_SaveChangedPlayerData(buff);
			case ECaslteProtoID.PT_BB_SAVECHANGEDRECIEPTDATA :
                return new BB_SaveChangedPlayerData(buff);
			case ECaslteProtoID.PT_CC_SAVECHANGEDACCOUNTDATA :
                return new BB_SaveChangedPlayerData(buff);
			case ECaslteProtoID.PT_RB_JUSTLOADPLAYER :
                return new RB_JustLoadPlayer(buff);
			// These three ids all build RB_PlayerLogin.
			case ECaslteProtoID.PT_RB_PLAYERLOGIN :
                return new RB_PlayerLogin(buff);
			case ECaslteProtoID.PT_BR_PLAYERLOGIN :
                return new RB_PlayerLogin(buff);
			case ECaslteProtoID.PT_BB_PLAYERLOGIN :
                return new RB_PlayerLogin(buff);
			case ECaslteProtoID.PT_SS_LOADNEEDRECO :
                return new SS_LoadNeedReco(buff);
			// PT_SS_LOADINIRECIEPT and PT_SS_LOADINIPLAYER share SS_LoadIniReciept, and
			// PT_SS_LOADINIOVER builds ss_LoadIniOver.
			case ECaslteProtoID.PT_SS_LOADINIRECIEPT :
                return new SS_LoadIniReciept(buff);
			case ECaslteProtoID.PT_SS_LOADINIPLAYER :
                return new SS_LoadIniReciept(buff);
			case ECaslteProtoID.PT_SS_LOADINIOVER :
                return new ss_LoadIniOver(buff);
			case ECaslteProtoID.PT_SS_INTERVALSAVEREMAINDER :
                return new SS_IntervalSAveRemainder(buff);
			case ECaslteProtoID.PT_SS_CHECKPUSHDELAY :
                return new SS_CheckPushDelay(buff);
			case ECaslteProtoID.PT_SS_PUSHTASKDATA :
                return new SS_PushTaskData(buff);
			case ECaslteProtoID.PT_SS_MONSTERFULL :
                return new SS_MonsterFull(buff);
			// These eight ids, from PT_SS_GIVE_DAILY_MEDAL_GIFT through PT_SS_REFRESHRANKTASK, all
			// build SS_GIVE_DAILY_MEDAL_GIFT.
			case ECaslteProtoID.PT_SS_GIVE_DAILY_MEDAL_GIFT :
                return new SS_GIVE_DAILY_MEDAL_GIFT(buff);
			case ECaslteProtoID.PT_SS_HEART_DONATE_CLEAR :
                return new SS_GIVE_DAILY_MEDAL_GIFT(buff);
			case ECaslteProtoID.PT_SS_DAILYTASK :
                return new SS_GIVE_DAILY_MEDAL_GIFT(buff);
			case ECaslteProtoID.PT_SS_CASLTECHALLENGETASK :
                return new SS_GIVE_DAILY_MEDAL_GIFT(buff);
			case ECaslteProtoID.PT_SS_DAILEXCHANGEREFRESHTASK :
                return new SS_GIVE_DAILY_MEDAL_GIFT(buff);
			case ECaslteProtoID.PT_SS_REPORT_SERVERINFO_CENTER_TASK :
                return new SS_GIVE_DAILY_MEDAL_GIFT(buff);
			case ECaslteProtoID.PT_SS_CLEAR_TIMEOUT_BATTLE_TASK :
                return new SS_GIVE_DAILY_MEDAL_GIFT(buff);
			case ECaslteProtoID.PT_SS_REFRESHRANKTASK :
                return new SS_GIVE_DAILY_MEDAL_GIFT(buff);
			case ECaslteProtoID.PT_PR_CLIENTDISCONNECT :
                return new PR_ClientDisconnect(buff);
			// PT_CZ_HEARTBEATRESPONE has its own class, while the eight ids after it, from
			// PT_PC_HEARTBEAT through PT_RD_HEARTBEAT, share PC_HeartBeat.
			case ECaslteProtoID.PT_CZ_HEARTBEATRESPONE :
                return new CZ_HeartBeatRespone(buff);
			case ECaslteProtoID.PT_PC_HEARTBEAT :
                return new PC_HeartBeat(buff);
			case ECaslteProtoID.PT_TC_HEARTBEAT :
                return new PC_HeartBeat(buff);
			case ECaslteProtoID.PT_RC_HEARTBEAT :
                return new PC_HeartBeat(buff);
			case ECaslteProtoID.PT_DC_HEARTBEAT :
                return new PC_HeartBeat(buff);
			case ECaslteProtoID.PT_MC_HEARTBEAT :
                return new PC_HeartBeat(buff);
			case ECaslteProtoID.PT_BC_HEARTBEAT :
                return new PC_HeartBeat(buff);
			case ECaslteProtoID.PT_RB_HEARTBEAT :
                return new PC_HeartBeat(buff);
			case ECaslteProtoID.PT_RD_HEARTBEAT :
                return new PC_HeartBeat(buff);
			// These six ids all build CP_SyncServerTime.
			case ECaslteProtoID.PT_CP_SYNCSERVERTIME :
                return new CP_SyncServerTime(buff);
			case ECaslteProtoID.PT_CT_SYNCSERVERTIME :
                return new CP_SyncServerTime(buff);
			case ECaslteProtoID.PT_CR_SYNCSERVERTIME :
                return new CP_SyncServerTime(buff);
			case ECaslteProtoID.PT_CD_SYNCSERVERTIME :
                return new CP_SyncServerTime(buff);
			case ECaslteProtoID.PT_CM_SYNCSERVERTIME :
                return new CP_SyncServerTime(buff);
			case ECaslteProtoID.PT_CB_SYNCSERVERTIME :
                return new CP_SyncServerTime(buff);
			// PT_CP_SETMAXCONNECTION and PT_CR_SETMAXONLINE build two different classes.
			case ECaslteProtoID.PT_CP_SETMAXCONNECTION :
                return new CP_SetMaxConnection(buff);
			case ECaslteProtoID.PT_CR_SETMAXONLINE :
                return new CR_SetMaxOnline(buff);
			case ECaslteProtoID.PT_INTPAIR :
                return new IntPair(buff);
			// These six ids, from PT_CS_NEWACCOUNT through PT_RP_NEWACCOUNT, all build
			// CS_NewAccount.
			case ECaslteProtoID.PT_CS_NEWACCOUNT :
                return new CS_NewAccount(buff);
			case ECaslteProtoID.PT_SC_NEWACCOUNT :
                return new CS_NewAccount(buff);
			case ECaslteProtoID.PT_PC_NEWACCOUNT :
                return new CS_NewAccount(buff);
			case ECaslteProtoID.PT_CP_NEWACCOUNT :
                return new CS_NewAccount(buff);
			case ECaslteProtoID.PT_PR_NEWACCOUNT :
                return new CS_NewAccount(buff);
			case ECaslteProtoID.PT_RP_NEWACCOUNT :
                return new CS_NewAccount(buff);
			// Both the enter and the leave chat room ids build PT_EnterChatRoom.
			case ECaslteProtoID.PT_PT_ENTERCHATROOM :
                return new PT_EnterChatRoom(buff);
			case ECaslteProtoID.PT_PT_LEAVECHATROOM :
                return new PT_EnterChatRoom(buff);
			case ECaslteProtoID.PT_CS_BINDDEVICE :
                return new CS_BindDevice(buff);
			case ECaslteProtoID.PT_SC_BINDDEVICE :
                return new SC_BindDevice(buff);
			// PT_CP_DEVICELOGIN builds SC_DeviceLogin, the same class as PT_SC_DEVICELOGIN, not
			// CS_DeviceLogin.
			case ECaslteProtoID.PT_CS_DEVICELOGIN :
                return new CS_DeviceLogin(buff);
			case ECaslteProtoID.PT_SC_DEVICELOGIN :
                return new SC_DeviceLogin(buff);
			case ECaslteProtoID.PT_CP_DEVICELOGIN :
                return new SC_DeviceLogin(buff);
			// These six ids, including the two RELOGIN ids, all build CS_Login. PT_SC_RELOGIN
			// further down builds SC_Relogin instead.
			case ECaslteProtoID.PT_CS_LOGIN :
                return new CS_Login(buff);
			case ECaslteProtoID.PT_CP_LOGIN :
                return new CS_Login(buff);
			case ECaslteProtoID.PT_PC_LOGIN :
                return new CS_Login(buff);
			case ECaslteProtoID.PT_PR_LOGIN :
                return new CS_Login(buff);
			case ECaslteProtoID.PT_CS_RELOGIN :
                return new CS_Login(buff);
			case ECaslteProtoID.PT_PR_RELOGIN :
                return new CS_Login(buff);
			case ECaslteProtoID.PT_CS_VERDESC :
                return new CS_VerDesc(buff);
			case ECaslteProtoID.PT_SC_VERDESC :
                return new SC_VerDesc(buff);
			// PT_RP_LOGIN shares SC_Login with PT_SC_LOGIN.
			case ECaslteProtoID.PT_SC_LOGIN :
                return new SC_Login(buff);
			case ECaslteProtoID.PT_RP_LOGIN :
                return new SC_Login(buff);
			// PT_CP_FBLOGIN builds SC_FBLogin, the same class as PT_SC_FBLOGIN.
			case ECaslteProtoID.PT_CS_FBLOGIN :
                return new CS_FBLogin(buff);
			case ECaslteProtoID.PT_SC_FBLOGIN :
                return new SC_FBLogin(buff);
			case ECaslteProtoID.PT_CP_FBLOGIN :
                return new SC_FBLogin(buff);
			case ECaslteProtoID.PT_CS_GPGLOGIN :
                return new CS_GPGLogin(buff);
			case ECaslteProtoID.PT_SC_GPGLOGIN :
                return new SC_GPGLogin(buff);
			case ECaslteProtoID.PT_CS_RECORDINGEMAIL :
                return new CS_RecordingEmail(buff);
			case ECaslteProtoID.PT_SS_CLIENTCONNECTED :
                return new SS_ClientConnected(buff);
			case ECaslteProtoID.PT_SS_CLIENTDISCONNECT :
                return new SS_ClientDisconnect(buff);
			case ECaslteProtoID.PT_SC_SERVERBUSYNOW :
                return new SC_ServerBusyNow(buff);
			case ECaslteProtoID.PT_CC_CLIENTCONNECTSUCCESS :
                return new CC_ClientConnectSuccess(buff);
			case ECaslteProtoID.PT_CC_CLIENTCONNECTFAIL :
                return new CC_ClientConnectFail(buff);
			// From here through PT_SCTOWN, each id has a class of its own.
			case ECaslteProtoID.PT_PLAYERBUFF :
                return new PlayerBuff(buff);
			case ECaslteProtoID.PT_MONSTERINFORMATION :
                return new MonsterInformation(buff);
			case ECaslteProtoID.PT_RESOURCEINFORMATION :
                return new ResourceInformation(buff);
			case ECaslteProtoID.PT_RESEARCHINFORMATION :
                return new ResearchInformation(buff);
			case ECaslteProtoID.PT_HEROINFORMATION :
                return new HeroInformation(buff);
			case ECaslteProtoID.PT_FACILITYINFORMATION :
                return new FacilityInformation(buff);
			case ECaslteProtoID.PT_VIP :
                return new Vip(buff);
			case ECaslteProtoID.PT_PLAYERPRIVATEINFO :
                return new PlayerPrivateInfo(buff);
			case ECaslteProtoID.PT_SCTOWN :
                return new SCTOWN(buff);
			case ECaslteProtoID.PT_CS_ACTIONRECORD :
                return new CS_ActionRecord(buff);
			case ECaslteProtoID.PT_CS_TOWNSAVE :
                return new CS_TownSave(buff);
			case ECaslteProtoID.PT_SC_REVENGE :
                return new SC_Revenge(buff);
			case ECaslteProtoID.PT_SC_VISITFRIEND :
                return new SC_VisitFriend(buff);
			case ECaslteProtoID.PT_SC_VISITSTRANGER :
                return new SC_VisitStranger(buff);
			case ECaslteProtoID.PT_SC_SEARCHENEMY :
                return new SC_SearchEnemy(buff);
			case ECaslteProtoID.PT_SC_CHALLENGE :
                return new SC_CHALLENGE(buff);
			case ECaslteProtoID.PT_SC_LORDWARSEARCHPLAYERTOWN :
                return new SC_LordWarSearchPlayerTown(buff);
			case ECaslteProtoID.PT_SC_SEARCHPLAYERTOWNRESULT :
                return new SC_SearchPlayerTownResult(buff);
			case ECaslteProtoID.PT_RD_QUERYLOARDWARPLAYERTOWN :
                return new RD_QueryLoardWarPlayerTown(buff);
			case ECaslteProtoID.PT_SC_TOWNSAVE :
                return new SC_TownSave(buff);
			case ECaslteProtoID.PT_SC_RELOGIN :
                return new SC_Relogin(buff);
			case ECaslteProtoID.PT_CS_RANK :
                return new CS_RANK(buff);
			case ECaslteProtoID.PT_SC_RANK :
                return new SC_RANK(buff);
			case ECaslteProtoID.PT_CS_MAIL :
                return new CS_MAIL(buff);
			case ECaslteProtoID.PT_SC_MAIL :
                return new SC_Mail(buff);
			case ECaslteProtoID.PT_SC_DEFENSEMAIL :
                return new SC_DefenseMail(buff);
			case ECaslteProtoID.PT_SC_ATTACKMAIL :
                return new SC_AttackMail(buff);
			case ECaslteProtoID.PT_CS_SAVEREPLAY :
                return new CS_SaveReplay(buff);
			case ECaslteProtoID.PT_CS_REPLAY :
                return new CS_Replay(buff);
			case ECaslteProtoID.PT_SC_REPLAY :
                return new SC_Replay(buff);
			case ECaslteProtoID.PT_CS_CHANGELANGUAGE :
                return new CS_ChangeLanguage(buff);
			case ECaslteProtoID.PT_CS_SEARCHENEMY :
                return new CS_SearchEnemy(buff);
			// PT_RR_REVENGETRYAGAIN builds CS_Revenge, the same class as PT_CS_REVENGE.
			case ECaslteProtoID.PT_CS_REVENGE :
                return new CS_Revenge(buff);
			case ECaslteProtoID.PT_RR_REVENGETRYAGAIN :
                return new CS_Revenge(buff);
			case ECaslteProtoID.PT_SC_OPERATIONTIMEOUT :
                return new SC_OperationTimeout(buff);
			// These four ids, covering friend and stranger visits and their retries, all build
			// CS_VisitFriend. PT_SC_VISITSTRANGER, listed earlier, builds SC_VisitStranger
			// instead.
			case ECaslteProtoID.PT_CS_VISITFRIEND :
                return new CS_VisitFriend(buff);
			case ECaslteProtoID.PT_CS_VISITSTRANGER :
                return new CS_VisitFriend(buff);
			case ECaslteProtoID.PT_RR_VISITFRIENDTRYAGAIN :
                return new CS_VisitFriend(buff);
			case ECaslteProtoID.PT_RR_VISITSTRANGERTRYAGAIN :
                return new CS_VisitFriend(buff);
			case ECaslteProtoID.PT_SC_DAILYMEDALGIFT :
                return new SC_DailyMedalGift(buff);
			case ECaslteProtoID.PT_CS_DAILYMEDALGIFTFETCH :
                return new CS_DailyMedalGiftFetch(buff);
			// PT_RP_DAILYMEDALGIFTFETCH shares SC_DailyMedalGiftFetch with
			// PT_SC_DAILYMEDALGIFTFETCH.
			case ECaslteProtoID.PT_SC_DAILYMEDALGIFTFETCH :
                return new SC_DailyMedalGiftFetch(buff);
			case ECaslteProtoID.PT_RP_DAILYMEDALGIFTFETCH :
                return new SC_DailyMedalGiftFetch(buff);
			case ECaslteProtoID.PT_SC_SERVERVER :
                return new SC_ServerVer(buff);
			case ECaslteProtoID.PT_CS_LEAVECASTLE :
                return new CS_LeaveCastle(buff);
			case ECaslteProtoID.PT_SC_DAILYQUESTSEND :
                return new SC_DailyQuestSend(buff);
			case ECaslteProtoID.PT_CS_DAILYQUESTRECEIVE :
                return new CS_DailyQuestReceive(buff);
			case ECaslteProtoID.PT_SC_ACCOUNTLOCK :
                return new SC_AccountLock(buff);
			case ECaslteProtoID.PT_CS_RECEIVESYSTEMMAIL :
                return new CS_ReceiveSystemMail(buff);
			case ECaslteProtoID.PT_SC_GEMTIPSSHOW :
                return new SC_GemTipsShow(buff);
			case ECaslteProtoID.PT_CS_TOWNDATAERROR :
                return new CS_TownDataError(buff);
			// Each of these seven PT_GM_ ids builds a class of its own.
			case ECaslteProtoID.PT_GM_SETACOUNTCODE :
                return new GM_SETACOUNTCODE(buff);
			case ECaslteProtoID.PT_GM_DELETEMAIL :
                return new GM_DELETEMAIL(buff);
			case ECaslteProtoID.PT_GM_SETTOWN :
                return new GM_SETTOWN(buff);
			case ECaslteProtoID.PT_GM_ADDACCOUNT :
                return new GM_ADDACCOUNT(buff);
			case ECaslteProtoID.PT_GM_ONLINENUM :
                return new GM_ONLINENUM(buff);
			case ECaslteProtoID.PT_GM_GAMESERVERRESPONSETIME :
                return new GM_GAMESERVERRESPONSETIME(buff);
			case ECaslteProtoID.PT_GM_MSGQUEUESIZE :
                return new GM_MSGQUEUESIZE(buff);
			case ECaslteProtoID.PT_SC_CLEARLOCALFILE :
                return new SC_ClearLocalFile(buff);
			case ECaslteProtoID.PT_CS_PAYCHECK :
                return new CS_PAYCHECK(buff);
			// PT_SS_RECIEPTVERIFYRESULT builds RR_PayCheckReciept, and PT_RP_PAYCHECK shares
			// SC_PAYCHECK with PT_SC_PAYCHECK.
			case ECaslteProtoID.PT_RR_PAYCHECKRECIEPT :
                return new RR_PayCheckReciept(buff);
			case ECaslteProtoID.PT_SS_RECIEPTVERIFYRESULT :
                return new RR_PayCheckReciept(buff);
			case ECaslteProtoID.PT_SC_PAYCHECK :
                return new SC_PAYCHECK(buff);
			case ECaslteProtoID.PT_RP_PAYCHECK :
                return new SC_PAYCHECK(buff);
			case ECaslteProtoID.PT_SC_SERVERINMAITAIN :
                return new SC_SERVERINMAITAIN(buff);
			case ECaslteProtoID.PT_SC_REFRESHSKILL :
                return new SC_REFRESHSKILL(buff);
			case ECaslteProtoID.PT_CS_PUSHCONTROL :
                return new CS_PUSHCONTROL(buff);
			// The CS_ and CR_ friends-info ids share CS_FriendsInfo, and both give-heart ids, CS_
			// and SC_, build CS_GiveFriendHeart.
			case ECaslteProtoID.PT_CS_FRIENDSINFO :
                return new CS_FriendsInfo(buff);
			case ECaslteProtoID.PT_CR_FRIENDSINFO :
                return new CS_FriendsInfo(buff);
			case ECaslteProtoID.PT_SC_FRIENDSINFO :
                return new SC_FriendsInfo(buff);
			case ECaslteProtoID.PT_CS_GIVEFRIENDHEART :
                return new CS_GiveFriendHeart(buff);
			case ECaslteProtoID.PT_SC_GIVEFRIENDHEART :
                return new CS_GiveFriendHeart(buff);
			case ECaslteProtoID.PT_CS_RECEIVEFRIENDHEART :
                return new CS_ReceiveFriendHeart(buff);
			case ECaslteProtoID.PT_CS_GETNOTRECEIVEFRIENDSINFO :
                return new CS_GetNotReceiveFriendsInfo(buff);
			case ECaslteProtoID.PT_SC_GETNOTRECEIVEFRIENDSINFO :
                return new SC_GetNotReceiveFriendsInfo(buff);
			// PT_RP_GETNOTRECEIVEFRIENDSINFO shares SC_GetNotReceiveFriendsInfo with the SC_ id.
			case ECaslteProtoID.PT_RP_GETNOTRECEIVEFRIENDSINFO :
                return new SC_GetNotReceiveFriendsInfo(buff);
			case ECaslteProtoID.PT_SC_STARTCHALLENGE :
                return new SC_STARTCHALLENGE(buff);
			case ECaslteProtoID.PT_CS_CHALLENGE :
                return new CS_CHALLENGE(buff);
			// All three change-name ids, CS_, CR_ and SC_, build CS_ChangeName.
			case ECaslteProtoID.PT_CS_CHANGENAME :
                return new CS_ChangeName(buff);
			case ECaslteProtoID.PT_CR_CHANGENAME :
                return new CS_ChangeName(buff);
			case ECaslteProtoID.PT_SC_CHANGENAME :
                return new CS_ChangeName(buff);
			// The CS_, PT_ and DT_ chat message ids share CS_CHATMESSAGE. The SC_ and TP_ chat
			// message ids share SC_CHATMESSAGE.
			case ECaslteProtoID.PT_CS_CHATMESSAGE :
                return new CS_CHATMESSAGE(buff);
			case ECaslteProtoID.PT_PT_CHATMESSAGE :
                return new CS_CHATMESSAGE(buff);
			case ECaslteProtoID.PT_DT_CHATMESSAGE :
                return new CS_CHATMESSAGE(buff);
			case ECaslteProtoID.PT_SC_CHATMESSAGE :
                return new SC_CHATMESSAGE(buff);
			case ECaslteProtoID.PT_TP_CHATMESSAGE :
                return new SC_CHATMESSAGE(buff);
			case ECaslteProtoID.PT_CS_CHATWORLDCLOSE :
                return new CS_CHATWORLDCLOSE(buff);
			case ECaslteProtoID.PT_PR_CHATWORLDCLOSE :
                return new CS_CHATWORLDCLOSE(buff);
			// In this lord war query section and the guild activity section, each SC_ class also
			// serves the matching RP_ and DR_ ids, while each CS_ id keeps its own class.
			case ECaslteProtoID.PT_CS_LORDWARQUERYSCORERANK :
                return new CS_LordWarQueryScoreRank(buff);
			case ECaslteProtoID.PT_SC_LORDWARQUERYSCORERANK :
                return new SC_LordWarQueryScoreRank(buff);
			case ECaslteProtoID.PT_RP_LORDWARQUERYSCORERANK :
                return new SC_LordWarQueryScoreRank(buff);
			case ECaslteProtoID.PT_DR_LORDWARQUERYSCORERANK :
                return new SC_LordWarQueryScoreRank(buff);
			case ECaslteProtoID.PT_CS_LORDWARQUERY :
                return new CS_LordWarQuery(buff);
			case ECaslteProtoID.PT_SC_LORDWARQUERY :
                return new SC_LordWarQuery(buff);
			case ECaslteProtoID.PT_RP_LORDWARQUERY :
                return new SC_LordWarQuery(buff);
			case ECaslteProtoID.PT_DR_LORDWARQUERY :
                return new SC_LordWarQuery(buff);
			case ECaslteProtoID.PT_CS_LORDWARREFRESH :
                return new CS_LordWarRefresh(buff);
			case ECaslteProtoID.PT_SC_LORDWARREFRESH :
                return new SC_LordWarRefresh(buff);
			case ECaslteProtoID.PT_CS_GUILDACTIVITYQUERY :
                return new CS_GuildActivityQuery(buff);
			case ECaslteProtoID.PT_SC_GUILDACTIVITYQUERY :
                return new SC_GuildActivityQuery(buff);
			case ECaslteProtoID.PT_RP_GUILDACTIVITYQUERY :
                return new SC_GuildActivityQuery(buff);
			case ECaslteProtoID.PT_DR_GUILDACTIVITYQUERY :
                return new SC_GuildActivityQuery(buff);
			case ECaslteProtoID.PT_CS_GUILDACTIVITYDECLARE :
                return new CS_GuildActivityDeclare(buff);
			case ECaslteProtoID.PT_SC_GUILDACTIVITYDECLARE :
                return new SC_GuildActivityDeclare(buff);
			case ECaslteProtoID.PT_RP_GUILDACTIVITYDECLARE :
                return new SC_GuildActivityDeclare(buff);
			case ECaslteProtoID.PT_DR_GUILDACTIVITYDECLARE :
                return new SC_GuildActivityDeclare(buff);
			case ECaslteProtoID.PT_CS_LORDWARRESULT :
                return new CS_LordWarResult(buff);
			case ECaslteProtoID.PT_SC_LORDWARRESULT :
                return new SC_LordWarResult(buff);
			case ECaslteProtoID.PT_CS_LORDWARSEARCHPLAYERTOWN :
                return new CS_LordWarSearchPlayerTown(buff);
			case ECaslteProtoID.PT_SC_NOTIFYLORDWARSTART :
                return new SC_NotifyLordWarStart(buff);
			case ECaslteProtoID.PT_SC_NOTIFYLORDWARRESULT :
                return new SC_NotifyLordWarResult(buff);
			case ECaslteProtoID.PT_SC_NOTIFYACTIVITYSTATUS :
                return new SC_NotifyActivityStatus(buff);
			case ECaslteProtoID.PT_SC_NOTIFYACTIVITYGIFT :
                return new SC_NotifyActivityGift(buff);
			case ECaslteProtoID.PT_DR_NOTIFYACTIVITYGIFT :
                return new SC_NotifyActivityGift(buff);
			case ECaslteProtoID.PT_CS_GUILDCREATE :
                return new CS_GuildCreate(buff);
			case ECaslteProtoID.PT_SC_GUILDCREATE :
                return new SC_GuildCreate(buff);
			case ECaslteProtoID.PT_CS_GUILDMODIFY :
                return new CS_GuildModify(buff);
			case ECaslteProtoID.PT_SC_GUILDMODIFY :
                return new SC_GuildModify(buff);
			// PT_SC_GUILDKICK and PT_RP_GUILDKICK build SC_GuildExit, while PT_CS_GUILDKICK builds
			// CS_GuildKick.
			case ECaslteProtoID.PT_CS_GUILDEXIT :
                return new CS_GuildExit(buff);
			case ECaslteProtoID.PT_SC_GUILDEXIT :
                return new SC_GuildExit(buff);
			case ECaslteProtoID.PT_SC_GUILDKICK :
                return new SC_GuildExit(buff);
			case ECaslteProtoID.PT_RP_GUILDKICK :
                return new SC_GuildExit(buff);
			case ECaslteProtoID.PT_CS_GUILDKICK :
                return new CS_GuildKick(buff);
			case ECaslteProtoID.PT_CS_JOINGUILD :
                return new CS_JoinGuild(buff);
			case ECaslteProtoID.PT_SC_JOINGUILD :
                return new SC_JoinGuild(buff);
			case ECaslteProtoID.PT_CS_GUILDAPPROVE :
                return new CS_GuildApprove(buff);
			case ECaslteProtoID.PT_SC_GUILDAPPROVE :
                return new SC_GuildApprove(buff);
			case ECaslteProtoID.PT_CS_GUILDMODIFYPOSITION :
                return new CS_GuildModifyPosition(buff);
			case ECaslteProtoID.PT_SC_GUILDMODIFYPOSITION :
                return new SC_GuildModifyPosition(buff);
			case ECaslteProtoID.PT_CS_QUERYGUILDBASE :
                return new CS_QueryGuildBase(buff);
			case ECaslteProtoID.PT_SC_QUERYGUILDBASE :
                return new SC_QueryGuildBase(buff);
			case ECaslteProtoID.PT_CS_QUERYGUILDMEMBERS :
                return new CS_QueryGuildMembers(buff);
			case ECaslteProtoID.PT_SC_QUERYGUILDMEMBERS :
                return new SC_QueryGuildMembers(buff);
			case ECaslteProtoID.PT_CS_VISITGUILD :
                return new CS_VisitGuild(buff);
			case ECaslteProtoID.PT_SC_VISITGUILD :
                return new SC_VisitGuild(buff);
			case ECaslteProtoID.PT_CS_SEARCHGUILD :
                return new CS_SearchGuild(buff);
			case ECaslteProtoID.PT_SC_SEARCHGUILD :
                return new SC_SearchGuild(buff);
			case ECaslteProtoID.PT_CS_QUERYGUILDAPPROVE :
                return new CS_QueryGuildApprove(buff);
			case ECaslteProtoID.PT_SC_QUERYGUILDAPPROVE :
                return new SC_QueryGuildApprove(buff);
			case ECaslteProtoID.PT_CS_QUERYGUILDTECH :
                return new CS_QueryGuildTech(buff);
			case ECaslteProtoID.PT_SC_QUERYGUILDTECH :
                return new SC_QueryGuildTech(buff);
			case ECaslteProtoID.PT_CS_QUERYGUILDTECHRANK :
                return new CS_QueryGuildTechRank(buff);
			case ECaslteProtoID.PT_SC_QUERYGUILDTECHRANK :
                return new SC_QueryGuildTechRank(buff);
			case ECaslteProtoID.PT_CS_TECHCONTRIBUTE :
                return new CS_TechContribute(buff);
			// PT_RD_TECHCONTRIBUTE builds CS_TechContribute, the same class as
			// PT_CS_TECHCONTRIBUTE.
			case ECaslteProtoID.PT_RD_TECHCONTRIBUTE :
                return new CS_TechContribute(buff);
			case ECaslteProtoID.PT_SC_TECHCONTRIBUTE :
                return new SC_TechContribute(buff);
			case ECaslteProtoID.PT_CS_TECHCLEARCOOLDOWN :
                return new CS_TechClearCooldown(buff);
			case ECaslteProtoID.PT_SC_TECHCLEARCOOLDOWN :
                return new SC_TechClearCooldown(buff);
			// Each of these guild notify ids and the SS_ guild ids after them builds a class of
			// its own.
			case ECaslteProtoID.PT_SC_NOTIFYGUILDAPPLY :
                return new SC_NotifyGuildApply(buff);
			case ECaslteProtoID.PT_SC_NOTIFYGUILDAPPLYCHANGE :
                return new SC_NotifyGuildApplyChange(buff);
			case ECaslteProtoID.PT_SC_NOTIFYPLAYERJOIN :
                return new SC_NotifyPlayerJoin(buff);
			case ECaslteProtoID.PT_SC_NOTIFYPLAYERJOINFAILUE :
                return new SC_NotifyPlayerJoinFailue(buff);
			case ECaslteProtoID.PT_SC_NOTIFYGUILDNEWMEMBER :
                return new SC_NotifyGuildNewMember(buff);
			case ECaslteProtoID.PT_SC_NOTIFYGUILDMEMBERLEAVE :
                return new SC_NotifyGuildMemberLeave(buff);
			case ECaslteProtoID.PT_SC_NOTIFYGUILDPOSITIONCHANGE :
                return new SC_NotifyGuildPositionChange(buff);
			case ECaslteProtoID.PT_SC_NOTIFYGUILDBASECHANGE :
                return new SC_NotifyGuildBaseChange(buff);
			case ECaslteProtoID.PT_SC_NOTIFYGUILDTECHCHANGE :
                return new SC_NotifyGuildTechChange(buff);
			case ECaslteProtoID.PT_SS_LOADGUILDDATA :
                return new SS_LoadGuildData(buff);
			case ECaslteProtoID.PT_SS_LOADGUILDACTIVITY :
                return new SS_LoadGuildActivity(buff);
			case ECaslteProtoID.PT_SS_SAVEGUILDDATA :
                return new SS_SaveGuildData(buff);
			case ECaslteProtoID.PT_SS_GUILDTOPRANK :
                return new SS_GuildTopRank(buff);
			case ECaslteProtoID.PT_SS_SAVEGUILDACTIVITY :
                return new SS_SaveGuildActivity(buff);
			case ECaslteProtoID.PT_SS_CHECKACTIVITY :
                return new SS_CheckActivity(buff);
			// PT_RD_PLAYERQUIT and PT_RR_PLAYERQUIT both build RD_PlayerLogin, the same class as
			// PT_RD_PLAYERLOGIN.
			case ECaslteProtoID.PT_RD_PLAYERLOGIN :
                return new RD_PlayerLogin(buff);
			case ECaslteProtoID.PT_RD_PLAYERQUIT :
                return new RD_PlayerLogin(buff);
			case ECaslteProtoID.PT_RR_PLAYERQUIT :
                return new RD_PlayerLogin(buff);
			case ECaslteProtoID.PT_DR_PLAYERLOGIN :
                return new DR_PlayerLogin(buff);
			case ECaslteProtoID.PT_RD_PLAYERINFOCHANGE :
                return new RD_PlayerInfoChange(buff);
			case ECaslteProtoID.PT_DR_QUERYLOARDWARPLAYERTOWN :
                return new DR_QueryLoardWarPlayerTown(buff);
			case ECaslteProtoID.PT_RD_ACTIVITYGIFTACK :
                return new RD_ActivityGiftAck(buff);
			case ECaslteProtoID.PT_CS_QUERYGUILDRANK :
                return new CS_QueryGuildRank(buff);
			case ECaslteProtoID.PT_SC_QUERYGUILDRANK :
                return new SC_QueryGuildRank(buff);
			case ECaslteProtoID.PT_CS_SUMMONHERO :
                return new CS_SummonHero(buff);
			case ECaslteProtoID.PT_SC_SUMMONHERO :
                return new SC_SummonHero(buff);
			case ECaslteProtoID.PT_CS_SETPAYGIFTPACKAGE :
                return new CS_SetPayGiftPackage(buff);
			case ECaslteProtoID.PT_CS_EXCHANGEGIFTCODE :
                return new CS_ExchangeGiftCode(buff);
			case ECaslteProtoID.PT_SC_EXCHANGEGIFTCODE :
                return new SC_ExchangeGiftCode(buff);
			case ECaslteProtoID.PT_CS_GETLORDWARRESULT :
                return new CS_GetLordWarResult(buff);
			// From here to the last case, each DB id builds a class of its own, so no two of these
			// ids share a decoder.
			case ECaslteProtoID.PT_DBINTLIST :
                return new DBIntList(buff);
			case ECaslteProtoID.PT_DBGUILDMEMBER :
                return new DBGuildMember(buff);
			case ECaslteProtoID.PT_DBGUILDAPPLY :
                return new DBGuildApply(buff);
			case ECaslteProtoID.PT_DBGUILDTECHCONTRIBUTE :
                return new DBGuildTechContribute(buff);
			case ECaslteProtoID.PT_DBGUILDTECH :
                return new DBGuildTech(buff);
			case ECaslteProtoID.PT_DBGUILD :
                return new DBGuild(buff);
			case ECaslteProtoID.PT_DBGUILDCONTEXT :
                return new DBGuildContext(buff);
			case ECaslteProtoID.PT_DBGUILDTECHLIST :
                return new DBGuildTechList(buff);
			case ECaslteProtoID.PT_DBGUILDAPPLYLIST :
                return new DBGuildApplyList(buff);
			case ECaslteProtoID.PT_DBGUILDACTIVITYCONTEXT :
                return new DBGuildActivityContext(buff);
			case ECaslteProtoID.PT_DBGUILDACTIVITYGIFT :
                return new DBGuildActivityGift(buff);
			case ECaslteProtoID.PT_DBLORDWARCONTEXT :
                return new DBLordwarContext(buff);
			case ECaslteProtoID.PT_DBLORDWARGUILDLOADTOWN :
                return new DBLordwarGuildLoadTown(buff);
			case ECaslteProtoID.PT_DBLORDWARGUILDDEFTOWN :
                return new DBLordwarGuildDefTown(buff);
			case ECaslteProtoID.PT_DBLORDWARGUILDCONTEXT :
                return new DBLordwarGuildContext(buff);
			case ECaslteProtoID.PT_DBLORDWARBATTLEDEFER :
                return new DBLordwarBattleDefer(buff);
			case ECaslteProtoID.PT_DBLORDWARBATTLEDEFERSCORE :
                return new DBLordwarBattleDeferScore(buff);
			case ECaslteProtoID.PT_DBLORDWARBATTLEDEFERS :
                return new DBLordwarBattleDefers(buff);
			case ECaslteProtoID.PT_DBLORDWARBATTLEACKER :
                return new DBLordwarBattleAcker(buff);
			case ECaslteProtoID.PT_DBLORDWARBATTLEGUILD :
                return new DBLordwarBattleGuild(buff);
			case ECaslteProtoID.PT_DBLORDWARBATTLEGUILDS :
                return new DBLordwarBattleGuilds(buff);
			case ECaslteProtoID.PT_DBLORDWARBATTLECONTEXT :
                return new DBLordwarBattleContext(buff);
			case ECaslteProtoID.PT_DBCSTOWN :
                return new DBCSTown(buff);
			case ECaslteProtoID.PT_DBMONSTERINFORMATION :
                return new DBMonsterInformation(buff);
			case ECaslteProtoID.PT_DBRESEARCHINFORMATION :
                return new DBResearchInformation(buff);
			case ECaslteProtoID.PT_DBGIFT :
                return new DBGift(buff);
			case ECaslteProtoID.PT_DBPAYORDER :
                return new DBPayOrder(buff);
			case ECaslteProtoID.PT_DBGUILDCONTRIBUTECD :
                return new DBGuildContributeCD(buff);
			case ECaslteProtoID.PT_DBHEROINFORMATION :
                return new DBHeroInformation(buff);
			case ECaslteProtoID.PT_DBFACILITY :
                return new DBFacility(buff);
			case ECaslteProtoID.PT_DBCRECHARGELORBETIX :
                return new DBCRechargeLorbeTix(buff);
			case ECaslteProtoID.PT_DBMAIL :
                return new DBMail(buff);
			case ECaslteProtoID.PT_DBMAILBOX :
                return new DBMailBox(buff);
			case ECaslteProtoID.PT_DBACCOUNT :
                return new DBAccount(buff);
        // Any id not listed above, including values outside the enum's defined members, returns
        // null instead of throwing.
        default:
                return null;
        }
    }
}
