using UnityEngine;

/// <summary>
/// On a pooled battle effect: the grid cell it shows in (EffectControl counts effects per cell),
/// and how long it stays active before it goes back to the pool (0: until something else hides
/// it).
/// </summary>
public class EffectPrefab : MonoBehaviour
{
    public int Row;

    public int Column;

    public float LifeTime;

    private float mTimeActive;

    void OnEnable()
    {
        mTimeActive = 0f;
    }

    void Update()
    {
        if (LifeTime <= 0f)
        {
            return;
        }
        mTimeActive += Time.deltaTime;
        if (mTimeActive >= LifeTime)
        {
            gameObject.SetActive(false);
        }
    }
}
