/*
 * Shows a notice's text in a label, leaving the current text in place when the content is empty.
 */
using UnityEngine;

public class NoticeInfo : MonoBehaviour
{
    #region UI组件
    
    public UITexture TexturePicture;
    public UILabel LabelContent;
    
    #endregion
    
    #region 初始化
    
    public void InitInfo(string content)
    {
        // A null content would throw here.
        if (content.Length > 0)
        {
            LabelContent.text = content;
        }
    }
    
    #endregion
}
