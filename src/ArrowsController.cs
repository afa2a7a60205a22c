/*
 * Shows a tile effect under the selected facility in the player's own town, with only the child
 * that matches the facility's tile value turned on, and for gold and meat mines a floating
 * percentage label. BeforeShow creates the effect once and decides what is visible. PresentData
 * moves the effect each frame to the facility's position and refreshes the label. BeforeHidden
 * hides both but keeps the effect for the next show.
 */
using UnityEngine;

public class ArrowsController : GuiController
{
    public UILabel LabelLeftTime;

    /// <summary>
    /// Created on the first BeforeShow and kept afterwards; later shows and hides only switch it on
    /// and off.
    /// </summary>
    GameObject Tile;

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        LabelLeftTime.parent.gameObject.SetActive(false);

        if (Tile == null)
        {
            Tile = GameApp.InstantiatePrefab("Effect/Prefabs/Tile");
            Tile.GetComponent<Animation>().playAutomatically = true;
            Tile.GetComponent<Animation>().Play();
        }
        Tile.SetActive(true);

        // Outside the player's own town the effect stays hidden and no direction or label is set.
        if (!GameApp.GameWorld.IsPlayersTown)
        {
            Tile.SetActive(false);
            return;
        }

        Facility choisedFacility = GameApp.GameGui.ChoisedFacility;
        if (choisedFacility != null && choisedFacility.FacilityTemplate != null)
        {
            // Stairs always use the child named Tile0, whatever their template tile value.
            if (choisedFacility.FacilityTemplate.FacilityCase == EFacilityCase.Stair)
            {
                SetDirection(0);
            }
            else
            {
                SetDirection(choisedFacility.FacilityTemplate.Tile);
            }
        }

        // Dragon lairs keep the tile hidden even after a direction was set.
        if (choisedFacility != null && choisedFacility.FacilityTemplate.BuildType == EBuildingType.DragonLair)
        {
            Tile.SetActive(false);
        }

        if (choisedFacility != null && (choisedFacility.FacilityTemplate.BuildType == EBuildingType.GoldMine || choisedFacility.FacilityTemplate.BuildType == EBuildingType.MeatMine))
        {
            LabelLeftTime.parent.gameObject.SetActive(true);
            LabelLeftTime.parent.transform.localScale = new Vector3(30.0f, 30.0f, 1.0f);
        }
    }

    public override void PresentData(float elapsed)
    {
        if (Tile != null)
        {
            if (GameApp.GameGui.ChoisedFacility != null)
            {
                Tile.transform.position = GameApp.GameGui.ChoisedFacility.Position.position;
                //effect
                if (LabelLeftTime.parent.gameObject.activeInHierarchy)
                    RefreshEffectLabel();
            }
        }
    }

    void RefreshEffectLabel()
    {
        if (GameApp.GameGui.ChoisedFacility != null && GameApp.GameGui.ChoisedFacility is Mine)
        {
            Mine mine = GameApp.GameGui.ChoisedFacility as Mine;
            float rate = mine.GetMineEfficiency(GameApp.GameGui.ChoisedLocation.Rows + 1, true);
            // Rounds to three decimals, e.g. 1.23456 becomes (int)(1234.56 + 0.5) / 1000 = 1.235,
            // shown as 123.5%.
            rate = (int)(rate * 1000 + 0.5f) / 1000f;

            LabelLeftTime.text = rate * 100 + "%";

            // The green channel rises with the rate: 0.5 gives 0 and 2.0 gives 1. Red and blue
            // keep their values, and the three-argument Color sets alpha to 1.
            float g = (rate - 0.5f) / 1.5f;
            LabelLeftTime.parent.transform.position = new Vector3(Tile.transform.position.x, Tile.transform.position.y, LabelLeftTime.parent.transform.position.z);
            LabelLeftTime.color = new Color(LabelLeftTime.color.r, g, LabelLeftTime.color.b);
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        if (Tile != null)
        {
            Tile.SetActive(false);
        }
        LabelLeftTime.parent.gameObject.SetActive(false);
    }

    void SetDirection(int tile)
    {
        // Only the child named Tile plus the number stays active, e.g. tile 2 keeps Tile2. With no
        // matching name every child ends up hidden.
        for (int i = 0; i < Tile.transform.childCount; i++)
        {
            Transform trans = Tile.transform.GetChild(i);
            if (trans.name.Equals("Tile" + tile))
            {
                trans.gameObject.SetActive(true);
            }
            else
            {
                trans.gameObject.SetActive(false);
            }
        }
    }
}
