/*
 * Shows stacked tip popups cloned from a hidden template: each AddTips clone appears at the
 * template's spot and pushes older tips up by 50 units, and PresentData destroys tips once their
 * Hint animation stops.
 */
using System.Collections.Generic;

public class AlertController : GuiController
{
    public TipsInfo ModelTipsInfo;
    List<TipsInfo> mTips = new List<TipsInfo>();

    public override void BeforeShow()
    {
        ModelTipsInfo.gameObject.SetActive(false);
    }

    public override void PresentData(float elapsed)
    {
        if (mTips.Count > 0)
        {
            // Finished tips are collected first and removed afterwards, because removing from
            // mTips inside its own foreach would throw.
            List<TipsInfo> list = new List<TipsInfo>();
            foreach(var tips in mTips)
            {
                if (!tips.GetComponent<UnityEngine.Animation>().IsPlaying("Hint"))
                {
                    list.Add(tips);
                }
            }

            foreach (var tips in list)
            {
                UnityEngine.Object.Destroy(tips.gameObject);
                mTips.Remove(tips);
            }
        }
    }

    public void AddTips(ETipsType type, params object[] param)
    {
        TipsInfo tips = UnityEngine.Object.Instantiate(ModelTipsInfo, ModelTipsInfo.transform.position, UnityEngine.Quaternion.identity);
        tips.transform.parent = ModelTipsInfo.transform.parent;
        tips.transform.localScale = ModelTipsInfo.transform.localScale;
        tips.gameObject.SetActive(true);
        tips.InitInfo(type, param);

        for (int i = 0; i < mTips.Count; ++i)
        {
            TipsInfo tipsOld = mTips[i];
            tipsOld.transform.localPosition += new UnityEngine.Vector3(0, 50, 0);
        }

        mTips.Add(tips);
    }

    public void Clear()
    {
        foreach(var tips in mTips)
        {
            // Detached first because Destroy only takes effect later in the frame.
            tips.transform.parent = null;
            UnityEngine.Object.Destroy(tips.gameObject);
        }
        mTips.Clear();
    }
}
