/*
 * Shows one monster type in a barracks training queue: its face, how many are queued, and a
 * progress bar for the unit in training. InitInfo stores the template and barracks and hides the
 * bar and pause label until UpdateTiming first runs. UpdateInfo and UpdateTiming refresh the count
 * and the time. The close button removes one queued unit on a click and on each continuous-press
 * event.
 */
using UnityEngine;

public class TrainingIcon : MonoBehaviour
{
    public UISprite Face;

    public UILabel NumberValue;

    public UISlider Time;

    public UILabel TimeValue;

    public UILabel TimePause;

    Barracks mBrracks;

    MonsterTemplate mMonsterTemplate;

    public UIButton ButtonClose;

    void Start()
    {
        ButtonClose.onClick.Add(new EventDelegate(OnclickDelete));
        ButtonClose.onContinuousClick.Add(new EventDelegate(OnclickDelete));
    }

    public void InitInfo(MonsterTemplate monsterTemplate, Barracks barrack)
    {
        mBrracks = barrack;
        mMonsterTemplate = monsterTemplate;
        Face.spriteName = monsterTemplate.ExtendTemplate.Face;
        Time.gameObject.SetActive(false);
        TimePause.gameObject.SetActive(false);
    }

    public void UpdateInfo(Barracks barrack)
    {
        // Shows the barracks' queued count for this monster type as text.
        NumberValue.text = barrack.MonstersProducting[mMonsterTemplate.MonsterType] + string.Empty;
    }

    public void UpdateTiming(float timeLeft)
    {
        if (!Time.gameObject.activeInHierarchy)
        {
            Time.gameObject.SetActive(true);
        }
        // When time has run out and the barracks is paused, shows a full bar and the pause label
        // instead of a countdown.
        if (timeLeft <= 0 && mBrracks.IsPauseProducting)
        {
            TimePause.gameObject.SetActive(true);
            Time.value = 1;
            TimeValue.text = string.Empty;
        }
        else
        {
            TimePause.gameObject.SetActive(false);
            // Progress is the elapsed share of EnlistTime; 30 s left of 120 gives 0.75. The label
            // shows the time cut to whole seconds.
            Time.value = 1 - timeLeft / mMonsterTemplate.EnlistTime;
            TimeValue.text = GameWorld.GetTimeString((int)timeLeft, false);
        }
    }

    void OnclickDelete()
    { 
        // Removes one unit of this monster type from the stored barracks.
        mBrracks.DeleteOneProducting(mMonsterTemplate);
    }
}
