/*
 * Builds one shared table that ties each message type of an Sproto-based protocol to a number, and
 * to its request and response payload types where they exist. The private constructor is called
 * only from the static Instance initializer. It makes a series of static registration calls
 * inherited from ProtocolBase. SetProtocol links a nested marker class to a tag, and SetRequest
 * and SetResponse attach the SprotoType payload classes under that same tag. Each nested class
 * holds only a Tag constant equal to the number it is registered under, so code can name a message
 * either by type or by number.
 */
using Sproto;

public class Protocol : ProtocolBase
{
	/// <summary>
	/// This is the only instance, because the constructor is private and nothing else shown calls
	/// it. C# runs this initializer while initializing the Protocol type, before the field is first
	/// read, so every registration below is in place by the time Instance is used.
	/// </summary>
	public static Protocol Instance = new Protocol ();

	/// <summary>
	/// Registers the message types in a single pass. Blocks are sorted by type name, not by tag, so
	/// tag 1 (Create) appears well down the list while 323 comes first. Each block passes the same
	/// literal to all of its calls and takes one of three shapes: request and response, request
	/// only, or response only. A new message needs a block here whose literal matches the Tag
	/// constant of its nested class.
	/// </summary>
	private Protocol ()
	{
		// Unqualified ActiveVip resolves to the nested marker class Protocol.ActiveVip.
		// SprotoType.ActiveVip.request is a separate generated class, and the shared name is the
		// only link between them. Tag 323 gets a request type only, because there is no
		// SetResponse call for 323.
		Protocol.SetProtocol <ActiveVip> (323);
		Protocol.SetRequest<SprotoType.ActiveVip.request> (323);
		
		// This block shows the full shape: the marker class first, then the request and the
		// response payload types, all keyed by the literal 344. If any one of the three literals
		// is mistyped, that piece lands under a different tag.
		Protocol.SetProtocol <ActivityClaimLog> (344);
		Protocol.SetRequest<SprotoType.ActivityClaimLog.request> (344);
		Protocol.SetResponse<SprotoType.ActivityClaimLog.response> (344);
		
		// AdjustVp, tag 327, is registered with a request type only.
		Protocol.SetProtocol <AdjustVp> (327);
		Protocol.SetRequest<SprotoType.AdjustVp.request> (327);
		
		// Attack uses 250 with both payload types. AttackFriend below uses 240, so related names
		// do not share a contiguous range and tags must be checked number by number.
		Protocol.SetProtocol <Attack> (250);
		Protocol.SetRequest<SprotoType.Attack.request> (250);
		Protocol.SetResponse<SprotoType.Attack.response> (250);
		
		Protocol.SetProtocol <AttackFriend> (240);
		Protocol.SetRequest<SprotoType.AttackFriend.request> (240);
		Protocol.SetResponse<SprotoType.AttackFriend.response> (240);
		
		// AuditSdkC2s (1500) and AuditSdkS2c (1501) use consecutive tags, and each has only a
		// request type registered.
		Protocol.SetProtocol <AuditSdkC2s> (1500);
		Protocol.SetRequest<SprotoType.AuditSdkC2s.request> (1500);
		
		Protocol.SetProtocol <AuditSdkS2c> (1501);
		Protocol.SetRequest<SprotoType.AuditSdkS2c.request> (1501);
		
		// The name BanSpeakNofity is spelled this way here, in the nested class and in the
		// SprotoType path. A rename has to change all three together, or the generic arguments
		// stop resolving. Tag 183, request only.
		Protocol.SetProtocol <BanSpeakNofity> (183);
		Protocol.SetRequest<SprotoType.BanSpeakNofity.request> (183);
		
		// BeginnerGet, tag 173, request only. UpdateBeginner uses the next tag, 174, further down.
		Protocol.SetProtocol <BeginnerGet> (173);
		Protocol.SetRequest<SprotoType.BeginnerGet.request> (173);
		
		// Bind, tag 21, registers both a request and a response type.
		Protocol.SetProtocol <Bind> (21);
		Protocol.SetRequest<SprotoType.Bind.request> (21);
		Protocol.SetResponse<SprotoType.Bind.response> (21);
		
		// Response-only block: SetRequest is never called for 343, so only the reply side of this
		// tag has a payload type attached.
		Protocol.SetProtocol <BossGuildRank> (343);
		Protocol.SetResponse<SprotoType.BossGuildRank.response> (343);
		
		// BossNotify, tag 388, request only, like every block here whose name ends in Notify or
		// Nofity.
		Protocol.SetProtocol <BossNotify> (388);
		Protocol.SetRequest<SprotoType.BossNotify.request> (388);
		
		// BossUserRank is response-only under 342, one below BossGuildRank's 343 even though it is
		// registered after it by name.
		Protocol.SetProtocol <BossUserRank> (342);
		Protocol.SetResponse<SprotoType.BossUserRank.response> (342);
		
		// Build (110) through FinishnowUpgrade (114) fill the 110 to 114 range with request-only
		// blocks. They sit apart in this list because of name order.
		Protocol.SetProtocol <Build> (110);
		Protocol.SetRequest<SprotoType.Build.request> (110);
		
		// BuyBlackMarket, tag 330, request only.
		Protocol.SetProtocol <BuyBlackMarket> (330);
		Protocol.SetRequest<SprotoType.BuyBlackMarket.request> (330);
		
		// BuyBuilding, tag 121, request only, and likewise for the other Buy blocks that follow
		// (176, 170, 171).
		Protocol.SetProtocol <BuyBuilding> (121);
		Protocol.SetRequest<SprotoType.BuyBuilding.request> (121);
		
		Protocol.SetProtocol <BuyCastleTheme> (176);
		Protocol.SetRequest<SprotoType.BuyCastleTheme.request> (176);
		
		Protocol.SetProtocol <BuyResource> (170);
		Protocol.SetRequest<SprotoType.BuyResource.request> (170);
		
		Protocol.SetProtocol <BuyShield> (171);
		Protocol.SetRequest<SprotoType.BuyShield.request> (171);
		
		// CancelUpgrade is 112, between Upgrade at 111 and FinishUpgrade at 113.
		Protocol.SetProtocol <CancelUpgrade> (112);
		Protocol.SetRequest<SprotoType.CancelUpgrade.request> (112);
		
		// ChallengeNotify, tag 383, request only.
		Protocol.SetProtocol <ChallengeNotify> (383);
		Protocol.SetRequest<SprotoType.ChallengeNotify.request> (383);
		
		// CheckVersion, tag 3, registers both a request and a response type.
		Protocol.SetProtocol <CheckVersion> (3);
		Protocol.SetRequest<SprotoType.CheckVersion.request> (3);
		Protocol.SetResponse<SprotoType.CheckVersion.response> (3);
		
		// CityFactorChangeNotify is 180, a request-only notify. ConfirmCityFactorChange uses a
		// different tag, 103.
		Protocol.SetProtocol <CityFactorChangeNotify> (180);
		Protocol.SetRequest<SprotoType.CityFactorChangeNotify.request> (180);
		
		// The Claim blocks register request types only, except ClaimCdkey at 326, which also has a
		// response.
		Protocol.SetProtocol <ClaimAchieve> (303);
		Protocol.SetRequest<SprotoType.ClaimAchieve.request> (303);
		
		// ClaimCdkey, tag 326, has both payload types, unlike the neighbouring Claim blocks.
		Protocol.SetProtocol <ClaimCdkey> (326);
		Protocol.SetRequest<SprotoType.ClaimCdkey.request> (326);
		Protocol.SetResponse<SprotoType.ClaimCdkey.response> (326);
		
		Protocol.SetProtocol <ClaimContinueSign> (308);
		Protocol.SetRequest<SprotoType.ClaimContinueSign.request> (308);
		
		Protocol.SetProtocol <ClaimDailyMedal> (305);
		Protocol.SetRequest<SprotoType.ClaimDailyMedal.request> (305);
		
		Protocol.SetProtocol <ClaimDailyQuest> (307);
		Protocol.SetRequest<SprotoType.ClaimDailyQuest.request> (307);
		
		Protocol.SetProtocol <ClaimInviteTask> (335);
		Protocol.SetRequest<SprotoType.ClaimInviteTask.request> (335);
		
		Protocol.SetProtocol <ClaimMagicBeanTask> (135);
		Protocol.SetRequest<SprotoType.ClaimMagicBeanTask.request> (135);
		
		// ClaimMail is 351, one above LoadMail's 350, which is response-only.
		Protocol.SetProtocol <ClaimMail> (351);
		Protocol.SetRequest<SprotoType.ClaimMail.request> (351);
		
		Protocol.SetProtocol <ClaimTask> (301);
		Protocol.SetRequest<SprotoType.ClaimTask.request> (301);
		
		// Collect is 130 and MultiCollect is 131, both request only.
		Protocol.SetProtocol <Collect> (130);
		Protocol.SetRequest<SprotoType.Collect.request> (130);
		
		Protocol.SetProtocol <ConfirmCityFactorChange> (103);
		Protocol.SetRequest<SprotoType.ConfirmCityFactorChange.request> (103);
		
		Protocol.SetProtocol <ConfirmDailyTask> (309);
		Protocol.SetRequest<SprotoType.ConfirmDailyTask.request> (309);
		
		Protocol.SetProtocol <ConfirmFrdPresent> (316);
		Protocol.SetRequest<SprotoType.ConfirmFrdPresent.request> (316);
		
		// ConfirmMagicBeanTaskNotify, tag 136, request only. MagicBeanTaskNotify uses 186.
		Protocol.SetProtocol <ConfirmMagicBeanTaskNotify> (136);
		Protocol.SetRequest<SprotoType.ConfirmMagicBeanTaskNotify.request> (136);
		
		Protocol.SetProtocol <CotNotify> (185);
		Protocol.SetRequest<SprotoType.CotNotify.request> (185);
		
		// Create has the lowest tag, 1, and registers only a response type, so no request payload
		// is set for it.
		Protocol.SetProtocol <Create> (1);
		Protocol.SetResponse<SprotoType.Create.response> (1);
		
		// CreatePayOrder (190) and PayProduct (191) are the two pay blocks with a response type.
		// PayCheck, PayConfirm and PayNotify are request only.
		Protocol.SetProtocol <CreatePayOrder> (190);
		Protocol.SetRequest<SprotoType.CreatePayOrder.request> (190);
		Protocol.SetResponse<SprotoType.CreatePayOrder.response> (190);
		
		// CreateSoldier is 141, CreateSoldierList is 142, and DestroySoldierList is 149. All three
		// are request only.
		Protocol.SetProtocol <CreateSoldier> (141);
		Protocol.SetRequest<SprotoType.CreateSoldier.request> (141);
		
		Protocol.SetProtocol <CreateSoldierList> (142);
		Protocol.SetRequest<SprotoType.CreateSoldierList.request> (142);
		
		// CrystalNotify uses 384 and carries a request type only.
		Protocol.SetProtocol <CrystalNotify> (384);
		Protocol.SetRequest<SprotoType.CrystalNotify.request> (384);
		
		// CrystalQuery uses 325 and carries a response type only.
		Protocol.SetProtocol <CrystalQuery> (325);
		Protocol.SetResponse<SprotoType.CrystalQuery.response> (325);
		
		// DailySign, tag 304, request only.
		Protocol.SetProtocol <DailySign> (304);
		Protocol.SetRequest<SprotoType.DailySign.request> (304);
		
		Protocol.SetProtocol <DailyTaskNotify> (382);
		Protocol.SetRequest<SprotoType.DailyTaskNotify.request> (382);
		
		// Deactivate, tag 20, is response-only.
		Protocol.SetProtocol <Deactivate> (20);
		Protocol.SetResponse<SprotoType.Deactivate.response> (20);
		
		// DeclareBoss, tag 215, is response-only. StartBoss (216) has both payload types, and
		// EndBoss (217) has only a request.
		Protocol.SetProtocol <DeclareBoss> (215);
		Protocol.SetResponse<SprotoType.DeclareBoss.response> (215);
		
		// DelayPing (1012) is registered before DelayReport (1011) because of name order. Tag
		// order plays no part in where a block goes.
		Protocol.SetProtocol <DelayPing> (1012);
		Protocol.SetRequest<SprotoType.DelayPing.request> (1012);
		
		Protocol.SetProtocol <DelayReport> (1011);
		Protocol.SetRequest<SprotoType.DelayReport.request> (1011);
		
		Protocol.SetProtocol <DestroySoldierList> (149);
		Protocol.SetRequest<SprotoType.DestroySoldierList.request> (149);
		
		// DeviceBind (4) has a request type only, while DeviceLogin (5) below has both.
		Protocol.SetProtocol <DeviceBind> (4);
		Protocol.SetRequest<SprotoType.DeviceBind.request> (4);
		
		Protocol.SetProtocol <DeviceLogin> (5);
		Protocol.SetRequest<SprotoType.DeviceLogin.request> (5);
		Protocol.SetResponse<SprotoType.DeviceLogin.response> (5);
		
		// DevourHero, tag 157, request only.
		Protocol.SetProtocol <DevourHero> (157);
		Protocol.SetRequest<SprotoType.DevourHero.request> (157);
		
		// Each End block has a request type only, and its tag is one above its starting
		// counterpart: AttackFriend 240/241, Pve 200/201, HeroSam 203/204, Challenge 205/206, Jim
		// 207/208, War 210/211, Boss 216/217, RevengeFriend 242/243, VideoAds 318/319.
		Protocol.SetProtocol <EndAttackFriend> (241);
		Protocol.SetRequest<SprotoType.EndAttackFriend.request> (241);
		
		Protocol.SetProtocol <EndBoss> (217);
		Protocol.SetRequest<SprotoType.EndBoss.request> (217);
		
		Protocol.SetProtocol <EndChallenge> (206);
		Protocol.SetRequest<SprotoType.EndChallenge.request> (206);
		
		Protocol.SetProtocol <EndHeroSam> (204);
		Protocol.SetRequest<SprotoType.EndHeroSam.request> (204);
		
		Protocol.SetProtocol <EndJim> (208);
		Protocol.SetRequest<SprotoType.EndJim.request> (208);
		
		Protocol.SetProtocol <EndPve> (201);
		Protocol.SetRequest<SprotoType.EndPve.request> (201);
		
		Protocol.SetProtocol <EndRevengeFriend> (243);
		Protocol.SetRequest<SprotoType.EndRevengeFriend.request> (243);
		
		Protocol.SetProtocol <EndVideoAds> (319);
		Protocol.SetRequest<SprotoType.EndVideoAds.request> (319);
		
		Protocol.SetProtocol <EndWar> (211);
		Protocol.SetRequest<SprotoType.EndWar.request> (211);
		
		// EvolutionHero, tag 156, request only.
		Protocol.SetProtocol <EvolutionHero> (156);
		Protocol.SetRequest<SprotoType.EvolutionHero.request> (156);
		
		Protocol.SetProtocol <ExchangeRes> (172);
		Protocol.SetRequest<SprotoType.ExchangeRes.request> (172);
		
		// FeedDragon, tag 125, request only. HatchDragon uses 122.
		Protocol.SetProtocol <FeedDragon> (125);
		Protocol.SetRequest<SprotoType.FeedDragon.request> (125);
		
		// FillHeart (151), FillMagic (153), FillHeroHp (163) and FillHeroHpList (178) are all
		// request only, at scattered tags.
		Protocol.SetProtocol <FillHeart> (151);
		Protocol.SetRequest<SprotoType.FillHeart.request> (151);
		
		Protocol.SetProtocol <FillHeroHp> (163);
		Protocol.SetRequest<SprotoType.FillHeroHp.request> (163);
		
		Protocol.SetProtocol <FillHeroHpList> (178);
		Protocol.SetRequest<SprotoType.FillHeroHpList.request> (178);
		
		Protocol.SetProtocol <FillMagic> (153);
		Protocol.SetRequest<SprotoType.FillMagic.request> (153);
		
		// Finish and Finishnow pairs do not keep a fixed gap. BuildingTech is 117/118, Upgrade
		// 113/114, HatchDragon 123/124 and Synthesis 128/129, but Research is 144/147 and
		// Evolution 145/148.
		Protocol.SetProtocol <FinishBuildingTech> (117);
		Protocol.SetRequest<SprotoType.FinishBuildingTech.request> (117);
		
		Protocol.SetProtocol <FinishEvolution> (145);
		Protocol.SetRequest<SprotoType.FinishEvolution.request> (145);
		
		Protocol.SetProtocol <FinishHatchDragon> (123);
		Protocol.SetRequest<SprotoType.FinishHatchDragon.request> (123);
		
		Protocol.SetProtocol <FinishHeart> (150);
		Protocol.SetRequest<SprotoType.FinishHeart.request> (150);
		
		Protocol.SetProtocol <FinishMagic> (152);
		Protocol.SetRequest<SprotoType.FinishMagic.request> (152);
		
		Protocol.SetProtocol <FinishResearch> (144);
		Protocol.SetRequest<SprotoType.FinishResearch.request> (144);
		
		Protocol.SetProtocol <FinishSynthesis> (128);
		Protocol.SetRequest<SprotoType.FinishSynthesis.request> (128);
		
		Protocol.SetProtocol <FinishUpgrade> (113);
		Protocol.SetRequest<SprotoType.FinishUpgrade.request> (113);
		
		Protocol.SetProtocol <FinishnowBuildingTech> (118);
		Protocol.SetRequest<SprotoType.FinishnowBuildingTech.request> (118);
		
		// FinishnowDonate is 511, next to GuildDonate's 510, rather than in the 110 to 150 range
		// of the other Finishnow blocks.
		Protocol.SetProtocol <FinishnowDonate> (511);
		Protocol.SetRequest<SprotoType.FinishnowDonate.request> (511);
		
		Protocol.SetProtocol <FinishnowEvolution> (148);
		Protocol.SetRequest<SprotoType.FinishnowEvolution.request> (148);
		
		Protocol.SetProtocol <FinishnowHatchDragon> (124);
		Protocol.SetRequest<SprotoType.FinishnowHatchDragon.request> (124);
		
		Protocol.SetProtocol <FinishnowMagicBeanTask> (134);
		Protocol.SetRequest<SprotoType.FinishnowMagicBeanTask.request> (134);
		
		Protocol.SetProtocol <FinishnowResearch> (147);
		Protocol.SetRequest<SprotoType.FinishnowResearch.request> (147);
		
		Protocol.SetProtocol <FinishnowSynthesis> (129);
		Protocol.SetRequest<SprotoType.FinishnowSynthesis.request> (129);
		
		// FinishnowTraining is 146, while UpdateTraining is registered under 140.
		Protocol.SetProtocol <FinishnowTraining> (146);
		Protocol.SetRequest<SprotoType.FinishnowTraining.request> (146);
		
		Protocol.SetProtocol <FinishnowUpgrade> (114);
		Protocol.SetRequest<SprotoType.FinishnowUpgrade.request> (114);
		
		// FriendBind, tag 11, has both payload types. FriendPresent at 317 has only a request.
		Protocol.SetProtocol <FriendBind> (11);
		Protocol.SetRequest<SprotoType.FriendBind.request> (11);
		Protocol.SetResponse<SprotoType.FriendBind.response> (11);
		
		Protocol.SetProtocol <FriendPresent> (317);
		Protocol.SetRequest<SprotoType.FriendPresent.request> (317);
		
		// GetAttackLog (231) and GetDefenceLog (230) both register request and response types.
		Protocol.SetProtocol <GetAttackLog> (231);
		Protocol.SetRequest<SprotoType.GetAttackLog.request> (231);
		Protocol.SetResponse<SprotoType.GetAttackLog.response> (231);
		
		Protocol.SetProtocol <GetDefenceLog> (230);
		Protocol.SetRequest<SprotoType.GetDefenceLog.request> (230);
		Protocol.SetResponse<SprotoType.GetDefenceLog.response> (230);
		
		// GetMonthCardReward uses 2100, the largest tag in this table, with a request type only.
		Protocol.SetProtocol <GetMonthCardReward> (2100);
		Protocol.SetRequest<SprotoType.GetMonthCardReward.request> (2100);
		
		// GmDebug (1020) and GmNotify (1022) are request only. LuaOut takes 1021 between them but
		// is registered much later by name.
		Protocol.SetProtocol <GmDebug> (1020);
		Protocol.SetRequest<SprotoType.GmDebug.request> (1020);
		
		Protocol.SetProtocol <GmNotify> (1022);
		Protocol.SetRequest<SprotoType.GmNotify.request> (1022);
		
		// GuildApply, tag 502, has both payload types, like most of the guild blocks in the 500 to
		// 544 range.
		Protocol.SetProtocol <GuildApply> (502);
		Protocol.SetRequest<SprotoType.GuildApply.request> (502);
		Protocol.SetResponse<SprotoType.GuildApply.response> (502);
		
		Protocol.SetProtocol <GuildApprove> (506);
		Protocol.SetRequest<SprotoType.GuildApprove.request> (506);
		Protocol.SetResponse<SprotoType.GuildApprove.response> (506);
		
		// GuildBossInfo (529) is response-only.
		Protocol.SetProtocol <GuildBossInfo> (529);
		Protocol.SetResponse<SprotoType.GuildBossInfo.response> (529);
		
		// GuildChallengeRank, tag 543, response only.
		Protocol.SetProtocol <GuildChallengeRank> (543);
		Protocol.SetResponse<SprotoType.GuildChallengeRank.response> (543);
		
		Protocol.SetProtocol <GuildCreate> (500);
		Protocol.SetRequest<SprotoType.GuildCreate.request> (500);
		Protocol.SetResponse<SprotoType.GuildCreate.response> (500);
		
		Protocol.SetProtocol <GuildDonate> (510);
		Protocol.SetRequest<SprotoType.GuildDonate.request> (510);
		Protocol.SetResponse<SprotoType.GuildDonate.response> (510);
		
		Protocol.SetProtocol <GuildDonateRank> (512);
		Protocol.SetRequest<SprotoType.GuildDonateRank.request> (512);
		Protocol.SetResponse<SprotoType.GuildDonateRank.response> (512);
		
		// The guild challenge tags run in sequence: 540 GuildPostChallenge (response only), 541
		// GuildStartChallenge (both), 542 GuildEndChallenge (request only), 543 GuildChallengeRank
		// (response only) and 544 QueryGuildChallengeScore (both).
		Protocol.SetProtocol <GuildEndChallenge> (542);
		Protocol.SetRequest<SprotoType.GuildEndChallenge.request> (542);
		
		// GuildInfoChangeNotify is 181, outside the 500 range, grouped by number with the other
		// notify tags 180 to 186.
		Protocol.SetProtocol <GuildInfoChangeNotify> (181);
		Protocol.SetRequest<SprotoType.GuildInfoChangeNotify.request> (181);
		
		Protocol.SetProtocol <GuildKick> (504);
		Protocol.SetRequest<SprotoType.GuildKick.request> (504);
		Protocol.SetResponse<SprotoType.GuildKick.response> (504);
		
		Protocol.SetProtocol <GuildLeagueRank> (528);
		Protocol.SetResponse<SprotoType.GuildLeagueRank.response> (528);
		
		Protocol.SetProtocol <GuildModify> (501);
		Protocol.SetRequest<SprotoType.GuildModify.request> (501);
		Protocol.SetResponse<SprotoType.GuildModify.response> (501);
		
		Protocol.SetProtocol <GuildPostChallenge> (540);
		Protocol.SetResponse<SprotoType.GuildPostChallenge.response> (540);
		
		// GuildQuit, tag 503, registers only a response type.
		Protocol.SetProtocol <GuildQuit> (503);
		Protocol.SetResponse<SprotoType.GuildQuit.response> (503);
		
		Protocol.SetProtocol <GuildRank> (523);
		Protocol.SetRequest<SprotoType.GuildRank.request> (523);
		Protocol.SetResponse<SprotoType.GuildRank.response> (523);
		
		Protocol.SetProtocol <GuildRecommend> (521);
		Protocol.SetRequest<SprotoType.GuildRecommend.request> (521);
		Protocol.SetResponse<SprotoType.GuildRecommend.response> (521);
		
		// GuildRecommendResult (533) is request only, while GuildRecommend (521) has both payload
		// types.
		Protocol.SetProtocol <GuildRecommendResult> (533);
		Protocol.SetRequest<SprotoType.GuildRecommendResult.request> (533);
		
		Protocol.SetProtocol <GuildSearch> (520);
		Protocol.SetRequest<SprotoType.GuildSearch.request> (520);
		Protocol.SetResponse<SprotoType.GuildSearch.response> (520);
		
		Protocol.SetProtocol <GuildStartChallenge> (541);
		Protocol.SetRequest<SprotoType.GuildStartChallenge.request> (541);
		Protocol.SetResponse<SprotoType.GuildStartChallenge.response> (541);
		
		Protocol.SetProtocol <GuildView> (522);
		Protocol.SetRequest<SprotoType.GuildView.request> (522);
		Protocol.SetResponse<SprotoType.GuildView.response> (522);
		
		Protocol.SetProtocol <GuildViewMember> (526);
		Protocol.SetRequest<SprotoType.GuildViewMember.request> (526);
		Protocol.SetResponse<SprotoType.GuildViewMember.response> (526);
		
		Protocol.SetProtocol <GuildViewProfile> (525);
		Protocol.SetRequest<SprotoType.GuildViewProfile.request> (525);
		Protocol.SetResponse<SprotoType.GuildViewProfile.response> (525);
		
		Protocol.SetProtocol <GuildViewTech> (527);
		Protocol.SetRequest<SprotoType.GuildViewTech.request> (527);
		Protocol.SetResponse<SprotoType.GuildViewTech.response> (527);
		
		// GuildVistView, tag 524, with both payload types.
		Protocol.SetProtocol <GuildVistView> (524);
		Protocol.SetRequest<SprotoType.GuildVistView.request> (524);
		Protocol.SetResponse<SprotoType.GuildVistView.response> (524);
		
		// GuildwarDeclare (601) is response-only, GuildwarQuery (600) has both, and
		// GuildwarStatusNotify (680) has a request only.
		Protocol.SetProtocol <GuildwarDeclare> (601);
		Protocol.SetResponse<SprotoType.GuildwarDeclare.response> (601);
		
		Protocol.SetProtocol <GuildwarQuery> (600);
		Protocol.SetRequest<SprotoType.GuildwarQuery.request> (600);
		Protocol.SetResponse<SprotoType.GuildwarQuery.response> (600);
		
		Protocol.SetProtocol <GuildwarStatusNotify> (680);
		Protocol.SetRequest<SprotoType.GuildwarStatusNotify.request> (680);
		
		// HatchDragon, tag 122, request only. The Finish and Finishnow variants use 123 and 124.
		Protocol.SetProtocol <HatchDragon> (122);
		Protocol.SetRequest<SprotoType.HatchDragon.request> (122);
		
		Protocol.SetProtocol <HeroSamNotify> (386);
		Protocol.SetRequest<SprotoType.HeroSamNotify.request> (386);
		
		// IconSwitchNofity, tag 182, request only. The spelling matches the nested class and the
		// SprotoType path.
		Protocol.SetProtocol <IconSwitchNofity> (182);
		Protocol.SetRequest<SprotoType.IconSwitchNofity.request> (182);
		
		// Invite (333) is request only. The related QueryInviteList (334) is response-only, and
		// ClaimInviteTask (335) is request only.
		Protocol.SetProtocol <Invite> (333);
		Protocol.SetRequest<SprotoType.Invite.request> (333);
		
		Protocol.SetProtocol <JimNotify> (385);
		Protocol.SetRequest<SprotoType.JimNotify.request> (385);
		
		// LearnSkill (159) and UpgradeSkill (158) are request only.
		Protocol.SetProtocol <LearnSkill> (159);
		Protocol.SetRequest<SprotoType.LearnSkill.request> (159);
		
		Protocol.SetProtocol <LeaveCastle> (214);
		Protocol.SetRequest<SprotoType.LeaveCastle.request> (214);
		
		Protocol.SetProtocol <Like> (310);
		Protocol.SetRequest<SprotoType.Like.request> (310);
		
		// LoadDelayedMsg, tag 531, has both payload types.
		Protocol.SetProtocol <LoadDelayedMsg> (531);
		Protocol.SetRequest<SprotoType.LoadDelayedMsg.request> (531);
		Protocol.SetResponse<SprotoType.LoadDelayedMsg.response> (531);
		
		// LoadMail, tag 350, response only.
		Protocol.SetProtocol <LoadMail> (350);
		Protocol.SetResponse<SprotoType.LoadMail.response> (350);
		
		// LoadTown, tag 100, has both payload types. VisitTown uses 101 and VisitRawTown uses
		// 1013.
		Protocol.SetProtocol <LoadTown> (100);
		Protocol.SetRequest<SprotoType.LoadTown.request> (100);
		Protocol.SetResponse<SprotoType.LoadTown.response> (100);
		
		// Login is tag 2, between Create (1) and CheckVersion (3), and registers both payload
		// types.
		Protocol.SetProtocol <Login> (2);
		Protocol.SetRequest<SprotoType.Login.request> (2);
		Protocol.SetResponse<SprotoType.Login.response> (2);
		
		// Lordwar blocks use 610 to 616, plus 690 and 691 for the start and end notifies.
		// LordwarBattleEnd (614) is request only, while LordwarBattleStart (613) has both.
		Protocol.SetProtocol <LordwarBattleEnd> (614);
		Protocol.SetRequest<SprotoType.LordwarBattleEnd.request> (614);
		
		Protocol.SetProtocol <LordwarBattleStart> (613);
		Protocol.SetRequest<SprotoType.LordwarBattleStart.request> (613);
		Protocol.SetResponse<SprotoType.LordwarBattleStart.response> (613);
		
		Protocol.SetProtocol <LordwarEndNotify> (691);
		Protocol.SetRequest<SprotoType.LordwarEndNotify.request> (691);
		
		Protocol.SetProtocol <LordwarQuery> (610);
		Protocol.SetRequest<SprotoType.LordwarQuery.request> (610);
		Protocol.SetResponse<SprotoType.LordwarQuery.response> (610);
		
		// LordwarQueryGuildLog (616) is response-only, while LordwarQueryPlayerLog (615) registers
		// both a request and a response type.
		Protocol.SetProtocol <LordwarQueryGuildLog> (616);
		Protocol.SetResponse<SprotoType.LordwarQueryGuildLog.response> (616);
		
		Protocol.SetProtocol <LordwarQueryPlayerLog> (615);
		Protocol.SetRequest<SprotoType.LordwarQueryPlayerLog.request> (615);
		Protocol.SetResponse<SprotoType.LordwarQueryPlayerLog.response> (615);
		
		Protocol.SetProtocol <LordwarRank> (611);
		Protocol.SetRequest<SprotoType.LordwarRank.request> (611);
		Protocol.SetResponse<SprotoType.LordwarRank.response> (611);
		
		// LordwarRefresh, tag 612, has both payload types.
		Protocol.SetProtocol <LordwarRefresh> (612);
		Protocol.SetRequest<SprotoType.LordwarRefresh.request> (612);
		Protocol.SetResponse<SprotoType.LordwarRefresh.response> (612);
		
		Protocol.SetProtocol <LordwarStartNotify> (690);
		Protocol.SetRequest<SprotoType.LordwarStartNotify.request> (690);
		
		// LuaOut, tag 1021, request only.
		Protocol.SetProtocol <LuaOut> (1021);
		Protocol.SetRequest<SprotoType.LuaOut.request> (1021);
		
		Protocol.SetProtocol <MagicBeanTaskNotify> (186);
		Protocol.SetRequest<SprotoType.MagicBeanTaskNotify.request> (186);
		
		Protocol.SetProtocol <MailNotify> (380);
		Protocol.SetRequest<SprotoType.MailNotify.request> (380);
		
		// Match, tag 212, is response-only.
		Protocol.SetProtocol <Match> (212);
		Protocol.SetResponse<SprotoType.Match.response> (212);
		
		// ModifyPosition, tag 507, has both payload types.
		Protocol.SetProtocol <ModifyPosition> (507);
		Protocol.SetRequest<SprotoType.ModifyPosition.request> (507);
		Protocol.SetResponse<SprotoType.ModifyPosition.response> (507);
		
		// Move, tag 120, request only.
		Protocol.SetProtocol <Move> (120);
		Protocol.SetRequest<SprotoType.Move.request> (120);
		
		// MsgNotify, tag 550, request only.
		Protocol.SetProtocol <MsgNotify> (550);
		Protocol.SetRequest<SprotoType.MsgNotify.request> (550);
		
		Protocol.SetProtocol <MultiCollect> (131);
		Protocol.SetRequest<SprotoType.MultiCollect.request> (131);
		
		// OopsNotify sits at 1010, just below DelayReport (1011) and DelayPing (1012).
		Protocol.SetProtocol <OopsNotify> (1010);
		Protocol.SetRequest<SprotoType.OopsNotify.request> (1010);
		
		// PayCheck (320) and PayConfirm (321) register request types only.
		Protocol.SetProtocol <PayCheck> (320);
		Protocol.SetRequest<SprotoType.PayCheck.request> (320);
		
		Protocol.SetProtocol <PayConfirm> (321);
		Protocol.SetRequest<SprotoType.PayConfirm.request> (321);
		
		Protocol.SetProtocol <PayNotify> (381);
		Protocol.SetRequest<SprotoType.PayNotify.request> (381);
		
		Protocol.SetProtocol <PayProduct> (191);
		Protocol.SetRequest<SprotoType.PayProduct.request> (191);
		Protocol.SetResponse<SprotoType.PayProduct.response> (191);
		
		// Ping, tag 1000, registers both payload types.
		Protocol.SetProtocol <Ping> (1000);
		Protocol.SetRequest<SprotoType.Ping.request> (1000);
		Protocol.SetResponse<SprotoType.Ping.response> (1000);
		
		// PlatformLogin (6) has both payload types, and PlatformRefresh (7) has a request only.
		Protocol.SetProtocol <PlatformLogin> (6);
		Protocol.SetRequest<SprotoType.PlatformLogin.request> (6);
		Protocol.SetResponse<SprotoType.PlatformLogin.response> (6);
		
		Protocol.SetProtocol <PlatformRefresh> (7);
		Protocol.SetRequest<SprotoType.PlatformRefresh.request> (7);
		
		Protocol.SetProtocol <Praise> (311);
		Protocol.SetRequest<SprotoType.Praise.request> (311);
		
		// PushBind, tag 10, request only.
		Protocol.SetProtocol <PushBind> (10);
		Protocol.SetRequest<SprotoType.PushBind.request> (10);
		
		// QueryBossHp, tag 218, response only.
		Protocol.SetProtocol <QueryBossHp> (218);
		Protocol.SetResponse<SprotoType.QueryBossHp.response> (218);
		
		// QueryBulletin (341) has both payload types, unlike the response-only Query blocks below.
		Protocol.SetProtocol <QueryBulletin> (341);
		Protocol.SetRequest<SprotoType.QueryBulletin.request> (341);
		Protocol.SetResponse<SprotoType.QueryBulletin.response> (341);
		
		// QueryCandidate, tag 505, response only, inside the guild range.
		Protocol.SetProtocol <QueryCandidate> (505);
		Protocol.SetResponse<SprotoType.QueryCandidate.response> (505);
		
		// QueryFrdFriend (313) and QueryFrdPresent (315) have both payload types.
		// ConfirmFrdPresent (316) has a request only.
		Protocol.SetProtocol <QueryFrdFriend> (313);
		Protocol.SetRequest<SprotoType.QueryFrdFriend.request> (313);
		Protocol.SetResponse<SprotoType.QueryFrdFriend.response> (313);
		
		Protocol.SetProtocol <QueryFrdPresent> (315);
		Protocol.SetRequest<SprotoType.QueryFrdPresent.request> (315);
		Protocol.SetResponse<SprotoType.QueryFrdPresent.response> (315);
		
		Protocol.SetProtocol <QueryGuildChallengeScore> (544);
		Protocol.SetRequest<SprotoType.QueryGuildChallengeScore.request> (544);
		Protocol.SetResponse<SprotoType.QueryGuildChallengeScore.response> (544);
		
		// QueryInviteList (334), QuerySummonConf (332) and QueryTxActivity (331) register only
		// response types.
		Protocol.SetProtocol <QueryInviteList> (334);
		Protocol.SetResponse<SprotoType.QueryInviteList.response> (334);
		
		Protocol.SetProtocol <QuerySummonConf> (332);
		Protocol.SetResponse<SprotoType.QuerySummonConf.response> (332);
		
		Protocol.SetProtocol <QueryTxActivity> (331);
		Protocol.SetResponse<SprotoType.QueryTxActivity.response> (331);
		
		// Rank, tag 340, has both payload types. BossUserRank (342) and BossGuildRank (343) are
		// response-only.
		Protocol.SetProtocol <Rank> (340);
		Protocol.SetRequest<SprotoType.Rank.request> (340);
		Protocol.SetResponse<SprotoType.Rank.response> (340);
		
		// The Refesh blocks keep this spelling, and all are request only: 302, 306, 202, 300 and
		// 324.
		Protocol.SetProtocol <RefeshAchieve> (302);
		Protocol.SetRequest<SprotoType.RefeshAchieve.request> (302);
		
		Protocol.SetProtocol <RefeshDailyQuest> (306);
		Protocol.SetRequest<SprotoType.RefeshDailyQuest.request> (306);
		
		Protocol.SetProtocol <RefeshPve> (202);
		Protocol.SetRequest<SprotoType.RefeshPve.request> (202);
		
		Protocol.SetProtocol <RefeshTask> (300);
		Protocol.SetRequest<SprotoType.RefeshTask.request> (300);
		
		Protocol.SetProtocol <RefeshVp> (324);
		Protocol.SetRequest<SprotoType.RefeshVp.request> (324);
		
		// ReloadNotify is tag 70, request only.
		Protocol.SetProtocol <ReloadNotify> (70);
		Protocol.SetRequest<SprotoType.ReloadNotify.request> (70);
		
		// Research, tag 143, request only. FinishResearch and FinishnowResearch use 144 and 147.
		Protocol.SetProtocol <Research> (143);
		Protocol.SetRequest<SprotoType.Research.request> (143);
		
		Protocol.SetProtocol <ResourceNotify> (387);
		Protocol.SetRequest<SprotoType.ResourceNotify.request> (387);
		
		// Revenge (213) and RevengeFriend (242) both register request and response types.
		Protocol.SetProtocol <Revenge> (213);
		Protocol.SetRequest<SprotoType.Revenge.request> (213);
		Protocol.SetResponse<SprotoType.Revenge.response> (213);
		
		Protocol.SetProtocol <RevengeFriend> (242);
		Protocol.SetRequest<SprotoType.RevengeFriend.request> (242);
		Protocol.SetResponse<SprotoType.RevengeFriend.response> (242);
		
		// SaveLayout (701) and UseLayout (703) are request only.
		Protocol.SetProtocol <SaveLayout> (701);
		Protocol.SetRequest<SprotoType.SaveLayout.request> (701);
		
		Protocol.SetProtocol <SetDragonName> (126);
		Protocol.SetRequest<SprotoType.SetDragonName.request> (126);
		
		// SetTownName (102) has both payload types, while SetDragonName (126) above has a request
		// only.
		Protocol.SetProtocol <SetTownName> (102);
		Protocol.SetRequest<SprotoType.SetTownName.request> (102);
		Protocol.SetResponse<SprotoType.SetTownName.response> (102);
		
		Protocol.SetProtocol <Share> (312);
		Protocol.SetRequest<SprotoType.Share.request> (312);
		
		// Speak (530) and SpeakSetMode (532) are request only. LoadDelayedMsg holds 531 between
		// them.
		Protocol.SetProtocol <Speak> (530);
		Protocol.SetRequest<SprotoType.Speak.request> (530);
		
		Protocol.SetProtocol <SpeakSetMode> (532);
		Protocol.SetRequest<SprotoType.SpeakSetMode.request> (532);
		
		// SpeedUpgrade, tag 115, request only.
		Protocol.SetProtocol <SpeedUpgrade> (115);
		Protocol.SetRequest<SprotoType.SpeedUpgrade.request> (115);
		
		Protocol.SetProtocol <SpiritHero> (161);
		Protocol.SetRequest<SprotoType.SpiritHero.request> (161);
		
		// StartBoss, StartChallenge, StartHeroSam and StartJim have both payload types. StartPve,
		// StartVideoAds and StartWar have only a request.
		Protocol.SetProtocol <StartBoss> (216);
		Protocol.SetRequest<SprotoType.StartBoss.request> (216);
		Protocol.SetResponse<SprotoType.StartBoss.response> (216);
		
		Protocol.SetProtocol <StartChallenge> (205);
		Protocol.SetRequest<SprotoType.StartChallenge.request> (205);
		Protocol.SetResponse<SprotoType.StartChallenge.response> (205);
		
		Protocol.SetProtocol <StartHeroSam> (203);
		Protocol.SetRequest<SprotoType.StartHeroSam.request> (203);
		Protocol.SetResponse<SprotoType.StartHeroSam.response> (203);
		
		Protocol.SetProtocol <StartJim> (207);
		Protocol.SetRequest<SprotoType.StartJim.request> (207);
		Protocol.SetResponse<SprotoType.StartJim.response> (207);
		
		Protocol.SetProtocol <StartMagicBeanTask> (133);
		Protocol.SetRequest<SprotoType.StartMagicBeanTask.request> (133);
		
		Protocol.SetProtocol <StartPve> (200);
		Protocol.SetRequest<SprotoType.StartPve.request> (200);
		
		Protocol.SetProtocol <StartSynthesis> (127);
		Protocol.SetRequest<SprotoType.StartSynthesis.request> (127);
		
		Protocol.SetProtocol <StartVideoAds> (318);
		Protocol.SetRequest<SprotoType.StartVideoAds.request> (318);
		
		Protocol.SetProtocol <StartWar> (210);
		Protocol.SetRequest<SprotoType.StartWar.request> (210);
		
		// StationSentry (162) and StationedHero (160) are request only.
		Protocol.SetProtocol <StationSentry> (162);
		Protocol.SetRequest<SprotoType.StationSentry.request> (162);
		
		Protocol.SetProtocol <StationedHero> (160);
		Protocol.SetRequest<SprotoType.StationedHero.request> (160);
		
		// SubmitWarLog, tag 220, request only.
		Protocol.SetProtocol <SubmitWarLog> (220);
		Protocol.SetRequest<SprotoType.SubmitWarLog.request> (220);
		
		// SummonHero, tag 155, has both payload types. QuerySummonConf uses 332.
		Protocol.SetProtocol <SummonHero> (155);
		Protocol.SetRequest<SprotoType.SummonHero.request> (155);
		Protocol.SetResponse<SprotoType.SummonHero.response> (155);
		
		// TraceGame, tag 2000, request only.
		Protocol.SetProtocol <TraceGame> (2000);
		Protocol.SetRequest<SprotoType.TraceGame.request> (2000);
		
		// UnlockHero, tag 154, request only.
		Protocol.SetProtocol <UnlockHero> (154);
		Protocol.SetRequest<SprotoType.UnlockHero.request> (154);
		
		Protocol.SetProtocol <UpdateBeginner> (174);
		Protocol.SetRequest<SprotoType.UpdateBeginner.request> (174);
		
		// UpdateCastleTheme (177) and BuyCastleTheme (176) use adjacent tags.
		Protocol.SetProtocol <UpdateCastleTheme> (177);
		Protocol.SetRequest<SprotoType.UpdateCastleTheme.request> (177);
		
		Protocol.SetProtocol <UpdateCountry> (175);
		Protocol.SetRequest<SprotoType.UpdateCountry.request> (175);
		
		Protocol.SetProtocol <UpdateTraining> (140);
		Protocol.SetRequest<SprotoType.UpdateTraining.request> (140);
		
		Protocol.SetProtocol <Upgrade> (111);
		Protocol.SetRequest<SprotoType.Upgrade.request> (111);
		
		Protocol.SetProtocol <UpgradeBuildingTech> (116);
		Protocol.SetRequest<SprotoType.UpgradeBuildingTech.request> (116);
		
		// UpgradeHeroStar, tag 165, request only.
		Protocol.SetProtocol <UpgradeHeroStar> (165);
		Protocol.SetRequest<SprotoType.UpgradeHeroStar.request> (165);
		
		Protocol.SetProtocol <UpgradeMagicBean> (132);
		Protocol.SetRequest<SprotoType.UpgradeMagicBean.request> (132);
		
		Protocol.SetProtocol <UpgradeSkill> (158);
		Protocol.SetRequest<SprotoType.UpgradeSkill.request> (158);
		
		// UpgradeVip (322), ActiveVip (323) and RefeshVp (324) are consecutive and all request
		// only.
		Protocol.SetProtocol <UpgradeVip> (322);
		Protocol.SetRequest<SprotoType.UpgradeVip.request> (322);
		
		Protocol.SetProtocol <UseBuildingTech> (119);
		Protocol.SetRequest<SprotoType.UseBuildingTech.request> (119);
		
		// UseItem, tag 164, request only.
		Protocol.SetProtocol <UseItem> (164);
		Protocol.SetRequest<SprotoType.UseItem.request> (164);
		
		Protocol.SetProtocol <UseLayout> (703);
		Protocol.SetRequest<SprotoType.UseLayout.request> (703);
		
		// UseTroopTech, tag 137, request only.
		Protocol.SetProtocol <UseTroopTech> (137);
		Protocol.SetRequest<SprotoType.UseTroopTech.request> (137);
		
		// VipChangeNofity, tag 184, request only, spelled to match its nested class.
		Protocol.SetProtocol <VipChangeNofity> (184);
		Protocol.SetRequest<SprotoType.VipChangeNofity.request> (184);
		
		// VisitRawTown (1013) is the last block with both payload types apart from VisitTown
		// (101). After VisitTown the constructor ends and the table is complete.
		Protocol.SetProtocol <VisitRawTown> (1013);
		Protocol.SetRequest<SprotoType.VisitRawTown.request> (1013);
		Protocol.SetResponse<SprotoType.VisitRawTown.response> (1013);
		
		Protocol.SetProtocol <VisitTown> (101);
		Protocol.SetRequest<SprotoType.VisitTown.request> (101);
		Protocol.SetResponse<SprotoType.VisitTown.response> (101);
	}

#region Protocol
	
