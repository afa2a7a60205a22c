/*
 * Chest facility whose panel lookup returns null and whose FixedUpdate does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chest : Facility
{
    #region 箱子方法

    public List<EUIPanelBuildFunction> GetChestShowPanels()
    {
        return null;
    }

    public void FixedUpdate(float elapsed)
    {
        return;
    }

    #endregion
}
