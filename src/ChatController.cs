/*
 * Runs a chat panel with three channels, world, language and guild. It turns batches of incoming
 * ChatMessage objects into UI rows and sends typed text back out, with a send cooldown on the
 * world and language channels. BeforeShow reads the internal-challenge cost settings, closes the
 * panel below the required palace level, and hooks this panel into the ChatSystem and GuildSystem
 * callbacks only where no handler is set yet. OnReceiveChat then routes each message by channel
 * and operation type, and guild messages can carry challenge offers, acceptances or results as
 * comma-separated OPData. Challenge rows, result rows and battle notices come from small reuse
 * lists, while plain chat rows are capped at the newest 64 per channel.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Object=UnityEngine.Object;

/// <summary>
/// Overrides BeforeShow and PresentData from GuiController; Start wires button, toggle and
/// animation handlers, and the rest of the state is built up as messages arrive.
/// </summary>
public class ChatController : GuiController
{
	/// <summary>
	/// Text read by OnclickSend, trimmed; InputContent is the field that gets cleared after a
	/// successful send.
	/// </summary>
	public UILabel LalbelContent;
	public UIInput InputContent;
	public UIButton ButtonSend;
	/// <summary>
	/// Hidden together with disabling ButtonSend while mChatCDTime counts down, and restored when
	/// it reaches zero.
	/// </summary>
	public GameObject ObjSend;
	/// <summary>
	/// Shows the remaining cooldown, but PresentData only writes it while the world or language
	/// toggle is on.
	/// </summary>
	public UILabel LabelCDTime;
	/// <summary>
	/// Its parent object acts as an unread badge for guild messages that arrive while the bar is
	/// not active.
	/// </summary>
	public UILabel LabelTips;
	/// <summary>
	/// When this animation finishes, Start's handler re-enables the Animation component on this
	/// object.
	/// </summary>
	public UIPlayAnimation PABar;
    public GameObject BackGround;

	//World
	public UIToggle ToggleWorld;
	public UITable TableWorld;
	/// <summary>
	/// Inactive template; each world message gets a clone placed under the same parent with the
	/// same scale.
	/// </summary>
	public ChatIcon ChatWorldIconModel;
	public UILabel LabelWorldNotice;

	//Guild
	public UIToggle ToggleGuild;
	public UITable TableGuild;
	public ChatIcon ChatGuildIconModel;
	public UIButton ButtonJoinGuild;
	public UILabel LabelGuildNotice;
	/// <summary>
	/// Optional; every use checks for null first.
	/// </summary>
	public GameObject LabelNoGuildNotice;

	//Languages
	public UIToggle ToggleLangue;
	public UITable TableLangue;
	public ChatIcon ChatLangueIconModel;
	public UILabel LabelLangueNotice;

	//Function
	public GameObject ObjFunction;
	public UILabel LabelName;
	public UIButton ButtonVisit;
	public UIButton ButtonVisitGuild;
	public UIButton ButtonMute;

	//Guild InternalChallenge
	public GameObject internalChallengeParentNode;
	public UIButton internalChallengeButton;
	public UILabel internalChallengeCostLabel;
	/// <summary>
	/// Template for CopyChallengeItem; when it is null, CopyChallengeItem returns null.
	/// </summary>
	public GuildInternalChallengeItem internalChallengeItemTemplate;
	public GuildInternalChallengeResult internalChallengeResultTemplate;

	/// <summary>
	/// Last icon passed to OnclickFunction; OnclickVisit, OnclickVisitGuild and OnclickMute all act
	/// on it, and it stays null until an icon is clicked.
	/// </summary>
	private ChatIcon mFunctionIcon;
	/// <summary>
	/// The three cost and duration fields are filled from config in BeforeShow and keep their
	/// previous values, 0 at first, when a key is absent.
	/// </summary>
	private ECurrencyType m_internalChallengeCostType;
	private int m_internalChallengeCostValue;
	/// <summary>
	/// Compared against second-based deltas when deciding whether a challenge offer is still
	/// pending.
	/// </summary>
	private int m_internalChallengePendingTime;

	/// <summary>
	/// Challenge offers currently on screen, looked up by challengeId when accept, result and
	/// timeout messages arrive.
	/// </summary>
	private List<GuildInternalChallengeItem> m_challengeItems = new List<GuildInternalChallengeItem>();
	private List<GuildInternalChallengeResult> m_challengeResults = new List<GuildInternalChallengeResult> ();

	public ChatBattleNoticeItem battleNoticeItemTemplate;

	private List<ChatBattleNoticeItem> m_battleNoticeItems = new List<ChatBattleNoticeItem>();


	/// <summary>
	/// Set by OnBarActive and cleared by OnBarHidden; while false, incoming guild messages can
	/// raise the tips badge.
	/// </summary>
	private bool mIsActive = false;
	/// <summary>
	/// Accumulates across batches and is reset only in OnBarHidden.
	/// </summary>
	private int mTipsCount;
	/// <summary>
	/// Mirrors ToggleWorld; when both this and mIsLanguageChat are false, the guild channel is the
	/// one in use.
	/// </summary>
	private bool mIsWorldChat = false;
	private bool mIsLanguageChat = false;
	/// <summary>
	/// Counts down in PresentData; set to 10 after a world or language send, while a guild send
	/// leaves it untouched.
	/// </summary>
	private float mChatCDTime = 0f;

	/// <summary>
	/// Starts at 0, so the first PresentData with a positive elapsed drops it below zero and
	/// refreshes every icon at once.
	/// </summary>
	private float mUpdateIconTime = 0;
	/// <summary>
	/// Size limit for each reuse list; a released row beyond it is destroyed instead of kept.
	/// </summary>
	private const ushort MAX_CHALLENGE_ITEM_COUNT = 5;

	/// <summary>
	/// Rows are in arrival order, so index 0 is the oldest and is the one trimmed once a list
	/// passes 64.
	/// </summary>
	private List<ChatIcon> mWorldChats = new List<ChatIcon> ();
	private List<ChatIcon> mGuildChats = new List<ChatIcon> ();
	private List<ChatIcon> mLanguageChats = new List<ChatIcon>();
	/// <summary>
	/// Inactive rows waiting for reuse; the Copy methods take from the front.
	/// </summary>
	private List<GuildInternalChallengeItem> unusedItems = new List<GuildInternalChallengeItem> ();
	private List<GuildInternalChallengeResult> unusedResults = new List<GuildInternalChallengeResult> ();
	private List<ChatBattleNoticeItem> unusedBattleNoticeItems = new List<ChatBattleNoticeItem>();
	/// <summary>
	/// Maps challengeId to the player whose rank was last requested for it, so OnQueryChallengeRank
	/// can match a reply's playerId back to a result row.
	/// </summary>
	private Dictionary<int, int> challengeQueryCache = new Dictionary<int, int> ();

	// Use this for initialization
	void Start ()
	{
		// Syncs both flags with the toggles' starting values before any change event fires.
		mIsWorldChat = ToggleWorld.value;
		mIsLanguageChat = ToggleLangue.value;
        ButtonJoinGuild.onClick.Add (new EventDelegate (OnclickJoinGuild));
        ButtonSend.onClick.Add (new EventDelegate (OnclickSend));
        ToggleWorld.onChange.Add (new EventDelegate (OnToggleChange));
        ToggleLangue.onChange.Add (new EventDelegate (OnToggleLanguage));

        ButtonVisit.onClick.Add (new EventDelegate (OnclickVisit));
        ButtonVisitGuild.onClick.Add (new EventDelegate (OnclickVisitGuild));
        ButtonMute.onClick.Add (new EventDelegate (OnclickMute));

		// Re-enables the Animation component when the bar's play animation ends.
		PABar.onFinished.Add (new EventDelegate (() => {
			GetComponent<Animation>().enabled = true;
		}));

		// The challenge button is optional, so its handler is added only when it exists.
		if (null != internalChallengeButton) {
			internalChallengeButton.onClick.Add(new EventDelegate(OnClickGuildInternalChallengeButton));
		}

		// The results table lists downward in alphabetic order; result rows are named with
		// 9999999999 minus their send time, so later results get smaller numbers and sort first
		// while the numbers share a digit count.
		if (null != internalChallengeResultTemplate) {
			UITable table = internalChallengeResultTemplate.transform.parent.gameObject.GetComponent<UITable> ();
			if (null != table) {
				//set direction and sorting sequence
				table.direction = UITable.Direction.Down;
				table.sorting = UITable.Sorting.Alphabetic;
			}
		}
	}

	public override void BeforeShow ()
	{
		// Each key is read only if present, so a partial config overrides only the values it
		// contains.
		XTable table = (XTable)GameApp.InvokeFunction (EClientConfig_FuncName.GetTableFriendshipWar.ToString());
		if (null != table) {
			if (table.Contains("CostType")) {
				m_internalChallengeCostType = table.Enum<ECurrencyType>("CostType");
			}
			if (table.Contains("CostNumber")) {
				m_internalChallengeCostValue = table.Int("CostNumber");
			}
			if (table.Contains("Duration")) {
				m_internalChallengePendingTime = table.Int("Duration");
			}
		}

		SetUILabelContent (internalChallengeCostLabel, m_internalChallengeCostValue.ToString ());

		// Below the chat unlock level the panel closes itself and returns before any callbacks are
		// hooked.
		if (GameApp.GameWorld.PlayerTown.PalaceLevel < GameApp.GameWorld.GetViewStartPalaceLevel (EIconShowState.ChatIcon)) {
			GameApp.GameGui.CloseUI (EUiPanel.Chat);
			return;
		}

        ChatWorldIconModel.gameObject.SetActive (false);
		ChatGuildIconModel.gameObject.SetActive (false);
		ChatLangueIconModel.gameObject.SetActive (false);
		LabelTips.transform.parent.gameObject.SetActive (false);

		// Each callback is assigned only when empty, so a handler that is already set, including
		// one from an earlier show, is kept.
		if (null == GameApp.ChatSystem.ActionReceiveChat) {
			GameApp.ChatSystem.ActionReceiveChat = OnReceiveChat;
		}

		if (null == GameApp.GuildSystem.requestChallengeDone) {
			GameApp.GuildSystem.requestChallengeDone = new Action<int> (OnInternalChallengeDone);
		}

		if (null == GameApp.GuildSystem.acceptChallengeDone) {
			GameApp.GuildSystem.acceptChallengeDone = new Action<int, int> (OnAcceptInternalChallengeDone);
		}

		if (null == GameApp.GuildSystem.queryChallengeRank) {
			GameApp.GuildSystem.queryChallengeRank = new Action<GuildInternalChallengeRankInfo>(OnQueryChallengeRank);
		}

		// Applies the current toggle state to the send button, the visible table and the guild
		// notice.
		OnToggleChange ();
		UpdateGuildNotice ();

		// The guild tab needs its own, separate palace-level threshold.
		ToggleGuild.gameObject.SetActive (GameApp.GameWorld.PlayerTown.PalaceLevel >= GameApp.GameWorld.GetViewStartPalaceLevel (EIconShowState.GuildIcon));
	}

	public override void PresentData (float elapsed)
	{
		// Refreshes every chat icon once per 30 units of elapsed time, then rearms the timer.
		mUpdateIconTime -= elapsed;
		if (mUpdateIconTime < 0)
		{
			foreach(ChatIcon icon in mWorldChats)
			{
				icon.UpdateIcon();
			}
			
			foreach(ChatIcon icon in mGuildChats)
			{
				icon.UpdateIcon();
			}
			foreach(ChatIcon icon in mLanguageChats)
			{
				icon.UpdateIcon ();
			}
			
			mUpdateIconTime = 30;
		}

		// The countdown runs whatever channel is shown; e.g. 10 with elapsed 0.5 per frame
		// re-enables sending after 20 frames, when it is clamped to 0 and the label is cleared.
		if (mChatCDTime > 0)
		{
			if(mIsWorldChat || mIsLanguageChat)
			{
				LabelCDTime.text = GameWorld.GetTimeString((int)mChatCDTime, false);
			}
			mChatCDTime-=elapsed;
			if (mChatCDTime < 0)
			{
				mChatCDTime = 0;
				LabelCDTime.text = String.Empty;
				ObjSend.SetActive (true);
				ButtonSend.isEnabled = true;
			}
		}
	}

	#region function

	/// <summary>
	/// Handles one batch: each message first removes any row with the same MessageId, then is
	/// routed by channel and OPType, and the tables are repositioned once at the end.
	/// </summary>
	void OnReceiveChat(List<ChatMessage> chats, bool needTips)
	{
		int guildTipsCount = 0;
		foreach (ChatMessage chat in chats) {
			// RemoveChatMessage searches the guild list for GuildChat and the world list for every
			// other type.
			RemoveChatMessage(chat.ChatType, chat.MessageId);

            if (chat.ChatType == EChatType.WorldChat) {
                // A battle notice's OPData has seven fields: guild id, level, Base64 flag data,
                // level tag, country id, time and guild name; only the field count is checked
                // before int.Parse runs on the numeric ones.
                if (chat.OPType == EMessageType.GuildBattleNotice) {
					if(string.IsNullOrEmpty(chat.OPData))
					{
						Debug.LogError("Invalid op_data (guild battle notice).");
						continue;
					}
					
					string[] datas = chat.OPData.Split (',');
					if (null == datas || datas.Length < 7) {
						Debug.LogError ("Invalid guild internal challenge datas.");
						continue;
					}
					
					int guildId = int.Parse (datas [0]);
					int level = int.Parse (datas [1]);
					string flagData = GameWorld.Base64Decode (datas [2]);
					string levelTag = datas [3];
					int countryId = int.Parse (datas [4]);
					int time = int.Parse (datas [5]);
					string guildName = datas[6];
					
					// Reuses a pooled notice row when one exists, otherwise clones the template.
					ChatBattleNoticeItem item = CopyBattleNoticeItem (battleNoticeItemTemplate);
					item.guildId = guildId;
					
					// The decoded flag holds four ids: back banner, back colour, front banner and
					// front colour, each resolved through its template table.
					if (!string.IsNullOrEmpty (flagData)) {
						string[] flagInfo = flagData.Split (',');
						if (null == flagInfo || flagInfo.Length < 4) {
							Debug.LogError ("Invalid guild flag data.");
							continue;
						}
						
						item.guildFlagSpriteBack.spriteName = GuildBannerTemplate.GetTemplate (int.Parse (flagInfo [0])).Img;
						item.guildFlagSpriteBack.color = ColorTemplate.GetTemplate (int.Parse (flagInfo [1])).Color;
						item.guildFlagSpriteFront.spriteName = GuildBannerTemplate.GetTemplate (int.Parse (flagInfo [2])).Img;
						item.guildFlagSpriteFront.color = ColorTemplate.GetTemplate (int.Parse (flagInfo [3])).Color;
					}
					
					string format = Localization.Get ("LeagueMail_DeclarationInfo");
					SetUILabelContent (item.infoLabel, string.Format (format, level));
					SetUISpriteName (item.countryFlagSprite, GameApp.GetCountryName (countryId));
					SetUILabelContent (item.guildNameLabel, guildName);
					SetUILabelContent (item.levelLabel, levelTag);
					SetUILabelContent (item.sendTimeLabel, GameWorld.GetTimeString (GameApp.GameSystemTime - time, true));
					// Appending 9999999999 minus the time gives later notices smaller suffixes,
					// e.g. time 2000 gives 9999997999, which sorts before 9999998999 for time
					// 1000.
					item.gameObject.name += 9999999999L - time;
					
					// Visiting shows a waiting overlay until the member query returns, then builds
					// a Guild whose member map is keyed by PlayerId; Dictionary.Add throws if two
					// members share an id.
					item.VisitHandler += delegate(ChatBattleNoticeItem noticeItem) {
						if (noticeItem.guildId != 0) {
							GameApp.GameGui.OpenUI (EUiPanel.BoxColliderWaitting);

							GameApp.GuildSystem.QueryGuildMembers (noticeItem.guildId, delegate(List<GuildMember> members, Guild guild) {
								GameApp.GameGui.CloseUI (EUiPanel.BoxColliderWaitting);

								Dictionary<int, GuildMember> memberMap = new Dictionary<int, GuildMember>();
								foreach (GuildMember memberUnit in members) {
									memberMap.Add (memberUnit.PlayerId, memberUnit);
								}

								Guild theGuild = new Guild ();
								theGuild.GuildBase = guild.GuildBase;
								theGuild.Members = memberMap;
								
								XTable xTable = new XTable ();
								
								GameApp.GameGui.OpenUI (EUiPanel.GuildMembers, xTable, theGuild);
							});
						}
					};
					
					m_battleNoticeItems.Add (item);
                } else if(chat.SendPlayerId == 0) {
					LabelWorldNotice.gameObject.SetActive (true);
					LabelWorldNotice.text = chat.Content;
                } else {
    				// The clone is placed under the template's parent with its scale and named
    				// with the reversed send time so newer messages sort ahead.
    				ChatIcon chatIcon = Object.Instantiate (ChatWorldIconModel, ChatWorldIconModel.transform.position, Quaternion.identity);
    				chatIcon.transform.parent = ChatWorldIconModel.transform.parent;
    				chatIcon.transform.localScale = ChatWorldIconModel.transform.localScale;
    				chatIcon.gameObject.SetActive (true);
    				chatIcon.gameObject.name = chatIcon.gameObject.name + (9999999999 - chat.SendTime);
    				chatIcon.InitIcon (chat);
    				chatIcon.mActionFunction = OnclickFunction;
    				mWorldChats.Add (chatIcon);
    				// When the 65th row arrives the oldest is removed; detaching it first takes it
    				// out of the table at once, since Object.Destroy only takes effect at the end
    				// of the frame.
    				if (mWorldChats.Count > 64) {
    					ChatIcon removeIcon = mWorldChats [0];
    					removeIcon.transform.parent = null;
    					Object.Destroy (removeIcon.gameObject);
    					mWorldChats.RemoveAt (0);
    				}
                }
			} else if (chat.ChatType == EChatType.LangueChat) {
				// The language channel follows the same pattern: system notices go to a label, and
				// player rows are capped at 64.
				if(chat.SendPlayerId == 0)
				{
					LabelLangueNotice.gameObject.SetActive(true);
					LabelLangueNotice.text = chat.Content; 
				}else{        				    
					ChatIcon item = Object.Instantiate (ChatLangueIconModel, ChatLangueIconModel.transform.position, Quaternion.identity);
					item.transform.parent = ChatLangueIconModel.transform.parent;
					item.transform.localScale = ChatLangueIconModel.transform.localScale;
					item.gameObject.SetActive (true);
					item.gameObject.name = item.gameObject.name + (9999999999 - chat.SendTime);
					item.InitIcon (chat);
					item.mActionFunction = OnclickFunction;
					mLanguageChats.Add (item);
					if (mLanguageChats.Count > 64) {
						ChatIcon removeItem = mLanguageChats [0];
						removeItem.transform.parent = null;
						Object.Destroy (removeItem.gameObject);
						mLanguageChats.RemoveAt (0);
					}
				}
			} else {
				// Guild messages from any guild other than the player's current one are skipped
				// and not counted.
				if (GameApp.GameWorld.PlayerTown.GuildId != chat.SendGuildId) continue;
				
				// Counted before OPType dispatch, so challenge messages raise the badge count too.
				guildTipsCount ++; //.. total count in guild chat

				// Challenge OPData fields: challengeId, sender id, sender level tag and sender
				// name.
				if (chat.OPType == EMessageType.Challenge) {
					string[] datas = chat.OPData.Split(',');
					if(null == datas || datas.Length < 4) {
						Debug.LogError("Invalid guild internal challenge datas.");
						continue;
					}

					int challengeId = int.Parse(datas[0]);
					int senderId = int.Parse(datas[1]);
					string senderLevelTag = datas[2];
					string senderName = datas[3];
					bool isOutOfDate = GameWorld.IsTimeout(chat.SendTime, m_internalChallengePendingTime);
					
					GuildInternalChallengeItem item = CopyChallengeItem(internalChallengeItemTemplate);
					// The name starts with the reversed send time so the table orders offers
					// newest first.
					item.gameObject.name = (9999999999 - chat.SendTime) + "_item_" + datas[0];
					item.challengeId = challengeId;
					item.senderId = senderId;
					item.acceptButtonClickHandler = OnClickAcceptInternalChallengeButton;
					
					SetUILabelContent(item.senderNameLabel, senderName);
					SetUILabelContent(item.senderLevelLabel, senderLevelTag);
					SetUISpriteName(item.senderFlagSprite, GameApp.GetCountryName(chat.CountryFlag));
					SetUILabelContent(item.challengeTime, GameWorld.GetTimeString(GameApp.GameSystemTime - chat.SendTime, true));
					
					// A pending offer gets a countdown for its remaining time, e.g. a 600 duration
					// sent 120 seconds ago registers 480; on expiry ReleaseChallengeItemFromId
					// removes the row.
					if(!isOutOfDate) {
						int delta = GameWorld.GetDeltaSecondsFromTimeStamp(chat.SendTime, GameApp.GameSystemTime);
						GameApp.GuildSystem.RegisterChallengeCountdown(challengeId, m_internalChallengePendingTime - delta, ReleaseChallengeItemFromId);
						
						//disable challenge button
						if(senderId == GameApp.GameWorld.PlayerTown.PlayerId) {
							internalChallengeButton.gameObject.SetActive(false);
						}
					}
					
					// Other players see the accept button only while the offer is pending; the
					// disabled-look button shows for them either way, so expired offers show only
					// that one.
					bool isOppo = senderId != GameApp.GameWorld.PlayerTown.PlayerId;
					item.acceptChallengeButton.gameObject.SetActive(isOppo && !isOutOfDate);
					item.acceptChallengeDisableButton.gameObject.SetActive(isOppo);
					
					m_challengeItems.Add(item);
				}
				else if(chat.OPType == EMessageType.AcceptChallenge) {
					// Acceptance OPData is challengeId then accepter id; only the matching row's
					// accept button is hidden, and an unknown id is ignored.
					string[] datas = chat.OPData.Split(',');
					if(null == datas || datas.Length < 2) {
						Debug.LogError("Invalid guild internal challenge datas.");
						continue;
					}
					
					int challengeId = int.Parse(datas[0]);
					int accepterId = int.Parse(datas[1]);
					
					GuildInternalChallengeItem item = m_challengeItems.Find (x => x.challengeId == challengeId);
					if (null == item) {
						continue;
					}
					
					item.acceptChallengeButton.gameObject.SetActive (false);
				}
				else if(chat.OPType == EMessageType.ChallengeResult) {
					string[] datas = chat.OPData.Split(',');
					// Result OPData needs the thirteen fields listed below; the pending offer row
					// for the same challenge is released before the result row is built.
					if(null == datas || datas.Length < 13) {
						Debug.LogError("Invalid guild internal challenge datas.");
						continue;
					}
					
					int challengeId = int.Parse(datas[0]);
					int senderId = int.Parse(datas[1]);
					int accepterId = int.Parse(datas[2]);
					string accepterLevelTag = datas[3];
					string senderLevelTag = datas[4];
					string countryName1 = GameApp.GetCountryName(int.Parse(datas[5]));
					string countryName2 = GameApp.GetCountryName(int.Parse(datas[6]));
					string scorePercent = datas[7];
					// Field 8 equal to "1" means the attacker won, and a video field of "-1" means
					// no replay button.
					bool isAttackerWin = string.Equals(datas[8], "1");
					bool hasReplay = !string.Equals(datas[9], "-1", StringComparison.OrdinalIgnoreCase);
					string videoId = string.Empty;
					if(hasReplay) {
						videoId = datas[9];
					}
					int starCount = int.Parse(datas[10]);
					string senderName = datas[11];
					string accepterName = datas[12];
					
					ReleaseChallengeItemFromId(challengeId);
					
					/// <summary>.
					///  chatmessage
					///   elements:
					///   0 - challengeId
					///   1 - sender id
					///   2 - accepter id
					///   3 - accepter level tag
					///   4 - sender level tag
					///   5 - accepter country name
					///   6 - sender country name
					///   7 - score percent
					///   8 - is attacker win
					///   9 - videoId
					///   10 - stars
					///   11 - sender name
					///   12 - accepter name
					/// </summary>

					GuildInternalChallengeResult item = CopyChallengeResult(internalChallengeResultTemplate);
					item.gameObject.name = (9999999999 - chat.SendTime) + "_result_" + datas[0];
					item.challengeId = challengeId;
					item.senderId = senderId;
					item.accepterId = accepterId;
					item.videoId = videoId;
					
					SetUILabelContent(item.resultPercentLabel, scorePercent + "%");
					if (null != item.starSprite) {
						// Lights the first starCount sprites, e.g. 2 stars on three sprites gives
						// on, on, off.
						for (int i = 0; i < item.starSprite.Length; ++i) {
							item.starSprite[i].enabled = i < starCount;
						}
					}
					item.attackWin.SetActive(isAttackerWin);
					item.attackFailed.SetActive(!isAttackerWin);
					
					SetUISpriteName(item.flagSprite2, countryName1);
					SetUILabelContent(item.nameLabel2, senderName);
					SetUISpriteName(item.tipFlag2, countryName1);
					SetUILabelContent(item.tipName2, senderName);
					SetUILabelContent(item.tipLevel2, accepterLevelTag);
					
					SetUISpriteName(item.flagSprite1, countryName2);
					SetUILabelContent(item.nameLabel1, accepterName);
					SetUISpriteName(item.tipFlag1, countryName2);
					SetUILabelContent(item.tipName1, accepterName);
					SetUILabelContent(item.tipLevel1, senderLevelTag);
					
					SetUILabelContent(item.challengeTimeLabel, GameWorld.GetTimeString(GameApp.GameSystemTime - chat.SendTime, true));
					
					// These handlers record the queried player in challengeQueryCache before
					// sending the rank request.
					item.queryAttackerChallengeHandler = QueryGuildInternalAttackerInfo;
					item.queryDefencerChallengeHandler = QueryGuildInternalDefencerInfo;
					item.replayButton.gameObject.SetActive(hasReplay);
					if(hasReplay) {
						item.replayButtonHandler = OnReplayGuildInternalChallenge;
					}
					
					m_challengeResults.Add(item);
				}
				else
				{
					// A plain guild chat row; unlike world and language rows, its name is just the
					// reversed send time.
					ChatIcon chatIcon = Object.Instantiate (ChatGuildIconModel, ChatGuildIconModel.transform.position, Quaternion.identity);
					chatIcon.transform.parent = ChatGuildIconModel.transform.parent;
					chatIcon.transform.localScale = ChatGuildIconModel.transform.localScale;
					chatIcon.gameObject.SetActive (true);
					chatIcon.gameObject.name = (9999999999 - chat.SendTime).ToString ();
					chatIcon.InitIcon (chat);
					chatIcon.mActionFunction = OnclickFunction;
					mGuildChats.Add (chatIcon);
					if (mGuildChats.Count > 64) {
						ChatIcon removeIcon = mGuildChats [0];
						removeIcon.transform.parent = null;
						Object.Destroy (removeIcon.gameObject);
						mGuildChats.RemoveAt (0);
					}
				}
			}
		}
        TableWorld.Reposition ();
        TableGuild.Reposition ();
		TableLangue.Reposition();
        // The badge updates only when tips are requested, the bar is inactive and the batch held
        // exactly one guild message; it becomes visible on the first count.
        if (needTips && mIsActive == false && guildTipsCount > 0 && guildTipsCount == 1) {
			if(mTipsCount == 0)
			{
				LabelTips.transform.parent.gameObject.SetActive (true);
			}
			mTipsCount += guildTipsCount;
			LabelTips.text = mTipsCount + String.Empty;
		}
		UpdateToggleGuild ();
	}

	/// <summary>
	/// Shows the guild tab once the palace level reaches the guild threshold; it never hides it.
	/// </summary>
	void UpdateToggleGuild ()
	{
		if (ToggleGuild.gameObject.activeInHierarchy == false && GameApp.GameWorld.PlayerTown.PalaceLevel >= GameApp.GameWorld.GetViewStartPalaceLevel (EIconShowState.GuildIcon)) {
			ToggleGuild.gameObject.SetActive (true);
		}
	}

	void OnclickSend ()
	{
		// The checks run in order: empty or placeholder text, no guild on the guild channel,
		// palace level below 5 on world chat, then character validity.
		string tContent = LalbelContent.text.Trim ();
		if (tContent.Equals(Localization.Get ("TypeHere")) || tContent.Length == 0) {
            GameApp.GameGui.AddTips (ETipsType.EmptyWords);
			return;
		}
		// Both flags false means the guild channel, which requires a guild.
		if (!mIsWorldChat && mIsLanguageChat==false && GameApp.GameWorld.PlayerTown.GuildId == 0) {
			GameApp.GameGui.AddTips (ETipsType.NoGuild);
			return;
		}
		if (mIsWorldChat && GameApp.GameWorld.PlayerTown.PalaceLevel < 5) {
			GameApp.GameGui.AddTips (ETipsType.ChatUI_NeedPL);
			return;
		}
		if (ChatSystem.IsInputCharacterValidate (tContent)) {
			// Text is filtered before sending; only world and language sends start the 10-unit
			// cooldown.
			tContent = WordsFilter.TranseWords (tContent);
			if (mIsWorldChat) {
				GameApp.ChatSystem.SendWorldChat (tContent);
				mChatCDTime = 10;
				ObjSend.SetActive (false);
				ButtonSend.isEnabled = false;
			} else if(mIsLanguageChat){
				GameApp.ChatSystem.SendLanguageChat(tContent);
				mChatCDTime = 10;
				ObjSend.SetActive (false);
				ButtonSend.isEnabled = false;
			}else {
				GameApp.ChatSystem.SendGuildChat (EMessageType.Normal, tContent);
			}
			// The input is cleared only once the text has passed validation and been sent.
			InputContent.value = String.Empty;
			InputContent.isSelected = false;
		} else {
            GameApp.GameGui.AddTips (ETipsType.ChatMessageLengthInvalid);
		}
	}

	/// <summary>
	/// Syncs mIsWorldChat, disables sending if world chat is on with cooldown left, otherwise
	/// re-enables it and clears the timer label, then shows the matching table.
	/// </summary>
	void OnToggleChange ()
	{
		mIsWorldChat = ToggleWorld.value;
		if (mIsWorldChat && mChatCDTime>0) {
			ObjSend.SetActive (false);
			ButtonSend.isEnabled = false;
		}else{
			ObjSend.SetActive (true);
			ButtonSend.isEnabled = true;
			LabelCDTime.text = String.Empty;
		}
		if (mIsWorldChat == false && mIsLanguageChat == false) {
			ButtonJoinGuild.gameObject.SetActive (GameApp.GameWorld.PlayerTown.GuildId == 0);
			TableGuild.enabled = true;
			TableGuild.Reposition ();
		} else {
			TableWorld.enabled = true;
			TableWorld.Reposition ();
		}
		UpdateGuildNotice ();
	}

	/// <summary>
	/// Mirrors OnToggleChange for the language toggle, checking only its own flag against the
	/// cooldown.
	/// </summary>
	void OnToggleLanguage(){
		mIsLanguageChat = ToggleLangue.value;
		if (mIsLanguageChat && mChatCDTime > 0) {
			ObjSend.SetActive (false);
			ButtonSend.isEnabled = false;
		} else {
			ObjSend.SetActive (true);
			ButtonSend.isEnabled = true;
			LabelCDTime.text = String.Empty;
		}
		
		if (mIsLanguageChat == false&&mIsWorldChat==false) {
			ButtonJoinGuild.gameObject.SetActive (GameApp.GameWorld.PlayerTown.GuildId == 0);
			TableGuild.enabled = true;
			TableGuild.Reposition ();
		} else {
			TableLangue.enabled = true;
			TableLangue.Reposition ();
		}
		UpdateGuildNotice ();
	}

	void OnclickJoinGuild ()
	{
		GameApp.GameGui.OpenUI (EUiPanel.Guild);
	}

	/// <summary>
	/// Hides the unread badge; the count itself is reset only when the bar hides.
	/// </summary>
	void OnBarActive ()
	{
		mIsActive = true;
		LabelTips.transform.parent.gameObject.SetActive (false);
		UpdateGuildNotice ();
		OnToggleChange ();
	}

	void OnBarHidden ()
	{
		OnToggleChange ();
		mIsActive = false;
		mTipsCount = 0;
	}

	/// <summary>
	/// World and language views hide the guild notice area; with no guild, all guild rows and
	/// challenge rows are torn down; otherwise the guild's notice text is shown.
	/// </summary>
	void UpdateGuildNotice ()
	{
		if (mIsWorldChat || mIsLanguageChat) {
			LabelGuildNotice.transform.parent.gameObject.SetActive (false);
		} else {
			if (GameApp.GameWorld.PlayerTown.GuildId == 0) {
				LabelGuildNotice.gameObject.SetActive(false);
				if(LabelNoGuildNotice != null)
				{
					LabelNoGuildNotice.SetActive(true);
				}

				// Each row is detached before its deferred Destroy so the table stops counting it
				// right away.
				foreach(ChatIcon icon in mGuildChats)
				{
					icon.transform.parent = null;
					Destroy(icon.gameObject);
				}
				mGuildChats.Clear();

				// ReleaseChallengeItem is called while walking the list, and Clear then empties
				// whatever remains.
				for (int i = 0; i < m_challengeItems.Count; ++i) {
					GuildInternalChallengeItem item = m_challengeItems[i];
					ReleaseChallengeItem(item);
				}
				m_challengeItems.Clear();
				m_challengeItems.TrimExcess();

				if(null != internalChallengeParentNode) {
					internalChallengeParentNode.SetActive(false);
				}

				for (int i = 0; i < m_challengeResults.Count; ++i) {
					GuildInternalChallengeResult result = m_challengeResults[i];
					ReleaseChallengeResult(result);
				}
				m_challengeResults.Clear();
				m_challengeResults.TrimExcess();
			} else {
				if(null != internalChallengeParentNode) {
					internalChallengeParentNode.SetActive(true);
				}

				LabelGuildNotice.gameObject.SetActive (true);
				if(LabelNoGuildNotice != null)
				{
					LabelNoGuildNotice.SetActive(false);
				}
				LabelGuildNotice.transform.parent.gameObject.SetActive (true);
				// An unknown guild and an empty notice both show as an empty label.
				bool hasNotice = GameApp.GuildSystem.MyGuild != null && !String.IsNullOrEmpty (GameApp.GuildSystem.MyGuild.Notice);
				if (hasNotice) {
					LabelGuildNotice.text = GameApp.GuildSystem.MyGuild.Notice;
				} else {
					LabelGuildNotice.text = String.Empty;
				}
			}
		}
	}

	void OnInternalChallengeDone(int code)
	{
		if(code == 1) {
            GameApp.GuildSystem.Tips("GameApp.GameSystemTime");
		}
	}
	
	/// <summary>
	/// Hides the accept button for the challenge whatever the result; code 0 opens the curtain for
	/// a challenge battle, while codes 1 and 2 show the same tip.
	/// </summary>
	void OnAcceptInternalChallengeDone(int code, int challengeId)
	{
		GuildInternalChallengeItem item = m_challengeItems.Find (x => x.challengeId == challengeId);
		if (null != item) {
			item.acceptChallengeButton.gameObject.SetActive (false);
		}

		if (code == 0) {
			XTable curtainTable = new XTable();
			curtainTable["BattleType"] = (int)EBattleType.GuildInternalChallengeBuild;
			GameApp.GameGui.OpenUI(EUiPanel.Curtain, curtainTable);
		} else if (code == 1) {
			GameApp.GuildSystem.Tips("Guild_TipsThreat");
		} else if (code == 2) {
			GameApp.GuildSystem.Tips("Guild_TipsThreat");
		}
	}
	
	/// <summary>
	/// Finds the cached challenge whose queried player matches the reply, works out which side of
	/// the result row that player is on, drops the cache entry and fills that side's tip labels.
	/// </summary>
	void OnQueryChallengeRank(GuildInternalChallengeRankInfo rankInfo)
	{
		int challengeId = 0;
		GuildInternalChallengeResult result = null;
		byte whichSide = 0; //.. 1 - accepter 2 - sender

		// For example, cache {7: 42} and a reply for player 42, whose accepterId in result 7 is
		// 42, gives side 1; if several entries match, the last one checked wins.
		foreach(KeyValuePair<int, int> pair in challengeQueryCache) {
			if(pair.Value == rankInfo.playerId) {
				challengeId = pair.Key;
				result = m_challengeResults.Find(x => x.challengeId == challengeId);
				if(null == result) {
					return;
				}
				
				if(result.accepterId == rankInfo.playerId) {
					whichSide = 1;
				}
				else if(result.senderId == rankInfo.playerId) {
					whichSide = 2;
				}
			}
		}
		
		if(null == result) {
			return;
		}
		
		if(challengeQueryCache.ContainsKey(challengeId)) {
			challengeQueryCache.Remove(challengeId);
		}
		
		if(whichSide == 1) {
			SetUILabelContent(result.tipAttackWinningPercent1, rankInfo.attackRate.ToString() + "%");
			SetUILabelContent(result.tipDefenseWinningPercent1, rankInfo.defenceRate.ToString() + "%");
			SetUILabelContent(result.tipIntegral1, rankInfo.score.ToString());
		}
		else if(whichSide == 2) {
			SetUILabelContent(result.tipAttackWinningPercent2, rankInfo.attackRate.ToString() + "%");
			SetUILabelContent(result.tipDefenseWinningPercent2, rankInfo.defenceRate.ToString() + "%");
			SetUILabelContent(result.tipIntegral2, rankInfo.score.ToString());
		}
	}

	/// <summary>
	/// The popup opens only for messages from another player; visit guild is hidden when the sender
	/// has no guild or the player is below the guild level, and mute is hidden if already muted.
	/// </summary>
	void OnclickFunction (ChatIcon icon)
	{
		mFunctionIcon = icon;
		if (mFunctionIcon.mPlayerId != 0 && mFunctionIcon.mPlayerId != GameApp.GameWorld.PlayerTown.PlayerId)
		{
			ObjFunction.SetActive (true);
			ObjFunction.transform.position = mFunctionIcon.transform.position;
			LabelName.text = mFunctionIcon.mChatMessage.SenderName;
			ButtonVisitGuild.gameObject.SetActive(!(icon.mGuildId==0));
			
			ButtonMute.gameObject.SetActive(!GameApp.ChatSystem.IsMute(icon.mChatMessage.SenderName));
			
			if(ButtonVisitGuild.gameObject.activeInHierarchy && GameApp.GameWorld.PlayerTown.PalaceLevel < GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.GuildIcon))
			{
				ButtonVisitGuild.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Opens the curtain with a visit battle type for the sender and hides the union activity map.
	/// </summary>
	void OnclickVisit ()
	{
		if (mFunctionIcon.mPlayerId != 0) {
			XTable xtable = new XTable ();
			xtable ["BattleType"] = (int)EBattleType.VisitMember;
			xtable ["PlayerId"] = mFunctionIcon.mPlayerId;
            xtable["VisitType"] = (int)EVisitType.VisitGuildMember;
			GameApp.GameGui.OpenUI (EUiPanel.Curtain, xtable);
            GameApp.GuildSystem.UnionActivityControl.HideUnionActivityMap();
		}
	}

	void OnclickVisitGuild ()
	{
		// Only positive guild ids are queried; the waiting overlay and the popup close when the
		// reply arrives.
		if (mFunctionIcon.mGuildId > 0) {

			GameApp.GameGui.OpenUI (EUiPanel.BoxColliderWaitting);

			GameApp.GuildSystem.QueryGuildMembers (mFunctionIcon.mGuildId, delegate(Guild guild) {
				GameApp.GameGui.CloseUI (EUiPanel.BoxColliderWaitting);

				ObjFunction.SetActive(false);

				GameApp.GameGui.OpenUI (EUiPanel.GuildMembers, null, guild);
			});
		}
	}

	/// <summary>
	/// Muting is keyed by the sender's name, not the player id.
	/// </summary>
	void OnclickMute ()
	{
		GameApp.ChatSystem.SetMute(mFunctionIcon.mChatMessage.SenderName);
        GameApp.GameGui.AddTips(ETipsType.MuteSuccess);
		ButtonMute.gameObject.SetActive(false);
	}

	/// <summary>
	/// No guild opens the guild panel, too little currency opens the crystal window, and a failed
	/// deduction stops before any request is sent.
	/// </summary>
	void OnClickGuildInternalChallengeButton()
	{
		Town town = GameApp.GameWorld.PlayerTown;
		if (town.GuildId == 0) {
			GameApp.GameGui.OpenUI(EUiPanel.Guild);
			return;
		}

		if (!town.IsEnoughCurrency(m_internalChallengeCostType, m_internalChallengeCostValue)) {
			GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
			return;
		}
		
		if(!town.ReductResources(m_internalChallengeCostType, m_internalChallengeCostValue, "unknow", 1)) {
			return;
		}

		GameApp.GuildSystem.SendGuildInternalChallenge ();
		
		// Hidden until the player's own offer is released by a result or a timeout.
		this.internalChallengeButton.gameObject.SetActive (false);
	}

	void OnClickAcceptInternalChallengeButton(GuildInternalChallengeItem item)
	{
		Town town = GameApp.GameWorld.PlayerTown;
		// Accepting needs at least monsters or battle heroes.
		if (town.MonsterPopula == 0 && town.GetBattleHero().Count == 0) {
			GameApp.GameGui.OpenUI(EUiPanel.WindowNoMonster);
			return;
		}
		
		GameApp.GuildSystem.SendAcceptGuildInternalChallenge (item.challengeId);
	}

	/// <summary>
	/// The attacker query uses accepterId and the defender query uses senderId; one cache entry per
	/// challenge, so a later query overwrites an earlier one.
	/// </summary>
	void QueryGuildInternalAttackerInfo(GuildInternalChallengeResult result)
	{
		if (challengeQueryCache.ContainsKey (result.challengeId)) {
			challengeQueryCache[result.challengeId] = result.accepterId;
		} else {
			challengeQueryCache.Add(result.challengeId, result.accepterId);
		}

		GameApp.GuildSystem.SendQueryPlayerGuildChallengeRank (result.accepterId);
	}
	
	void QueryGuildInternalDefencerInfo(GuildInternalChallengeResult result)
	{
		if (challengeQueryCache.ContainsKey(result.challengeId)) {
			challengeQueryCache[result.challengeId] = result.senderId;			
		} else {
			challengeQueryCache.Add(result.challengeId, result.senderId);			
		}
		
		GameApp.GuildSystem.SendQueryPlayerGuildChallengeRank (result.senderId);
	}
	
	void OnReplayGuildInternalChallenge(GuildInternalChallengeResult result)
	{
		Debug.Log ("replay id:" + result.videoId);
		GameApp.ReplaySystem.RequestReplay (result.videoId);
	}

	/// <summary>
	/// Detaches and destroys the first row with that message id, if any.
	/// </summary>
	public void RemoveChatMessage(EChatType type, int msg_id)
	{
		List<ChatIcon> icons = (type == EChatType.GuildChat ? mGuildChats : mWorldChats);
		if (null == icons) {
			return;
		}

		ChatIcon icon = icons.Find (x => x.mChatMessage.MessageId == msg_id);
		if (null != icon && icons.Remove (icon)) {
			icon.transform.parent = null;
			Object.Destroy (icon.gameObject);
			icon = null;
		}
	}

	/// <summary>
	/// DestroyImmediate removes rows in this call, so the Reposition that follows no longer sees
	/// them.
	/// </summary>
	public void ClearGuideChatMessage()
	{
		if(null != mGuildChats && mGuildChats.Count != 0)
		{
			for (int i = 0; i < mGuildChats.Count; ++i) {
				Object.DestroyImmediate(mGuildChats[i].gameObject);
			}
			mGuildChats.Clear();
			mGuildChats.TrimExcess();
			TableGuild.Reposition();
		}
		
	}

	/// <summary>
	/// Takes the oldest pooled row, or clones the template under its parent with its scale, and
	/// activates it; a null template gives null.
	/// </summary>
	GuildInternalChallengeItem CopyChallengeItem(GuildInternalChallengeItem template)
	{
		if (null == template) {
			return null;
		}
		
		GuildInternalChallengeItem item = null;
		if (unusedItems.Count > 0) {
			item = unusedItems[0];
			unusedItems.RemoveAt(0);
		}
		
		if (null == item) {
			item = GameObject.Instantiate(template,
			                              template.transform.position,
			                              Quaternion.identity);
			item.transform.parent = template.transform.parent;
			item.transform.localScale = template.transform.localScale;
		}
		
		item.gameObject.SetActive(true);
		return item;
	}
	
	GuildInternalChallengeResult CopyChallengeResult(GuildInternalChallengeResult template)
	{
		if (null == template) {
			return null;
		}
		
		GuildInternalChallengeResult result = null;
		if (unusedResults.Count > 0) {
			result = unusedResults[0];
			unusedResults.RemoveAt(0);
		}
		
		if (null == result) {
			result = GameObject.Instantiate(template, 
			                                template.transform.position, 
			                                Quaternion.identity);
			result.transform.parent = template.transform.parent;
			result.transform.localScale = template.transform.localScale;
		}
		
		result.gameObject.SetActive(true);
		return result;
	}
	
	/// <summary>
	/// Unregisters the countdown even when no row with that id is on screen.
	/// </summary>
	void ReleaseChallengeItemFromId(int challengeId)
	{
		GuildInternalChallengeItem item = m_challengeItems.Find (x => x.challengeId == challengeId);
		if (null != item) {
			ReleaseChallengeItem(item);
		}
		
		GameApp.GuildSystem.UnregisterChallengeCountdown (challengeId);
	}
	
	/// <summary>
	/// Releasing the player's own offer shows the challenge button again; the row is pooled after
	/// Reset, or destroyed once the pool holds the maximum.
	/// </summary>
	void ReleaseChallengeItem(GuildInternalChallengeItem item)
	{
		if(item.senderId == GameApp.GameWorld.PlayerTown.PlayerId) {
			this.internalChallengeButton.gameObject.SetActive(true);
		}
		
		if (m_challengeItems.Contains(item)) {
			m_challengeItems.Remove(item);
		}
		
		if (unusedItems.Count >= MAX_CHALLENGE_ITEM_COUNT) {
			GameObject.Destroy(item.gameObject);
		}
		else {
			item.Reset();
			item.gameObject.SetActive(false);
			unusedItems.Add(item);
		}
	}
	
	/// <summary>
	/// Same pool-or-destroy rule as challenge rows, without the button handling.
	/// </summary>
	void ReleaseChallengeResult(GuildInternalChallengeResult result)
	{
		if (m_challengeResults.Contains(result)) {
			m_challengeResults.Remove(result);
		}
		
		if (unusedResults.Count >= MAX_CHALLENGE_ITEM_COUNT) {
			GameObject.Destroy(result.gameObject);
		}
		else {
			result.Reset();
			result.gameObject.SetActive(false);
			unusedResults.Add(result);
		}
	}


	/// <summary>
	/// Same reuse-or-clone logic as CopyChallengeItem, for battle notice rows.
	/// </summary>
	private ChatBattleNoticeItem CopyBattleNoticeItem(ChatBattleNoticeItem template)
	{
		if (null == template) {
			return null;
		}

		ChatBattleNoticeItem item = null;

		if (this.unusedBattleNoticeItems.Count > 0) {
			item = this.unusedBattleNoticeItems[0];
			this.unusedBattleNoticeItems.RemoveAt(0);
		}
		
		if (null == item) {
			item = GameObject.Instantiate(template, template.transform.position, Quaternion.identity);
			item.transform.parent = template.transform.parent;
			item.transform.localScale = template.transform.localScale;
		}
		
		item.gameObject.SetActive(true);
		return item;
	}

	/// <summary>
	/// Removes the notice from the active list, then pools it after Reset or destroys it when the
	/// pool is full.
	/// </summary>
	void ReleaseChatBattleNoticeItem(ChatBattleNoticeItem item)
	{
		if (this.m_battleNoticeItems.Contains(item)) {
			this.m_battleNoticeItems.Remove(item);
		}

		if (this.unusedBattleNoticeItems.Count >= MAX_CHALLENGE_ITEM_COUNT) {
			GameObject.Destroy(item.gameObject);
		}
		else {
			item.Reset();
			item.gameObject.SetActive(false);
			this.unusedBattleNoticeItems.Add(item);
		}
	}
	#endregion
}