	/// <summary>
	/// Marker classes: each holds only a Tag constant and an empty public constructor, and is used
	/// as the type argument of SetProtocol. Being nested and public, each is reached from outside
	/// as Protocol.Name.
	/// </summary>
	public class ActiveVip
	{
		/// <summary>
		/// 323 here and the literal 323 in the constructor are separate copies. Changing one
		/// without the other makes this constant disagree with the tag the type is registered
		/// under.
		/// </summary>
		public const int Tag = 323;
		/// <summary>
		/// The constructor is empty, so an instance carries no data; only the type and its Tag
		/// identify the message.
		/// </summary>
		public ActiveVip ()
		{
		}
	}
	
	public class ActivityClaimLog
	{
		/// <summary>
		/// As a const, 344 is compiled into the code of any other assembly that reads it, so after
		/// a change those callers see the new value only once they are rebuilt.
		/// </summary>
		public const int Tag = 344;
		public ActivityClaimLog ()
		{
		}
	}
	
	public class AdjustVp
	{
		public const int Tag = 327;
		public AdjustVp ()
		{
		}
	}
	
	public class Attack
	{
		public const int Tag = 250;
		public Attack ()
		{
		}
	}
	
	public class AttackFriend
	{
		public const int Tag = 240;
		public AttackFriend ()
		{
		}
	}
	
