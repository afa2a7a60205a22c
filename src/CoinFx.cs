/*
 * Plays a short coin effect: Start moves the object to Z -350 and gives it to a ParabolaFlyAgent
 * that flies it for 0.55 s toward its own position plus a random offset. Update advances the
 * flight, destroys the object once ReachTarget is set, and fades the sprite late in the flight.
 */
using UnityEngine;

// 金币特效
public class CoinFx : MonoBehaviour
{
    // 抛物线飞行
    private ParabolaFlyAgent        mFlyAgent;

    // 飞行总时间
    private float                   mTotalFlyTime;

    // 飞行流逝时间
    private float                   mFlyElapse;

    /// <summary>
    /// The int overload of RandomRange excludes its maximum, so the offset's x falls in -15..14 and
    /// its y in 2..13.
    /// </summary>
    private void Start()
    {
        // 飞行总时间
        mTotalFlyTime = 0.55f;
        mFlyElapse = 0;

        // 设置Z到UI前面
        transform.position = new Vector3(transform.position.x, transform.position.y, -350);

        // 随机生成x,y坐标偏移量
        Vector3 offset = new Vector3(Random.RandomRange(-15, 15), Random.RandomRange(2, 14), 0);

        // 构建抛物线飞行器，飞到本对象的位置
        mFlyAgent = new ParabolaFlyAgent(5.5f, mTotalFlyTime, offset, offset + transform.position, gameObject, false);
    }

    private void Update()
    {
        // 驱动飞行器飞行
        mFlyAgent.DoFly(Time.deltaTime);

        // 如果飞到目标位置，销毁物体
        if (mFlyAgent.ReachTarget)
        {
            Destroy(gameObject);
        }

        // 逸出时间
        mFlyElapse += Time.deltaTime;

        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (null != spriteRenderer)
        {
            // 最后时间逐渐消失
            float fadeOutStart = mTotalFlyTime * 0.5f;
            // Fading starts at 0.275 s, half of 0.55. At 0.4125 s alpha is 1 - 0.1375 / 0.275 =
            // 0.5, and it reaches 0 at 0.55 s.
            if (mFlyElapse > fadeOutStart)
            {
                spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, Mathf.Clamp(1 - (mFlyElapse - fadeOutStart) / (mTotalFlyTime - fadeOutStart), 0, 1));
            }
            else if (mFlyElapse < mTotalFlyTime * 0.35f)
            {
                // Before 35% of the flight the same formula gives more than 1, which Clamp holds
                // at 1. Between 35% and 50%, alpha is left as it is.
                spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, Mathf.Clamp(1 - (mFlyElapse - fadeOutStart) / (mTotalFlyTime - fadeOutStart), 0, 1));
            }
        }
    }
}
