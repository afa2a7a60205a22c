/*
 * Keeps the town's currency counts and the per-building stock they imply. Gold and meat are held
 * as town totals (mGoldStockTotal, mMeatStockTotal). Every add, deduction or collection rewrites
 * those totals, and then the AllotGold/AllotMeat pair spreads them across storage buildings above
 * Level 0, capping each at its template capacity. Other currencies are plain counters changed
 * through AddResources and the Reduct helpers, and IsEnoughCurrency and GetResourcesNumber read
 * them through matching switches. Worker huts are tied to upgrading buildings through BuildingId,
 * with 0 meaning free, and FinishUpGradeBuilding releases the hut, recounts workers and awards
 * experience through AddExprince.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 資源， 金幣，血咒石，肉類， 施法力
/// </summary>
public partial class Town
{
    /// <summary>
    /// Copies the current value of each tracked currency into a protocol Checksum object. Gold and
    /// meat come from the town totals, not from the per-building stocks, so the snapshot does not
    /// depend on whether allotment has run.
    /// </summary>
    public SprotoType.common.Checksum GenResourceCheckSum()
    {
        return new SprotoType.common.Checksum()
        {
            crystal = mCrystalNumber,
            gold = mGoldStockTotal,
            meat = mMeatStockTotal,
            blood1 = mBlood1,
            blood2 = mBlood2,
            blood3 = mBlood3,
            blood4 = mBlood4,
            spirit = mSpirit,
			heart = mHeartNumber,
			hero_piece = mHeroPiece,
            activity_point = mActivity_Point,
        };
    }

    /// <summary>
    /// 得到工人ID通过建筑的ID
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetWorkerIdFromFacilityId(int id)
    {
        // Scans the huts for one whose BuildingId matches id and returns that hut's own
        // FacilityId. The result is 0 when the list is null or no hut is bound to that building.
        // Example: hut 12 with BuildingId 40 gives 12 for id 40.
        int _workerId = 0;
        List<WorkerHut> _workerList = WorkerHuts;
        if (_workerList != null)
        {
            for (int i = 0; i < _workerList.Count; i++)
            {
                if (id == _workerList[i].BuildingId)
                {
                    _workerId = _workerList[i].FacilityId;
                    break;
                }
            }
        }
        
        return _workerId;
    }

	/// <summary>
	/// Linear search on the hut's own FacilityId, unlike the method above, which matches
	/// BuildingId. Returns null when no hut has that id.
	/// </summary>
	public WorkerHut GetWorkerHut(int facilityID)
	{
        foreach (WorkerHut h in WorkerHuts)
            if (h.FacilityId == facilityID)
                return h;

        return null;
	}
    private void InitWorker()
    {
        // While a battle player is running, all worker binding is skipped, so huts keep their
        // current assignment until a later call.
        if (GameApp.BattleSystem.Player != null && GameApp.BattleSystem.Player.IsRunning)
        {
            return;
        }

        // First pass: each building in the Upgrade state needs a hut pointing at it. A building
        // that is already covered is skipped, so a second hut is not bound to it.
        foreach (Facility facility in Facilities.Values)
        {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building)
            {
                // The cast assumes that any facility of the Building case is a Building.
                Building building = (Building)facility;
                if (building.BuildingState == EBuildingState.Upgrade)
                {
                    bool check = false;
                    List<WorkerHut> huts = WorkerHuts;
                    foreach (WorkerHut hut in huts)
                    {
                        if (hut.BuildingId == building.FacilityId)
                        {
                            check = true;
                            break;
                        }
                    }
                    if (!check)
                    {
                        // The building is bound only when GetFreeWorkerHut returns a hut;
                        // otherwise the upgrade stays without a worker.
                        WorkerHut hut = GetFreeWorkerHut();
                        if (hut != null)
                        {
                            hut.BuildingId = building.FacilityId;
                        }
                    }
                }
            }
        }
        // Counting runs after the binding pass, so the free count already reflects the huts just
        // assigned. The second pass then lets each worker building show its worker.
        CountWorker();
        foreach (Facility facility in Facilities.Values)
        {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building)
            {
                if (facility.FacilityTemplate.BuildType == EBuildingType.Worker)
                {
                    // Huts are chosen here by BuildType Worker, while CountWorker and FreeWorker
                    // choose them by template Type 6.
                    WorkerHut hut = (WorkerHut)facility;
                    hut.ShowWorker();
                }
            }
        }
    }
    public void CountWorker()
    {
        // Counts building facilities of template Type 6 as huts. Each one adds to the maximum, and
        // those with BuildingId 0 (bound to no building) add to the free count. Example: three
        // huts with one busy gives 2 free out of 3.
        int workerNumber = 0;
        int numberMax = 0;
        foreach (Facility facility in Facilities.Values)
        {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building)
            {
                if (facility.FacilityTemplate.Type == 6)
                {
                    WorkerHut _WorkerHut = (WorkerHut)facility;
                    if (_WorkerHut.BuildingId == 0)
                    {
                        workerNumber++;
                    }
                    ++numberMax;
                }
            }
        }
        // Both counts are replaced rather than accumulated, so calling again after any binding
        // change refreshes them.
        mWorkerNumber = workerNumber;
        mWorkerMaxNumber = numberMax;
    }

    /// <summary>
    /// 释放工人
    /// </summary>
    /// <param name="FacilityId"></param>
    public void FreeWorker(int FacilityId)
    {
        // Resets every hut bound to FacilityId back to 0 (free). It does not recount, so callers
        // follow it with CountWorker, as FinishUpGradeBuilding does.
        foreach (Facility facility in Facilities.Values)
        {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building)
            {
                if (facility.FacilityTemplate.Type == 6)
                {
                    WorkerHut _WorkerHut = (WorkerHut)facility;
                    if (_WorkerHut.BuildingId == FacilityId)
                    {
                        _WorkerHut.BuildingId = 0;
                    }
                }
            }
        }
    }

    private void CountGoldAndMeatStock()
    {
        // Re-spreads the existing totals across the current storage buildings without changing the
        // totals themselves.
        AllotGold(GoldStockTotal);
        AllotMeat(MeatStockTotal);
    }

    public void CountGoldAndMeatMax()
    {
        // Sums the template capacities of buildings above Level 0. Type 1 adds both gold and meat
        // capacity, Type 5 adds only gold, and Type 4 adds only meat. Example: a Type 1 with
        // 1000/1000 plus a Type 5 with 2000 gives a gold max of 3000 and a meat max of 1000.
        int _GoldMax = 0;
        int _MeatMax = 0;
        foreach (Facility facility in Facilities.Values)
        {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building)
            {
                // Buildings at Level 0 add no capacity.
                if (facility.FacilityTemplate.Level > 0)
                {
                    switch (facility.FacilityTemplate.Type)
                    {
                        case 1://王城
                            _GoldMax += facility.FacilityTemplate.CapacityGold;
                            _MeatMax += facility.FacilityTemplate.CapacityMeat;
                            break;
                        case 5://金幣庫
                            _GoldMax += facility.FacilityTemplate.CapacityGold;
                            break;
                        case 4://城堡
                            _MeatMax += facility.FacilityTemplate.CapacityMeat;
                            break;
                    }
                }
            }
        }
        // AddResources clamps against these maxima, and IsFullCurrency and IsEnoughCurrencyPrecent
        // compare with them, so this must be rerun whenever storage buildings change.
        mGoldMax = _GoldMax;
        mMeatMax = _MeatMax;
    }

    /// <summary>
    /// 扣除資源
    /// </summary>
    /// <param name="currencyType"></param>
    /// <param name="number"></param>
    public bool ReductResources(ECurrencyType currencyType, int number, string reason = "unknow", int reason_number = 1)
    {
        // A zero amount succeeds without touching any counter, whatever the type.
        if (number == 0) return true;

        // Each helper returns false and leaves its counter unchanged when the amount is negative
        // or larger than the balance. A type missing from this switch keeps check false.
        bool check = false;
        switch (currencyType)
        {
            case ECurrencyType.Crystal:
                check = ReductCrystal(number, reason, reason_number);
                break;
            case ECurrencyType.Gold:
                check = ReductGold(number);
                break;
            case ECurrencyType.Meat:
                check = ReductMeat(number);
                break;
            case ECurrencyType.Point:
                check = ReductPoint(number);
                break;
            case ECurrencyType.Blood1:
                check = ReductBlood1(number);
                break;
            case ECurrencyType.Blood2:
                check = ReductBlood2(number);
                break;
            case ECurrencyType.Blood3:
                check = ReductBlood3(number);
                break;
            case ECurrencyType.Blood4:
                check = ReductBlood4(number);
                break;
            case ECurrencyType.Spirit:
                check = ReductSpirit(number);
                break;
			case ECurrencyType.Heart:
				check = ReductHeart(number);
				break;
			case ECurrencyType.HeroPiece:
				check = ReductHeroPiece(number);
				break;
            case ECurrencyType.SpeederBuilding1:
                check = ReductSpeederBuilding1(number);
                break;
            case ECurrencyType.SpeederBuilding2:
                check = ReductSpeederBuilding2(number);
                break;
            case ECurrencyType.SpeederBuilding3:
				check = ReductSpeederBuilding3(number);
				break;
            case ECurrencyType.Activity_Point:
                check = ReductActivity_Point(number);
                break;

        }
        return check;
    }
	/// <summary>
	/// Bulk deduction of every currency in the dictionary returned by the reward's Values().
	/// </summary>
	public bool ReductResources(NpcReward resouces)
	{
		bool ret = false;
		Dictionary<ECurrencyType, int> dic = resouces.Values();
		// Affordability of the whole reward is checked before anything is deducted, so the
		// deductions run only when the check passes. The result of each single deduction is not
		// inspected afterwards.
		if(IsEnoughCurrency(resouces))
		{
			foreach(ECurrencyType type in dic.Keys)
			{
                ReductResources(type, dic[type]);
			}
			ret = true;
		}
		return ret;
	}

    /// <summary>
    /// The Blood, Spirit, HeroPiece, SpeederBuilding and Activity_Point helpers below share one
    /// shape: reject a negative amount or one above the balance, otherwise subtract through the
    /// property and return true. Example: Blood1 at 10 with a request of 12 returns false and stays
    /// at 10.
    /// </summary>
    private bool ReductBlood1(int reductBlood1Number)
    {
        if (Blood1 < reductBlood1Number || reductBlood1Number < 0)
        {
            return false;
        }
        Blood1 -= reductBlood1Number;

        return true;
    }
    private bool ReductBlood2(int reductBlood2Number)
    {
        if (Blood2 < reductBlood2Number || reductBlood2Number < 0)
        {
            return false;
        }
        Blood2 -= reductBlood2Number;

        return true;
    }
    private bool ReductBlood3(int reductBlood3Number)
    {
        if (Blood3 < reductBlood3Number || reductBlood3Number < 0)
        {
            return false;
        }
        Blood3 -= reductBlood3Number;

        return true;
    }
    private bool ReductBlood4(int reductBlood4Number)
    {
        if (Blood4 < reductBlood4Number || reductBlood4Number < 0)
        {
            return false;
        }
        Blood4 -= reductBlood4Number;

        return true;
    }
    private bool ReductSpirit(int reductSpiritNumber)
    {
        if (Spirit < reductSpiritNumber || reductSpiritNumber < 0)
        {
            return false;
        }
        Spirit -= reductSpiritNumber;

        return true;
    }

	private bool ReductHeroPiece(int reductHeroPieceNumber)
	{
		if (HeroPiece < reductHeroPieceNumber || reductHeroPieceNumber < 0)
		{
			return false;
		}
		HeroPiece -= reductHeroPieceNumber;
		
		return true;
	}

    private bool ReductSpeederBuilding1(int number)
    {
        if (SpeederBuilding1 < number || number < 0)
        {
            return false;
        }
        SpeederBuilding1 -= number;

        return true;
    }
    private bool ReductSpeederBuilding2(int number)
    {
        if (SpeederBuilding2 < number || number < 0)
        {
            return false;
        }
        SpeederBuilding2 -= number;

        return true;
    }
    private bool ReductSpeederBuilding3(int number)
    {
        if (SpeederBuilding3 < number || number < 0)
        {
            return false;
        }
        SpeederBuilding3 -= number;

        return true;
    }

    private bool ReductActivity_Point(int number)
    {
        if (Activity_Point < number || number < 0)
        {
            return false;
        }
        Activity_Point -= number;

        return true;
    }

    private bool ReductPoint(int reductPointNumber)
    {
        // Point is held on the MagicRoom, so without a room this returns false. The balance check
        // reads PointNumber, and the subtraction goes straight to MagicRoom.PointNumber.
        if (MagicRoom == null) return false;
        if (PointNumber < reductPointNumber || reductPointNumber < 0)
        {
            return false;
        }
        this.MagicRoom.PointNumber -= reductPointNumber;

        return true;
    }
    private bool ReductCrystal(int reductCrystalNumber, string reason = "unknow", int reason_number = 1)
    {
        if (CrystalNumber < reductCrystalNumber || reductCrystalNumber < 0)
        {
            return false;
        }
        CrystalNumber -= reductCrystalNumber;
        return true;
    }
    private bool ReductGold(int reductGoldNumber)
    {
        if (mGoldStockTotal < reductGoldNumber || reductGoldNumber < 0)
        {
            return false;
        }
        // After the total drops, AllotGold rewrites each storage building's stock from the new
        // total. Example: 1000 split over two uncapped stores, minus 200, leaves 400 in each.
        mGoldStockTotal -= reductGoldNumber;
        AllotGold(mGoldStockTotal);
        return true;
    }
    private bool ReductMeat(int reductMeatNumber)
    {
        if (mMeatStockTotal < reductMeatNumber || reductMeatNumber < 0)
        {
            return false;
        }
        // Same as gold: the lowered meat total is re-spread across the meat storage buildings at
        // once.
        mMeatStockTotal -= reductMeatNumber;
        AllotMeat(mMeatStockTotal);
        return true;
    }

    /// <summary>
    /// 计算资源差额
    /// </summary>
    /// <param name="currencyType">类型</param>
    /// <param name="number">数量</param>
    /// <returns></returns>
    public int ResourcesDvalue(ECurrencyType currencyType, int number)
    {
        // Returns how much is missing, as the requested amount minus the amount held. A positive
        // value means short; zero or negative means enough. Example: a need of 500 gold with 320
        // held gives 180. Only Crystal, Gold, Meat and Blood1 are compared; every other type
        // returns 0.
        switch (currencyType)
        {
            case ECurrencyType.Crystal:
                return number - CrystalNumber;
            case ECurrencyType.Gold:
                return number - mGoldStockTotal;
            case ECurrencyType.Meat:
                return number - mMeatStockTotal;
            case ECurrencyType.Blood1:
                return number - mBlood1;
        }
        return 0;
    }

    /// <summary>
    /// 达到比例
    /// </summary>
    /// <param name="currencyType"></param>
    /// <param name="precent"></param>
    /// <returns></returns>
    public bool IsEnoughCurrencyPrecent(ECurrencyType currencyType, float precent)
    {
        // Compares the storage fill ratio with precent, given as a fraction. Example: 750 gold
        // with a max of 1000 is 0.75, so a precent of 0.7 gives true. Types other than Gold and
        // Meat give false.
        switch (currencyType)
        {
            case ECurrencyType.Gold:
                return mGoldStockTotal / (float)mGoldMax >= precent;
            case ECurrencyType.Meat:
                return mMeatStockTotal / (float)mMeatMax >= precent;
        }
        return false;
    }
    /// <summary>
    /// 增加资源
    /// </summary>
    /// <param name="currencyType">资源类型</param>
    /// <param name="number">数量</param>
    public void AddResources(ECurrencyType currencyType, int number, bool isTips = true, string reason = "unknow")
    {
        // Zero is ignored quietly, and negative amounts are logged as errors and ignored, so this
        // method never lowers a balance.
        if (number <= 0)
        {
            if (number < 0)
            {
                // The log carries the type and the amount so the bad call can be traced.
                Debug.LogError("AddResources " + currencyType + ":" + number);
            }
            return;
        }
        switch (currencyType)
        {
            case ECurrencyType.Crystal:
                CrystalNumber += number;
                break;
            case ECurrencyType.Gold:
                mGoldStockTotal += number;
                // Gold above GoldMax is dropped, not kept. Example: with a max of 5000 and 4800
                // held, adding 500 leaves 5000.
                if (mGoldStockTotal > GoldMax)
                {
                    mGoldStockTotal = GoldMax;
                }
                // The task system receives the new clamped total, and then AllotGold spreads that
                // total over the buildings.
                GameApp.TaskSystem.AddPoint(ETaskType.StorageResources, 3, mGoldStockTotal);
                AllotGold(mGoldStockTotal);
                break;
            case ECurrencyType.Meat:
                mMeatStockTotal += number;
                if (mMeatStockTotal > MeatMax)
                {
                    mMeatStockTotal = MeatMax;
                }
                GameApp.TaskSystem.AddPoint(ETaskType.StorageResources, 4, mMeatStockTotal);
                AllotMeat(mMeatStockTotal);
                break;
            case ECurrencyType.Blood1:
                Blood1 += number;
                break;
            case ECurrencyType.Blood2:
                Blood2 += number;
                break;
            case ECurrencyType.Blood3:
                Blood3 += number;
                break;
            case ECurrencyType.Blood4:
                Blood4 += number;
                break;
            case ECurrencyType.Spirit:
                Spirit += number;
                break;
            case ECurrencyType.HeroPiece:
                HeroPiece += number;
                break;
            case ECurrencyType.SpeederBuilding1:
                SpeederBuilding1 += number;
                break;
            case ECurrencyType.SpeederBuilding2:
                SpeederBuilding2 += number;
                break;
            case ECurrencyType.SpeederBuilding3:
                SpeederBuilding3 += number;
                break;
            case ECurrencyType.VIP_Point:
                VipPointShow += number;
                break;
            case ECurrencyType.VIP_Times:
                // VIP time is passed with its raw number to the player town's VIPActive rather
                // than kept in a counter here.
                GameApp.GameWorld.PlayerTown.VIPActive(number);
                break;
            case ECurrencyType.Activity_Point:
                Activity_Point += number;
                break;
            case ECurrencyType.Point:
                // Point goes to MagicRoom.AddPointNumber, so MagicRoom must exist whenever Point
                // is added.
                MagicRoom.AddPointNumber(number);
                break;
            case ECurrencyType.SummonKey_1:
            case ECurrencyType.SummonKey_2:
            case ECurrencyType.SummonKey_3:
            case ECurrencyType.HeroExpPotion_1:
            case ECurrencyType.HeroExpPotion_2:
            case ECurrencyType.HeroExpPotion_3:
                // These types are handed to the item system, and isTips is set to false, so this
                // method shows no reward tip for them.
                GameApp.ItemSystem.AddResource(currencyType, number);
                isTips = false;
                break;
        }
        if (isTips)
        {
            // The tip icon defaults to the enum name. The branches below override it for
            // Activity_Point (template icon) and for Item and ItemNew (a fixed icon name).
            string icon = currencyType.ToString();

            if(currencyType == ECurrencyType.Activity_Point)
            {
                var template = GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Activity_Point);
                icon = template.SmallIcon;
            }

            if(currencyType == ECurrencyType.Item)
            {
                icon = "MercenaryIcon_1";
            }

            if(currencyType == ECurrencyType.ItemNew)
            {
                icon = "MercenaryIcon_1";
            }

            if(currencyType == ECurrencyType.SummonKey_1 || currencyType == ECurrencyType.SummonKey_2 || currencyType == ECurrencyType.SummonKey_3 ||
               currencyType == ECurrencyType.HeroExpPotion_1 || currencyType == ECurrencyType.HeroExpPotion_2 || currencyType == ECurrencyType.HeroExpPotion_3)
            {
                var template = GameApp.ItemSystem.GetResourceTemplate(currencyType);
                // Item-backed types take both the small icon and the atlas name from their
                // resource template.
                GameApp.GameGui.AddTips(ETipsType.GetRewards, template.SmallIcon, number.ToString(),template.AtlasName);
            }
            else if (currencyType == ECurrencyType.VIP_Times)
            {
                // The amount is read as seconds and converted to whole days by integer division.
                // Example: 259200 gives 3, and anything under 86400 shows 0.
                int day = number / 60 / 60 / 24;
                string dayStr = day.ToString();
                // If the localized format throws, the stack trace is logged and the finally block
                // still shows the tip with the plain day number.
                try
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    dayStr = stringBuilder.AppendFormat(Localization.Get("VIP_TimeUnit"), day.ToString()).ToString();
                }
                catch (System.Exception e)
                { 
                    Debug.LogError(e.StackTrace);
                }
                finally
                { 
                    GameApp.GameGui.AddTips(ETipsType.GetRewards, icon, dayStr);
                }
            }
            else
            {
                GameApp.GameGui.AddTips(ETipsType.GetRewards, icon, number.ToString());
            }
        }
    }

    /// <summary>
    /// 分配金幣
    /// </summary>
    /// <param name="totalGoldNumber"></param>
    private int AllotGold(int totalGoldNumber)
    {
        // Gathers buildings above Level 0 of Type 1 and Type 5, the same set CountGoldAndMeatMax
        // sums for gold capacity, and then lets the overload divide the total among them.
        List<Facility> goldStocks = new List<Facility>();

        //自动更新各建筑金币
        foreach (Facility facility in Facilities.Values)
        {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building)
            {
                if (facility.FacilityTemplate.Level > 0)
                {
                    switch (facility.FacilityTemplate.Type)
                    {
                        case 1://王城
                        case 5://金幣庫
                            goldStocks.Add(facility);
                            break;
                    }
                }
            }
        }
        return AllotGold(totalGoldNumber, goldStocks);
    }
    private int AllotGold(int totalGoldNumber, List<Facility> goldStocks)
    {
        // With no buildings left, the whole amount comes back as undistributed. In a recursive
        // call, this is the gold that exceeded every capacity.
        if (goldStocks.Count <= 0)
        {
            return totalGoldNumber;
        }
        // Computes an even share per building by integer division. Any building whose capacity is
        // below that share is filled to capacity, its capacity is subtracted from the total, and
        // it drops out of the next round.
        int goldNumber = totalGoldNumber / goldStocks.Count;

        bool reCount = false;
        List<Facility> removeFacility = new List<Facility>();
        foreach (Facility facility in goldStocks)
        {
            switch (facility.FacilityTemplate.Type)
            {
                // Type 1 is cast to Palace and Type 5 to Storage, and the GoldStock of each is
                // set.
                case 1://王城
                    if (goldNumber > facility.FacilityTemplate.CapacityGold)
                    {
                        Palace palace = (Palace)facility;
                        palace.GoldStock = facility.FacilityTemplate.CapacityGold;
                        totalGoldNumber -= palace.GoldStock;
                        removeFacility.Add(facility);
                        reCount = true;
                    }
                    break;
                case 5://金幣庫
                    if (goldNumber > facility.FacilityTemplate.CapacityGold)
                    {
                        Storage gold = (Storage)facility;
                        gold.GoldStock = facility.FacilityTemplate.CapacityGold;
                        totalGoldNumber -= gold.GoldStock;
                        removeFacility.Add(facility);
                        reCount = true;
                    }
                    break;
            }
        }
        // Capped buildings are removed after the loop, because the list cannot change while it is
        // being enumerated.
        foreach (Facility facility in removeFacility)
        {
            goldStocks.Remove(facility);
        }

        // Removing capped buildings raises the share for the rest, so the split repeats until no
        // building overflows. Example: 1000 over a Type 1 capped at 300 and a Type 5 capped at
        // 1000 gives a share of 500; the Type 1 gets 300, then 700 goes to the Type 5 and 0 is
        // returned. With 2000 instead, the Type 5 is also capped and 700 is returned.
        if (reCount)
        {
            return AllotGold(totalGoldNumber, goldStocks);
        }
        // Final round: every remaining building gets the same share. The remainder of the division
        // (for example 1 out of 1001 over two buildings) is not written to any building, while the
        // town total keeps it.
        if (goldStocks.Count > 0)
        {
            goldNumber = totalGoldNumber / goldStocks.Count;
            foreach (Facility facility in goldStocks)
            {
                switch (facility.FacilityTemplate.Type)
                {
                    case 1://王城
                        Palace palace = (Palace)facility;
                        palace.GoldStock = goldNumber;
                        break;
                    case 5://金幣庫
                        Storage gold = (Storage)facility;
                        gold.GoldStock = goldNumber;
                        break;
                }
            }
            return 0;
        }
        return 0;
    }
    /// <summary>
    /// 分配肉类
    /// </summary>
    /// <param name="totalMeatNumber"></param>
    private int AllotMeat(int totalMeatNumber)
    {
        // The meat set is buildings above Level 0 of Type 1 and Type 4, matching the meat capacity
        // summed in CountGoldAndMeatMax.
        List<Facility> meatStocks = new List<Facility>();

        //自动更新各建筑肉类量
        foreach (Facility facility in Facilities.Values)
        {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building)
            {
                if (facility.FacilityTemplate.Level > 0)
                {
                    switch (facility.FacilityTemplate.Type)
                    {
                        case 1://王城
                        case 4://城堡
                            meatStocks.Add(facility);
                            break;
                    }
                }
            }
        }

        return AllotMeat(totalMeatNumber, meatStocks);
    }

    private int AllotMeat(int totalMeatNumber, List<Facility> meatStocks)
    {
        if (meatStocks.Count <= 0)
        {
            return totalMeatNumber;
        }
        // Uses the same capping and repeated split as the gold overload, with CapacityMeat and
        // MeatStock in place of the gold fields.
        int meatNumber = totalMeatNumber / meatStocks.Count;

        bool reCount = false;
        List<Facility> removeFacility = new List<Facility>();
        foreach (Facility facility in meatStocks)
        {
            switch (facility.FacilityTemplate.Type)
            {
                case 1://王城
                    if (meatNumber > facility.FacilityTemplate.CapacityMeat)
                    {
                        Palace palace = (Palace)facility;
                        palace.MeatStock = facility.FacilityTemplate.CapacityMeat;
                        totalMeatNumber -= palace.MeatStock;
                        removeFacility.Add(facility);
                        reCount = true;
                    }
                    break;
                case 4://城堡
                    if (meatNumber > facility.FacilityTemplate.CapacityMeat)
                    {
                        // Type 4 buildings are cast to Storage here, just as Type 5 buildings are
                        // for gold.
                        Storage meat = (Storage)facility;
                        meat.MeatStock = facility.FacilityTemplate.CapacityMeat;
                        totalMeatNumber -= meat.MeatStock;
                        removeFacility.Add(facility);
                        reCount = true;
                    }
                    break;
            }
        }
        foreach (Facility facility in removeFacility)
        {
            meatStocks.Remove(facility);
        }

        if (reCount)
        {
            return AllotMeat(totalMeatNumber, meatStocks);
        }
        if (meatStocks.Count > 0)
        {
            meatNumber = totalMeatNumber / meatStocks.Count;
            foreach (Facility facility in meatStocks)
            {
                switch (facility.FacilityTemplate.Type)
                {
                    case 1://王城
                        Palace palace = (Palace)facility;
                        palace.MeatStock = meatNumber;
                        break;
                    case 4://城堡
                        Storage meat = (Storage)facility;
                        meat.MeatStock = meatNumber;
                        break;
                }
            }
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// 收集金币
    /// </summary>
    /// <param name="collectGold"></param>
    /// <returns></returns>
    public int CollectGold(int collectGold)
    {
        // Non-positive amounts return 0 with no change to the total and no tip.
        if (collectGold <= 0)
        {
            return 0;
        }
        mGoldStockTotal += collectGold;
        // remainGold is what no building could hold after allotment, and when it is above 0 the
        // total is pinned to GoldMax. Example: 2800 held plus 500 collected, with room for 3000,
        // returns 300; the total becomes 3000 and the tip shows 200.
        int remainGold = AllotGold(mGoldStockTotal);
        if (remainGold > 0)
        {
            mGoldStockTotal = GoldMax;
        }
        if (collectGold - remainGold > 0)
        {
            // The tip shows the collected amount minus the overflow, and nothing when that
            // difference is not positive.
            GameApp.GameGui.AddTips(ETipsType.GetRewards, "Gold", (collectGold - remainGold) + string.Empty);
        }
        return remainGold;
    }
    /// <summary>
    /// 收集肉类
    /// </summary>
    /// <param name="collectMeat"></param>
    /// <returns></returns>
    public int CollectMeat(int collectMeat)
    {
        if (collectMeat <= 0)
        {
            return 0;
        }
        mMeatStockTotal += collectMeat;
        // Same flow as CollectGold: overflow beyond every meat capacity pins the total to MeatMax
        // and is returned.
        int remainMeat = AllotMeat(mMeatStockTotal);
        if (remainMeat > 0)
        {
            mMeatStockTotal = MeatMax;
        }
        if (collectMeat - remainMeat > 0)
        {
            GameApp.GameGui.AddTips(ETipsType.GetRewards, "Meat", (collectMeat - remainMeat) + string.Empty);
        }
        return remainMeat;
    }

    public void CountProductHour()
    {
        // Sums the hourly output of GoldMine and MeatMine buildings, routed by each mine's
        // ProductCurrencyType. Each mine's CountProductHour is scaled by GetMineEfficiency(true)
        // and cut to an int before adding, so fractions are dropped per mine, not once on the
        // total.
        int productGold = 0;
        int productMeat = 0;

        foreach (Facility facility in Facilities.Values)
        {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building)
            {
                if (facility.FacilityTemplate.BuildType == EBuildingType.GoldMine ||
                    facility.FacilityTemplate.BuildType == EBuildingType.MeatMine)
                {
                    Mine mine = (Mine)facility;
                    switch (mine.FacilityTemplate.ProductCurrencyType)
                    {
                        case ECurrencyType.Gold:
                            productGold += (int)(mine.CountProductHour() * mine.GetMineEfficiency(true));
                            break;
                        case ECurrencyType.Meat:
                            productMeat += (int)(mine.CountProductHour() * mine.GetMineEfficiency(true));
                            break;
                    }
                }
            }
        }

        mProductGoldHour = productGold;
        mProductMeatHour = productMeat;
    }

    public void AddExprince(int exp)
    {
        // Experience carries over. On reaching the threshold for the current level, that threshold
        // is subtracted and the level rises.
        ExpNumber += exp;
        if (ExpNumber >= GameWorld.GetExpMaxByLevelUp(PlayerLevel))
        {
            ExpNumber -= GameWorld.GetExpMaxByLevelUp(PlayerLevel);
            PlayerLevel++;

            // The zero-amount call repeats the check at the new level, so one large gain can cover
            // several levels. Example: with a threshold of 100 at level 3 and 200 at level 4,
            // holding 90 and adding 250 gives 340, then 240 at level 4, then 40 at level 5.
            AddExprince(0);

            // Each level gained, including the inner recursive ones, opens the level-up panel,
            // writes the level to LocalSaved, saves the file, and notifies the level package when
            // one is present.
            GameApp.GameGui.OpenUI(EUiPanel.UserLevelUP);

            LocalSaved.Instance.PlayerLevel = PlayerLevel;
            LocalSaved.Instance.SavedFile();

            if (GameApp.ActivitiesSystem != null && GameApp.ActivitiesSystem.LevelPackage != null)
            {
                GameApp.ActivitiesSystem.LevelPackage.LevelUp();
            }
        }
    }

    /// <summary>
    /// 是否充足资源
    /// </summary>
    /// <param name="currencyType"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool IsEnoughCurrency(ECurrencyType currencyType, int value)
    {
        // Negative requests are never affordable. Types missing from the switch keep current at 0,
        // so only a request of 0 passes for them.
        if (value < 0)
        {
            return false;
        }
        int current = 0;
        switch (currencyType)
        {
            case ECurrencyType.Crystal:
                current = CrystalNumber;
                break;
            case ECurrencyType.Gold:
                current = GoldStockTotal;
                break;
            case ECurrencyType.Meat:
                current = MeatStockTotal;
                break;
            case ECurrencyType.Point:
                current = PointNumber;
                break;
            case ECurrencyType.Blood1:
                current = Blood1;
                break;
            case ECurrencyType.Blood2:
                current = Blood2;
                break;
            case ECurrencyType.Blood3:
                current = Blood3;
                break;
            case ECurrencyType.Blood4:
                current = Blood4;
                break;
            case ECurrencyType.Spirit:
                current = Spirit;
                break;
			case ECurrencyType.Heart:
				current = HeartNumber;
				break;
			case ECurrencyType.HeroPiece:
				current = HeroPiece;
				break;
            case ECurrencyType.SpeederBuilding1:
                current = SpeederBuilding1;
                break;
            case ECurrencyType.SpeederBuilding2:
                current = SpeederBuilding2;
                break;
            case ECurrencyType.SpeederBuilding3:
                current = SpeederBuilding3;
                break;
            case ECurrencyType.Activity_Point:
                current = Activity_Point;
                break;
        }

        return current >= value ? true : false;
    }
    
    /// <summary>
    /// 是否充足资源
    /// </summary>
    /// <param name="resouces"></param>
    /// <returns></returns>
    public bool IsEnoughCurrency(NpcReward resouces)
    {
        // Only reward fields above zero are checked, and the first shortfall returns false.
        // Experience, keys and items in the reward are not checked here.
        if (resouces.mCrystal > 0)
            if (!IsEnoughCurrency(ECurrencyType.Crystal, resouces.mCrystal))
                return false;

        if (resouces.mGold > 0)
            if (!IsEnoughCurrency(ECurrencyType.Gold, resouces.mGold))
                return false;

		if(resouces.mMeat > 0)
			if(!IsEnoughCurrency(ECurrencyType.Meat, resouces.mMeat))
				return false;

        if (resouces.mBoold_1 > 0)
            if (!IsEnoughCurrency(ECurrencyType.Blood1, resouces.mBoold_1))
                return false;

        if (resouces.mBoold_2 > 0)
            if (!IsEnoughCurrency(ECurrencyType.Blood2, resouces.mBoold_2))
                return false;

		if(resouces.mBoold_3 > 0)
			if(!IsEnoughCurrency(ECurrencyType.Blood3, resouces.mBoold_3))
				return false;

		if(resouces.mBoold_4 > 0)
			if(!IsEnoughCurrency(ECurrencyType.Blood4, resouces.mBoold_4))
				return false;

		if(resouces.mHeart > 0)
			if(!IsEnoughCurrency(ECurrencyType.Heart, resouces.mHeart))
				return false;

		if(resouces.mHeroPiece > 0)
			if(!IsEnoughCurrency(ECurrencyType.HeroPiece, resouces.mHeroPiece))
				return false;

        if (resouces.mSpirit > 0)
			if(!IsEnoughCurrency(ECurrencyType.Spirit, resouces.mSpirit))
				return false;

        if (resouces.mSpeederBuilding_1 > 0)
            if (!IsEnoughCurrency(ECurrencyType.SpeederBuilding1, resouces.mSpeederBuilding_1))
                return false;

        if (resouces.mSpeederBuilding_2 > 0)
            if (!IsEnoughCurrency(ECurrencyType.SpeederBuilding2, resouces.mSpeederBuilding_2))
                return false;

        if (resouces.mSpeederBuilding_3 > 0)
            if (!IsEnoughCurrency(ECurrencyType.SpeederBuilding3, resouces.mSpeederBuilding_3))
                return false;

        if (resouces.mActivity_Point > 0)
            if (!IsEnoughCurrency(ECurrencyType.Activity_Point, resouces.mActivity_Point))
                return false;
        return true;
    }

    /// <summary>
    /// 得到资源数量
    /// </summary>
    /// <param name="currencyType"></param>
    /// <returns></returns>
    public int GetResourcesNumber(ECurrencyType currencyType)
    {
        // Types not listed in the switch return 0.
        int current = 0;
        switch (currencyType)
        {
            case ECurrencyType.Crystal:
                current = CrystalNumber;
                break;
            case ECurrencyType.Gold:
                current = GoldStockTotal;
                break;
            case ECurrencyType.Meat:
                current = MeatStockTotal;
                break;
            case ECurrencyType.Point:
                current = PointNumber;
                break;
            case ECurrencyType.Blood1:
                current = Blood1;
                break;
            case ECurrencyType.Blood2:
                current = Blood2;
                break;
            case ECurrencyType.Blood3:
                current = Blood3;
                break;
            case ECurrencyType.Blood4:
                current = Blood4;
                break;
            case ECurrencyType.Spirit:
                current = Spirit;
                break;
			case ECurrencyType.Heart:
				current = HeartNumber;
				break;
			case ECurrencyType.HeroPiece:
				current = HeroPiece;
				break;
            case ECurrencyType.SpeederBuilding1:
                current = SpeederBuilding1;
                break;
            case ECurrencyType.SpeederBuilding2:
                current = SpeederBuilding2;
                break;
            case ECurrencyType.SpeederBuilding3:
                current = SpeederBuilding3;
                break;
            case ECurrencyType.Activity_Point:
                current = Activity_Point;
                break;
        }
        return current;
    }
    /// <summary>
    /// 扣除心
    /// </summary>
    /// <param name="number">數量</param>
    /// <returns></returns>
    public bool ReductHeart(int number)
    {
        // Having enough hearts is the only condition checked. When the count is exactly 5 before
        // deducting, HeartStartTime is stamped with GameApp.GameSystemTime; at any other count the
        // existing stamp is kept.
        if (HeartNumber >= number)
        {
            if (HeartNumber == 5)
            {
                HeartStartTime = GameApp.GameSystemTime;
            }
            HeartNumber -= number;
            Debug.Log("Reduct heart :" + HeartNumber + " ? " + HeartStartTime);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 满了
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool IsFullCurrency(ECurrencyType type)
    {
        // Only Gold and Meat can report full, measured against the maxima from
        // CountGoldAndMeatMax. Crystal and every other type return false.
        switch(type)
        {
            case ECurrencyType.Crystal:
                break;
            case ECurrencyType.Gold:
                if (mGoldStockTotal >= mGoldMax)
                {
                    return true;
                }
                break;
            case ECurrencyType.Meat:
                if (mMeatStockTotal >= mMeatMax)
                {
                    return true;
                }
                break;
        }
        return false;
    }

    public void AddNpcResource(NpcReward reward, string reason = "unknow")
    {
        // Each positive field goes through AddResources with tips on, so gold and meat are clamped
        // to their maxima. Experience goes through AddExprince and hearts through AddHeart
        // instead.
        if (reward.mGold > 0)
        {
            AddResources(ECurrencyType.Gold, reward.mGold, true, reason);
        }
        if (reward.mMeat > 0)
        {
            AddResources(ECurrencyType.Meat, reward.mMeat, true, reason);
        }
        if (reward.mCrystal > 0)
        {
            AddResources(ECurrencyType.Crystal, reward.mCrystal, true, reason); ;
        }
        if (reward.mPlayerExp > 0)
        {
            AddExprince(reward.mPlayerExp);
        }
        if (reward.mBoold_1 > 0)
        {
            AddResources(ECurrencyType.Blood1, reward.mBoold_1, true, reason);
        }
        if (reward.mBoold_2 > 0)
        {
            AddResources(ECurrencyType.Blood2, reward.mBoold_2, true, reason);
        }
        if (reward.mBoold_3 > 0)
        {
            AddResources(ECurrencyType.Blood3, reward.mBoold_3, true, reason);
        }
        if (reward.mBoold_4 > 0)
        {
            AddResources(ECurrencyType.Blood4, reward.mBoold_4, true, reason);
        }
        if (reward.mSpirit > 0)
        {
            AddResources(ECurrencyType.Spirit, reward.mSpirit, true, reason);
        }
        if (reward.mHeart > 0)
        {
            AddHeart(reward.mHeart, true, true);
        }
        if (reward.mSpeederBuilding_1 > 0)
        {
            AddResources(ECurrencyType.SpeederBuilding1, reward.mSpeederBuilding_1, true, reason);
        }
        if (reward.mSpeederBuilding_2 > 0)
        {
            AddResources(ECurrencyType.SpeederBuilding2, reward.mSpeederBuilding_2, true, reason);
        }
        if (reward.mSpeederBuilding_3 > 0)
        {
            AddResources(ECurrencyType.SpeederBuilding3, reward.mSpeederBuilding_3, true, reason);
        }
        if (reward.mHeroPiece > 0)
        {
            AddResources(ECurrencyType.HeroPiece, reward.mHeroPiece, true, reason);
        }
        if (reward.mActivity_Point > 0)
        {
            AddResources(ECurrencyType.Activity_Point, reward.mActivity_Point, true, reason);
        }

        if (reward.m_normalKey > 0)
        {
            AddResources(ECurrencyType.SummonKey_1, reward.m_normalKey, true, reason);
        }

        if (reward.m_goldKey > 0)
        {
            AddResources(ECurrencyType.SummonKey_2, reward.m_goldKey, true, reason);
        }

        if (reward.m_heroKey > 0)
        {
            AddResources(ECurrencyType.SummonKey_3, reward.m_heroKey, true, reason);
        }

        // The item list is read for its Count, so the reward's mItems must not be null.
        if(reward.mItems.Count > 0)
        {
            GameApp.ItemSystem.AddItems(reward.mItems);
        }
  
    }

    /// <summary>
    /// 加入升级建筑列表
    /// </summary>
    /// <param name="building"></param>
    public void AddUpGradeBuilding(Building building)
    {
        // Keeps the list free of duplicates, so FinishUpGradeBuilding handles a building at most
        // once per upgrade.
        if (!UpGradeBuildings.Contains(building))
        {
            UpGradeBuildings.Add(building);
        }
    }

    public void FinishUpGradeBuilding(Building building)
    {
        // A building that is not in the upgrade list is ignored, so a second call for the same
        // building does nothing.
        if (UpGradeBuildings.Contains(building))
        {
            UpGradeBuildings.Remove(building);
            // DragonLair upgrades give no player experience. Other buildings award their template
            // ExperienceValue, which may trigger level-ups.
            if(building.BuildingType != EBuildingType.DragonLair)
            {
                AddExprince(building.FacilityTemplate.ExperienceValue);
            }
            // If the finished building is the one currently selected, its location is saved,
            // camera movement is stopped, and the arrow and build-function panels are closed
            // before FinishUpGrade runs.
            if (GameApp.GameGui.ChoisedFacility == building)
            {
                GameApp.GameGui.OnSaveFacilityNewLocation();
                if (GameApp.GameGui.OnMoveCamera != null)
                    GameApp.GameGui.OnMoveCamera(false);
                GameApp.GameGui.CloseUI(EUiPanel.Arrows);
                GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
            }

            building.FinishUpGrade(true);

            // The hut is released before the recount, so the worker shows as free at once.
            FreeWorker(building.FacilityId);
            CountWorker();
            CheckChangeBuilding(building);
            CheckAchievement(building);
            FlyExp(building);
            if (building.FacilityTemplate.BuildType != EBuildingType.Palace)
            {
                // The MainMenu panel is cast and used directly, so it must exist when any upgrade
                // other than a Palace finishes.
                MainMenuController controller = (MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu);
                controller.ExpValue.transform.parent.GetComponent<NumberTrance>().UpdateAnimation();
            }
        }
    }

    // 狩猎完成
    public void FinishHunt(Building build,int workerHutBID)
    {
        // Unlike FinishUpGradeBuilding, this only removes the building from the upgrade list, with
        // no experience and no worker recount. It then hands completion to the hut whose
        // FacilityId is workerHutBID, which must exist.
        UpGradeBuildings.Remove(build);
        WorkerHut work = GetWorkerHut(workerHutBID);
        work.FinishHunt();
    }
}
