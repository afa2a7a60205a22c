/*
 * Drives one magic spell button in the combat bar. Init binds a MagicTemplate and shows its face,
 * level and capacity, and Start caches the battle settlement and registers the click. Each frame
 * Update replaces the shown cost with the settlement's current magic cost. It grays the face and
 * colors the cost when the available points fall short. SetLock grays the face and disables the
 * collider, and a click sends the Magic type with its template through mdButtonIcon unless the
 * button is locked.
 */
using UnityEngine;

public class CombatMagicIcon : MonoBehaviour
{
    public OnclickButtonIcon mdButtonIcon;
    public UIButton ButtonIcon;
    public GameObject ObjLock;
    public UIToggle ToggleIcon;
    public UISprite Face;
    public UILabel Cost;
    public UILabel Level;
    public MagicTemplate mMagicTemplate;

    BattleSettlement battleSettlement;

    bool mIsLock;

    void Start()
    {
        ButtonIcon.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickIcon)));
        // Update stays idle until both Start has cached the settlement and Init has set a
        // template.
        battleSettlement = GameApp.BattleSystem.Context.Settlement;
    }

    void Update()
    {
        if (battleSettlement != null && mMagicTemplate != null)
        {
            int cost = battleSettlement.GetMagicCost(mMagicTemplate);
            Cost.text = cost + "";
            // Available points are MagicPoints plus MagicPointAdd, read live from the context: 3
            // plus 2 against a cost of 6 is short, so the face goes gray.
            if (GameApp.BattleSystem.Context.Settlement.MagicPoints + GameApp.BattleSystem.Context.Settlement.MagicPointAdd < cost)
            {
                Face.atlas = GameGui.AtlasToGray(Face.atlas);
                Cost.color = CommonSettings.ColorLess;
            }
            else
            {
                Face.atlas = GameGui.AtlasBack(Face.atlas);
                Cost.color = Color.white;
            }
        }
    }

    public void Init(MagicTemplate magicTemplate)
    {
        mMagicTemplate = magicTemplate;
        mIsLock = false;
        ObjLock.SetActive(false);
        this.gameObject.name = (int)magicTemplate.MagicType + this.gameObject.name;
        Face.spriteName = mMagicTemplate.Face;
        Level.text = mMagicTemplate.Level + "";
        // Capacity is shown only until the first active Update replaces it with GetMagicCost.
        Cost.text = mMagicTemplate.Capacity + "";
    }

    public void SetLock(bool isLock)
    {
        mIsLock = isLock;
        ObjLock.SetActive(mIsLock);
        if (isLock)
        {
            Face.atlas = GameGui.AtlasToGray(Face.atlas);
            ButtonIcon.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            Face.atlas = GameGui.AtlasBack(Face.atlas);
            ButtonIcon.GetComponent<BoxCollider>().enabled = true;
        }
    }

    void OnclickIcon()
    {
        if (!mIsLock)
        {
            // The delegate gets no monster template, only the magic template; it must be assigned
            // before any click.
            mdButtonIcon(ECombatUnitType.Magic, null, mMagicTemplate);
        }
    }


}
