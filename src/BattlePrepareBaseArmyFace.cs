/*
 * Shows one monster type's level, count and tech icon in the army list, and tracks pending
 * deletions while editing. The owning list sets Editing. Each delete click raises the pending
 * count by one, up to the unit count, turns the label red and notifies the parent through
 * ArmyCountChanged. ConfirmDelete later subtracts the pending deletes from the count. The tech
 * icon refreshes on MonsterTechChanged while the face is enabled.
 */
using UnityEngine;

public class BattlePrepareBaseArmyFace : MonoBehaviour
{
    public UISprite SpriteIcon;
    public UILabel LabelLevel;
    public UILabel LabelNumber;
    public UIButton ButtonDelete;
    private bool mIsEditing = false;
    /// <summary>
    /// Pending deletes, kept between 0 and mCount and reset whenever Editing is set.
    /// </summary>
    private int mDeleteCount = 0;
    private int mCount = 0;
    
    public UISprite TechIcon;
    
    public int DeleteCount
    {
        get
        {
            return mDeleteCount;
        }
    }
    /// <summary>
    /// Example: 5 units with 2 pending deletes give 3.
    /// </summary>
    public int LeftCount
    {
        get
        {
            return mCount - mDeleteCount;
        }
    }
    public int Count
    {
        get
        {
            return mCount;
        }
    }
	
	/// <summary>
	/// Subscribing on enable and unsubscribing on disable stops disabled or destroyed faces from
	/// receiving tech events.
	/// </summary>
	void OnEnable()
	{
		GlobalEvent.MonsterTechChanged += this.UpdateTechIcon;
	}
	
	void OnDisable()
	{
		GlobalEvent.MonsterTechChanged -= this.UpdateTechIcon;
	}

    public void InitFace(MonsterTemplate template, int numbers)
    {
        SpriteIcon.spriteName = template.ExtendTemplate.Face;
        LabelLevel.text = template.Level.ToString();
        LabelNumber.text = numbers.ToString();
        mCount = numbers;
        
        UpdateTechIcon( template.MonsterType );
        
        if (ButtonDelete != null)
        {
            UIEventListener.Get(ButtonDelete.gameObject).onClick = OnClickDelete;
        }
    }
    
    /// <summary>
    /// The icon appears only when the town has a tech for this type that is not the default one.
    /// </summary>
    void UpdateTechIcon( EMonsterType monsterType )
    {
    	Tech tech = GameApp.GameWorld.PlayerTown.GetMonsterTech( monsterType );
    	if ( null != tech && !tech.isUseDefaultTech() )
    	{
    		TechTemplate tmp = tech.GetTechTemplateUse();
    		TechIcon.atlas = tmp.AtlasIcon;
    		TechIcon.spriteName = tmp.Icon;
    		
    		TechIcon.gameObject.SetActive( true );
    	}
    	else
    	{
    		TechIcon.gameObject.SetActive( false );
    	}
    }
    
    public void UpdateFace(MonsterTemplate template, int numbers)
    {
        LabelLevel.text = template.Level.ToString();
        mCount = numbers;
        // Outside edit mode the label shows the full count.
        if (mIsEditing)
        {
            LabelNumber.text = (mCount - mDeleteCount).ToString();
        }
        else
        {
            LabelNumber.text = mCount.ToString();
        }
    }
    
    /// <summary>
    /// Setting either value discards pending deletes and restores the full count in white, so
    /// callers must call ConfirmDelete first to keep the deletes.
    /// </summary>
    public bool Editing
    {
        set
        {
            ButtonDelete.gameObject.SetActive(value);
            mIsEditing = value;
            mDeleteCount = 0;
            LabelNumber.text = mCount.ToString();
            LabelNumber.color = Color.white;
        }
    }

    public void OnClickDelete(GameObject go)
    {
        if (mDeleteCount >= mCount)
        {
            return;
        }
        mDeleteCount++;
        int number = mCount - mDeleteCount;
        LabelNumber.text = number.ToString();
        LabelNumber.color = Color.red;
        // DontRequireReceiver lets a face work without a listening parent.
        SendMessageUpwards("ArmyCountChanged", SendMessageOptions.DontRequireReceiver);
    }

    public void ConfirmDelete()
    {
        mCount -= mDeleteCount;
        mDeleteCount = 0;
    }
}