	public class AuditSdkC2s
	{
		public const int Tag = 1500;
		public AuditSdkC2s ()
		{
		}
	}
	
	public class AuditSdkS2c
	{
		public const int Tag = 1501;
		public AuditSdkS2c ()
		{
		}
	}
	
	public class BanSpeakNofity
	{
		public const int Tag = 183;
		public BanSpeakNofity ()
		{
		}
	}
	
	public class BeginnerGet
	{
		public const int Tag = 173;
		public BeginnerGet ()
		{
		}
	}
	
	public class Bind
	{
		/// <summary>
		/// Tag 21 matches the Bind registration, which attaches both payload types.
		/// </summary>
		public const int Tag = 21;
		public Bind ()
		{
		}
	}
	
	public class BossGuildRank
	{
		public const int Tag = 343;
		public BossGuildRank ()
		{
		}
	}
	
	public class BossNotify
	{
		public const int Tag = 388;
		public BossNotify ()
		{
		}
	}
	
	public class BossUserRank
	{
		public const int Tag = 342;
		public BossUserRank ()
		{
		}
	}
	
	public class Build
	{
		public const int Tag = 110;
		public Build ()
		{
		}
	}
	
	public class BuyBlackMarket
	{
		public const int Tag = 330;
		public BuyBlackMarket ()
		{
		}
	}
	
