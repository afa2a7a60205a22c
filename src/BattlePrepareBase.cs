/*
 * Drives the battle preparation summary for the player's town, with army, hero and magic sections.
 * OnEnable rebuilds the army face items and hero icons and wires the edit buttons. PresentData
 * then refreshes counts, hero HP and magic points without rebuilding anything. Army editing
 * switches between Normal and Edit. Edit turns on per-face delete buttons. Confirm gathers the
 * pending deletes into mDeleteMonster and opens a two-button dialog whose yes callback,
 * SureDeleteArmy, removes those monsters from the town and destroys emptied faces. Cancel discards
 * the pending deletes. Faces report each delete click back through ArmyCountChanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattlePrepareBase : MonoBehaviour
{
    //Army
    public GameObject ObjArmyStateReady;
    public GameObject ObjArmyStateUnready;
    public UILabel LabelArmyNumber;
    public UITable TableArmyFaces;
    public BattlePrepareBaseArmyFace BattlePrepareBaseArmyFaceModel;
    /// <summary>
    /// One face per monster type, cloned from BattlePrepareBaseArmyFaceModel and keyed by the type
    /// taken from PlayerTown.Monsters.
    /// </summary>
    private Dictionary<EMonsterType, BattlePrepareBaseArmyFace> ArmyFaces = new Dictionary<EMonsterType, BattlePrepareBaseArmyFace>();
    /// <summary>
    /// Per-type delete counts built by OnClickConfirm and held until the dialog's yes callback
    /// passes them to PlayerTown.DeleteArmy.
    /// </summary>
    private Dictionary<EMonsterType, int> mDeleteMonster = null;

    public UIButton ButtonEdit;
    public UIButton ButtonConfirm;
    public UIButton ButtonCancel;
    private enum EditState
    {
        Edit,
        Normal,
    }
    /// <summary>
    /// Decides whether RefreshArmyCount shows the town's population or the edited one, and whether
    /// RefreshEditButton may change the edit button.
    /// </summary>
    private EditState mState = EditState.Normal;
    
    //Hero
    public GameObject ObjHeroRoot;
    public GameObject ObjHeroStateReady;
    public GameObject ObjHeroStateUnready;
    public UILabel LabelHeroNumber;
    public BattlePrepareHero HeroIcon_1;
    public BattlePrepareHero HeroIcon_2;
    public BattlePrepareHero HeroIcon_3;
    public GameObject ObjHeroBase_1;
    public GameObject ObjHeroBase_2;
    public GameObject ObjHeroBase_3;

    //Magic
    public GameObject ObjMagicRoot;
    public GameObject ObjMagicStateReady;
    public GameObject ObjMagicStateUnready;
    public UILabel LabelMagicNumber;
    public UISlider SliderMagic;
    private UIButton ButtonFull;
    
    //UI
    void OnEnable()
    {
        InitMonster();
        InitHero();
        UpdateMagic();
        InitEdit();
    }

    /// <summary>
    /// Refreshes without rebuilding. Types newly present in the town get a face here, but this path
    /// never removes a face.
    /// </summary>
    public void PresentData(float elapsed)
    {
        UpdateMonster();
        UpdateHero();
        UpdateMagic();
    }
    
    
    void InitMonster()
    {
        BattlePrepareBaseArmyFaceModel.gameObject.SetActive(false);

        foreach (BattlePrepareBaseArmyFace face in ArmyFaces.Values)
        {
            // Destroy takes effect only at the end of the frame, so the face is detached first;
            // that keeps Reposition below from laying out faces that are about to disappear.
            face.transform.parent = null;
            Object.Destroy(face.gameObject);
        }

        ArmyFaces.Clear();

        foreach (EMonsterType type in GameApp.GameWorld.PlayerTown.Monsters.Keys)
        {
            int number = GameApp.GameWorld.PlayerTown.Monsters[type];
            // Zero entries are logged and skipped, so no face exists for them.
            if (number == 0)
            {
                Debug.LogError("number == 0");
                continue;
            }
            MonsterTemplate template = GameWorld.GetMonsterTemplateByType(type, GameApp.GameWorld.PlayerTown);
            // The clone copies the template's parent, scale and position so the UITable lays it
            // out like its siblings. It must be activated because the template was just hidden.
            BattlePrepareBaseArmyFace faceItem = Instantiate(BattlePrepareBaseArmyFaceModel, BattlePrepareBaseArmyFaceModel.transform.position, Quaternion.identity);
            faceItem.transform.parent = BattlePrepareBaseArmyFaceModel.transform.parent;
            faceItem.transform.localScale = BattlePrepareBaseArmyFaceModel.transform.localScale;
		    faceItem.transform.position = BattlePrepareBaseArmyFaceModel.transform.position;
            faceItem.gameObject.SetActive(true);
            faceItem.InitFace(template, number);
            ArmyFaces.Add(type, faceItem);
        }
        TableArmyFaces.Reposition();
        // Applies the count label, the edit button state and the ready flag to the fresh faces.
        UpdateMonster();
    }
    void UpdateMonster()
    {
        RefreshArmyCount();
        RefreshEditButton();

        bool isAdd = false;
        foreach (EMonsterType type in GameApp.GameWorld.PlayerTown.Monsters.Keys)
        {
            int number = GameApp.GameWorld.PlayerTown.Monsters[type];
            MonsterTemplate template = GameWorld.GetMonsterTemplateByType(type, GameApp.GameWorld.PlayerTown);
            if (ArmyFaces.ContainsKey(type))
            {
                ArmyFaces[type].UpdateFace(template, number);
            }
            else
            {
                BattlePrepareBaseArmyFace faceItem = Instantiate(BattlePrepareBaseArmyFaceModel, BattlePrepareBaseArmyFaceModel.transform.position, Quaternion.identity);
                faceItem.transform.parent = BattlePrepareBaseArmyFaceModel.transform.parent;
                faceItem.transform.localScale = BattlePrepareBaseArmyFaceModel.transform.localScale;
		        faceItem.transform.position = BattlePrepareBaseArmyFaceModel.transform.position;
                faceItem.gameObject.SetActive(true);
                faceItem.InitFace(template, number);
                ArmyFaces.Add(type, faceItem);
                isAdd = true;
                Debug.Log("UpdateMonster :" + type);

                // A type that appears during editing joins edit mode so its delete button matches
                // the others.
                if (mState == EditState.Edit)
                {
                    faceItem.Editing = true;
                }
            }
        }
        if (isAdd)
        {
            // The table is re-laid out only when a face was added, not on every refresh.
            TableArmyFaces.Reposition();
        }
    }

    /// <summary>
    /// Shows up to three throne slots. Slot i is visible only when throne i exists, and its hero
    /// icon only when a hero is stationed there; with no thrones the whole hero section is hidden.
    /// </summary>
    void InitHero()
    {
        if (GameApp.GameWorld.PlayerTown.HeroThrones.Count == 0)
        {
            ObjHeroRoot.SetActive(false);
            return;
        }
        ObjHeroRoot.SetActive(true);

        for (int i = 0; i < 3; i++)
        {
            BattlePrepareHero heroIcon = null;
            GameObject objHeroBase = null;

            if (i == 0)
            {
                heroIcon = HeroIcon_1;
                objHeroBase = ObjHeroBase_1;
            }
            else if (i == 1)
            {
                heroIcon = HeroIcon_2;
                objHeroBase = ObjHeroBase_2;
            }
            else
            {
                heroIcon = HeroIcon_3;
                objHeroBase = ObjHeroBase_3;
            }

            if (GameApp.GameWorld.PlayerTown.HeroThrones.Count > i)
            {
                objHeroBase.SetActive(true);

                HeroThrone heroThrone = GameApp.GameWorld.PlayerTown.HeroThrones[i];
                if (heroThrone.mStationHero != null)
                {
                    heroIcon.gameObject.SetActive(true);
                    heroIcon.InitHero(heroThrone.mStationHero);
                }
                else
                {
                    heroIcon.gameObject.SetActive(false);
                    // Clearing mHero makes UpdateHero skip this slot and leave it out of the
                    // count.
                    heroIcon.InitHero(null);
                }
            }
            else
            {
                heroIcon.gameObject.SetActive(false);
                objHeroBase.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Counts stationed heroes and requires each to have mHpLife of at least 1, which is full
    /// health. Example: 3 thrones and 2 healthy heroes give 2/3, unready; 3 heroes with one at 0.8
    /// give 3/3, still unready.
    /// </summary>
    void UpdateHero()
    {
        int number = 0;
        bool isHpEnough = true;
        if (HeroIcon_1.mHero != null)
        {
            HeroIcon_1.UpdateHero();
            if(HeroIcon_1.mHero != null)
            {
                number++;   
            }
            if(isHpEnough && HeroIcon_1.mHero != null)
                isHpEnough = HeroIcon_1.mHero.mHpLife >= 1f;
        }
        if (HeroIcon_2.mHero != null)
        {
            HeroIcon_2.UpdateHero();
            if(HeroIcon_2.mHero != null)
            {
                number++;   
            }
            
            if(isHpEnough && HeroIcon_2.mHero != null)
                isHpEnough = HeroIcon_2.mHero.mHpLife >= 1f;
        }
        if (HeroIcon_3.mHero != null)
        {
            HeroIcon_3.UpdateHero();
            if(HeroIcon_3.mHero != null)
            {
                number++;   
            }
            
            if(isHpEnough && HeroIcon_3.mHero != null)
                isHpEnough = HeroIcon_3.mHero.mHpLife >= 1f;
        }
        // Ready needs at least as many heroes as thrones, all at full HP.
        bool isReady = number >= GameApp.GameWorld.PlayerTown.HeroThrones.Count && isHpEnough;
        ObjHeroStateReady.SetActive(isReady);
        ObjHeroStateUnready.SetActive(!isReady);

        LabelHeroNumber.text = number + "/" + GameApp.GameWorld.PlayerTown.HeroThrones.Count;
    }
    /// <summary>
    /// Hides the magic section when the town has no magic room. Example: 40 of 50 points shows
    /// "40/50" with the slider at 0.8, unready; the float multiply avoids integer division, which
    /// would give 0.
    /// </summary>
    void UpdateMagic()
    {
        if (GameApp.GameWorld.PlayerTown.MagicRoom != null)
        {
            ObjMagicRoot.SetActive(true);
            int number = GameApp.GameWorld.PlayerTown.MagicRoom.PointNumber;
            int maxNumber = GameApp.GameWorld.PlayerTown.MagicRoom.PointMaxNumber;
            ObjMagicStateReady.SetActive(number >= maxNumber);
            ObjMagicStateUnready.SetActive(number < maxNumber);
            LabelMagicNumber.text = number + "/" + maxNumber;
            SliderMagic.value = (number*1.0f)/maxNumber;
        }
        else
        {
            ObjMagicRoot.SetActive(false);
        }
    }
    
    /// <summary>
    /// The edit buttons are optional. Without ButtonEdit no listeners are attached and the army
    /// list cannot be edited.
    /// </summary>
    void InitEdit()
    {
        if (ButtonEdit == null)
        {
            return;
        }
        SetState(EditState.Normal);
        UIEventListener.Get(ButtonEdit.gameObject).onClick = OnClickEdit;
        UIEventListener.Get(ButtonConfirm.gameObject).onClick = OnClickConfirm;
        UIEventListener.Get(ButtonCancel.gameObject).onClick = OnClickCancel;
    }
    
    void OnClickEdit(GameObject go)
    {
        // Edit mode is refused when the town has no monsters or no faces were built.
        if (GameApp.GameWorld.PlayerTown.Monsters.Count == 0 || ArmyFaces.Count == 0)
        {
            return;
        }
        SetState(EditState.Edit);

        foreach (BattlePrepareBaseArmyFace item in ArmyFaces.Values)
        {
            item.Editing = true;
        }
    }
    
    /// <summary>
    /// Runs as the dialog's yes callback. Emptied faces are collected and removed after the loop,
    /// because removing them from ArmyFaces while enumerating it would throw.
    /// </summary>
    void SureDeleteArmy()
    {
        SetState(EditState.Normal);
        GameApp.GameWorld.PlayerTown.DeleteArmy(mDeleteMonster);
        List<EMonsterType> deleteTypes = new List<EMonsterType>();
        foreach (KeyValuePair<EMonsterType, BattlePrepareBaseArmyFace> keyValue in ArmyFaces)
        {
            EMonsterType type = keyValue.Key;
            BattlePrepareBaseArmyFace item = keyValue.Value;
            // ConfirmDelete must come before Editing = false, because the Editing setter zeroes
            // the pending delete count.
            item.ConfirmDelete();
            item.Editing = false;
            if (item.Count == 0)
            {
                Object.Destroy(item.gameObject);
                deleteTypes.Add(type);
            }
        }
        foreach (EMonsterType type in deleteTypes)
        {
            ArmyFaces.Remove(type);
        }
        TableArmyFaces.repositionNow = true;
        TableArmyFaces.Reposition();
        // The state is Normal by now, so the label reads the town's population as it stands after
        // DeleteArmy.
        RefreshArmyCount();
    }
    
    /// <summary>
    /// Only non-zero pending deletes are collected. If there are none, edit mode simply ends, as
    /// with Cancel, and no dialog opens.
    /// </summary>
    void OnClickConfirm(GameObject go)
    {
        mDeleteMonster = new Dictionary<EMonsterType, int>();
        foreach (KeyValuePair<EMonsterType, BattlePrepareBaseArmyFace> keyValue in ArmyFaces)
        {
            EMonsterType type = keyValue.Key;
            int deleteCount = keyValue.Value.DeleteCount;
            if (deleteCount == 0)
            {
                continue;
            }
            mDeleteMonster.Add(type, deleteCount);
        }

        if (mDeleteMonster.Count == 0)
        {
            SetState(EditState.Normal);
            foreach (BattlePrepareBaseArmyFace item in ArmyFaces.Values)
            {
                item.Editing = false;
            }
            return;
        }

        XTable xtable = new XTable();
        xtable["Type"] = 9;
        // Nothing is removed here; the deletion happens in SureDeleteArmy, which is passed as the
        // yes callback.
        GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, xtable, new OnClickYes(SureDeleteArmy));
    }
    /// <summary>
    /// Edit shows Confirm and Cancel and hides Edit; Normal does the reverse.
    /// </summary>
    void SetState(EditState state)
    {
        mState = state;
        ButtonEdit.gameObject.SetActive(state == EditState.Normal);
        ButtonConfirm.gameObject.SetActive(state == EditState.Edit);
        ButtonCancel.gameObject.SetActive(state == EditState.Edit);
    }
    void OnClickCancel(GameObject go)
    {
        SetState(EditState.Normal);
        foreach (BattlePrepareBaseArmyFace item in ArmyFaces.Values)
        {
            item.Editing = false;
        }
        RefreshArmyCount();
    }
    
    /// <summary>
    /// Called by name through SendMessageUpwards from BattlePrepareBaseArmyFace.OnClickDelete, so
    /// renaming it breaks that link.
    /// </summary>
    void ArmyCountChanged()
    {
        RefreshArmyCount();
    }
    
    /// <summary>
    /// In Normal the label shows the town's population. In Edit it sums each type's population
    /// times the face's LeftCount, so pending deletes lower the number. Example: 4 units of
    /// population 2 with 1 pending delete give 6, shown in red because a delete is pending.
    /// </summary>
    void RefreshArmyCount()
    {
        int maxNumber = GameApp.GameWorld.PlayerTown.MaxCapacityPopulation;
        int number = 0;
        bool isDelete = false;
        if (mState == EditState.Normal)
        {
            number =  GameApp.GameWorld.PlayerTown.MonsterPopula;
        }
        else
        {
            foreach (KeyValuePair<EMonsterType, BattlePrepareBaseArmyFace> keyValue in ArmyFaces)
            {
                EMonsterType type = keyValue.Key;
                BattlePrepareBaseArmyFace item = keyValue.Value;
                number += GameWorld.GetMonsterTemplateByType(type, GameApp.GameWorld.PlayerTown).ExtendTemplate.Population * item.LeftCount;
                if (item.DeleteCount > 0)
                {
                    isDelete = true;
                }
            }
        }
        // Ready means the army population has reached capacity.
        ObjArmyStateReady.SetActive(number >= maxNumber);
        ObjArmyStateUnready.SetActive(number < maxNumber);

        if (isDelete)
        {
            LabelArmyNumber.text = string.Format("[ff0000]{0}[-]/{1}", number, maxNumber);
        }
        else
        {
            LabelArmyNumber.text = string.Format("{0}/{1}", number, maxNumber);
        }
    }

    /// <summary>
    /// Left unchanged during editing. Otherwise the button is enabled only when faces exist, and
    /// its atlas is swapped to gray when disabled.
    /// </summary>
    void RefreshEditButton()
    {
        if (mState == EditState.Edit || ButtonEdit == null)
            return;
        UISprite buttonSprite = ButtonEdit.GetComponent<UISprite>();
        if (buttonSprite == null)
        {
            return;
        }
        // The assignment inside the condition both sets isEnabled and tests the new value.
        if(ButtonEdit.isEnabled = (ArmyFaces.Count > 0))
        {
            buttonSprite.atlas = GameGui.AtlasBack(buttonSprite.atlas);
        }
        else
        {
            buttonSprite.atlas = GameGui.AtlasToGray(buttonSprite.atlas);
        }
    }
}
