/*
 * Idles one child object by swinging it around its Y axis: it stands for a fixed time, turns in a
 * random direction for a random span, then stands again. Init must run first to find that child,
 * and until then Update returns at once. Because the stand timer starts at zero, the first swing
 * begins on the first frame after Init.
 */
using UnityEngine;
using System;

public class AutoballistaRotate : MonoBehaviour
{
    //自动弩机站岗时间
    private static int msAutoballistaStandTime = 6;

    //自动弩机旋转速度
    private static int msAutoballistaRotateSpeed = 50;

    //站岗时间
    private float mStandTimeLeft;
    private GameObject mRotateObject;

    private bool mIsStartRotate;

    private bool mIsRotateRight;

    //剩余旋转时间
    private float mRotateTime;

    /// <summary>
    /// Static fields are set up before instance fields, so the first instance is seeded with 1, the
    /// next with 2, and so on. The differing seeds give each instance its own random sequence.
    /// </summary>
    private System.Random mRandom = new System.Random(randomSeed++);

    private static int randomSeed = 1;

    void Start()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(EBuildingType type)
    {
        if (type == EBuildingType.Autoballista)
        {
            mRotateObject = XUtility.FindGameObjectInChildrenRecursively(gameObject, "Rotation");
        }
        else if (type == EBuildingType.SwingingMace)
        {
            this.GetComponent<Animation>().enabled = false;
            string objectName = this.gameObject.name;//其实就是SwingingMace1
            // Takes the single character after the prefix, so "SwingingMace1" looks up child "x1".
            // A name with no character after the prefix makes Substring throw.
            objectName = objectName.Substring("SwingingMace".Length, 1);
            mRotateObject = XUtility.FindGameObjectInChildrenRecursively(gameObject, "x" + objectName);
        }
    }

    /// <summary>
    /// 更新自动弩机状态
    /// </summary>
    void Update()
    {
        float deltaTime = Time.deltaTime;

        if (mRotateObject == null)
            return;

        //判断是否到了随机时间
        if (!mIsStartRotate)//站岗
        {
            mStandTimeLeft -= deltaTime;
            if( mStandTimeLeft <= 0 )
            {
                //判断旋转方向
                mIsRotateRight = mRandom.NextDouble() > 0.5 ? true : false;
                // A swing lasts from 1 up to 3 seconds, so at 50 degrees per second it turns
                // roughly 50 to 150 degrees.
                mRotateTime = (float)mRandom.NextDouble() * 2 + 1;
                mIsStartRotate = true;
                // The stand timer only counts down while not rotating, so resetting it here gives
                // a full 6-second pause after the swing ends.
                mStandTimeLeft = msAutoballistaStandTime;
            }
        }
        else if (mIsStartRotate)
        {
            if (mRotateObject == null)
                return;

            if (mIsRotateRight)
            {
                mRotateObject.transform.Rotate(new Vector3(0, -deltaTime * msAutoballistaRotateSpeed, 0));
            }
            else
            {
               mRotateObject.transform.Rotate(new Vector3(0, deltaTime * msAutoballistaRotateSpeed, 0));
            }

            //判断是否旋转结束
            mRotateTime -= deltaTime;
            if (mRotateTime <= 0)
            {
                mIsStartRotate = false;
            }
        }
    }
}
