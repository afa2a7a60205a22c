/*
 * One seat under a guild position. InitInfo treats player id 0 as an empty seat, showing the empty
 * marker and hiding the fire button; any other id shows the name and the fire button. A fire click
 * passes this child to ActionFire, which the owning icon sets.
 */
using UnityEngine;
using System;

public class GuildAppointedIconChild : MonoBehaviour 
{
    public UILabel LabelName;
    public GameObject ObjEmpty;
    public UIButton ButtonFire;
    public Action<GuildAppointedIconChild> ActionFire;

	public int mPlayerId;

	// Use this for initialization
	void Start () 
	{
        ButtonFire.onClick.Add(new EventDelegate(OnclickFire));
	}

    public void InitInfo(int playerId, string playerName)
    {
        mPlayerId = playerId;

        // The child's fire callback relies on this rule, resetting a seat with InitInfo(0, empty)
        // after a fire.
        if (mPlayerId == 0)
        {
            LabelName.text = string.Empty;
            ObjEmpty.SetActive(true);
            ButtonFire.gameObject.SetActive(false);
        }
        else
        {
            LabelName.text = playerName;
            ObjEmpty.SetActive(false);
            ButtonFire.gameObject.SetActive(true);
        }
    }

    void OnclickFire()
    {
        if (ActionFire != null)
        {
            ActionFire(this);
        }
    }
}
