/*
 * Shows login announcements: one overload fills a cloned notice panel from a single text, the
 * other sorts a list of notices and pages through them with Previous and Next, opening the current
 * notice's link from the OK button. When the window is disabled with the toggle on, the current
 * day of the month is saved to LocalSaved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindowAnnouncements : MonoBehaviour
{
    public UIButton ButtonOk;
    public UITable TableNotice;
    public NoticeInfo NoticeModel;
    public UIToggle ToggleIsShow;
    public UIButton ButtonPrevious;
    public UIButton ButtonNext;

    private LoginNoticeInfo[] mNoticeArray;
    private int mCurrentIndex;
    // Use this for initialization
    void Start()
    {
        ButtonOk.onClick.Add(new EventDelegate(OnclickLink));
        ButtonPrevious.onClick.Add(new EventDelegate(OnclickPrevious));
        ButtonNext.onClick.Add(new EventDelegate(OnclickNext));
    }

    void OnDisable()
    {
        if (ToggleIsShow.value)
        {
            // The file is written only when the stored day changes, so repeated closes on the same
            // day do not save again.
            if (LocalSaved.Instance.NoticeDay != System.DateTime.Now.Day)
            {
                LocalSaved.Instance.NoticeDay = System.DateTime.Now.Day;
                LocalSaved.Instance.SavedFile();
            }
        }        
    }

    public void InitInfo(string content)
    {
        gameObject.SetActive(true);
        if (CommonSettings.ServerType == EChannelType.Android_Tencent_China)
        {
            ButtonOk.gameObject.SetActive(false);
        }
      
        // Empty content leaves only the window shown; otherwise the hidden template is cloned
        // under the same parent with the same scale and filled.
        if (content.Length > 0)
        {
            NoticeModel.gameObject.SetActive(false);
            NoticeInfo notice = GameObject.Instantiate(NoticeModel, NoticeModel.transform.position, Quaternion.identity);
            notice.transform.parent = NoticeModel.transform.parent;
            notice.transform.localScale = NoticeModel.transform.localScale;
            notice.InitInfo(content);
            notice.gameObject.SetActive(true);
        }
    }

    public void InitInfo(List<LoginNoticeInfo> tipsNotices)
    {
        gameObject.SetActive(true);
        // Sorts the caller's list in place, lowest weight first; at least one notice is needed,
        // since index 0 is shown at once.
        tipsNotices.Sort((a, b) => { return a.weight > b.weight ? 1 : (a.weight < b.weight ? -1 : 0); });
        mNoticeArray = tipsNotices.ToArray();
        mCurrentIndex = 0;

        UpdateInfo(mNoticeArray[mCurrentIndex]);
    }

    void UpdateInfo(LoginNoticeInfo info)
    {
        NoticeModel.InitInfo(info.content);
        ButtonOk.gameObject.SetActive(info.link.Length > 0);
        // Next is hidden on the last notice and Previous on the first, which keeps the index in
        // range for the click handlers.
        ButtonNext.gameObject.SetActive(mCurrentIndex < mNoticeArray.Length - 1);
        ButtonPrevious.gameObject.SetActive(mCurrentIndex > 0 && mNoticeArray.Length > 1);

        TableNotice.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    void OnclickLink()
    {
        Application.OpenURL(mNoticeArray[mCurrentIndex].link);
    }

    void OnclickPrevious()
    {
        mCurrentIndex--;
        UpdateInfo(mNoticeArray[mCurrentIndex]);
    }

    void OnclickNext()
    {
        mCurrentIndex++;
        UpdateInfo(mNoticeArray[mCurrentIndex]);
    }
}
