/*
 * Positions a confirm and cancel pair over the facility currently chosen for placement, and passes
 * the choice on to the current town. Each frame PresentData projects the facility centre from the
 * main camera to screen space, then into the UI camera's world space. It greys out and disables OK
 * while moving is not allowed.
 */
using UnityEngine;

public class BuildOKorNoController : GuiController
{
    public UIButton ButtonOK;
    public UISprite ButtonOKBackGround;
    public UIButton ButtonNO;

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        // Clearing before adding keeps repeated showings from stacking duplicate click handlers.
        ButtonOK.onClick.Clear();
        ButtonNO.onClick.Clear();
        ButtonOK.onClick.Add(new EventDelegate(OnclickOK));
        ButtonNO.onClick.Add(new EventDelegate(OnclickNO));
    }

    public override void PresentData(float elapsed)
    {
        if (GameApp.GameGui.ChoisedFacility != null)
        {
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(GameApp.GameGui.ChoisedFacility.GetFacilityCenterPostion());
            Vector3 uiWorldPosition = GameGui.GameUICamera.ScreenToWorldPoint(screenPosition);
            // Keeps the button's own depth, so only x and y follow the facility.
            Vector3 newPosition = new Vector3(uiWorldPosition.x, uiWorldPosition.y, ButtonOK.transform.position.z);
            transform.position = newPosition;

            if (GameApp.GameGui.IsCanMoveNow)
            {
                ButtonOK.enabled = true;
                ButtonOKBackGround.atlas = GameGui.AtlasBack(ButtonOKBackGround.atlas);
            }
            else
            {
                ButtonOK.enabled = false;
                ButtonOKBackGround.atlas = GameGui.AtlasToGray(ButtonOKBackGround.atlas);
            }
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public void OnclickOK()
    {
        GameApp.GameWorld.CurrentTown.ConfirmBuild();
    }

    public void OnclickNO()
    {
        GameApp.GameWorld.CurrentTown.CancelBuild();
    }
}
