/*
 * Panel controller whose back action returns true without closing anything.
 */
using UnityEngine;

public class BoxColliderWaittingController : GuiController
{
    public override bool ReturnBack()
    {
        return true;
    }
}