	public class BuyBuilding
	{
		public const int Tag = 121;
		public BuyBuilding ()
		{
		}
	}
	
	public class BuyCastleTheme
	{
		public const int Tag = 176;
		public BuyCastleTheme ()
		{
		}
	}
	
	public class BuyResource
	{
		public const int Tag = 170;
		public BuyResource ()
		{
		}
	}
	
	public class BuyShield
	{
		public const int Tag = 171;
		public BuyShield ()
		{
		}
	}
	
	public class CancelUpgrade
	{
		public const int Tag = 112;
		public CancelUpgrade ()
		{
		}
	}
	
	public class ChallengeNotify
	{
		public const int Tag = 383;
		public ChallengeNotify ()
		{
		}
	}
	
	public class CheckVersion
	{
		public const int Tag = 3;
		public CheckVersion ()
		{
		}
	}
	
	public class CityFactorChangeNotify
	{
		public const int Tag = 180;
		public CityFactorChangeNotify ()
		{
		}
	}
	
	public class ClaimAchieve
	{
		public const int Tag = 303;
		public ClaimAchieve ()
		{
		}
	}
	
	public class ClaimCdkey
	{
		public const int Tag = 326;
		public ClaimCdkey ()
		{
		}
	}
	
	public class ClaimContinueSign
	{
		public const int Tag = 308;
		public ClaimContinueSign ()
		{
		}
	}
	
