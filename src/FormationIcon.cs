/*
 * Shows one formation slot in a selection list. InitFormation stores the formation id and asks
 * GameApp.FormationSystem for its unlock level, lock status and use state. It then shows either
 * the unlock-level tip or the used mark and the extra tip. RefreshCopy later changes unlocked
 * slots other than the chosen one to the replaced look. SetColor switches the icon shader and both
 * frame atlases between gray and normal.
 */
using UnityEngine;

public class FormationIcon : MonoBehaviour {

	private int mFormationId;
    public GameObject Choose; //选中时候显示的选择框

    public UITexture TextureIcon; //图标
    public GameObject ObjUsed;    //被使用过的标记

    public UILocalize LocalizeUnlockTips; //解锁的需求劝
    public GameObject ObjReplace;         //被替换的图片
    public UILocalize LocalizeExtraTips;  //体验的文字劝

    public UISprite Frame1;
    public UISprite Frame2;

    public int FormationId
    {
        get { return mFormationId; }
    }

	public void InitFormation(int id)
	{
        mFormationId = id;

        int unlockLevel = GameApp.FormationSystem.UnlockLevel(id);
        FormationUseState state = GameApp.FormationSystem.UseFormationState(id);

        // ObjReplace is reset here because only RefreshCopy turns it on, so calling InitFormation
        // again clears an earlier replaced look.
        ObjReplace.SetActive(false);

        if (GameApp.FormationSystem.IsUnlocked(id))
        {
            Debug.Log("unlock!!!");
            LocalizeUnlockTips.gameObject.SetActive(false);
            LocalizeExtraTips.gameObject.SetActive(state == FormationUseState.Uncomplete);
            ObjUsed.SetActive(state == FormationUseState.Using);
        }
        else
        {
            Debug.Log("lock!!!");
            LocalizeUnlockTips.gameObject.SetActive(true);
            // Only the locked branch fills the tip, passing the unlock level as the argument of
            // the Formation_Condition key.
            LocalizeUnlockTips.SetKey("Formation_Condition",unlockLevel.ToString());
            LocalizeExtraTips.gameObject.SetActive(false);
            ObjUsed.SetActive(false);
        }
        
    }

    public void RefreshCopy(int chooseID)
    {
        // Locked slots and the chosen slot keep their look; every other unlocked slot hides its
        // extra tip and shows the replaced image.
        if (!GameApp.FormationSystem.IsUnlocked(mFormationId))
            return;

        if (mFormationId == chooseID)
            return;

        LocalizeExtraTips.gameObject.SetActive(false);
        ObjReplace.SetActive(true);
    }

    public void SetColor(bool gray)
    {
        if (gray)
        {
            TextureIcon.shader = Shader.Find("Castle/GrayShader");
            // The off-and-on toggle after the shader swap makes the object's disable and enable
            // handlers run again.
            gameObject.SetActive(false);
            gameObject.SetActive(true);

            // AtlasToGray and AtlasBack work as a pair, so gray and normal calls are expected to
            // alternate.
            Frame1.atlas = GameGui.AtlasToGray(Frame1.atlas);
            Frame2.atlas = GameGui.AtlasToGray(Frame2.atlas);
        }
        else
        {
            TextureIcon.shader = Shader.Find("Unlit/Transparent Colored");
            gameObject.SetActive(false);
            gameObject.SetActive(true);

            Frame1.atlas = GameGui.AtlasBack(Frame1.atlas);
            Frame2.atlas = GameGui.AtlasBack(Frame2.atlas);
        }
    }
}
