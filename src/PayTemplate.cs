/*
 * Holds payment product configuration: each sheet row of 43 columns becomes one object stored in
 * the static msTemplates table under its TemplateID. Static lazy views filter that table to rows
 * whose purchase type matches CommonSettings.ServerType. ProductIdDic and PayCrystalList are keyed
 * by ProductId, PackageList and MonthCardList by Name, and the last three are also restricted by
 * product type. Each view is built on first read and kept until ClearPartial nulls it, which Clear
 * does on every reload. SetPriceLocal writes a display price onto a template found through
 * ProductIdDic; since the views hold the same objects as msTemplates, that price shows through
 * every lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PayTemplate : IConfigTemplate
{
    private int mTemplateID;
    private int mPurchaseType;
    private string mName;
    private int mNameParam;
    private int mProductType;
    private int mSpendingLevel;
    private int mVPCategory;
    private int mVPLifeTime;
    private int mVPRule_ID;
    private int mVPRule_TU;
    private int mVPRule_TN;
    private string mVPContent_Resources;
    private string mVPContent_Resources_lua;
    private int mVPContent_Worker;
    private int mVPContent_HeroType;
    /// <summary>
    /// The three list fields each get exactly three entries from the row constructor;
    /// mVPImageAtlas_Big and mVPImage_Big are parallel, so index i pairs an atlas id with an image
    /// name.
    /// </summary>
    private List<int> mVPImageAtlas_Big = new List<int>();
    private List<string> mVPImage_Big = new List<string>();
    private List<string> mVPNumber_ = new List<string>();
    private string mVPImage_Small;
    private string mVPDescriptionKey;
    private string mVPTittleKey;
    private string mProductId;
    private int mOrder;
    private int mCrystal;
    private string mPrice;
    private string mPhoto;
    private int mDisable;
    private int mGiftCrystal;
    private string mTagType;
    private int mFirstGiftType;
    private int mFirstGift;
    private int mPurchaseGiftType;
    private int mPurchaseGift;
    private int mGAPrice;
    private float mDiscount;
    private int mTriggerLv;
    private int mMonthCardId;

    /// <summary>
    /// Used only to create msInstance.
    /// </summary>
    private PayTemplate()
    {
    }

    private PayTemplate(int TemplateID, int PurchaseType, string Name, int NameParam, int ProductType, int SpendingLevel, int VPCategory
                        , int VPLifeTime, int VPRule_ID, int VPRule_TU, int VPRule_TN, string VPContent_Resources, string VPContent_Resources_lua
                        , int VPContent_Worker, int VPContent_HeroType, int VPImageAtlas_Big1, string VPImage_Big1, int VPImageAtlas_Big2
                        , string VPImage_Big2, int VPImageAtlas_Big3, string VPImage_Big3, string VPNumber_1, string VPNumber_2, string VPNumber_3
                        , string VPImage_Small, string VPDescriptionKey, string VPTittleKey, string ProductId, int Order, int Crystal, string Price
                        , string Photo, int Disable, int GiftCrystal, string TagType, int FirstGiftType, int FirstGift, int PurchaseGiftType
                        , int PurchaseGift, int GAPrice, float Discount, int TriggerLv, int MonthCardId)
    {
        mTemplateID = TemplateID;
        mPurchaseType = PurchaseType;
        mName = Name;
        mNameParam = NameParam;
        mProductType = ProductType;
        mSpendingLevel = SpendingLevel;
        mVPCategory = VPCategory;
        mVPLifeTime = VPLifeTime;
        mVPRule_ID = VPRule_ID;
        mVPRule_TU = VPRule_TU;
        mVPRule_TN = VPRule_TN;
        mVPContent_Resources = VPContent_Resources;
        mVPContent_Resources_lua = VPContent_Resources_lua;
        mVPContent_Worker = VPContent_Worker;
        mVPContent_HeroType = VPContent_HeroType;
        // Atlas and image entries are added alternately to keep the two lists index-aligned.
        mVPImageAtlas_Big.Add(VPImageAtlas_Big1);
        mVPImage_Big.Add(VPImage_Big1);
        mVPImageAtlas_Big.Add(VPImageAtlas_Big2);
        mVPImage_Big.Add(VPImage_Big2);
        mVPImageAtlas_Big.Add(VPImageAtlas_Big3);
        mVPImage_Big.Add(VPImage_Big3);
        // VPNumber_1 to VPNumber_3 land at indexes 0 to 2 in column order.
        mVPNumber_.Add(VPNumber_1);
        mVPNumber_.Add(VPNumber_2);
        mVPNumber_.Add(VPNumber_3);
        mVPImage_Small = VPImage_Small;
        mVPDescriptionKey = VPDescriptionKey;
        mVPTittleKey = VPTittleKey;
        mProductId = ProductId;
        mOrder = Order;
        mCrystal = Crystal;
        mPrice = Price;
        mPhoto = Photo;
        mDisable = Disable;
        mGiftCrystal = GiftCrystal;
        mTagType = TagType;
        mFirstGiftType = FirstGiftType;
        mFirstGift = FirstGift;
        mPurchaseGiftType = PurchaseGiftType;
        mPurchaseGift = PurchaseGift;
        mGAPrice = GAPrice;
        mDiscount = Discount;
        mTriggerLv = TriggerLv;
        mMonthCardId = MonthCardId;
    }

    public int TemplateID {
        get {
            return mTemplateID;
        }
    }
    public int PurchaseType {
        get {
            return mPurchaseType;
        }
    }
    public string Name {
        get {
            return mName;
        }
    }
    public int NameParam {
        get {
            return mNameParam;
        }
    }
    public int ProductType {
        get {
            return mProductType;
        }
    }
    public int SpendingLevel {
        get {
            return mSpendingLevel;
        }
    }
    public int VPCategory {
        get {
            return mVPCategory;
        }
    }
    public int VPLifeTime {
        get {
            return mVPLifeTime;
        }
    }
    public int VPRule_ID {
        get {
            return mVPRule_ID;
        }
    }
    public int VPRule_TU {
        get {
            return mVPRule_TU;
        }
    }
    public int VPRule_TN {
        get {
            return mVPRule_TN;
        }
    }
    public string VPContent_Resources {
        get {
        	return mVPContent_Resources;
        }
    }
    public string VPContent_Resources_lua {
        get {
        	return mVPContent_Resources_lua;
        }
    }
    public int VPContent_Worker {
        get {
        	return mVPContent_Worker;
        }
    }
    public int VPContent_HeroType {
        get {
        	return mVPContent_HeroType;
        }
    }
    public List<int> VPImageAtlas_Bigs {
		get{
            return mVPImageAtlas_Big;
        }
    }
    public List<string> VPImage_Bigs {
		get{
            return mVPImage_Big;
        }
    }
    public List<string> VPNumber_s {
		get{
            return mVPNumber_;
        }
    }
    public string VPImage_Small {
        get {
            return mVPImage_Small;
        }
    }
    public string VPDescriptionKey {
        get {
            return mVPDescriptionKey;
        }
    }
    public string VPTittleKey {
        get {
            return mVPTittleKey;
        }
    }
    public string ProductId {
        get {
            return mProductId;
        }
    }
    public int Order {
        get {
            return mOrder;
        }
    }
    public int Crystal {
        get {
            return mCrystal;
        }
    }
    public string Price {
        get {
            return mPrice;
        }
    }
    public string Photo {
        get {
            return mPhoto;
        }
    }
    public int Disable {
        get {
            return mDisable;
        }
    }
    public int GiftCrystal {
        get {
            return mGiftCrystal;
        }
    }
    public string TagType {
        get {
            return mTagType;
        }
    }
    public int FirstGiftType {
        get {
            return mFirstGiftType;
        }
    }
    public int FirstGift {
        get {
            return mFirstGift;
        }
    }
    public int PurchaseGiftType {
        get {
            return mPurchaseGiftType;
        }
    }
    public int PurchaseGift {
        get {
            return mPurchaseGift;
        }
    }
    public int GAPrice {
        get {
            return mGAPrice;
        }
    }
    public float Discount {
        get {
            return mDiscount;
        }
    }
    public int TriggerLv {
        get {
            return mTriggerLv;
        }
    }
    public int MonthCardId {
        get {
            return mMonthCardId;
        }
    }

    /// <summary>
    /// Returns null for an id that was not loaded.
    /// </summary>
    public static PayTemplate GetTemplate(int TemplateID)
    {
        PayTemplate template = null;
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    /// <summary>
    /// Clear first empties the table and the four lazy views. configData must be non-null because
    /// Trim is called on it, and blank text leaves everything empty.
    /// </summary>
    public override void LoadDataSheet(string configData)
    {
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows) {
            int TemplateID = int.Parse(row[0]);
            int PurchaseType = int.Parse(row[1]);
            string Name = row[2];
            int NameParam = int.Parse(row[3]);
            int ProductType = int.Parse(row[4]);
            int SpendingLevel = int.Parse(row[5]);
            int VPCategory = int.Parse(row[6]);
            int VPLifeTime = int.Parse(row[7]);
            int VPRule_ID = int.Parse(row[8]);
            int VPRule_TU = int.Parse(row[9]);
            int VPRule_TN = int.Parse(row[10]);
            string VPContent_Resources = row[11];
            string VPContent_Resources_lua = row[12];
            int VPContent_Worker = int.Parse(row[13]);
            int VPContent_HeroType = int.Parse(row[14]);
            // Each big image takes two cells, atlas id then image name, across columns 15 to 20.
            int VPImageAtlas_Big1 = int.Parse(row[15]);
            string VPImage_Big1 = row[16];
            int VPImageAtlas_Big2 = int.Parse(row[17]);
            string VPImage_Big2 = row[18];
            int VPImageAtlas_Big3 = int.Parse(row[19]);
            string VPImage_Big3 = row[20];
            string VPNumber_1 = row[21];
            string VPNumber_2 = row[22];
            string VPNumber_3 = row[23];
            string VPImage_Small = row[24];
            string VPDescriptionKey = row[25];
            string VPTittleKey = row[26];
            string ProductId = row[27];
            int Order = int.Parse(row[28]);
            int Crystal = int.Parse(row[29]);
            string Price = row[30];
            string Photo = row[31];
            int Disable = int.Parse(row[32]);
            int GiftCrystal = int.Parse(row[33]);
            string TagType = row[34];
            int FirstGiftType = int.Parse(row[35]);
            int FirstGift = int.Parse(row[36]);
            int PurchaseGiftType = int.Parse(row[37]);
            int PurchaseGift = int.Parse(row[38]);
            int GAPrice = int.Parse(row[39]);
            // Discount is the only non-integer numeric column and goes through
            // IConfigTemplate.ToFloat instead of int.Parse.
            float Discount = IConfigTemplate.ToFloat(row[40]);
            int TriggerLv = int.Parse(row[41]);
            int MonthCardId = int.Parse(row[42]);
            PayTemplate template = new PayTemplate(TemplateID, PurchaseType, Name, NameParam, ProductType, SpendingLevel, VPCategory, VPLifeTime
                                     , VPRule_ID, VPRule_TU, VPRule_TN, VPContent_Resources, VPContent_Resources_lua, VPContent_Worker
                                     , VPContent_HeroType, VPImageAtlas_Big1, VPImage_Big1, VPImageAtlas_Big2, VPImage_Big2
                                     , VPImageAtlas_Big3, VPImage_Big3, VPNumber_1, VPNumber_2, VPNumber_3, VPImage_Small, VPDescriptionKey
                                     , VPTittleKey, ProductId, Order, Crystal, Price, Photo, Disable, GiftCrystal, TagType, FirstGiftType
                                     , FirstGift, PurchaseGiftType, PurchaseGift, GAPrice, Discount, TriggerLv, MonthCardId);
            // A duplicate TemplateID makes Dictionary.Add throw ArgumentException and ends the
            // load with earlier rows kept.
            msTemplates.Add(TemplateID, template);
        }
    }

    public override void Clear()
    {
        if(msTemplates != null)
        {
            msTemplates.Clear();
        }
        ClearPartial();
    }

    //以下手动添加

    public EPayProductType PayProductType {
        get{
            // A plain cast, so values outside the enum still convert without error.
            return (EPayProductType)ProductType;
        }
    }

    public EChannelType ChannelType {
        get{
            // PurchaseType is read as the channel, and every lazy view below compares it with
            // CommonSettings.ServerType.
            return (EChannelType)PurchaseType;
        }
    }

    private static Dictionary<string, PayTemplate> mProductIdDic = null;
    /// <summary>
    /// Copies the keys of ProductIdDic into a new list on each call, building ProductIdDic first if
    /// needed, so changing the returned list does not affect the dictionary.
    /// </summary>
    public static List<string> ProductIdList {
        get{
            List<string> ret = new List<string>();
            foreach (string key in ProductIdDic.Keys) {
                ret.Add(key);
            }
            return ret;
        }
    }

    /// <summary>
    /// Holds product ids of rows for the current server channel. The filter runs only at build
    /// time, so a later change of CommonSettings.ServerType shows only after ClearPartial runs. Two
    /// rows in one channel with the same ProductId make Add throw.
    /// </summary>
    public static Dictionary<string, PayTemplate> ProductIdDic
    {
        get{
            if(mProductIdDic == null)
            {
                mProductIdDic = new Dictionary<string, PayTemplate>();
                foreach (PayTemplate temp in msTemplates.Values) {
                    if (temp.ChannelType == CommonSettings.ServerType) {
                        mProductIdDic.Add (temp.ProductId, temp);
                    }
                }
            }
            return mProductIdDic;
        }
    }

    private static Dictionary<string, PayTemplate> mPayCrystalList = null;
    /// <summary>
    /// Uses the same channel filter as ProductIdDic plus product type Crystal, so it holds a subset
    /// of the rows in ProductIdDic under the same keys.
    /// </summary>
    public static Dictionary<string, PayTemplate> PayCrystalList {
        get {
            if (mPayCrystalList == null) {
                mPayCrystalList = new Dictionary<string, PayTemplate> ();
                foreach (PayTemplate temp in msTemplates.Values) {
                    if (temp.PayProductType == EPayProductType.Crystal && temp.ChannelType == CommonSettings.ServerType) {
                        mPayCrystalList.Add (temp.ProductId, temp);
                    }
                }
            }
            return mPayCrystalList;
        }
    }

    /// <summary>
    /// Unknown product ids are ignored. A known id gets its pPrice replaced, which GetTemplate also
    /// sees because the dictionary holds the same object.
    /// </summary>
    public static void SetPriceLocal(string productId, string localPrice)
    {
        if(ProductIdDic.ContainsKey(productId))
        {
            ProductIdDic[productId].pPrice = localPrice;
        }
    }

    private static Dictionary<string, PayTemplate> mPackageList = null;
    /// <summary>
    /// Keyed by Name rather than ProductId, so two package rows in one channel with the same Name
    /// make Add throw.
    /// </summary>
    public static Dictionary<string, PayTemplate> PackageList {
        get {
            if (mPackageList == null) {
                mPackageList = new Dictionary<string, PayTemplate> ();
                foreach (PayTemplate temp in msTemplates.Values) {
                    if (temp.PayProductType == EPayProductType.Package && CommonSettings.ServerType == temp.ChannelType) {
                        mPackageList.Add (temp.Name, temp);
                    }
                }
            }
            return mPackageList;
        }
    }

    private static Dictionary<string, PayTemplate> mMonthCardList = null;
    /// <summary>
    /// Built like PackageList but for product type MonthCard, also keyed by Name.
    /// </summary>
    public static Dictionary<string, PayTemplate> MonthCardList {
        get {
            if (mMonthCardList == null) {
                mMonthCardList = new Dictionary<string, PayTemplate> ();
                foreach (PayTemplate temp in msTemplates.Values) {
                    if (temp.PayProductType == EPayProductType.MonthCard && CommonSettings.ServerType == temp.ChannelType) {
                        mMonthCardList.Add (temp.Name, temp);
                    }
                }
            }
            return mMonthCardList;
        }
    }

    /// <summary>
    /// An empty VPContent_Resources gives a default NpcReward without parsing; otherwise a new
    /// NpcReward is parsed from the string on every call, with no caching.
    /// </summary>
    public NpcReward GetPackageReward()
    {
        if(this.VPContent_Resources.Length == 0)
        {
            return new NpcReward();
        }
        NpcReward reward = new NpcReward(this.VPContent_Resources);
        return reward;
    }

    /// <summary>
    /// Not a sheet column and separate from Price. It starts empty, is set only by SetPriceLocal
    /// and lives until the template is rebuilt on the next load.
    /// </summary>
    public string pPrice = string.Empty;

    /// <summary>
    /// Only the static views are reset, so the next read of each rebuilds it from the current
    /// msTemplates and ServerType.
    /// </summary>
    public override void ClearPartial()
    {
        mProductIdDic = null;
        mPayCrystalList = null;
        mPackageList = null;
        mMonthCardList = null;
    }

    /// <summary>
    /// An instance with no row data, through which the base type loads and clears the shared static
    /// table.
    /// </summary>
    public static IConfigTemplate msInstance = new PayTemplate();
    public static Dictionary<int, PayTemplate> msTemplates = new Dictionary<int, PayTemplate>();
}
