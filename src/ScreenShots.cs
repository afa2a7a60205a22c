/*
 * Renders a thumbnail of a formation into the render texture of that formation's icon. Init must
 * run first: it takes the formation camera and collects one texture per icon index. GenScreenShots
 * loads the requested layout if it is not the current one and moves the game root to x = 1000. It
 * renders once with the camera fitted to the town, then restores the root and camera and reloads
 * the current layout.
 */
using UnityEngine;


public class ScreenShots
{
    /// <summary>
    /// Indexed by formation id, the same index as the icons, so the id must be within the icon
    /// count.
    /// </summary>
    RenderTexture[] mRts;
    Camera mFormationCamera;

    FormationController mFormationController;
    public ScreenShots()
    {

    }

    public void GenScreenShots(int id)
    {
        int current = mFormationController.CurFormationId;
        if (current != id)
        {
			LoadTown(id);
        }

        // The saved local position is written back right after the render.
        Vector3 pos = GameApp.msInstance.transform.localPosition;
        GameApp.msInstance.transform.position = new Vector3(1000f, 0f, 0f);
        mFormationCamera.enabled = true;

        // Camera x is 1000 plus 5 per column, and its size is 11 per row, so 10 rows give an
        // orthographic size of 110.
        mFormationCamera.transform.position = new Vector3(1000f + GameApp.GameWorld.PlayerTown.ColumnsNumber * 5, 55f, -700f);
        mFormationCamera.orthographicSize = GameApp.GameWorld.PlayerTown.RowsNumber * 11f;

        mFormationCamera.targetTexture = mRts[id];
        mFormationCamera.Render();
        GameApp.msInstance.transform.localPosition = pos;
        mFormationCamera.enabled = false;
        mFormationCamera.targetTexture = null;

        // When current is −1, the layout for id is left in place after rendering.
        if (current != id && current != -1)
        {
            LoadTown(current);
        }
    }

    public void Init(FormationController formationController)
    {
        mFormationController = formationController;
        mFormationCamera = formationController.FormationCamera;
        mFormationCamera.transform.position = new Vector3(1000f, 0f, 0f);
        mFormationCamera.transform.localScale = Vector3.one;
        mFormationCamera.orthographicSize = 80;
        mRts = new RenderTexture[formationController.FormationIcons.Length];

        for (int i = 0; i < formationController.FormationIcons.Length; ++i)
        {
            FormationIcon icon = formationController.FormationIcons[i];
            UITexture texture = icon.TextureIcon;
            // A texture that is not a RenderTexture leaves this entry null.
            mRts[i] = texture.mainTexture as RenderTexture;
        }
    }

    /// <summary>
    /// Shows each facility listed in the formation and moves it to its room's position; facilities
    /// not listed are hidden.
    /// </summary>
    void LoadTown(int id)
    {
        var templateAsObjectDictionary = GameApp.FormationSystem.GetFormation(id);
        Town town = GameApp.GameWorld.PlayerTown;
        foreach (var facility in town.Facilities.Values)//把在原有当前布局中的设施显示
        {
            if (templateAsObjectDictionary.ContainsKey(facility.FacilityId))
            {
                facility.GameObject.SetActive(true);
                BuildingProfile profile = templateAsObjectDictionary[facility.FacilityId];
                Room room = town.GetRoomByLocation(profile.x, profile.y);// 计算设施新的位置并设置。
                facility.SetPosition(room.Position);
            }
            else
            {
                facility.GameObject.SetActive(false);
            }
        }
    }
}
