/*
 * Worker dormitory that owns a worker character plus an extra copy used while an egg hatches. It
 * loads its assignment (working building id, end timestamp, sub type and id) from a dorm message.
 * It shows the worker after an upgrade and passes hunt and hatch commands to the Worker component,
 * keeping BuildingId and BuildingEndTime in step. CloseWorker destroys both worker objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorkerHut : Building
{

    private int mBuildingId;
    /// <summary>
    /// A real change marks mIsChanged. The free and hatch-done paths write 0 here.
    /// </summary>
    public int BuildingId
    {
        get { return mBuildingId; }
        set
        {
            if (mBuildingId != value)
            {
                mIsChanged = true;
            }

            mBuildingId = value;
        }
    }

    private Worker mWorker;
    private Worker m_workerCopy;
    public int BuildingEndTime;


    public int SubType;
    public int SubId;

    public override void LoadBuildingInfo(Sproto.SprotoTypeBase info)
    {
        SprotoType.town.WorkerDorm tmpInfo = (SprotoType.town.WorkerDorm)info;
        BuildingId = (int)tmpInfo.working_bid;
        BuildingEndTime = (int)tmpInfo.timestamp;
        SubType = (int)tmpInfo.sub_type;
        SubId = (int)tmpInfo.sub_id;
    }


    public override void ConstructBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    public Worker GetWorKer()
    {
        return mWorker;
    }

    #region 建筑特性方法

    /// <summary>
    /// Only Info is offered, whatever the state.
    /// </summary>
    public override List<EUIPanelBuildFunction> GetShowPanels()
    {
        List<EUIPanelBuildFunction> list = new List<EUIPanelBuildFunction>();

        list.Add(EUIPanelBuildFunction.Info);

        switch (BuildingState)
        {
            case EBuildingState.Free:
            case EBuildingState.Work:
                break;
            case EBuildingState.Upgrade:
                break;
            case EBuildingState.Destroyed:
                break;
            default:
                break;
        }

        return list;
    }

    public override void FixedUpdate(float elapsed)
    {
        
    }

    public override void FinishUpGrade(bool isLevelUp)
    {
        base.FinishUpGrade(isLevelUp);
        // ShowWorker creates the worker only if none exists, so repeated upgrades reuse it.
        ShowWorker();
        GameApp.ActivitiesSystem.CheckPackageActive();
    }

    public void ShowWorker()
    {
        if (mWorker == null)
        {
            string workerModelPath = "Monster/Farmer/Prefabs/Farmer";
            if (GameApp.ActivitiesSystem.ActivityBuff.mThemeType == EThemeType.Christmas)
            {
                workerModelPath = "Monster/Farmer/Prefabs/Farmer1";
            }
            GameObject workerGameObject = GameApp.InstantiatePrefab(workerModelPath);
            // If any Renderer exists, each skinned mesh gets the ColorMix shader on its shared
            // material, which changes every object that uses that material. It also gets black on
            // its own material instance.
            if (workerGameObject.GetComponentInChildren<Renderer>() != null)
            {
                Renderer[] renderers = workerGameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].sharedMaterial.shader = Shader.Find("Castle/ColorMix");
                    renderers[i].material.SetColor("_Color", new Color(0, 0, 0));
                }
            }

            GameApp.GameWorld.SetNode(workerGameObject, EGameWorldNode.Monster);
            // The Worker is added after the object is parented under the monster node, and
            // InitWorker then links it to this hut.
            mWorker = workerGameObject.AddComponent<Worker>();

            InitWorker();
        }

    }

    public void CloseWorker()
    {
        if (mWorker != null)
        {
            Object.Destroy(mWorker.gameObject);
            mWorker = null;
        }
        if (null != m_workerCopy)
        {
            Object.Destroy(m_workerCopy.gameObject);
            m_workerCopy = null;
        }
    }

    void InitWorker()
    {
        mWorker.InitWorker(this);
    }

    public void WorkerRun()
    {
        if (mWorker != null)
        {
            mWorker.StartRun();
            // When the worker comes back, the door animation plays.
            mWorker.BackHome = ShowCloseDoor;
        }
    }
    public void ShowCloseDoor()
    {
        GameObject.GetComponent<Animation>().Play("Attack1");
        GameObject.GetComponent<Animation>().wrapMode = WrapMode.Once;
    }

    public void Happy()
    {
        if (mWorker != null)
        {
            mWorker.Happy();
        }
    }
    #endregion

    #region 新建筑建筑方法

    /// <summary>
    /// 加载建筑信息（新的表现方式建筑）
    /// </summary>
    /// <param name="information">建筑信息</param>
    public override void LoadBuildingInfo(FacilityInformation information)
    {
        return;
    }
    /// <summary>
    /// 设置建筑信息（新的表现方式建筑）
    /// </summary>
    /// <param name="information">建筑信息</param>
    public override void ConstructBuildingInfo(FacilityInformation information)
    {
        return;
    }

    public void StartHunt(int buildingID, int endTime)
    {
        // The target and end time are stored even without a worker; only the animation needs one.
        BuildingId = buildingID;
        BuildingEndTime = endTime;
        if (null != mWorker)
        {
            mWorker.StartHunt();
        }
    }
    public void FinishHunt()
    {
        if (null != mWorker)
        {
            mWorker.FinishHunt();
        }
    }

    public void FreeHuntAfterCollectHunt()
    {
        BuildingId = 0;
        if (null != mWorker)
        {
            mWorker.FreeHuntAfterCollectHunt();
        }
    }
    #endregion

    public void HatchDragonEggStart(Vector3 eggPosition, int endTime)
    {
        // Nothing is stored unless a worker exists. BackHome is replaced by a one-shot handler: it
        // closes the door, clones the worker at the egg position, makes sure the clone has a
        // Worker, starts it hatching, then clears BackHome so it does not run again.
        if (null != mWorker)
        {
            BuildingEndTime = endTime;
            mWorker.StartHatch();
            mWorker.BackHome = () =>
            {
                this.ShowCloseDoor();
                GameObject gItem = GameObject.Instantiate(mWorker.gameObject, eggPosition, Quaternion.identity);
                m_workerCopy = gItem.GetComponent<Worker>();
                if(null == m_workerCopy)
                {
                    m_workerCopy = gItem.AddComponent<Worker>();
                }
                m_workerCopy.Hatching();
                mWorker.BackHome = null;
            };
        }
    }
    public void HatchDragonEggDone()
    {
        // Removes the hatching copy, frees the hut by setting BuildingId to 0, and shows the
        // original worker again before FinishHatch; this requires mWorker.
        if (null != m_workerCopy)
        {
            Object.Destroy(m_workerCopy.gameObject);
            m_workerCopy = null;
        }
        this.ShowCloseDoor();
        BuildingId = 0;
        mWorker.gameObject.SetActive(true);
        mWorker.FinishHatch();
    }

    public void SetWorkerVisible(bool visible)
    {
        // Requires mWorker to exist.
        mWorker.gameObject.SetActive(visible);
    }
}
