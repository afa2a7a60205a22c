/*
 * Lets the player move monsters between their town and a sentry room. BeforeShow takes the
 * selected facility as a SentryRoom and builds two icon lists by cloning hidden model icons: one
 * for every monster type in the town and one for types stationed in the room. PresentData
 * refreshes the counts, rebuilds a list whose size no longer matches, and updates the population
 * label. Icon clicks send or return a monster through the room, set mIsChange and refresh at once;
 * on hide, a change makes the town reset its monster objects.
 */
using System.Collections.Generic;
using UnityEngine;


public class MonsterStationController : GuiController
{
    public UITable                              TableMyMonster;              
    public MonsterStationIcon                   MyMonsterIconModel;          

    public UIGrid                               GuidStayMonster;             
    public MonsterStationIcon                   StayMonsterIconModel;        

    public UILabel                              TroopCapacity;               

    public MonsterStationInfo                   MonsterStaionInfo;           
                                                
    public SentryRoom                           mSentryRoom;                 
                                                
    /// <summary>
    /// Town icons keyed by type, one for every type in the town's dictionary, even those with a
    /// count of zero.
    /// </summary>
    private Dictionary<EMonsterType, MonsterStationIcon> mMyMonsterIcons;           
    /// <summary>
    /// Room icons keyed by type, only for types whose stationed count is above zero.
    /// </summary>
    private Dictionary<EMonsterType, MonsterStationIcon> mStayMonsterIcons;          
                                                
    /// <summary>
    /// Population total of the stationed monsters, recomputed in UpdateStayMonsterIcons and shown
    /// against the room's capacity.
    /// </summary>
    private int                                 populaCount = 0;                    
    /// <summary>
    /// Set when a monster is sent or returned, so hiding resets the town's monster objects only
    /// after a change.
    /// </summary>
    private bool                                mIsChange = false;                  
    //---------------------------------------------------------------------         

    public MonsterStationController()
    {
        // Created here so both dictionaries exist before the first rebuild clears them.
        mMyMonsterIcons = new Dictionary<EMonsterType, MonsterStationIcon>();
        mStayMonsterIcons = new Dictionary<EMonsterType, MonsterStationIcon>();
    }

