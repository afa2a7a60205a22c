/*
 * Drives the seven-day sign-in panel from state in GameApp.SignSystem: ProcessSignID7Day counts
 * the days signed, ProcessGetID7Day counts the rewards claimed, and CountDown7DayTime holds the
 * seconds until the next claim. UpdateShowInfo reads each day's reward from client config and
 * fills the matching Sign7InfoList slot. It also stores that slot in SignInfo7DayDic under its
 * 0-based index, where OnClickButtonGet looks it up to grant the reward. A claim grants the reward
 * locally, sends ClaimContinueSign, restarts the countdown, advances the counters and redraws
 * through UpdateShowInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyCheckIn7Controller : GuiController
{
    public UIButton ButtonGet;
    public UILabel TimeCountDown;
    public GameObject Position3D;
    /// <summary>
    /// Preview model of the day-7 hero, created by UpdateShowInfo for slot 6 and destroyed before
    /// each rebuild.
    /// </summary>
    private GameObject PhotoModel;

    /// <summary>
    /// One display slot per day, index 0 for day 1; UpdateShowInfo also stores these same objects
    /// in SignInfo7DayDic.
    /// </summary>
    public List<Sign7Info> Sign7InfoList;

    public DailyCheckIn7Controller()
    {
    }

    private void Start()
    {
        ButtonGet.onClick.Add(new EventDelegate(OnClickButtonGet));
    }

    public override void BeforeShow()
    { 
        GameApp.GameGui.OpenedUI(gameObject);

        // Restarts the model's Stand animation on each showing, once UpdateShowInfo has created
        // the model.
        if (PhotoModel != null) PhotoModel.GetComponent<Animation>().PlayQueued("Stand", QueueMode.PlayNow);
        // A running countdown hides the button. With no countdown, the button is shown only while
        // fewer than 7 rewards are claimed; otherwise its state is left as it was.
        if (GameApp.SignSystem.CountDown7DayTime > 0)
        {
            ButtonGet.gameObject.SetActive(false); 
        } 
        else if (GameApp.SignSystem.ProcessGetID7Day < 7)
        {
            ButtonGet.gameObject.SetActive(true);
        }
    }

    public override void PresentData(float elapsed)
    {
        // Refreshes the label on each call, truncating the remaining seconds to a whole number.
        TimeCountDown.text = GameWorld.GetTimeString((int)(GameApp.SignSystem.CountDown7DayTime), false);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.DailyCheckIn);
        return true;
    }

    private void OnClickButtonGet()
    { 
        // ResourceType 16 is the marker UpdateShowInfo writes for hero rewards, where
        // NumberOrHeroTID holds a monster template ID; other types are cast to a currency, with
        // NumberOrHeroTID as the amount. UpdateShowInfo must have filled SignInfo7DayDic first.
        if (GameApp.SignSystem.SignInfo7DayDic[GameApp.SignSystem.ProcessGetID7Day].ResourceType != 16)
        {
            // The reward is granted only while the signed and claimed counters are equal.
            if (GameApp.SignSystem.ProcessSignID7Day == GameApp.SignSystem.ProcessGetID7Day)
            {
                GameApp.GameWorld.PlayerTown.AddResources((ECurrencyType)GameApp.SignSystem.SignInfo7DayDic[GameApp.SignSystem.ProcessGetID7Day].ResourceType, GameApp.SignSystem.SignInfo7DayDic[GameApp.SignSystem.ProcessGetID7Day].NumberOrHeroTID, true, "unknow"); 
            }
        }
        else
        {
            if (GameApp.SignSystem.ProcessSignID7Day == GameApp.SignSystem.ProcessGetID7Day)
            {
                MonsterTemplate template = MonsterTemplate.GetTemplate(GameApp.SignSystem.SignInfo7DayDic[GameApp.SignSystem.ProcessGetID7Day].NumberOrHeroTID);
                GameApp.GameWorld.PlayerTown.AddHero(template);
            }
        }
        // The checksum is generated after the local grant, so it covers the resources including
        // this reward.
        GameApp.SendToServer(
            new SprotoType.ClaimContinueSign.request()
            {
                checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
            },
            Protocol.ClaimContinueSign.Tag
        ); 
        ButtonGet.gameObject.SetActive(false);
        // Restarts the wait from RefreshTime plus one day: with RefreshTime 1000 and
        // GameSystemTime 5000 it is 1000 + 86400 - 5000 = 82400 seconds.
        GameApp.SignSystem.CountDown7DayTime =
            GameApp.SignSystem.RefreshTime + 24 * 3600 - GameApp.GameSystemTime;
        // Equal counters both step on, so 2 and 2 become 3 and 3 and the next check is false. If
        // signing lags claiming, only the signed counter catches up by one.
        if (GameApp.SignSystem.ProcessSignID7Day == GameApp.SignSystem.ProcessGetID7Day)
        {
            GameApp.SignSystem.ProcessSignID7Day++;
            GameApp.SignSystem.ProcessGetID7Day++;
        }
        if (GameApp.SignSystem.ProcessSignID7Day < GameApp.SignSystem.ProcessGetID7Day)
        {
            GameApp.SignSystem.ProcessSignID7Day++;
        }
        // The seventh claim ends the event by clearing CanSign7Day.
        if (GameApp.SignSystem.ProcessGetID7Day == 7)
        {
            GameApp.SignSystem.CanSign7Day = false;
        }
        UpdateShowInfo(false);
    }


    /// <summary>
    /// Does nothing while the palace level is below the level configured for the Sign7Day icon.
    /// </summary>
    public void UpdateShowInfo(bool ReOpen = true)
    {
        if (GameApp.GameWorld.PlayerTown.PalaceLevel < GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.Sign7Day))
        {
            return;
        }

        for (int i = 0; i < Sign7InfoList.Count; i++)
        {
            // Slot i shows the reward for day i + 1; a missing table or field leaves the type and
            // number at 0 and the icon empty.
            XTable xTable = (XTable)GameApp.InvokeFunction(EClientConfig_FuncName.GetContinuousSignInReward.ToString(), i + 1);

            int rewardType = 0;
            int rewardNum = 0;
            string icon = string.Empty;
            if (xTable != null)
            {
                if (xTable.Contains("Type"))
                {
                    rewardType = xTable.Int("Type");
                }
                if (xTable.Contains("Number"))
                {
                    rewardNum = xTable.Int("Number");
                }
                if (xTable.Contains("Icon"))
                {
                    icon = xTable.String("Icon");
                }
            }

            // Hero rewards store ResourceType 16 and the hero's template ID, and other rewards
            // store a currency type and count, the shape OnClickButtonGet reads back.
            if (ClientItemTemplate.GetTemplate(rewardType).ItemType != EItemType.Hero)
            {
                Sign7InfoList[i].ResourcePic.spriteName = icon;
                Sign7InfoList[i].HeroPic.gameObject.SetActive(false);
                Sign7InfoList[i].HeroName.gameObject.SetActive(false);
                Sign7InfoList[i].ResourceType = (int)GameApp.ItemSystem.GetCurrencyType(rewardType);
                Sign7InfoList[i].NumberOrHeroTID = rewardNum;
            }
            else
            {
                Sign7InfoList[i].HeroPic.spriteName = icon;
                Sign7InfoList[i].HeroName.SetKey(GameApp.ItemSystem.GetHeroTemplateId(rewardType, 1).ExtendTemplate.NameKey);
                Sign7InfoList[i].ResourceType = 16;
                Sign7InfoList[i].NumberOrHeroTID = GameApp.ItemSystem.GetHeroTemplateId(rewardType, 1).TemplateID;
            }
            Sign7InfoList[i].ResourceNumber.text = rewardNum.ToString();

            // Signed days get Tips1, and the due day gets Tips3 once the countdown has run out.
            // Other days get Tips2 with the days remaining: with ProcessSignID7Day 2, slot 4 shows
            // 3.
            if (i < GameApp.SignSystem.ProcessSignID7Day)
            {
                Sign7InfoList[i].InfoKey.SetKey("Seven_DailyRewards_Tips1");
            }
            else if (i == GameApp.SignSystem.ProcessSignID7Day && GameApp.SignSystem.CountDown7DayTime <= 0)
            {
                Sign7InfoList[i].InfoKey.SetKey("Seven_DailyRewards_Tips3");
            }
            else
            {
                Sign7InfoList[i].InfoKey.SetKey("Seven_DailyRewards_Tips2", (i - GameApp.SignSystem.ProcessSignID7Day + 1).ToString());
            }

            if (i < GameApp.SignSystem.ProcessSignID7Day)
            {
                Sign7InfoList[i].SingStateObj.SetActive(true);
                if (i == GameApp.SignSystem.ProcessSignID7Day && GameApp.SignSystem.ProcessSignID7Day == 0)
                {
                    Sign7InfoList[i].SingStateObj.SetActive(false);
                }
            }
            else
            {
                Sign7InfoList[i].SingStateObj.SetActive(false);
            }

            // Slots after the signing position are grayed. With nothing signed, slot 0 keeps its
            // normal atlas and the rest are grayed; otherwise slots up to the signing position use
            // the normal atlas.
            if (i > GameApp.SignSystem.ProcessSignID7Day || GameApp.SignSystem.ProcessSignID7Day == 0)
            {
                if (Sign7InfoList[GameApp.SignSystem.ProcessSignID7Day].ResourcePic != null)
                {
                    if (i == 0 && GameApp.SignSystem.ProcessSignID7Day == 0)
                    {
                        Sign7InfoList[i].ResourcePic.atlas = GameGui.AtlasBack(Sign7InfoList[i].ResourcePic.atlas);
                    }
                    else
                    {
                        Sign7InfoList[i].ResourcePic.atlas = GameGui.AtlasToGray(Sign7InfoList[i].ResourcePic.atlas);
                    }
                }
            }
            else if (Sign7InfoList[i].ResourcePic != null)
            {
                Sign7InfoList[i].ResourcePic.atlas = GameGui.AtlasBack(Sign7InfoList[i].ResourcePic.atlas);
            }

            // The claimed mark covers the slots before ProcessGetID7Day.
            if (i < GameApp.SignSystem.ProcessGetID7Day)
            {
                Sign7InfoList[i].AlreadyGet.SetActive(true);
            }
            else
            {
                Sign7InfoList[i].AlreadyGet.SetActive(false);
            }

            // Slot 6, day 7, loads the preview model from the hero template of its reward type, so
            // that reward is read as a hero; this needs at least seven slots.
            if (i == 6)
            {
                if (PhotoModel != null)
                {
                    GameObject.Destroy(PhotoModel);
                }
                PhotoModel = GameApp.InstantiatePrefab(GameApp.ItemSystem.GetHeroTemplateId(rewardType, 1).Model);
                PhotoModel.transform.parent = Position3D.transform;
                PhotoModel.transform.position = Position3D.transform.position;
                PhotoModel.transform.localScale = Position3D.transform.localScale;
                // The copy loses its AnimationController, and its Animation loops Stand with
                // culling based on renderers.
                GameObject.Destroy(PhotoModel.GetComponent<AnimationController>());
                PhotoModel.GetComponent<Animation>().cullingType = AnimationCullingType.BasedOnRenderers;
                PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                PhotoModel.GetComponent<Animation>().PlayQueued("Stand", QueueMode.PlayNow);
            }

            // Adds or overwrites the entry under the slot index, so the dictionary holds the slot
            // objects just filled.
            if (!GameApp.SignSystem.SignInfo7DayDic.ContainsKey(i))
            {
                GameApp.SignSystem.SignInfo7DayDic.Add(i, Sign7InfoList[i]);
            }
            else
            {
                GameApp.SignSystem.SignInfo7DayDic[i] = Sign7InfoList[i];
            }
        }

        // After all seven claims, the countdown's container and the button are hidden.
        if (GameApp.SignSystem.ProcessGetID7Day >= 7)
        {
            TimeCountDown.transform.parent.gameObject.SetActive(false);
            ButtonGet.gameObject.SetActive(false);
        }
    }
}
