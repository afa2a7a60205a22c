/*
 * Validates a nickname as it is typed and sends it to the account system for a rename. Each edit
 * and each confirm click run CheckNickName. It clears all warnings, then checks in order: a
 * pending name-used flag, length, forbidden characters, the word filter, and empty or placeholder
 * text. At the first failure it shows the matching warning and greys out Confirm. BeforeShow
 * resets the warnings, prefills DefaultName, shows the rename cost and runs the check once. The
 * flag value -1 on AccountSystem.mNameUsedTips means a name was rejected as taken; whoever sees it
 * shows the warning and resets it to 0.
 */
using UnityEngine;

public class InputUserNameController : GuiController
{
    public UIButton Confirm;
    public UIInput NickName;
    public UILabel Tips;
    public GameObject NameUsed;
    public GameObject NameCannotUse;
    public GameObject ChangeNameFree;
    public UISprite ChangeNameResType;
    public UILabel ChangeNameResValue;
    public GameObject LengthInvalid;

    /// <summary>
    /// The length limit is counted by ChatSystem.CalculateInputCharacterCount, not by string
    /// length.
    /// </summary>
    readonly int mMaxLen = 20;

    int NickNameLen
    {
        get
        {
            return ChatSystem.CalculateInputCharacterCount(NickName.value);
        }
    }

    bool IsValidLen
    {
        get
        {

            // A count of 20 passes and 21 fails. An empty name passes here and is caught later in
            // CheckNickName.
            return NickNameLen <= mMaxLen;
        }
    }

    // Use this for initialization
    public void Start()
    {
        Confirm.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnClickOk)));
        NickName.onChange.Add(new EventDelegate(new EventDelegate.Callback(OnNameChange)));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        NameUsed.SetActive(false);
        NameCannotUse.SetActive(false);

        if (!GAController.Instance.IsStartMakeName)
        {
            GAController.Instance.IsStartMakeName = true;
        }

        // The prefill happens only if DefaultName is present and not empty.
        if (Attribute.Contains("DefaultName") && Attribute.String("DefaultName").Length > 0)
        {
            NickName.value = Attribute.String("DefaultName");
        }

        RefreshChangeName();

        CheckNickName();
    }

    public override void PresentData(float elapsed)
    {
        if (GameApp.AccountSystem.mNameUsedTips == -1)
        {
            NameUsed.SetActive(true);
            GameApp.AccountSystem.mNameUsedTips = 0;
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.InputUserName);
        return true;
    }

    /// <summary>
    /// Returns false at the first forbidden token found and puts that token in Tips. For example,
    /// "a*b" sets Tips to "*". A single hyphen is allowed; only a double hyphen is rejected.
    /// </summary>
    bool NameCheckUp(string name)
    {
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
        // This is the full-width space, which is reported the same way as an ordinary space.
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

    void OnClickOk()
    {
        if(!CheckNickName())
        {
            return;
        }

        // The rename request is sent only while FBController.isConnect is false. Otherwise a valid
        // click does nothing here.
        if(!FBController.isConnect)
        {
            GameApp.AccountSystem.ChangeName(NickName.value);
        }
    }

    void OnNameChange()
    {
        CheckNickName();
    }

    private bool CheckNickName()
    {
        // Every warning is hidden first, so only the current failure's message is visible
        // afterwards.
        Tips.transform.parent.gameObject.SetActive(false);
        NameCannotUse.SetActive(false);
        NameUsed.SetActive(false);
        LengthInvalid.SetActive(false);
        // A pending name-used result takes precedence and is used up here, so the next edit checks
        // the text normally.
        if (GameApp.AccountSystem.mNameUsedTips == -1)
        {
            NameUsed.SetActive(true);
            GameApp.AccountSystem.mNameUsedTips = 0;

            DisableConfirmButton();

            return false;
        }



        if (!IsValidLen)
        {
            LengthInvalid.SetActive(true);
            DisableConfirmButton();

            return false;
        }



        if (!NameCheckUp(NickName.value) )
        {
            Tips.transform.parent.gameObject.SetActive(true);

            DisableConfirmButton();
            return false;
        }
        if (!WordsFilter.CheckWords(NickName.value,false))
        {
            NameCannotUse.SetActive(true);

            DisableConfirmButton();

            return false;
        }

        // Rejects empty input and input equal to the localized "inputname" text.
        if(NickName.value.Length == 0 || NickName.value.Equals(Localization.Get("inputname")))
        {
            DisableConfirmButton();

            return false;
        }

        EnableConfirmButton();
        return true;
    }

    void EnableConfirmButton()
    {
        // The button's atlas is swapped back from grey together with re-enabling it.
        UIAtlas atl = Confirm.transform.GetComponent<UISprite>().atlas;
        Confirm.transform.GetComponent<UISprite>().atlas = GameGui.AtlasBack(atl);
        Confirm.isEnabled = true;
    }

    void DisableConfirmButton()
    {
        UIAtlas atl = Confirm.transform.GetComponent<UISprite>().atlas;
        // A grey atlas shows that the button is disabled.
        Confirm.transform.GetComponent<UISprite>().atlas = GameGui.AtlasToGray(atl);
        Confirm.isEnabled = false;
    }

    void RefreshChangeName()
    {
        AccountSystem.RenameCost cost = GameApp.AccountSystem.GetChangeNameCost();

        // A cost of 0 shows only the free marker. Otherwise the currency sprite, named after
        // ECurrencyType, and the amount are shown.
        bool isFree = cost.Cost == 0;
        ChangeNameFree.SetActive(isFree);

        ChangeNameResType.gameObject.SetActive(!isFree);
        ChangeNameResValue.gameObject.SetActive(!isFree);
        ChangeNameResType.spriteName = ((ECurrencyType)cost.CostType).ToString();
        ChangeNameResValue.text = cost.Cost.ToString();
    }
}