    void Start ()
    {
    	
    }
	//---------------------------------------------------------------------------
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        // The cast throws InvalidCastException if the selected facility is another type.
        mSentryRoom = (SentryRoom)GameApp.GameGui.ChoisedFacility;
        // Reset on every show, so only changes made during this opening trigger the reset on hide.
        mIsChange = false;
        InitMyMonsterIcons();
        InitStayMonsterIcons();
    }
    //---------------------------------------------------------------------------
    public override void PresentData(float elapsed)
    {
        if (mSentryRoom != null)
        {
            UpdateMyMonsterIcons();
            UpdateStayMonsterIcons();
        }
    }
    //---------------------------------------------------------------------------
    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        GameApp.GameGui.CloseUI(EUiPanel.MonsterStation);
        TableMyMonster.enabled = true;
        // Skipping the reset when nothing moved avoids rebuilding the town's monster objects after
        // a look-only visit.
        if (mIsChange && mSentryRoom != null)
            mSentryRoom.mTown.ResetMonstersObject();
    }
    //---------------------------------------------------------------------------
    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.MonsterStation);
        return true;
    }
    //---------------------------------------------------------------------------
    private void InitMyMonsterIcons()                                           
    {
        foreach (MonsterStationIcon icon in mMyMonsterIcons.Values)
        {                                                                       
            // Destroy takes effect at the end of the frame, so the old icon is detached first to
            // keep it out of the Reposition that follows in the same frame.
            icon.transform.parent = null;                                       
            Destroy(icon.gameObject);                                           
        }
        mMyMonsterIcons.Clear();

        Dictionary<EMonsterType, int> monsters = GameApp.GameWorld.CurrentTown.Monsters;

        MyMonsterIconModel.gameObject.SetActive(false);
        foreach (EMonsterType type in monsters.Keys)                            
        {
            MonsterStationIcon icon = Instantiate(MyMonsterIconModel, MyMonsterIconModel.transform.position, Quaternion.identity);
            icon.transform.parent = MyMonsterIconModel.transform.parent;
            icon.transform.localScale = MyMonsterIconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            // The true flag marks a town icon, which OnlickButton receives as isMyMonster.
            icon.InitIcon(type, monsters[type], true, mSentryRoom);             
            icon.mOnlickButton = OnlickButton;
            mMyMonsterIcons.Add(type, icon);
        }
        TableMyMonster.Reposition();
    }
    //---------------------------------------------------------------------------
    private void InitStayMonsterIcons()                                         
    {
        foreach (MonsterStationIcon icon in mStayMonsterIcons.Values)
        {                                                                       
            icon.transform.parent = null;                                       
            Destroy(icon.gameObject);                                           
        }
        mStayMonsterIcons.Clear();

        Dictionary<EMonsterType, int> monsters = mSentryRoom.mMonsters;

        StayMonsterIconModel.gameObject.SetActive(false);
        foreach (EMonsterType type in monsters.Keys)                            
        {
            if (monsters[type] > 0)                                             
            {
                MonsterStationIcon icon = Instantiate(StayMonsterIconModel, StayMonsterIconModel.transform.position, Quaternion.identity);
                icon.transform.parent = StayMonsterIconModel.transform.parent;
                icon.transform.localScale = StayMonsterIconModel.transform.localScale;
                icon.gameObject.SetActive(true);
                icon.InitIcon(type, monsters[type], false, mSentryRoom);        
                icon.mOnlickButton = OnlickButton;
                mStayMonsterIcons.Add(type, icon);
            }
        }
        GuidStayMonster.Reposition();
    }
    //---------------------------------------------------------------------------
    private void UpdateMyMonsterIcons()                                         
    {
        Dictionary<EMonsterType, int> monsters = GameApp.GameWorld.CurrentTown.Monsters;
        // A count mismatch triggers a full rebuild. With equal counts, the lookup by type relies
        // on the town holding the same types as when the icons were built.
        if (monsters.Count != mMyMonsterIcons.Count)                            
        {
            InitMyMonsterIcons();
        }
        else                                                                    
        {
            foreach (EMonsterType type in monsters.Keys)
            {
                mMyMonsterIcons[type].UpdateIcon(monsters[type]);
            }
        }
    }
    //---------------------------------------------------------------------------
    private void UpdateStayMonsterIcons()                                       
    {
        Dictionary<EMonsterType, int> monsters = mSentryRoom.mMonsters;
        // Zero-count types are skipped when building, so only types with stationed monsters are
        // compared against the icons.
        int stayCount = 0;
        foreach (int count in monsters.Values)
            if (count > 0) stayCount++;
        if (stayCount != mStayMonsterIcons.Count)                          
        {
            InitStayMonsterIcons();
        }
        else                                                                    
        {
            populaCount = 0;
            foreach (EMonsterType type in monsters.Keys)
            {
                if (monsters[type] <= 0) continue;
                mStayMonsterIcons[type].UpdateIcon(monsters[type]);
                // Each type adds its template's population times its count, so 3 monsters of
                // population 2 add 6 and the label reads "6/" followed by the room's capacity.
                populaCount += mStayMonsterIcons[type].mMonsterTemplate.ExtendTemplate.Population * monsters[type];
            }
        }
        TroopCapacity.text = populaCount + "/" + mSentryRoom.FacilityTemplate.CapacityPopulation;
    }
    //---------------------------------------------------------------------------
    private void UpdateMonsterInfo(MonsterTemplate template)                    
    {
        MonsterStaionInfo.UpdateInfo(template);
    }
    //---------------------------------------------------------------------------
    private void OnlickButton(MonsterTemplate template, bool isMyMonster, bool isMonsterIcon)                  
    {
        if (isMyMonster && isMonsterIcon)                                       
        {
            mSentryRoom.SendOneMonster(template.MonsterType);
            mIsChange = true;
            PresentData(0);
        }
        else if (isMyMonster && !isMonsterIcon)                                 
        {
            UpdateMonsterInfo(template);
        }
        else                                                                    
        {
            mSentryRoom.ReduceOneMonster(template.MonsterType);
            mIsChange = true;
            PresentData(0);
        }
    }
    //---------------------------------------------------------------------------
}