	public class ClaimDailyMedal
	{
		public const int Tag = 305;
		public ClaimDailyMedal ()
		{
		}
	}
	
	public class ClaimDailyQuest
	{
		public const int Tag = 307;
		public ClaimDailyQuest ()
		{
		}
	}
	
	public class ClaimInviteTask
	{
		public const int Tag = 335;
		public ClaimInviteTask ()
		{
		}
	}
	
	public class ClaimMagicBeanTask
	{
		public const int Tag = 135;
		public ClaimMagicBeanTask ()
		{
		}
	}
	
	public class ClaimMail
	{
		public const int Tag = 351;
		public ClaimMail ()
		{
		}
	}
	
	public class ClaimTask
	{
		public const int Tag = 301;
		public ClaimTask ()
		{
		}
	}
	
	public class Collect
	{
		public const int Tag = 130;
		public Collect ()
		{
		}
	}
	
	public class ConfirmCityFactorChange
	{
		public const int Tag = 103;
		public ConfirmCityFactorChange ()
		{
		}
	}
	
	public class ConfirmDailyTask
	{
		public const int Tag = 309;
		public ConfirmDailyTask ()
		{
		}
	}
	
	public class ConfirmFrdPresent
	{
		public const int Tag = 316;
		public ConfirmFrdPresent ()
		{
		}
	}
	
