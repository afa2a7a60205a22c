/*
 * Dragon rename dialog. BeforeShow reads the DragonLair from Attribute["dragon"], prefills the
 * current name, shows the rename cost and validates. CheckNickName runs on every input change and
 * again before confirming; it enables the confirm button only for a name that passes all checks
 * and differs from the old one. OnClickOk renames directly when the cost is zero. Otherwise it
 * opens a window whose callback deducts the cost, renames and closes.
 */
using System;
using UnityEngine;

public class DragonRenameController : GuiController
{
	public UIButton Confirm;
	public UIInput NickName;
    public UILabel Tips;

	public GameObject NameCannotUse;

	public GameObject ChangeNameFree;
	public UISprite ChangeNameResType;
	public UILabel ChangeNameResValue;

	public GameObject LengthInvalid;

	private DragonLair m_dragon = null;

	private string mOldName = string.Empty;
	/// <summary>
	/// The limit is compared with ChatSystem.CalculateInputCharacterCount, not string.Length.
	/// </summary>
	private readonly int mMaxLen = 20;

	private void Start ()
    {
		Confirm.onClick.Add(new EventDelegate(OnClickOk));
		NickName.onChange.Add(new EventDelegate(OnNameChange));
	}

	public override void BeforeShow ()
	{
		m_dragon = (DragonLair)Attribute["dragon"];

		// mOldName stays empty when the dragon has no name, so any valid non-empty input then
		// enables confirm.
		if (!string.IsNullOrEmpty (m_dragon.Name)) {
			NickName.value = m_dragon.Name;
			mOldName = m_dragon.Name;
		}

		RefreshChangeName ();
		CheckNickName ();
	}

    /// <summary>
    /// Validation runs again here before anything is charged.
    /// </summary>
    private void OnClickOk() {
		if(!CheckNickName())
		{
			return;
		}

		ECurrencyType costType = ECurrencyType.Crystal;
		int costValue = 0;
		//计算费用
		m_dragon.GetChangeNameCost (out costType, out costValue);
		if (costValue == 0)
		{
			m_dragon.ChangeName(NickName.value);

			GameApp.GameGui.CloseUI(this.gameObject);
		}
		else
		{
			bool enough = GameApp.GameWorld.PlayerTown.IsEnoughCurrency(costType, costValue);
			// If a non-crystal currency is short, it simply returns without opening any window.
			if (!enough){
				if (costType == ECurrencyType.Crystal){
					GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
				}
				return;
			}

			XTable table = new XTable();
			table["Keys"] = "DragonUI_Rename_UseCrystal";
			table["Type"] = (int)costType;
			table["Number"] = costValue;

			GameApp.GameGui.OpenUI (EUiPanel.WindowUseResources, table, delegate() {
			
				GameApp.GameWorld.PlayerTown.ReductResources(costType, costValue, "changeName", 1);

				m_dragon.ChangeName(NickName.value);

				GameApp.GameGui.CloseUI(this.gameObject);
			});
		}
	}

	private void OnNameChange()
	{
		CheckNickName ();
	}

	#region private method

	//特殊字符串类型检测
    private bool NameCheckUp(string name)
    {
        // Checks tokens in a fixed order and reports only the first one found, writing it into
        // Tips for CheckNickName to show. Both the ASCII space and the full-width space give
        // "Space Key", so "a'b,c" reports only "'".
        if (name.IndexOf("'") >= 0)
        {
            Tips.text = "'";
            return false;
        }

        if (name.IndexOf(",") >= 0)
        {
            Tips.text = ",";
            return false;
        }

        if (name.IndexOf("\"") >= 0)
        {
            Tips.text = "\"";
            return false;
        }

        if (name.IndexOf(" ") >= 0)
        {
            Tips.text = "Space Key";
            return false;
        }

        if (name.IndexOf("\\") >= 0)
        {
            Tips.text = "\\";
            return false;
        }

        if (name.IndexOf("　") >= 0)
        {
            Tips.text = "Space Key";
            return false;
        }

        if (name.IndexOf("--") >= 0)
        {
            Tips.text = "--";
            return false;
        }

        if (name.IndexOf("*") >= 0)
        {
            Tips.text = "*";
            return false;
        }

        if (name.IndexOf("^") >= 0)
        {
            Tips.text = "^";
            return false;
        }

        if (name.IndexOf("~") >= 0)
        {
            Tips.text = "~";
            return false;
        }

        return true;
    }

	//当前输入文本长度
	private int NickNameLen
    {
        get
        {
            return ChatSystem.CalculateInputCharacterCount(NickName.value);
        }
    }

	//是否为合法文本
	private bool IsValidLen
    {
        get
        {
			// Exactly mMaxLen (20) counted characters passes; 21 fails.
			return (NickNameLen <= mMaxLen);
        }
    }
	#endregion
	/// <summary>
	/// The icon and value are set even when renaming is free, but stay hidden. The shortfall colour
	/// applies only to a paid rename.
	/// </summary>
	private void RefreshChangeName()
	{
		ECurrencyType costType = ECurrencyType.Crystal;
		int costValue = 0;
		//计算费用
		m_dragon.GetChangeNameCost (out costType, out costValue);

		bool freeNameChange = costValue == 0;

		ChangeNameFree.SetActive (freeNameChange);
		ChangeNameResType.gameObject.SetActive (!freeNameChange);
		ChangeNameResValue.gameObject.SetActive (!freeNameChange);
		
		ChangeNameResType.spriteName = costType.ToString ();
		ChangeNameResValue.text = costValue.ToString ();
		
		if (!freeNameChange) {
			bool enough = GameApp.GameWorld.PlayerTown.IsEnoughCurrency(costType, costValue);
			ChangeNameResValue.color = enough ? Color.white : CommonSettings.ColorLess;
		}
	}

	public override void PresentData (float dt)
	{
	}

	#region supplements

	/// <summary>
	/// All markers are hidden first, and the first failing check decides which one shows. An empty
	/// or unchanged name only disables the button and shows no marker.
	/// </summary>
	bool CheckNickName(){
		NameCannotUse.SetActive(false);
		Tips.transform.parent.gameObject.SetActive(false);
		LengthInvalid.SetActive (false);

		if (!IsValidLen) {
			LengthInvalid.SetActive (true);
			DisableConfirmButton ();
			return false;
		}
		if (!NameCheckUp (NickName.value)) {
			Tips.transform.parent.gameObject.SetActive (true);
			DisableConfirmButton ();
			return false;
		}
		if (!WordsFilter.CheckWords (NickName.value, false)) {
			NameCannotUse.SetActive (true);
			DisableConfirmButton ();
			return false;
		}
		
		if (NickName.value.Length == 0 || NickName.value.Equals (mOldName)) {
			DisableConfirmButton ();
			return false;
		}
		
		EnableConfirmButton ();
		return true;
	}
	void EnableConfirmButton ()
	{
		// Turning off the collider blocks clicks; the sprite swap gives the green or grey look.
		Confirm.gameObject.GetComponent<Collider> ().enabled = true;
		Confirm.GetComponent<UISprite> ().spriteName = "but_green";
	}
	void DisableConfirmButton ()
	{
		Confirm.gameObject.GetComponent<Collider> ().enabled = false;
		Confirm.GetComponent<UISprite> ().spriteName = "but_gray";
	}

	#endregion
}
