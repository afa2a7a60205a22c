/*
 * Coordinates client-side activity features: it owns the sub-managers for payments and events,
 * drives a single timed pay package, rewards social shares, and mirrors server-supplied bulletin
 * and event-progress data. The timed package follows a fixed order: InitGiftPackage copies server
 * values, LoadGiftPackage (or SetGiftPackage) picks and activates a PayTemplate, and
 * SetPayGiftPackage reports the choice back. Its state lives in the mPayPackage fields, and the
 * mPayPackageTimeLeft getter clears that state once the lifetime has run out. Bulletins arrive
 * through OnSC_InitNotice, which rebuilds ActivityInfo and fills in its textures asynchronously;
 * OnSC_QueryTencentActivity then rewrites each notice's Progress list.
 */
using System;
using System.Collections.Generic;
using Sproto;
using System.Text;
using System.Security.Policy;
using UnityEngine;

/// <summary>
/// 活动系统
/// </summary>
public class ActivitiesSystem : KernelSystem
{
    /// <summary>
    /// 充值
    /// </summary>
    public PayManager PayManager = new PayManager();
    /// <summary>
    /// 城堡入侵
    /// </summary>
    public CastleIntrude CastleIntrude = new CastleIntrude();
    /// <summary>
    /// 斩杀骑士
    /// </summary>
    public ChallengeJim ChallengeJim = new ChallengeJim();
    /// <summary>
    /// 寻宝
    /// </summary>
    public SamHeroTreasure SamHeroTreasure = new SamHeroTreasure();
    /// <summary>
    /// BOSS挑战赛
    /// </summary>
    public ChallengeWorldBoss ChallengeWorldBoss = new ChallengeWorldBoss();
    /// <summary>
    /// 全服BUFF
    /// </summary>
    public ActivityBuff ActivityBuff = new ActivityBuff();
    /// <summary>
    /// 等级礼包
    /// </summary>
    public LevelPackage LevelPackage = new LevelPackage();
    /// <summary>
    /// 是否开启礼包
    /// </summary>
    private bool mIsOpenGiftPackage;
    /// <summary>
    /// 礼包是否有效
    /// </summary>
    private bool mIsEffectiveGiftPackage;
    /// <summary>
    /// 限时VP触发用户等级
    /// </summary>
    private int mUSL;
    /// <summary>
    /// 限时VP触发城堡等级
    /// </summary>
    private int mUPC;
    /// <summary>
    /// 礼包是否激活
    /// </summary>
    private bool pmPayPackageActive;
    /// <summary>
    /// 礼包模板
    /// </summary>
    public PayTemplate mPayPackageTemplate;
    /// <summary>
    /// 礼包模板ID
    /// </summary>
    private int mPayPackageTemplateId;
    /// <summary>
    /// 礼包激活时间
    /// </summary>
    private int mPayPackageStartTime;
    /// <summary>
    /// 礼包失效时间
    /// </summary>
    private int mPayPackageUneffectiveTime;

    /// <summary>
    /// 玩家剩余分享次数,用完之后不允许再分享
    /// </summary>
    public int SharePVPBattle = 0;
    /// <summary>
    /// PVE为一，剩余分享次数
    /// </summary>
    public int SharePVEMaxId = 0;
    /// <summary>
    /// 总的分享次数
    /// </summary>
    public int ShareMaxCount = 0;

    /// <summary>
    /// 运营活动
    /// </summary>
    public ActivityInfo ActivityInfo;

    /// <summary>
    /// 礼包是否激活
    /// </summary>
    public bool mPayPackageActive
    {
        set { pmPayPackageActive = value; }
        get { return pmPayPackageActive; }
    }

    /// <summary>
    /// 礼包剩余时间
    /// </summary>
    public int mPayPackageTimeLeft
    {
        get
        {
            // Inactive packages report zero without touching saved state, so the side effects
            // below only happen while a package is active.
            if (!mPayPackageActive)
            {
                return 0;
            }
            // An active flag without a template cannot be timed, so the flag is dropped and zero
            // is returned.
            if (null == mPayPackageTemplate)
            {
                mPayPackageActive = false;
                return 0;
            }
            // Remaining seconds are the lifetime minus the time elapsed since activation; for
            // example, VPLifeTime 3600 activated 1000 s ago gives 2600. The result can be negative
            // once the package has expired.
            int left = (mPayPackageTemplate.VPLifeTime - (GameApp.GameSystemTime - mPayPackageStartTime));
            // On expiry the flag is cleared and the saved pop-up marker is reset and written to
            // disk, so any caller that reads this property can trigger that save.
            if (left <= 0)
            {
                mPayPackageActive = false;

                LocalSaved.Instance.IsPopFirstPay = 0;
                LocalSaved.Instance.SavedFile();
            }
            return left;
        }
    }