	public class ConfirmMagicBeanTaskNotify
	{
		public const int Tag = 136;
		public ConfirmMagicBeanTaskNotify ()
		{
		}
	}
	
	public class CotNotify
	{
		public const int Tag = 185;
		public CotNotify ()
		{
		}
	}
	
	public class Create
	{
		/// <summary>
		/// Create's Tag 1 is the smallest value among these classes.
		/// </summary>
		public const int Tag = 1;
		public Create ()
		{
		}
	}
	
	public class CreatePayOrder
	{
		public const int Tag = 190;
		public CreatePayOrder ()
		{
		}
	}
	
	public class CreateSoldier
	{
		public const int Tag = 141;
		public CreateSoldier ()
		{
		}
	}
	
	public class CreateSoldierList
	{
		public const int Tag = 142;
		public CreateSoldierList ()
		{
		}
	}
	
	public class CrystalNotify
	{
		public const int Tag = 384;
		public CrystalNotify ()
		{
		}
	}
	
	public class CrystalQuery
	{
		public const int Tag = 325;
		public CrystalQuery ()
		{
		}
	}
	
	public class DailySign
	{
		public const int Tag = 304;
		public DailySign ()
		{
		}
	}
	
	public class DailyTaskNotify
	{
		public const int Tag = 382;
		public DailyTaskNotify ()
		{
		}
	}
	
	public class Deactivate
	{
		/// <summary>
		/// Tag 20 matches the response-only Deactivate registration.
		/// </summary>
		public const int Tag = 20;
		public Deactivate ()
		{
		}
	}
	
	public class DeclareBoss
	{
		public const int Tag = 215;
		public DeclareBoss ()
		{
		}
	}
	
	public class DelayPing
	{
		public const int Tag = 1012;
		public DelayPing ()
		{
		}
	}
	
	public class DelayReport
	{
		public const int Tag = 1011;
		public DelayReport ()
		{
		}
	}
	
	public class DestroySoldierList
	{
		public const int Tag = 149;
		public DestroySoldierList ()
		{
		}
	}
	
	public class DeviceBind
	{
		public const int Tag = 4;
		public DeviceBind ()
		{
		}
	}
	
	public class DeviceLogin
	{
		public const int Tag = 5;
		public DeviceLogin ()
		{
		}
	}
	
	public class DevourHero
	{
		public const int Tag = 157;
		public DevourHero ()
		{
		}
	}
	
	public class EndAttackFriend
	{
		public const int Tag = 241;
		public EndAttackFriend ()
		{
		}
	}
	
	public class EndBoss
	{
		public const int Tag = 217;
		public EndBoss ()
		{
		}
	}
	
	public class EndChallenge
	{
		public const int Tag = 206;
		public EndChallenge ()
		{
		}
	}
	
	public class EndHeroSam
	{
		public const int Tag = 204;
		public EndHeroSam ()
		{
		}
	}
	
	public class EndJim
	{
		public const int Tag = 208;
		public EndJim ()
		{
		}
	}
	
	public class EndPve
	{
		public const int Tag = 201;
		public EndPve ()
		{
		}
	}
	
	public class EndRevengeFriend
	{
		public const int Tag = 243;
		public EndRevengeFriend ()
		{
		}
	}
	
	public class EndVideoAds
	{
		public const int Tag = 319;
		public EndVideoAds ()
		{
		}
	}
	
	public class EndWar
	{
		public const int Tag = 211;
		public EndWar ()
		{
		}
	}
	
	public class EvolutionHero
	{
		public const int Tag = 156;
		public EvolutionHero ()
		{
		}
	}
	
	public class ExchangeRes
	{
		public const int Tag = 172;
		public ExchangeRes ()
		{
		}
	}
	
	public class FeedDragon
	{
		public const int Tag = 125;
		public FeedDragon ()
		{
		}
	}
	
	public class FillHeart
	{
		public const int Tag = 151;
		public FillHeart ()
		{
		}
	}
	
	public class FillHeroHp
	{
		public const int Tag = 163;
		public FillHeroHp ()
		{
		}
	}
	
	public class FillHeroHpList
	{
		public const int Tag = 178;
		public FillHeroHpList ()
		{
		}
	}
	
	public class FillMagic
	{
		public const int Tag = 153;
		public FillMagic ()
		{
		}
	}
	
	public class FinishBuildingTech
	{
		public const int Tag = 117;
		public FinishBuildingTech ()
		{
		}
	}
	
