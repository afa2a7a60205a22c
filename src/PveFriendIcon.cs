/*
 * Shows a friend's picture and name from the FBPlayer's fields.
 */
using UnityEngine;

public class PveFriendIcon : MonoBehaviour
{
    #region UI组件
    
    public UITexture TextureIcon;
    public UILabel LabelName;
    
    #endregion
    
    #region 初始化
    
    public void InitPlayer(FBPlayer player)
    {
        TextureIcon.mainTexture = player.mFBPicture;
        LabelName.text = player.mFBName;
    }
    
    #endregion
}