    /// <summary>
    /// 限时VP触发用户等级
    /// </summary>
    public int USL
    {
        get { return mUSL; }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <returns>是否成功</returns>
    public bool Init()
    {

        // There is nothing to set up here, so it always reports success.
        return true;
    }

    /// <summary>
    /// 每帧调用
    /// </summary>
    /// <param name="elapsed"></param>
    public void Update(float elapsed)
    {

    }

    /// <summary>
    /// 退出
    /// </summary>
    public void Quit()
    {

    }

    /// <summary>
    /// 分享
    /// </summary>
    /// <param name="shareType"></param>
    /// <param name="typeId"></param>
    /// <param name="action"></param>
    /// <param name="args"></param>
    public void Share(EShareType shareType, string typeId, Action<bool> action, params object[] args)
    {
        // When the share quota is used up, a channel-specific notice is shown and the method
        // returns without invoking action, so callers get no callback at all in this case.
        if (ShareMaxCount <= 0)
        {
            if (CommonSettings.IsKakaoChannel)
            {
                XTable data = new XTable();
                data["Key"] = "Kakao_Post_Tip";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, data);
            }
            else
            {
                GameApp.GameGui.AddTips(ETipsType.ShareMaxCount);
            }
            return;
        }

        // The share type's enum value doubles as the SocialShareTemplate id.
        SocialShareTemplate template = SocialShareTemplate.GetTemplate((int)shareType);
        // Only the self-published Android and iOS channels go through Facebook; every other
        // channel skips the network share and is credited immediately in the else branch.
        if (CommonSettings.ServerType == EChannelType.Self_Android || CommonSettings.ServerType == EChannelType.Self_Ios)
        {
            //检查是否需要强制登陆Facebook
            if (!FBController.isLogin)
            {
                // When the user is not logged in, only a prompt is shown: neither the quota nor
                // the callback is touched.
                XTable data = new XTable();
                data["Msg"] = "Login_FB_first";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, data);
                return;
            }

            string title = Localization.Get(template.TitleKey);
            string shareContent = Localization.Get(template.ContentKey);
            StringBuilder shareSb = new StringBuilder();
            // The localized content is a format string filled from args, so its placeholders must
            // match the args passed by the caller.
            shareContent = shareSb.AppendFormat(shareContent, args).ToString();
            string tip = Localization.Get("Caption");

            // The image URL is ShareImgUrl plus the template's photo path, then formatted with
            // typeId, so a {0} in either part is replaced by typeId.
            string url = CommonSettings.ShareImgUrl + template.Photo;
            StringBuilder sb = new StringBuilder();

            url = sb.AppendFormat(url, typeId).ToString();
            // Rewards are granted only when the Facebook callback reports success, while action
            // receives the raw result either way.
            FBController.Share(title, shareContent, tip, url, result =>
            {
                if (result)
                {
                    OnShareSuccess(shareType, template);
                }
                if (null != action)
                {
                    action(result);
                }
            });
        }
        else
        {
            // Non-Facebook channels count as a successful share with no external call.
            OnShareSuccess(shareType, template);
            if (null != action)
            {
                action(true);
            }
        }
    }

    private void OnShareSuccess(EShareType shareType, SocialShareTemplate template)
    {
        // Quota is consumed for every successful share, even when no crystals are paid.
        ShareMaxCount--;
        int memo = template.TemplateID;
        int gold = 0;
        // PVP battle shares pay crystals only while SharePVPBattle is positive, and each paid
        // share consumes one of those; other share types pay the template's Crystal every time.
        if (shareType == EShareType.PVPBattle)
        {
            if (GameApp.ActivitiesSystem.SharePVPBattle > 0)
            {
                gold = template.Crystal;
                GameApp.ActivitiesSystem.SharePVPBattle--;
            }
        }
        else
        {
            gold = template.Crystal;
        }
        // With a nonzero reward, crystals are added locally first, and the server request then
        // reports a gift of type 2 with the same amount.
        if (gold != 0)
        {
            GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Crystal, template.Crystal, true, "facebook_share");
            GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_SOCIALSHARE, new int[] { (int)shareType });
            SprotoType.Share.request req = new SprotoType.Share.request();

            req.gifts = new List<SprotoType.common.GiftReward>();
            SprotoType.common.GiftReward rd = new SprotoType.common.GiftReward();
            rd.type = 2;
            rd.amount = template.Crystal;
            req.gifts.Add(rd);
            req.share_type = (int)shareType;
            // The checksum is generated after AddResources above, so it reflects the new crystal
            // total the server should see.
            req.checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum();
            req.op_id = GameWorld.NetOpId;
            GameApp.SendToServer(req, Protocol.Share.Tag);
        }
    }

    /// <summary>
    /// 服务器初始化时调用
    /// </summary>
    /// <param name="info"></param>
    public void InitGiftPackage(List<int> info)
    {
        // Expects at least seven entries in a fixed order: open flag, user level, castle level,
        // effective flag, template id, start time and expiry time. Each flag is true only when its
        // entry equals 1.
        mIsOpenGiftPackage = (info[0] == 1);
        mUSL = info[1];
        mUPC = info[2];
        mIsEffectiveGiftPackage = (info[3] == 1);
        mPayPackageTemplateId = info[4];
        mPayPackageStartTime = info[5];
        mPayPackageUneffectiveTime = info[6];
        // Activation is left to LoadGiftPackage, which resolves the template id and checks its
        // rules.
        mPayPackageActive = false;
    }

    /// <summary>
    /// 城镇求LUA更新UI
    /// </summary>
    public void LoadGiftPackage()
    {
        // When the package feature is off nothing is activated here, but a package already marked
        // active is still handled by the pop-up logic below.
        if (mIsOpenGiftPackage)
        {
            // If the package is not yet effective, the script function CreateVPPool is asked for a
            // comma-separated list of candidate package keys, built from the trigger levels,
            // expiry, current time and palace level.
            if (!mIsEffectiveGiftPackage)
            {
                //该用户自此礼包资格开启后第一次登录游戏
                string packages = (string)GameApp.InvokeFunction(EClientConfig_FuncName.CreateVPPool.ToString(), new object[] { mUSL, mUPC, mPayPackageUneffectiveTime, GameApp.GameSystemTime, GameApp.GameWorld.PlayerTown.PalaceLevel });
                Debug.Log("packages:" + packages);
                // The first key that exists in PackageList and passes CheckPackageActive wins: its
                // start time becomes now and the choice is reported to the server. Empty and
                // unknown keys are skipped.
                if (packages.Length > 0)
                {
                    string[] array = packages.Split(',');
                    foreach (string s in array)
                    {
                        if (s.Length > 0 && PayTemplate.PackageList.ContainsKey(s))
                        {
                            PayTemplate template = PayTemplate.PackageList[s];
                            if (CheckPackageActive(template))
                            {
                                mPayPackageTemplate = template;
                                mPayPackageTemplateId = template.TemplateID;
                                mPayPackageStartTime = GameApp.GameSystemTime;
                                mPayPackageActive = true;
                                SetPayGiftPackage();
                                break;
                            }
                        }
                    }
                }

            }
            else
            {
                //该用户自此礼包资格开启以后至当前登陆在每天的23:59前都是登录过游戏的
                mPayPackageTemplate = PayTemplate.GetTemplate(mPayPackageTemplateId);
                // If the package is already effective, the stored template id and the server's
                // start time are reused, so the remaining time continues from the original
                // activation.
                if (CheckPackageActive(mPayPackageTemplate))
                {
                    mPayPackageActive = true;
                    // Reading the property here clears the flag at once if the stored lifetime has
                    // already run out.
                    int leftTime = mPayPackageTimeLeft;
                    
                }
            }
        }

        if (mPayPackageActive)
        {
            // The first-pay window is forced open at most once per template, because the template
            // id saved in LocalSaved blocks repeats. It also waits until
            // NGController.IsLoadNodesOver is set and NGController.mIsNGing is false.
            if (mPayPackageTimeLeft > 0)
            {
                //强制弹一次首充礼包
                if (LocalSaved.Instance.IsPopFirstPay != mPayPackageTemplate.TemplateID && !NGController.mIsNGing && NGController.IsLoadNodesOver)
                {
                    XTable data = new XTable();
                    data["pay"] = mPayPackageTemplate;
                    data["type"] = 1;
                    GameApp.GameGui.OpenUI(EUiPanel.FirstPay, data);
                    LocalSaved.Instance.IsPopFirstPay = mPayPackageTemplate.TemplateID;
                    LocalSaved.Instance.SavedFile();
                }
            }
            else if (LocalSaved.Instance.IsPopFirstPay != 0)
            {
                // Once the package has expired, the saved marker is reset so a future package can
                // pop up again.
                LocalSaved.Instance.IsPopFirstPay = 0;
                LocalSaved.Instance.SavedFile();
            }
        }
    }

    /// <summary>
    /// 检测首充礼包是否可用
    /// </summary>
    public void CheckPackageActive()
    {
        // This only re-validates the current package: it can turn an active package off but never
        // on.
        if (mPayPackageActive)
        {
           if (!CheckPackageActive(mPayPackageTemplate))
           {
               mPayPackageActive = false;
           } 
        }
    }

    /// <summary>
    /// 检测礼包可用性
    /// </summary>
    public bool CheckPackageActive(PayTemplate template)
    {
        // A null template is never active.
        if (null == template)
        {
            return false;
        }
        // Rule 1 keeps the package active only while the town has at most VPRule_TN buildings of
        // type VPRule_TU; for example, TN 1 with two such buildings gives false.
        if (template.VPRule_ID == 1)
        {
            //玩家拥有 VPRule_TU指定建筑只要大于或等于VPRule_TD个
            int length = 0;
            foreach (Facility fac in GameApp.GameWorld.PlayerTown.Facilities.Values)
            {
                if (fac.FacilityTemplate.FacilityCase == EFacilityCase.Building)
                {
                    if ((int)fac.FacilityTemplate.BuildType == template.VPRule_TU)
                    {
                        length++;
                    }
                }
            }
            if (template.VPRule_TN < length)
            {
                return false;
            }
        }
        else if (template.VPRule_ID == 2)
        {
            //玩家拥有 VPRule_TU指定英雄
            if (GameApp.GameWorld.PlayerTown.Heroes.ContainsKey((EHeroType)template.VPRule_TU))
            {
                // Rule 2 makes the package inactive once hero type VPRule_TU is owned.
                return false;
            }
        }
        else if (template.VPRule_ID == 3)
        {
            //成为VIP达到指定天数 且城堡等级大于VPRule_TD
            if (GameApp.GameWorld.PlayerTown.ActiveTimeLeft > template.VPRule_TN || GameApp.GameWorld.PlayerTown.PalaceLevel < CommonSettings.VipConfig.OpenPalaceLevel)
            {
                // Rule 3 rejects the package when ActiveTimeLeft exceeds VPRule_TN or the palace
                // level is below the VIP opening level.
                return false;
            }
        }
        
        // Any other VPRule_ID has no condition and counts as active.
        return true;
    }

    /// <summary>
    /// 首次加载完成主UI后进行设置特惠礼包
    /// </summary>
    public void SetPayGiftPackage()
    {
        // Reports mPayPackageTemplateId over two protocols, an XTable message and a RefeshVp
        // request of type 1, so the id must be set before this call.
        GameApp.SendServerXtable(new CS_SetPayGiftPackage
            {
                PayTemplateId = mPayPackageTemplateId
            }, ECaslteProtoID.PT_CS_SETPAYGIFTPACKAGE);

        SprotoType.RefeshVp.request req = new SprotoType.RefeshVp.request();
        req.pay_tid = mPayPackageTemplateId;
        req.pay_vp_type = 1;
        GameApp.SendToServer(req, Protocol.RefeshVp.Tag);
    }

    /// <summary>
    /// 充值完成处理
    /// </summary>
    /// <param name="template">礼包模板</param>
    public void PurchaseComplete(PayTemplate template, out int workCrystal, out int heroPiece)
    {
        // Both outputs start at zero so callers always get defined values.
        workCrystal = 0;
        heroPiece = 0;

        // Buying the current timed package ends it.
        if (template == mPayPackageTemplate)
        {
            mPayPackageActive = false;
        }
        // The package's own reward is granted first; the worker, hero, VIP time and VIP points
        // below are extras read from the template and the reward.
        NpcReward reward = template.GetPackageReward();
        GameApp.GameWorld.PlayerTown.AddNpcResource(reward, "unknow");
        Debug.Log("PurchaseComplete:" + template.TemplateID + ":" + reward);

        if (template.VPContent_Worker > 0)
        {
            // Adds a level-one worker building; when AddBuilding returns null, the buyer gets 1200
            // crystals instead, reported through workCrystal.
            Building fac = GameApp.GameWorld.PlayerTown.AddBuilding(FacilityTemplate.BuildingDic[EBuildingType.Worker][1]);
            if (null == fac)
            {
                GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Crystal, 1200, true, "unknow");
                workCrystal = 1200;
            }
        }
        if (template.VPContent_HeroType > 0)
        {
            // Grants the first entry in the hero template list for VPContent_HeroType.
            GameApp.GameWorld.PlayerTown.AddHero(MonsterTemplate.HeroDic[(EHeroType)template.VPContent_HeroType][1]);
        }

        if (reward.mVip_Time > 0)
        {
            GameApp.GameWorld.PlayerTown.VIPActive(reward.mVip_Time);
        }

        if (reward.mVip_Point > 0)
        {
            GameApp.GameWorld.PlayerTown.AddVipPoint(reward.mVip_Point);
        }
    }

    /// <summary>
    /// 充值完成处理
    /// </summary>
    /// <param name="template">礼包模板</param>
    public void PurchaseComplete(PayTemplate template)
    {
        // Ends the timed package, or otherwise invalidates the level package if its template id
        // matches.
        if (template == mPayPackageTemplate)
        {
            mPayPackageActive = false;
        }
        else if (LevelPackage.PayTemplate != null &&
            template.TemplateID == LevelPackage.PayTemplate.TemplateID)
        {
            LevelPackage.SetInValid();
        }

        SprotoType.AdjustVp.request req = new SprotoType.AdjustVp.request();
        req.pay_tid = template.TemplateID;
        // ProductType 5 is reported as VP type 2, and every other product type as 1.
        if (template.ProductType == 5)
        {
            req.pay_vp_type = 2;
        }
        else
        {
            req.pay_vp_type = 1;
        }
        GameApp.SendToServer(req, Protocol.AdjustVp.Tag);

        // PayManager is notified last, with the product id.
        PayManager.PaySuccess(template.ProductId);
    }

    /// <summary>
    /// MyCard Mycard WP首充礼包
    /// </summary>
    /// <param name="template"></param>
    public void PurchaseCompleteWP(PayTemplate template)
    {
        // Only clears the timed package; no rewards or server message are sent here.
        if (template == mPayPackageTemplate)
        {
            mPayPackageActive = false;
        }
    }

    /// <summary>
    /// 初始化礼包
    /// </summary>
    /// <param name="giftId"></param>
    public void SetGiftPackage(string giftId)
    {
        // Uses the same selection as LoadGiftPackage, but takes the comma-separated key list from
        // the caller instead of the script pool.
        mIsOpenGiftPackage = true;
        mIsEffectiveGiftPackage = false;
        string packages = giftId;
        if (packages.Length > 0)
        {
            string[] array = packages.Split(',');
            foreach (string s in array)
            {
                if (s.Length > 0 && PayTemplate.PackageList.ContainsKey(s))
                {
                    PayTemplate template = PayTemplate.PackageList[s];
                    if (CheckPackageActive(template))
                    {
                        mPayPackageTemplate = template;
                        mPayPackageTemplateId = template.TemplateID;
                        mPayPackageStartTime = GameApp.GameSystemTime;
                        mPayPackageActive = true;
                        SetPayGiftPackage();
                        break;
                    }
                }
            }
        }
    }

    #region 运营活动初始化

    public void InitNoticeRequest()
    {
        // Bulletins are requested in the saved UI language, and the QueryBulletin response is
        // parsed by OnSC_InitNotice.
        SprotoType.QueryBulletin.request req = new SprotoType.QueryBulletin.request();

        req.lang = LocalSaved.Instance.Language;
        GameApp.SendToServer(req, Protocol.QueryBulletin.Tag);
    }

    public void OnSC_InitNotice(Sproto.SprotoTypeBase body)
    {
        SprotoType.QueryBulletin.response rsp = ((SprotoType.QueryBulletin.response)body);
        // ActivityInfo is replaced on each response, so earlier notices, textures and progress are
        // discarded.
        this.ActivityInfo = new ActivityInfo();
        if (rsp.HasBulletins)
        {
            foreach (SprotoType.stat.Bulletin bulletin in rsp.bulletins)
            {
                ActivityNotice activity = new ActivityNotice();
                activity.Id = (int)bulletin.id;
                activity.Title = bulletin.title;
                activity.Content = bulletin.content;
                activity.ImgURLBig = bulletin.img_big;
                activity.ImgURLSmall = bulletin.img_small;
                activity.Link = bulletin.link;
                activity.CountdownVisible = (int)bulletin.countdown_visible;
                activity.StartTime = (int)bulletin.start_time;
                activity.EndTime = (int)bulletin.end_time;
                // ActIds link this notice to the event ids used by OnSC_QueryTencentActivity and
                // TryGetActivityWithActId.
                activity.ActIds = bulletin.actids;
                this.ActivityInfo.Data.Add(activity);
            }
        }

        foreach (ActivityNotice item in this.ActivityInfo.Data)
        {
            string[] bigA = item.ImgURLBig.Split('/');
            string[] smallA = item.ImgURLSmall.Split('/');
            // Both images load asynchronously, and each callback routes its texture back by URL
            // through InvokeTempCallbackOnce because the lambda does not hold the notice. A null
            // res leaves the texture unset.
            GameApp.ResLoader.LoadOrDownloadResource(CommonSettings.ActivityImageUrl + item.ImgURLBig, Res.ResType.Texture, true, res =>
            {
                if (null != res)
                {
                    InvokeTempCallbackOnce(res.Url, res.LoadRes<Texture2D>());
                }
            });

            GameApp.ResLoader.LoadOrDownloadResource(CommonSettings.ActivityImageUrl + item.ImgURLSmall, Res.ResType.Texture, true, res =>
            {
                if (null != res)
                {
                    InvokeTempCallbackOnce(res.Url, res.LoadRes<Texture2D>());
                }
            });
        }
        // The main menu is told that events are ready only when there is at least one notice.
        if (GameApp.ActivitiesSystem.ActivityInfo.Data.Count > 0)
        {
            MainMenuController mainmenuController = (MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu);
            mainmenuController.OnEventLoadOver();
        }
        foreach (ActivityNotice item in this.ActivityInfo.Data)
        {
            // Any notice that started less than 86400 s (one day) ago lights the event tips; for
            // example, one that started 3600 s ago shows them.
            if ((GameApp.GameSystemTime - item.StartTime) < 86400)
            {
                EventController mainEvent = (EventController)GameApp.GameGui.GetUI(EUiPanel.Event);
                mainEvent.Tips.SetActive(true);
            }
        }
        if (this.ActivityInfo.Data.Count == 0)
        {
            return;
        }
        // The event panel opens by itself only when there are notices, the app allows it and
        // NGController.mIsNGing is false.
        if (GameApp.msInstance.ShouldOpenActivityAutomatically() && !NGController.mIsNGing)
        {
            GameApp.GameGui.OpenUI(EUiPanel.Event);
        }
    }

    /// <summary>
    /// 在完成图片的下载后，填充至数据。
    /// </summary>
    /// <param name="url"></param>
    /// <param name="tex2d"></param>
    private void InvokeTempCallbackOnce(string url, Texture2D tex2d)
    {
        // Matching is by substring of the loaded URL, so every notice whose big or small path
        // appears in it receives the texture. The texture setters then fire their load callbacks.
        foreach (ActivityNotice item in this.ActivityInfo.Data)
        {
            if (url.Contains(item.ImgURLBig))
            {
                item.TextureBig = tex2d;
            }
            if (url.Contains(item.ImgURLSmall))
            {
                item.TextureSmall = tex2d;
            }
        }
    }

    private void LoadLocalImg(string path, int wight, int height, ActivityNotice notice, bool isBig)
    {
        // The notice and the size flag travel in a dictionary passed to LoadLocalImg, and the
        // callback reads them back from that captured dictionary to pick which texture to set.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("notice", notice);
        dic.Add("isBig", isBig);
        GameApp.msInstance.LoadLocalImg(path, (Texture2D texture, Dictionary<string, object> objs) =>
        {
            ActivityNotice no = (ActivityNotice)dic["notice"];
            bool isbig = (bool)dic["isBig"];
            if (isbig)
            {
                no.TextureBig = texture;
            }
            else
            {
                no.TextureSmall = texture;
            }
        }, wight, height, dic);
    }

    /// <summary>
    /// 通过活动ID获取活动对象
    /// </summary>
    /// <param name="id"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    private bool TryGetActivityWithActId(int id, out ActivityNotice result)
    {
        // result is null whenever false is returned.
        result = null;

        if (ActivityInfo == null
            || ActivityInfo.Data == null
            || ActivityInfo.Data.Count == 0)
        {
            return false;
        }

        // Returns the first notice, in list order, whose ActIds contains id.
        return null != (result = ActivityInfo.Data.Find(x => x.ActIds.Contains(id)));
    }

    #endregion

    #region 腾讯活动

    /// <summary>
    /// 查询腾讯活动
    /// </summary>
    public void SendQueryTencentActivity()
    {
        // The request is sent with no body, and the QueryTxActivity reply is parsed by
        // OnSC_QueryTencentActivity.
        GameApp.SendToServer(null, Protocol.QueryTxActivity.Tag);
    }

    public void OnSC_QueryTencentActivity(Sproto.SprotoTypeBase obj)
    {
        if (null == obj)
        {
            Debug.LogError("Receive null QueryTxActivity.");
            return;
        }

        SprotoType.QueryTxActivity.response response = (SprotoType.QueryTxActivity.response)obj;
        if (!response.HasActs)
        {
            Debug.LogError("Can NOT find acts in QueryTxActivity response data.");
            return;
        }

        // Progress is cleared only after the response has been validated, so an empty response
        // keeps the old progress while a valid one fully replaces it.
        foreach (ActivityNotice item in ActivityInfo.Data)
        {
            item.Progress.Clear();
        }

        EventController mainEvent = (EventController)GameApp.GameGui.GetUI(EUiPanel.Event);
        List<SprotoType.stat.TxActivityView> acts = response.acts;
        for (int i = 0; i < acts.Count; i++)
        {
            SprotoType.stat.TxActivityView act = acts[i];
            // Acts that are missing an id or targets are logged and skipped.
            if (!act.HasActid || !act.HasTargets)
            {
                Debug.LogError("ActivityId or targets is null.");
                continue;
            }
            foreach (ActivityNotice item in ActivityInfo.Data)
            {
                if (item.ActIds.Contains(act.actid))
                {
                    foreach (SprotoType.stat.TxActivityTargetView target in act.targets)
                    {
                        // Every notice that lists this act id gets one progress entry per target,
                        // taken from the target's first two values, so each target needs at least
                        // two values.
                        item.Progress.Add(new ActivityProgress(
                            act.notice_key, (int)target.values[0], (int)target.values[1], (int)act.actid));
                    }
                }
            }
        }

        // The event UI icon is refreshed once, after all notices are rebuilt.
        mainEvent.RefreshIcon();
    }

    /// <summary>
    /// 根据活动ID和附加参数填充活动详细
    /// </summary>
    /// <param name="notice"></param>
    /// <param name="id"></param>
    /// <param name="args"></param>
    private void SetActivityNoticeFromTargets(ActivityNotice notice, long id, List<long> args)
    {
        // Each target id needs a minimum number of args; too few args or an unknown id logs an
        // error and leaves notice.actInfo unchanged. args[0] and args[1] always fill the first two
        // placeholders; for example, id 3 with args [5, 10] appends NoticeUI_EventInfo_3 formatted
        // with 5 and 10.
        string actInfoAppendStr = string.Empty;
        switch (id)
        {
            case 0:
                // 镇中升级建筑次数
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 0");
                    return;
                }
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 1:
                // 建筑生产指定资源达到一定数量
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 1");
                    return;
                }
                // args[2] is a currency type, and its localized item name becomes the third
                // placeholder.
                ECurrencyType currType = (ECurrencyType)(int)args[2];
                string currNameKey = Localization.Get(GameApp.ItemSystem.GetResourceTemplate(currType).ItemName);
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1], currNameKey);
                break;
            case 2:
                // 指定建筑升级到指定等级次数
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 2");
                    return;
                }
                ECurrencyType currType2 = (ECurrencyType)(int)args[2];
                string currNameKey2 = Localization.Get(GameApp.ItemSystem.GetResourceTemplate(currType2).ItemName);
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1], currNameKey2);
                break;
            case 3:
                // 英雄升级/进阶次数
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 3");
                    return;
                }
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 4:
                // 抽取指定英雄次数
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 4");
                    return;
                }
                // args[2] is appended to SummonName to build a localization key.
                string type = Localization.Get("SummonName" + args[2]);
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1], type);
                break;
            case 5:
                // 打开宝箱次数
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 5");
                    return;
                }
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 6:
                //训练士兵次数
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 6");
                    return;
                }
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 7:
                //公会科技升级
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 7");
                    return;
                }
                EGuildTechType techType = (EGuildTechType)(int)args[2];
                // An unknown tech type aborts without appending anything.
                if (!GuildTechTemplate.TechDic.ContainsKey(techType))
                {
                    Debug.LogError("Can NOT find tech with type:" + args[2]);
                    return;
                }
                // The name comes from the first template of that tech type.
                string guildTechName = Localization.Get(GuildTechTemplate.TechDic[techType][0].Name);
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1], guildTechName);
                break;
            case 8:
                //伐木
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 8");
                    return;
                }
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 9:
                //拾荒
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 9");
                    return;
                }
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 10:
                //更换科技树
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 10");
                    return;
                }
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1], args[2]);
                break;
            case 11:
                //玩家在襄阳，赤壁等关卡level-index停留n秒
                if (args.Count < 4)
                {
                    Debug.LogError("Invalid target args with id 11");
                    return;
                }
                int levelId = (int)args[2];
                LevelTemplate template = LevelTemplate.GetTemplate(levelId);
                // The level name key comes from Levels[0], and its text is formatted with
                // Levels[1]; args[3] is the stay time in seconds.
                string levelNameStr = string.Format(Localization.Get(LevelTemplate.LevelNameKey(template.Levels[0])), template.Levels[1]);
                long staySeconds = args[3];
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1], levelNameStr, staySeconds);
                break;
            case 12:
                //玩家进入一级战场指定n次（兵种ID）
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 12");
                    return;
                }
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1], args[2]);
                break;
            case 13:
                //击杀一级野怪指定n个（兵种ID或者掠夺targeid）
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 13");
                    return;
                }
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1], args[2]);
                break;
            case 14:
                //击杀指定n个（兵种ID或者掠夺targeid）
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 14");
                    return;
                }
                int monsterType = (int)args[2];
                string monsterNameKey = string.Empty;
                // A linear scan finds the first monster template with this type; if nothing
                // matches, the name key stays empty.
                foreach (var monster in MonsterExtendTemplate.msTemplates)
                {
                    if (monster.Value.Type == monsterType)
                    {
                        monsterNameKey = monster.Value.NameKey;
                        break;
                    }
                }
                string monsterName = Localization.Get(monsterNameKey);
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1], monsterName);
                break;
            case 15:
                //使用掠夺terk化n次
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 15");
                    return;
                }
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 16:
                //技能逃跑成功次数
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 16");
                    return;
                }
                actInfoAppendStr = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            default:
                Debug.LogError("Invalid target id:" + id);
                return;
        }
        // The text is appended to any existing actInfo rather than replacing it.
        notice.actInfo += actInfoAppendStr;
    }

    private string GetAppendStringWithFormat(long id, params object[] objs)
    {
        // Prefixes a blank line and fills the localized NoticeUI_EventInfo_<id> format with objs.
        return string.Format("\n\n" + Localization.Get("NoticeUI_EventInfo_" + id), objs);
    }

    #endregion
}