	public class FinishEvolution
	{
		public const int Tag = 145;
		public FinishEvolution ()
		{
		}
	}
	
	public class FinishHatchDragon
	{
		public const int Tag = 123;
		public FinishHatchDragon ()
		{
		}
	}
	
	public class FinishHeart
	{
		public const int Tag = 150;
		public FinishHeart ()
		{
		}
	}
	
	public class FinishMagic
	{
		public const int Tag = 152;
		public FinishMagic ()
		{
		}
	}
	
	public class FinishResearch
	{
		public const int Tag = 144;
		public FinishResearch ()
		{
		}
	}
	
	public class FinishSynthesis
	{
		public const int Tag = 128;
		public FinishSynthesis ()
		{
		}
	}
	
	public class FinishUpgrade
	{
		public const int Tag = 113;
		public FinishUpgrade ()
		{
		}
	}
	
	public class FinishnowBuildingTech
	{
		public const int Tag = 118;
		public FinishnowBuildingTech ()
		{
		}
	}
	
	public class FinishnowDonate
	{
		public const int Tag = 511;
		public FinishnowDonate ()
		{
		}
	}
	
	public class FinishnowEvolution
	{
		public const int Tag = 148;
		public FinishnowEvolution ()
		{
		}
	}
	
	public class FinishnowHatchDragon
	{
		public const int Tag = 124;
		public FinishnowHatchDragon ()
		{
		}
	}
	
	public class FinishnowMagicBeanTask
	{
		public const int Tag = 134;
		public FinishnowMagicBeanTask ()
		{
		}
	}
	
	public class FinishnowResearch
	{
		public const int Tag = 147;
		public FinishnowResearch ()
		{
		}
	}
	
	public class FinishnowSynthesis
	{
		public const int Tag = 129;
		public FinishnowSynthesis ()
		{
		}
	}
	
	public class FinishnowTraining
	{
		public const int Tag = 146;
		public FinishnowTraining ()
		{
		}
	}
	
	public class FinishnowUpgrade
	{
		public const int Tag = 114;
		public FinishnowUpgrade ()
		{
		}
	}
	
	public class FriendBind
	{
		public const int Tag = 11;
		public FriendBind ()
		{
		}
	}
	
	public class FriendPresent
	{
		public const int Tag = 317;
		public FriendPresent ()
		{
		}
	}
	
	public class GetAttackLog
	{
		public const int Tag = 231;
		public GetAttackLog ()
		{
		}
	}
	
	public class GetDefenceLog
	{
		public const int Tag = 230;
		public GetDefenceLog ()
		{
		}
	}
	
	public class GetMonthCardReward
	{
		/// <summary>
		/// 2100 is the largest Tag in this set, matching the GetMonthCardReward registration.
		/// </summary>
		public const int Tag = 2100;
		public GetMonthCardReward ()
		{
		}
	}
	
	public class GmDebug
	{
		public const int Tag = 1020;
		public GmDebug ()
		{
		}
	}
	
	public class GmNotify
	{
		public const int Tag = 1022;
		public GmNotify ()
		{
		}
	}
	
	public class GuildApply
	{
		public const int Tag = 502;
		public GuildApply ()
		{
		}
	}
	
	public class GuildApprove
	{
		public const int Tag = 506;
		public GuildApprove ()
		{
		}
	}
	
	public class GuildBossInfo
	{
		public const int Tag = 529;
		public GuildBossInfo ()
		{
		}
	}
	
	public class GuildChallengeRank
	{
		public const int Tag = 543;
		public GuildChallengeRank ()
		{
		}
	}
	
	public class GuildCreate
	{
		public const int Tag = 500;
		public GuildCreate ()
		{
		}
	}
	
	public class GuildDonate
	{
		public const int Tag = 510;
		public GuildDonate ()
		{
		}
	}
	
	public class GuildDonateRank
	{
		public const int Tag = 512;
		public GuildDonateRank ()
		{
		}
	}
	
	public class GuildEndChallenge
	{
		public const int Tag = 542;
		public GuildEndChallenge ()
		{
		}
	}
	
	public class GuildInfoChangeNotify
	{
		public const int Tag = 181;
		public GuildInfoChangeNotify ()
		{
		}
	}
	
	public class GuildKick
	{
		public const int Tag = 504;
		public GuildKick ()
		{
		}
	}
	
	public class GuildLeagueRank
	{
		public const int Tag = 528;
		public GuildLeagueRank ()
		{
		}
	}
	
	public class GuildModify
	{
		public const int Tag = 501;
		public GuildModify ()
		{
		}
	}
	
	public class GuildPostChallenge
	{
		public const int Tag = 540;
		public GuildPostChallenge ()
		{
		}
	}
	
	public class GuildQuit
	{
		/// <summary>
		/// GuildQuit's 503 matches a response-only registration, so no request type is attached to
		/// this number.
		/// </summary>
		public const int Tag = 503;
		public GuildQuit ()
		{
		}
	}
	
	public class GuildRank
	{
		public const int Tag = 523;
		public GuildRank ()
		{
		}
	}
	
	public class GuildRecommend
	{
		public const int Tag = 521;
		public GuildRecommend ()
		{
		}
	}
	
	public class GuildRecommendResult
	{
		public const int Tag = 533;
		public GuildRecommendResult ()
		{
		}
	}
	
	public class GuildSearch
	{
		public const int Tag = 520;
		public GuildSearch ()
		{
		}
	}
	
	public class GuildStartChallenge
	{
		public const int Tag = 541;
		public GuildStartChallenge ()
		{
		}
	}
	
	public class GuildView
	{
		public const int Tag = 522;
		public GuildView ()
		{
		}
	}
	
	public class GuildViewMember
	{
		public const int Tag = 526;
		public GuildViewMember ()
		{
		}
	}
	
	public class GuildViewProfile
	{
		public const int Tag = 525;
		public GuildViewProfile ()
		{
		}
	}
	
	public class GuildViewTech
	{
		public const int Tag = 527;
		public GuildViewTech ()
		{
		}
	}
	
	public class GuildVistView
	{
		public const int Tag = 524;
		public GuildVistView ()
		{
		}
	}
	
	public class GuildwarDeclare
	{
		public const int Tag = 601;
		public GuildwarDeclare ()
		{
		}
	}
	
	public class GuildwarQuery
	{
		public const int Tag = 600;
		public GuildwarQuery ()
		{
		}
	}
	
	public class GuildwarStatusNotify
	{
		public const int Tag = 680;
		public GuildwarStatusNotify ()
		{
		}
	}
	
	public class HatchDragon
	{
		public const int Tag = 122;
		public HatchDragon ()
		{
		}
	}
	
	public class HeroSamNotify
	{
		public const int Tag = 386;
		public HeroSamNotify ()
		{
		}
	}
	
	public class IconSwitchNofity
	{
		public const int Tag = 182;
		public IconSwitchNofity ()
		{
		}
	}
	
	public class Invite
	{
		public const int Tag = 333;
		public Invite ()
		{
		}
	}
	
	public class JimNotify
	{
		public const int Tag = 385;
		public JimNotify ()
		{
		}
	}
	
	public class LearnSkill
	{
		public const int Tag = 159;
		public LearnSkill ()
		{
		}
	}
	
	public class LeaveCastle
	{
		public const int Tag = 214;
		public LeaveCastle ()
		{
		}
	}
	
	public class Like
	{
		public const int Tag = 310;
		public Like ()
		{
		}
	}
	
	public class LoadDelayedMsg
	{
		public const int Tag = 531;
		public LoadDelayedMsg ()
		{
		}
	}
	
	public class LoadMail
	{
		public const int Tag = 350;
		public LoadMail ()
		{
		}
	}
	
	public class LoadTown
	{
		public const int Tag = 100;
		public LoadTown ()
		{
		}
	}
	
	public class Login
	{
		/// <summary>
		/// Login uses tag 2, registered with both request and response types.
		/// </summary>
		public const int Tag = 2;
		public Login ()
		{
		}
	}
	
	public class LordwarBattleEnd
	{
		public const int Tag = 614;
		public LordwarBattleEnd ()
		{
		}
	}
	
	public class LordwarBattleStart
	{
		public const int Tag = 613;
		public LordwarBattleStart ()
		{
		}
	}
	
	public class LordwarEndNotify
	{
		public const int Tag = 691;
		public LordwarEndNotify ()
		{
		}
	}
	
	public class LordwarQuery
	{
		public const int Tag = 610;
		public LordwarQuery ()
		{
		}
	}
	
	public class LordwarQueryGuildLog
	{
		public const int Tag = 616;
		public LordwarQueryGuildLog ()
		{
		}
	}
	
	public class LordwarQueryPlayerLog
	{
		public const int Tag = 615;
		public LordwarQueryPlayerLog ()
		{
		}
	}
	
	public class LordwarRank
	{
		public const int Tag = 611;
		public LordwarRank ()
		{
		}
	}
	
	public class LordwarRefresh
	{
		public const int Tag = 612;
		public LordwarRefresh ()
		{
		}
	}
	
	public class LordwarStartNotify
	{
		public const int Tag = 690;
		public LordwarStartNotify ()
		{
		}
	}
	
	public class LuaOut
	{
		public const int Tag = 1021;
		public LuaOut ()
		{
		}
	}
	
	public class MagicBeanTaskNotify
	{
		public const int Tag = 186;
		public MagicBeanTaskNotify ()
		{
		}
	}
	
