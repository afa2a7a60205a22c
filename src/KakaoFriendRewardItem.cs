/*
 * Shows one invite-count reward tier as a Unity UI row. InitRewardIcon copies the hidden
 * rewardIcon template once for each numeric key in the table, reads the "High" threshold into
 * m_maxCount and fills the info text. Update then redraws progress against that threshold every
 * frame. Clicking the button passes the row to getRewardHandle, and Reset destroys the copies so
 * the row can be filled again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class KakaoFriendRewardItem : MonoBehaviour
{
    [HideInInspector]
    public int level;

    public Action<KakaoFriendRewardItem> getRewardHandle;

    /// <summary>
    /// Stays 0 until a table containing "High" is loaded, so the progress label reads "0/0" before
    /// that.
    /// </summary>
    private int m_maxCount;

    public UILabel infoLabel;
    public UILabel progreeLabel;
    public UIButton getRewardButton;
    public UITable iconTable;
    /// <summary>
    /// 根据奖励等级显示的Icon
    /// </summary>
    public GuildRewardResource rewardIcon;
    //加入表情
    public GameObject emojiGameObject;

    private List<GuildRewardResource> m_rewardIconList = new List<GuildRewardResource>();

    void Awake()
    {
        if (null != getRewardButton)
        {
            UIEventListener.Get(getRewardButton.gameObject).onClick = OnClickGetRewardButton;
        }

        if (null != rewardIcon)
        {
            // The template itself stays hidden; only its copies are shown.
            rewardIcon.gameObject.SetActive(false);
        }
    }

	// Update is called once per frame
	void Update () {
	    if (null != getRewardButton)
	    {
            
	    }

	    // Capped at the threshold, so 7 invites with High = 5 shows "5/5".
	    var count = Mathf.Min(GameApp.GameWorld.PlayerTown.TotalInviteCount, m_maxCount);
        GuiController.SetUILabelContent(progreeLabel, string.Format("{0}/{1}", count, m_maxCount));
	}

    void OnClickGetRewardButton(GameObject go)
    {
        if (null != getRewardHandle)
        {
            getRewardHandle(this);
        }
    }

    public void InitRewardIcon(XTable table)
    {
		
        if (null == table)
        {
            Debug.LogError("Init friend reward failed because of the args is null.");
            return;
        }
        name = "Reward_" + level;
        bool isEmoji=false;
        // An "Emoji_Kakao" key in any letter case switches to emoji display. The copied icon and
        // count are then hidden, and the alternate localization key is used for the info text.
        foreach (var emojiKey in table.Nodes.Keys)
        {
            if (emojiKey.ToString().Equals("Emoji_Kakao", StringComparison.OrdinalIgnoreCase))
            {
                isEmoji = true;
                break;
            }
        }
        foreach (var key in table.Nodes.Keys)
        {
            var keyString = key.ToString();
            if (keyString.Equals("High", StringComparison.OrdinalIgnoreCase)) continue;
            int type;
            if(null != emojiGameObject )
            {
                emojiGameObject.SetActive(isEmoji);
            }
         
            // Only numeric keys become icons: the key is the item template id and its value is the
            // displayed count. Other non-numeric keys add nothing.
            if (int.TryParse(keyString, out type))
            {
                var icon = Instantiate(rewardIcon, rewardIcon.transform.position, Quaternion.identity);
                icon.transform.parent = rewardIcon.transform.parent;
                icon.transform.localScale = rewardIcon.transform.localScale;
                //采用喜悦图标显示时，在这里不需要进行显示(判断emos 是否有图片就行了)
                icon.ResourceIcon.cachedGameObject.SetActive(!isEmoji);
                icon.Num.cachedGameObject.SetActive(!isEmoji);
                
                var template = ClientItemTemplate.GetTemplate(type);
                if (null == template) continue;
                icon.ResourceIcon.atlas = template.Atlas;
                icon.ResourceIcon.spriteName = template.SmallIcon;
                icon.Num.text = table.Nodes[key].ToString();
                icon.gameObject.SetActive(true);
                m_rewardIconList.Add(icon);
            }
        }
		
        if (table.Contains("High"))
        {
            m_maxCount = table.Int("High");
            string s = isEmoji ? "Kakao_yqxghy2" : "Kakao_yqxghy";
            infoLabel.text = string.Format(Localization.Get(s), m_maxCount);
        }

        if (null != iconTable)
        {
            // Asks the table to lay out the newly added copies.
            iconTable.repositionNow = true;
        }
    }

    public void Reset()
    {
        level = 0;
        getRewardHandle = null;
        name = "UnusedReward";

        // Destroying the copies lets InitRewardIcon run again without stacking icons. m_maxCount
        // and the label texts are left unchanged.
        for (int i = 0; i < m_rewardIconList.Count; ++i )
        {
            Destroy(m_rewardIconList[i].gameObject);
        }

        m_rewardIconList.Clear();
        m_rewardIconList.TrimExcess();
    }
}
