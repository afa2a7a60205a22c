using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 活动公告
/// </summary>
public class ActivityInfo
{
    /// <summary>
    /// 获取公告时间
    /// </summary>
    public int Time = 0;
    /// <summary>
    /// 语言版本
    /// </summary>
    public int Language = 0;
    /// <summary>
    /// 	版本
    /// </summary>
    public int Version = 0;
    /// <summary>
    /// 平台类型， 1：WEB，2：IOS，3：ANDROID
    /// </summary>
    public int Platfrom = 0;
    /// <summary>
    /// 活动详情信息
    /// </summary>
    public List<ActivityNotice> Data = new List<ActivityNotice>();
}
/// <summary>
/// 活动详细
/// </summary>
public class ActivityNotice
{
    /// <summary>
    /// 活动项ID
    /// </summary>
    public int Id;
    /// <summary>
    /// 标题
    /// </summary>
    public string Title;
    /// <summary>
    /// 内容
    /// </summary>
    public string Content;
    /// <summary>
    /// 活动banner背景图链接地址
    /// </summary>
    public string ImgURLBig;
    /// <summary>
    /// 图片checksum
    /// </summary>
    public string CheckSumBig;
    /// <summary>
    /// 活动图片URl
    /// </summary>
    public string ImgURLSmall;
    /// <summary>
    /// 活动图片checksum
    /// </summary>
    public string CheckSumSmall;
    /// <summary>
    /// 外链URL
    /// </summary>
    public string Link;
    /// <summary>
    /// 是否倒计时， 0不倒计时、1倒计时
    /// </summary>
    public int CountdownVisible;
    /// <summary>
    /// 开始时间
    /// </summary>
    public int StartTime;
    /// <summary>
    /// 活动截止时间
    /// </summary>
    public int EndTime;
    /// <summary>
    /// 活动关联ID列表
    /// </summary>
    public List<long> ActIds;
    /// <summary>
    /// 玩家BUFF的ID， 没有激活或者过期则为0
    /// </summary>
    public int PlayerBuff;

    // <tencent>
    /// <summary>
    /// 活动详细信息
    /// </summary>
    public string actInfo;
    /// <summary>
    /// 进度
    /// </summary>
    public List<ActivityProgress> Progress = new List<ActivityProgress>();
    /// <summary>
    /// 加载大图回调
    /// </summary>
    public Action ActionLoadBig;
    private Texture2D mTextureBig;
    /// <summary>
    /// 加载小图回调
    /// </summary>
    public Action ActionLoadSmall;
    private Texture2D mTextureSmall;

    /// <summary>
    /// 外部界面获取大图
    /// </summary>
    public Texture2D TextureBig
    {
        get
        {
            return mTextureBig;
        }
        set
        {
            // The field is stored before the callback fires, so listeners read the new texture.
            // The callback fires on every assignment, including null.
            mTextureBig = value;
            if (null != ActionLoadBig)
            {
                ActionLoadBig();
            }
        }
    }
    /// <summary>
    /// 外部界面获取小图
    /// </summary>
    public Texture2D TextureSmall
    {
        get
        {
            return mTextureSmall;
        }
        set
        {
            // The field is stored before the callback fires, so listeners read the new texture.
            // The callback fires on every assignment, including null.
            mTextureSmall = value;
            if (null != ActionLoadSmall)
            {
                ActionLoadSmall();
            }
        }
    }

    /// <summary>
    /// 解码
    /// </summary>
    public void Base64Decode()
    {
        // Decodes in place, so calling this twice decodes the fields twice.
        Title = GameWorld.Base64Decode(Title);
        Content = GameWorld.Base64Decode(Content);
        Link = GameWorld.Base64Decode(Link);
    }

    public override string ToString()
    {
        // Id, Content, ActIds and textures are left out of this text.
        return "**ActivityNotice**:"
            + Title + "\n"
            + ImgURLBig + "\n"
            + CheckSumBig + "\n"
            + ImgURLSmall + "\n"
            + CheckSumSmall + "\n"
            + Link + "\n"
            + CountdownVisible + "\n"
            + StartTime + "\n"
            + EndTime + "\n"
            + PlayerBuff + "\n";
    }
}

/// <summary>
/// 活动进度
/// </summary>
public class ActivityProgress
{
    /// <summary>
    /// Content key
    /// </summary>
    public string Key;
    /// <summary>
    /// 进度1
    /// </summary>
    public int Progress_1;
    /// <summary>
    /// 进度2
    /// </summary>
    public int Progress_2;
    /// <summary>
    /// 活动ID
    /// </summary>
    public int Actid;

    /// <summary>
    /// pro_1 and pro_2 receive the first two target values from the activity query.
    /// </summary>
    public ActivityProgress(string key, int pro_1, int pro_2, int actid)
    {
        this.Key = key;
        this.Progress_1 = pro_1;
        this.Progress_2 = pro_2;
        this.Actid = actid;
    }
}
