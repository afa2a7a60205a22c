/*
 * Stair facility that, after an edit-mode move, rebuilds its game object so the row-based prefab
 * choice matches its new row, selects itself again and pins z at -20.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class Stair : Facility
{
    public void SetGameobjectNormal()
    {
        if (GameObject != null)
            Object.DestroyImmediate(GameObject);
        CreateGameObject();
    }

    public override void SaveLocationInEdit(FacilityLocation location)
    {
        base.SaveLocationInEdit(location);
        SetGameobjectNormal();
        GameApp.GameGui.SetCholiseFacility(this);

        Vector3 pos = GameObject.transform.position;
        GameObject.transform.position = new Vector3(pos.x, pos.y, -20);
    }
}
