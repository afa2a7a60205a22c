/*
 * Collect button for a mine. A click collects from Mine and asks CollectController to remove this
 * panel. For gold or meat only, each frame both backgrounds turn red and mIsFull is set while the
 * player's town is full of that currency.
 */
using UnityEngine;
//所有可收集东西的收集类
public class Collect: MonoBehaviour {

    public ECurrencyType mType = ECurrencyType.USD;
    public UIButton Button;

    public UISprite BackGround;
    public UISprite BackGround1;

    public bool mIsFull = false;
    public UISprite Icon = null;

    void Start()
    {
        // Clearing first leaves OnClickCollect as the only click handler.
        Button.onClick.Clear();
        Button.onClick.Add(new EventDelegate(OnClickCollect));
    }

    void Update()
    {
        //判断底框
        if (GameApp.GameWorld.PlayerTown == null)
        {
            return;
        }
        if (mType == ECurrencyType.Gold || mType == ECurrencyType.Meat)
        {
            if (GameApp.GameWorld.PlayerTown.IsFullCurrency(mType))
            {
                BackGround.color = Color.red;
                BackGround1.color = Color.red;
                mIsFull = true;
            }
            else
            {
                BackGround.color = Color.white;
                BackGround1.color = Color.white;
                mIsFull = false;
            }
        }
    }

    private void OnClickCollect()
    {
        // Mine and CollectController must be assigned before a click.
        Mine.Collect();
        CollectController.DeleteCollectPanel(Mine);
    }

    public Mine Mine { get; set; }
    public CollectController CollectController { get; set; }
}
