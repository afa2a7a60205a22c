/*
 * Shakes the object around the world origin. Start moves it to (0,0,0) and records that as the
 * rest point. Each Update advances a chain of spring-eased hops toward random targets whose height
 * shrinks along a cosine over TimeLength. Once TimeLength has passed, the object returns to the
 * rest point and this component removes itself.
 */
using System;

public class XShake : UnityEngine.MonoBehaviour
{
    public const float Epsilon = 0.0001f;
    public float TimeLength = 1.5f;
    public float ShakeRange = 0.5f;
    public float Frequency = 0.05f;
    public float Damping = 1.05f;

    private UnityEngine.Vector3 mOrigin;
    private float mElapse;
    private float mLastShakeTime = -20;

    private UnityEngine.Vector3 mSpringStart;
    private UnityEngine.Vector3 mSpringTarget;
    private float mSpringTime;

    private void Start()
    {
        this.transform.position = UnityEngine.Vector3.zero;
        this.mOrigin = this.transform.position;
        this.mElapse = 0.0f;
    }

    private void Update()
    {
        this.Quake();
    }

    private void Quake()
    {
        if (mElapse >= TimeLength)
        {
            transform.position = this.mOrigin;
            UnityEngine.Object.Destroy(this);
            return;
        }

        // A new hop starts once the current one has run Frequency seconds, or on the first frame
        // while mSpringTime is still zero. Damping is applied before the hop uses Frequency, so
        // hops take 0.0525, then about 0.0551 seconds, and so on.
        if (mSpringTime >= Frequency || RealEqual(mSpringTime, 0.0f))
        {
            Frequency *= Damping;
            mLastShakeTime = UnityEngine.Time.time;

            // Amplitude falls from ShakeRange at the start to 0 at TimeLength; halfway through it
            // is cos(π/4) ≈ 0.71 of ShakeRange.
            var maxRange = UnityEngine.Mathf.Cos(mElapse / TimeLength * UnityEngine.Mathf.PI / 2) * ShakeRange;

            // Flipping the sign while above the rest point makes the hops alternate below and
            // above it.
            if (this.transform.position.y > this.mOrigin.y)
            {
                maxRange = -maxRange;
            }

            mSpringStart = this.transform.position;
            // The sideways offset is a tenth of the height, to a randomly chosen side.
            mSpringTarget = this.mOrigin + new UnityEngine.Vector3(RandomChoose(1.0f, -1.0f) * maxRange * 0.1f, maxRange, 0.0f);
            mSpringTime = 0.0f;
        }

        this.transform.position = SpringFly(mSpringStart, mSpringTarget, Frequency, mSpringTime);

        if (this.transform.position == UnityEngine.Vector3.zero)
        {
            SpringFly(mSpringStart, mSpringTarget, Frequency, mSpringTime);
        }

        mElapse += UnityEngine.Time.deltaTime;
        mSpringTime += UnityEngine.Time.deltaTime;
    }

    public static bool RealEqual(float a, float b)
    {
        // The bounds are exclusive, so a difference of exactly Epsilon does not count as equal.
        return a - b > -Epsilon && a - b < Epsilon;
    }

    public static float RandomChoose(float v1, float v2)
    {
        // The integer Range excludes 2, so b is 0 or 1 with equal chance.
        var b = UnityEngine.Random.Range(0, 2);
        return (b == 0 ? v1 : v2);
    }

    // Spring - like remapping function from start to target
    public static UnityEngine.Vector3 SpringFly(UnityEngine.Vector3 startPosition, UnityEngine.Vector3 targetPosition, float totalTime, float elapsed)
    {
        var leftRatio = 1.0f;
        var timeRatio = 1.0f;

        if (elapsed <= 0)
        {
            return startPosition;
        }

        if (elapsed >= totalTime)
        {
            return targetPosition;
        }

        timeRatio = elapsed / totalTime;
        var val = timeRatio * 2 * UnityEngine.Mathf.PI;
        // Same eased ratio as XAbsoluteFly.SpringFly: zero speed at both ends, exactly midway at
        // half time.
        leftRatio = timeRatio - UnityEngine.Mathf.Sin(val) / 2 / UnityEngine.Mathf.PI;
        return (targetPosition - startPosition) * leftRatio + startPosition;
    }
}