	public class MailNotify
	{
		public const int Tag = 380;
		public MailNotify ()
		{
		}
	}
	
	public class Match
	{
		public const int Tag = 212;
		public Match ()
		{
		}
	}
	
	public class ModifyPosition
	{
		public const int Tag = 507;
		public ModifyPosition ()
		{
		}
	}
	
	public class Move
	{
		public const int Tag = 120;
		public Move ()
		{
		}
	}
	
	public class MsgNotify
	{
		public const int Tag = 550;
		public MsgNotify ()
		{
		}
	}
	
	public class MultiCollect
	{
		public const int Tag = 131;
		public MultiCollect ()
		{
		}
	}
	
	public class OopsNotify
	{
		public const int Tag = 1010;
		public OopsNotify ()
		{
		}
	}
	
	public class PayCheck
	{
		public const int Tag = 320;
		public PayCheck ()
		{
		}
	}
	
	public class PayConfirm
	{
		public const int Tag = 321;
		public PayConfirm ()
		{
		}
	}
	
	public class PayNotify
	{
		public const int Tag = 381;
		public PayNotify ()
		{
		}
	}
	
	public class PayProduct
	{
		public const int Tag = 191;
		public PayProduct ()
		{
		}
	}
	
	public class Ping
	{
		/// <summary>
		/// Ping's 1000 matches its registration with both payload types.
		/// </summary>
		public const int Tag = 1000;
		public Ping ()
		{
		}
	}
	
	public class PlatformLogin
	{
		public const int Tag = 6;
		public PlatformLogin ()
		{
		}
	}
	
	public class PlatformRefresh
	{
		public const int Tag = 7;
		public PlatformRefresh ()
		{
		}
	}
	
	public class Praise
	{
		public const int Tag = 311;
		public Praise ()
		{
		}
	}
	
	public class PushBind
	{
		public const int Tag = 10;
		public PushBind ()
		{
		}
	}
	
	public class QueryBossHp
	{
		public const int Tag = 218;
		public QueryBossHp ()
		{
		}
	}
	
	public class QueryBulletin
	{
		public const int Tag = 341;
		public QueryBulletin ()
		{
		}
	}
	
	public class QueryCandidate
	{
		public const int Tag = 505;
		public QueryCandidate ()
		{
		}
	}
	
	public class QueryFrdFriend
	{
		public const int Tag = 313;
		public QueryFrdFriend ()
		{
		}
	}
	
	public class QueryFrdPresent
	{
		public const int Tag = 315;
		public QueryFrdPresent ()
		{
		}
	}
	
	public class QueryGuildChallengeScore
	{
		public const int Tag = 544;
		public QueryGuildChallengeScore ()
		{
		}
	}
	
	public class QueryInviteList
	{
		public const int Tag = 334;
		public QueryInviteList ()
		{
		}
	}
	
	public class QuerySummonConf
	{
		public const int Tag = 332;
		public QuerySummonConf ()
		{
		}
	}
	
	public class QueryTxActivity
	{
		public const int Tag = 331;
		public QueryTxActivity ()
		{
		}
	}
	
	public class Rank
	{
		public const int Tag = 340;
		public Rank ()
		{
		}
	}
	
	public class RefeshAchieve
	{
		public const int Tag = 302;
		public RefeshAchieve ()
		{
		}
	}
	
	public class RefeshDailyQuest
	{
		public const int Tag = 306;
		public RefeshDailyQuest ()
		{
		}
	}
	
	public class RefeshPve
	{
		public const int Tag = 202;
		public RefeshPve ()
		{
		}
	}
	
	public class RefeshTask
	{
		public const int Tag = 300;
		public RefeshTask ()
		{
		}
	}
	
	public class RefeshVp
	{
		public const int Tag = 324;
		public RefeshVp ()
		{
		}
	}
	
	public class ReloadNotify
	{
		/// <summary>
		/// ReloadNotify's 70 is registered with a request type only.
		/// </summary>
		public const int Tag = 70;
		public ReloadNotify ()
		{
		}
	}
	
	public class Research
	{
		public const int Tag = 143;
		public Research ()
		{
		}
	}
	
	public class ResourceNotify
	{
		public const int Tag = 387;
		public ResourceNotify ()
		{
		}
	}
	
	public class Revenge
	{
		public const int Tag = 213;
		public Revenge ()
		{
		}
	}
	
	public class RevengeFriend
	{
		public const int Tag = 242;
		public RevengeFriend ()
		{
		}
	}
	
	public class SaveLayout
	{
		public const int Tag = 701;
		public SaveLayout ()
		{
		}
	}
	
	public class SetDragonName
	{
		public const int Tag = 126;
		public SetDragonName ()
		{
		}
	}
	
	public class SetTownName
	{
		public const int Tag = 102;
		public SetTownName ()
		{
		}
	}
	
	public class Share
	{
		public const int Tag = 312;
		public Share ()
		{
		}
	}
	
	public class Speak
	{
		public const int Tag = 530;
		public Speak ()
		{
		}
	}
	
	public class SpeakSetMode
	{
		public const int Tag = 532;
		public SpeakSetMode ()
		{
		}
	}
	
	public class SpeedUpgrade
	{
		public const int Tag = 115;
		public SpeedUpgrade ()
		{
		}
	}
	
	public class SpiritHero
	{
		public const int Tag = 161;
		public SpiritHero ()
		{
		}
	}
	
	public class StartBoss
	{
		public const int Tag = 216;
		public StartBoss ()
		{
		}
	}
	
	public class StartChallenge
	{
		public const int Tag = 205;
		public StartChallenge ()
		{
		}
	}
	
	public class StartHeroSam
	{
		public const int Tag = 203;
		public StartHeroSam ()
		{
		}
	}
	
	public class StartJim
	{
		public const int Tag = 207;
		public StartJim ()
		{
		}
	}
	
	public class StartMagicBeanTask
	{
		public const int Tag = 133;
		public StartMagicBeanTask ()
		{
		}
	}
	
	public class StartPve
	{
		public const int Tag = 200;
		public StartPve ()
		{
		}
	}
	
	public class StartSynthesis
	{
		public const int Tag = 127;
		public StartSynthesis ()
		{
		}
	}
	
	public class StartVideoAds
	{
		public const int Tag = 318;
		public StartVideoAds ()
		{
		}
	}
	
	public class StartWar
	{
		public const int Tag = 210;
		public StartWar ()
		{
		}
	}
	
	public class StationSentry
	{
		public const int Tag = 162;
		public StationSentry ()
		{
		}
	}
	
	public class StationedHero
	{
		public const int Tag = 160;
		public StationedHero ()
		{
		}
	}
	
	public class SubmitWarLog
	{
		public const int Tag = 220;
		public SubmitWarLog ()
		{
		}
	}
	
	public class SummonHero
	{
		public const int Tag = 155;
		public SummonHero ()
		{
		}
	}
	
	public class TraceGame
	{
		/// <summary>
		/// TraceGame's 2000 is registered with a request type only.
		/// </summary>
		public const int Tag = 2000;
		public TraceGame ()
		{
		}
	}
	
	public class UnlockHero
	{
		public const int Tag = 154;
		public UnlockHero ()
		{
		}
	}
	
	public class UpdateBeginner
	{
		public const int Tag = 174;
		public UpdateBeginner ()
		{
		}
	}
	
	public class UpdateCastleTheme
	{
		public const int Tag = 177;
		public UpdateCastleTheme ()
		{
		}
	}
	
	public class UpdateCountry
	{
		public const int Tag = 175;
		public UpdateCountry ()
		{
		}
	}
	
	public class UpdateTraining
	{
		public const int Tag = 140;
		public UpdateTraining ()
		{
		}
	}
	
	public class Upgrade
	{
		public const int Tag = 111;
		public Upgrade ()
		{
		}
	}
	
	public class UpgradeBuildingTech
	{
		public const int Tag = 116;
		public UpgradeBuildingTech ()
		{
		}
	}
	
	public class UpgradeHeroStar
	{
		public const int Tag = 165;
		public UpgradeHeroStar ()
		{
		}
	}
	
	public class UpgradeMagicBean
	{
		public const int Tag = 132;
		public UpgradeMagicBean ()
		{
		}
	}
	
	public class UpgradeSkill
	{
		public const int Tag = 158;
		public UpgradeSkill ()
		{
		}
	}
	
	public class UpgradeVip
	{
		public const int Tag = 322;
		public UpgradeVip ()
		{
		}
	}
	
	public class UseBuildingTech
	{
		public const int Tag = 119;
		public UseBuildingTech ()
		{
		}
	}
	
	public class UseItem
	{
		public const int Tag = 164;
		public UseItem ()
		{
		}
	}
	
	public class UseLayout
	{
		public const int Tag = 703;
		public UseLayout ()
		{
		}
	}
	
	public class UseTroopTech
	{
		public const int Tag = 137;
		public UseTroopTech ()
		{
		}
	}
	
	public class VipChangeNofity
	{
		public const int Tag = 184;
		public VipChangeNofity ()
		{
		}
	}
	
	public class VisitRawTown
	{
		/// <summary>
		/// 1013 matches VisitRawTown, registered with both payload types.
		/// </summary>
		public const int Tag = 1013;
		public VisitRawTown ()
		{
		}
	}
	
	public class VisitTown
	{
		/// <summary>
		/// 101 matches VisitTown, the last registration in the constructor.
		/// </summary>
		public const int Tag = 101;
		public VisitTown ()
		{
		}
	}
#endregion
}
