/*
 * Decoration facility whose panel lookup returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class Decorate : Facility
{

    #region 装饰方法

    public List<EUIPanelBuildFunction> GetDecorateShowPanels()
    {
        return null;
    }
    #endregion
}
