/*
 * Shows one monster type with a count in the sentry-room station list. InitIcon sets the face,
 * count and level from the template of that type in the sentry room's town, and UpdateIcon changes
 * only the count. While the icon shows the player's own monsters, Update greys the face every
 * frame unless the room can station one more. Both buttons report to mOnlickButton, told apart by
 * the last argument.
 */
using UnityEngine;

public class MonsterStationIcon : MonoBehaviour
{
    #region UI组件
    
    public UIButton ButtonIcon;
    public UISprite BackGround;
    public UISprite Face;
    public UILabel Number;
    public UIButton Button;
    public UITable TableStar;
    public GameObject StarModel;
    public UILabel LevelValue;
    
    #endregion
    
    /// <summary>
    /// Called with the template, the ownership flag, and true for the icon button or false for the
    /// info button. Neither call checks for null, so the owner has to set it first.
    /// </summary>
    public OnlickButton mOnlickButton;
    private bool mIsMyMonster;
    public MonsterTemplate mMonsterTemplate;
    private SentryRoom mSentryRoom;
    
    #region Unity回调
    
    void Start()
    {
        ButtonIcon.onClick.Add(new EventDelegate(OnlickIcon));
        // The info button is optional; when it is not assigned, only the icon click is wired.
        if (Button != null)
        {
            Button.onClick.Add(new EventDelegate(OnlickInfo));
        }
    }
    
    void Update()
    {
        if (mIsMyMonster)
        {
            // The room is asked every frame, so the face's colour follows stationing changes
            // without any event.
            if (mSentryRoom.IsCanStationOneMonster(mMonsterTemplate))
            {
                Face.atlas = GameGui.AtlasBack(Face.atlas);
            }
            else
            {
                Face.atlas = GameGui.AtlasToGray(Face.atlas);
            }
        }

    }

    #endregion

    #region 初始化
    
    public void InitIcon(EMonsterType type,int number,bool isMyMonster,SentryRoom sentryRoom)
    {
        mIsMyMonster = isMyMonster;
        mSentryRoom = sentryRoom;
        mMonsterTemplate = GameWorld.GetMonsterTemplateByType(type, mSentryRoom.mTown);
        Face.spriteName = mMonsterTemplate.ExtendTemplate.Face;
        Number.text = number + string.Empty;
        InitStar(mMonsterTemplate.Level);
    }
    
    public void UpdateIcon(int number)
    {
        Number.text = number + string.Empty;
    }
    
    #endregion
    
    private void InitStar(int number)
    {
        LevelValue.text = number + string.Empty;
    }
    
    private void OnlickInfo()
    {
        mOnlickButton(mMonsterTemplate,mIsMyMonster,false);
    }
    
    private void OnlickIcon()
    {
        mOnlickButton(mMonsterTemplate, mIsMyMonster, true);
    }
}
