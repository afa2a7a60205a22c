/*
 * Editor tool for building a list of monster groups, where each group is an icon holding a
 * HandfulMonster with a template, count, start time and interval. The form edits the selected
 * icon, and Yes writes the form into that icon and adds it to mIcons. A temporary icon stands for
 * a new, unsaved entry. Export writes mIcons into InfoString as text and the five time points into
 * PointTimeString, and Import rebuilds the icons and time points from those two labels. The name
 * and level pickers are filled from MonsterTemplate's hero and monster dictionaries through
 * mNameList.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcToolController : GuiController
{
    public UITable TableIcon;
    public NpcToolIcon IconModel;

    public UILabel TimePoint_1;
    public UILabel TimePoint_2;
    public UILabel TimePoint_3;
    public UILabel TimePoint_4;
    public UILabel TimePoint_5;

    public UISprite Face;

    public UIToggle IsHero;

    public UIPopupList MosterNameList;
    public UILabel CurrentMosterName;

    public UIPopupList LevelList;
    public UILabel CurrentLevel;

    public UILabel MonsterNumber;
    public UILabel SendIntervalTime;
    public UILabel SendStartTime;
    
    public UILabel InfoString;
    public UILabel PointTimeString;

    public UIButton ButtonYes;
    public UIButton ButtonYesAdd;
    public UIButton ButtonDelete;
    public UIButton ButtonImport;
    public UIButton ButtonExport;

    /// <summary>
    /// Committed icons in the order they were added; the temporary icon joins only once it is
    /// committed.
    /// </summary>
    private List<NpcToolIcon> mIcons = new List<NpcToolIcon>();
    private NpcToolIcon mChoiseIcon;
    /// <summary>
    /// The unsaved icon, or null after it has been committed or deleted.
    /// </summary>
    private NpcToolIcon mTemporaryIcon;
    /// <summary>
    /// Maps each name key to the first-level template of its type, and is rebuilt whenever the name
    /// list is refilled.
    /// </summary>
    private Dictionary<string, MonsterTemplate> mNameList = new Dictionary<string, MonsterTemplate>();

    private int mMaxLevel;

	void Start ()
    {
        IsHero.onChange.Add(new EventDelegate(OnChangeIsHero));
        MosterNameList.onChange.Add(new EventDelegate(OnChangeName));
        ButtonYes.onClick.Add(new EventDelegate(OnclickButtonYes));
        ButtonYesAdd.onClick.Add(new EventDelegate(OnclickButtonYesAdd));
        ButtonDelete.onClick.Add(new EventDelegate(OnclickButtonDelete));
        ButtonImport.onClick.Add(new EventDelegate(OnclickButtonImport));
        ButtonExport.onClick.Add(new EventDelegate(OnclickButtonExport));

    }
	
	//comm-------------------------------------------
	#region 外围

	public override void BeforeShow()
	{
        // The template icon stays hidden; each show adds a fresh temporary copy and selects it.
        IconModel.gameObject.SetActive(false);
        InitTemporaryIcon();
    }
    
    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.NpcTool);
        return true;
    }
    #endregion
    //comm-------------------------------------------
    
    private void InitTemporaryIcon()
    {
        // Copies take the template's parent and scale so that the UITable lays them out among its
        // children.
        mTemporaryIcon = Instantiate(IconModel, IconModel.transform.position, Quaternion.identity);
        mTemporaryIcon.transform.parent = IconModel.transform.parent;
        mTemporaryIcon.transform.localScale = IconModel.transform.localScale;
        mTemporaryIcon.gameObject.SetActive(true);
        mTemporaryIcon.mIsTemporary = true;
        mTemporaryIcon.mOnlickIcon = OnlickIcons;
        mChoiseIcon = mTemporaryIcon;
        RefreshChoiseIcon();
    }

    private void RefreshChoiseIcon()
    {
        if (mChoiseIcon.mMonster == null)
        {
            // A blank icon starts as one Orc at dictionary key 1, with a start time of 0 and an
            // interval of 1.
            mChoiseIcon.mMonster = new HandfulMonster(MonsterTemplate.MonsterDic[EMonsterType.Orc][1], 1, 0, 1);
        }
        LoadMonsterInfo(mChoiseIcon.mMonster);
    }

    /// <summary>
    /// UpdateName and UpdateLevel rebuild the pickers and reset the name to the first entry. The
    /// lines after them then overwrite the labels and face with this monster's own values, and the
    /// level label shows the template's Level.
    /// </summary>
    private void LoadMonsterInfo(HandfulMonster monster)
    {
        mNameList.Clear();
        IsHero.value = monster.mTemplate.IsItHero;
        UpdateName(IsHero.value);
        UpdateLevel();
        Face.spriteName = monster.mTemplate.ExtendTemplate.Face;
        CurrentMosterName.text = monster.mTemplate.ExtendTemplate.NameKey;
        CurrentLevel.text = monster.mTemplate.Level + "";
        MonsterNumber.text = monster.mNumbers + "";
        SendStartTime.text = monster.mStartTime+ "";
        SendIntervalTime.text = monster.mIntervalTime+ "";
    }

    private void UpdateName(bool isHero)
    {
        // Dictionary.Add throws on a repeated NameKey, so each type needs a distinct name key, and
        // items[0] requires the chosen dictionary to hold at least one type.
        MosterNameList.items.Clear();
        mNameList.Clear();
        if (isHero)
        {
            // Each type contributes only its entry at key 1 to the picker.
            foreach (EHeroType state in MonsterTemplate.HeroDic.Keys)
            {
                string name = MonsterTemplate.HeroDic[state][1].ExtendTemplate.NameKey;
                MosterNameList.items.Add(name);
                mNameList.Add(name, MonsterTemplate.HeroDic[state][1]);
            }
        }
        else
        {
            foreach (EMonsterType state in MonsterTemplate.MonsterDic.Keys)
            {
                string name = MonsterTemplate.MonsterDic[state][1].ExtendTemplate.NameKey;
                MosterNameList.items.Add(name);
                mNameList.Add(name, MonsterTemplate.MonsterDic[state][1]);
            }
        }
        CurrentMosterName.text = MosterNameList.items[0];
    }

    private void UpdateLevel()
    {
        if (IsHero.value)
        {
            // The level list offers 1 through the number of entries for the picked type, so 5
            // entries give "1" to "5".
            mMaxLevel = MonsterTemplate.HeroDic[mNameList[CurrentMosterName.text].HeroType].Count;
        }
        else
        {
            mMaxLevel = MonsterTemplate.MonsterDic[mNameList[CurrentMosterName.text].MonsterType].Count;
        }
        LevelList.items.Clear();
        for (int i = 1; i <= mMaxLevel; i++)
        {
            LevelList.items.Add(i + "");
        }
        // A level that is still valid for the new type is kept; otherwise it falls back to "1".
        if (!LevelList.items.Contains(CurrentLevel.text))
        {
            CurrentLevel.text = LevelList.items[0];
        }
        Face.spriteName = mNameList[CurrentMosterName.text].ExtendTemplate.Face;
    }

    void OnChangeIsHero()
    {
        UpdateName(IsHero.value);
        UpdateLevel();
    }

    void OnChangeName()
    {
        UpdateLevel();
    }

    void OnlickIcons(NpcToolIcon icon)
    {
        // Switching icons discards unsaved form edits, because only Yes writes the form back into
        // the icon.
        mChoiseIcon = icon;
        RefreshChoiseIcon();
    }

    void OnclickButtonYes()
    {
        HandfulMonster monster = mChoiseIcon.mMonster;
        MonsterTemplate baseTemplate = mNameList[CurrentMosterName.text];
        // The level must parse as an integer and exist for that type in the dictionary.
        // MonsterNumber goes through ToFloat and is truncated by the int cast, so "2.7" becomes 2.
        int level = int.Parse(CurrentLevel.text);
        MonsterTemplate choiseTemp = null;
        if (baseTemplate.IsItHero)
        {
            choiseTemp = MonsterTemplate.HeroDic[baseTemplate.HeroType][level];
        }
        else
        {
            choiseTemp = MonsterTemplate.MonsterDic[baseTemplate.MonsterType][level];

        }
        monster.mTemplate = choiseTemp;
        monster.mNumbers = (int)CommonSettings.ToFloat(MonsterNumber.text);
        monster.mStartTime = CommonSettings.ToFloat(SendStartTime.text);
        monster.mIntervalTime = CommonSettings.ToFloat(SendIntervalTime.text);

        // Committing turns the temporary icon into a normal entry, so a later delete or import no
        // longer treats it as the spare one. The Contains check stops the same icon from being
        // added twice.
        mChoiseIcon.mIsTemporary = false;
        if (mTemporaryIcon == mChoiseIcon)
        {
            mTemporaryIcon = null;
        }
        if (!mIcons.Contains(mChoiseIcon))
        {
            mIcons.Add(mChoiseIcon);
        }
    }

    void OnclickButtonYesAdd()
    {
        OnclickButtonYes();
        // After the commit, a new temporary icon is made and selected, and the form shows the
        // default Orc again.
        InitTemporaryIcon();
        TableIcon.Reposition();
    }

    void OnclickButtonDelete()
    {
        if (mTemporaryIcon == mChoiseIcon)
        {
            mTemporaryIcon = null;
        }
        // Unparenting first takes the icon out of the table's children at once, because Destroy
        // only takes effect later in the frame, so the Reposition below lays out the table without
        // it.
        mChoiseIcon.transform.parent = null;
        Destroy(mChoiseIcon.gameObject);
        mIcons.Remove(mChoiseIcon);
        TableIcon.Reposition();
        // The selection falls back to the first icon, or to the temporary one if none are left.
        // A new temporary icon is made when neither exists.
        mChoiseIcon = mIcons.Count > 0 ? mIcons[0] : mTemporaryIcon;
        if (mChoiseIcon == null)
        {
            InitTemporaryIcon();
            TableIcon.Reposition();
        }
        else
        {
            RefreshChoiseIcon();
        }
    }

    void OnclickButtonImport()
    {
        // Every committed icon is destroyed before the import. The temporary icon, if one exists,
        // survives and becomes the selection; otherwise a new one is made.
        foreach (NpcToolIcon icon in mIcons)
        {
            icon.transform.parent = null;
            Destroy(icon.gameObject);
        }
        mIcons.Clear();
        if (mChoiseIcon != mTemporaryIcon)
        {
            mChoiseIcon = mTemporaryIcon;
            if (mChoiseIcon == null)
            {
                InitTemporaryIcon();
            }
            else
            {
                RefreshChoiseIcon();
            }
        }
        // An empty InfoString still splits into one empty element, which goes to the
        // HandfulMonster parser.
        List<HandfulMonster> monsters = StringToObject(InfoString.text);
        foreach (HandfulMonster monster in monsters)
        {
            NpcToolIcon icon = Instantiate(IconModel, IconModel.transform.position, Quaternion.identity);
            icon.transform.parent = IconModel.transform.parent;
            icon.transform.localScale = IconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            // Imported icons get the click handler but are not marked temporary.
            icon.mOnlickIcon = OnlickIcons;
            icon.mMonster = monster;
            mIcons.Add(icon);
        }
        TableIcon.Reposition();

        // Up to five comma-separated values fill the labels; missing ones become empty and any
        // beyond five are dropped. Example: "10,25" sets the first two labels and clears the rest.
        string[] timePoint = PointTimeString.text.Split(",".ToCharArray());
        TimePoint_1.text = timePoint.Length > 0 ? timePoint[0] : string.Empty;
        TimePoint_2.text = timePoint.Length > 1 ? timePoint[1] : string.Empty;
        TimePoint_3.text = timePoint.Length > 2 ? timePoint[2] : string.Empty;
        TimePoint_4.text = timePoint.Length > 3 ? timePoint[3] : string.Empty;
        TimePoint_5.text = timePoint.Length > 4 ? timePoint[4] : string.Empty;
    }

    void OnclickButtonExport()
    {
        // Only committed icons are written, so the temporary icon's entry is left out; print logs
        // the result to the Unity console.
        List<HandfulMonster> monsters = new List<HandfulMonster>();
        foreach (NpcToolIcon icon in mIcons)
        {
            monsters.Add(icon.mMonster);
        }
        InfoString.text = ObjectToString(monsters);
        print(InfoString.text);

        PointTimeString.text = string.Empty;
        // Only time points above 0 are kept. An empty box counts as 0; any other box must hold an
        // integer, or int.Parse throws. Example: 10,0,25,0,0 gives "10,25".
        PointTimeString.text += ParseTimePoint(TimePoint_1.text) > 0 ? TimePoint_1.text + "," : string.Empty;
        PointTimeString.text += ParseTimePoint(TimePoint_2.text) > 0 ? TimePoint_2.text + "," : string.Empty;
        PointTimeString.text += ParseTimePoint(TimePoint_3.text) > 0 ? TimePoint_3.text + "," : string.Empty;
        PointTimeString.text += ParseTimePoint(TimePoint_4.text) > 0 ? TimePoint_4.text + "," : string.Empty;
        PointTimeString.text += ParseTimePoint(TimePoint_5.text) > 0 ? TimePoint_5.text + "," : string.Empty;
        // Each kept value ends in a comma, so this drops the final one; when nothing was kept, the
        // text stays empty.
        if (PointTimeString.text.Length > 1)
        {
            PointTimeString.text = PointTimeString.text.Substring(0, PointTimeString.text.Length - 1);
        }
        print(PointTimeString.text);
    }

    private static int ParseTimePoint(string text)
    {
        return string.IsNullOrEmpty(text) ? 0 : int.Parse(text);
    }

    private List<HandfulMonster> StringToObject(string infoStr)
    {
        List<HandfulMonster> ret = new List<HandfulMonster>();
        // Entries are split on ';', and each one is handed whole to HandfulMonster's string
        // constructor.
        string[] arrayStr = infoStr.Split(";".ToCharArray());
        for (int i = 0; i < arrayStr.Length; i++)
        {
            ret.Add(new HandfulMonster(arrayStr[i]));
        }
        return ret;
    }

    /// <summary>
    /// The inverse of StringToObject: entries are joined by ';', so two groups might give
    /// "101,5,0,2;102,3,10,1.5".
    /// </summary>
    private string ObjectToString(List<HandfulMonster> monsterList)
    {
        string ret = string.Empty;
        foreach (HandfulMonster monster in monsterList)
        {
            ret += monster.GetInfoString() + ";";
        }
        if (ret.Length > 0)
        {
            ret = ret.Substring(0, ret.Length - 1);
        }
        return ret;
    }
}

/// <summary>
/// One group of monsters sharing a template, with a count, start time and interval. Its text form
/// is "TemplateID,count,start,interval", which the string constructor reads back.
/// </summary>
public class HandfulMonster
{
    public HandfulMonster() { }
    public HandfulMonster(MonsterTemplate template, int numbers, float startTime, float intervalTime)
    {
        mTemplate = template;
        mNumbers = numbers;
        mStartTime = startTime;
        mIntervalTime = intervalTime;
    }

    /// <summary>
    /// Needs at least four comma-separated fields in that order. The id is looked up with
    /// MonsterTemplate.GetTemplate, and both times go through CommonSettings.ToFloat.
    /// </summary>
    public HandfulMonster(string infoString)
    {
        string[] arrayStr = infoString.Split(",".ToCharArray());
        int id = int.Parse(arrayStr[0]);
        mTemplate = MonsterTemplate.GetTemplate(id);
        mNumbers = int.Parse(arrayStr[1]);
        mStartTime = CommonSettings.ToFloat(arrayStr[2]);
        mIntervalTime = CommonSettings.ToFloat(arrayStr[3]);
    }

    public MonsterTemplate mTemplate { get; set; }
    public int mNumbers { get; set; }
    public float mStartTime { get; set; }
    public float mIntervalTime { get; set; }

    public string GetInfoString()
    {
        return mTemplate.TemplateID + "," + mNumbers + "," + mStartTime + "," + mIntervalTime;
    }
}
