/*
 * Strikes an area once after a delay. Init waits mtime and creates the effect and sound, using a
 * fixed festival variant when the activity theme is SpringFestival. If the template's ShakeID is
 * non-zero it adds camera shake, then calls MagicShowNow, waits 2 s and destroys the magic object.
 * MagicShowNow deals splash damage at the cast position for two ranges, and only in a non-replay
 * battle with a settlement. On a voluntary quit, Update removes the shake component and hides the
 * effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagicLightningStrom : Magic
{
    private List<GameObject> mUndestroyGameObjects;
    private GameObject LightningStrom;
    private float mtime;
    public MagicLightningStrom()
    {
        mtime = 1.1f;
    }
    public void Update()
    {
        if (GameApp.BattleSystem.Context.VoluntarilyQuit)
        {
            for (int i = 0; i < needDestoryObj.Count; i++)
            {
                Destroy(needDestoryObj[i]);
            }
            needDestoryObj.Clear();
            if (ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>() != null)
            {
                Destroy(ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>());
            }
            if (LightningStrom != null)
            {
                LightningStrom.SetActive(false);
            }
            Destroy(mOwnMagic);
            StopAllCoroutines();

        }
    }
    public void Start()
    {
        StartCoroutine(Init(mPostion, mTemplate));
    }
    #region Function
    public void MagicShowNow()
    {
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            // The template must hold at least two LightningRanges; index 0 is the centre area and
            // index 1 the outer area.
            DamgeOnTarget(SelectSplashTargets(mPostion, mTemplate.LightningRanges[0]));//中心点AOE;
            DamgeOnTarget(SelectSplashTargets(mPostion, mTemplate.LightningRanges[1]));//外围点AOE;
        }
    }
    public IEnumerator Init(Vector2 pos, MagicTemplate template)
    {
        yield return new WaitForSeconds(mtime);

        // The festival theme replaces both the template's sound and its effect.
        if (GameApp.ActivitiesSystem.ActivityBuff.mThemeType==EThemeType.SpringFestival)
        {
            PlayAttackAudio("Lightning Storm2");
            LightningStrom = EffectControl.Instance.CreatNormalEffect("MagicFx/Lightning2", false);
        }
        else
        {
            PlayAttackAudio(template.sound);
            LightningStrom = EffectControl.Instance.CreatNormalEffect(template.Effect, false);
        }
        if (LightningStrom != null)
        {
            LightningStrom.transform.position = pos;
        }
        // A ShakeID of 0 means no shake. The XShake added here is the component Update destroys on
        // quit, and its four values all come from one shake level entry.
        if (Template.ShakeID != 0)
        {
            ShakeInfo.shakeInfo.CameraObj.AddComponent<XShake>();
            XShake shakeCamera = ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>();
            shakeCamera.TimeLength = ShakeInfo.GetShakeLevelInfo(Template.ShakeID).TimeLength;
            shakeCamera.ShakeRange = ShakeInfo.GetShakeLevelInfo(Template.ShakeID).ShakeRange;
            shakeCamera.Frequency = ShakeInfo.GetShakeLevelInfo(Template.ShakeID).Frequency;
            shakeCamera.Damping = ShakeInfo.GetShakeLevelInfo(Template.ShakeID).Damping;
        }
        // Damage lands in the same frame the effect is placed, and the 2 s wait after it only
        // keeps the visuals alive.
        MagicShowNow();
        yield return new WaitForSeconds(2f);
        Destroy(mOwnMagic);
    }
    #endregion
}
