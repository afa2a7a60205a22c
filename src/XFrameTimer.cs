/*
 * Runs callbacks after a given number of frames. AddTimer stores each callback under an absolute
 * frame number, the current counter plus the delay. Each UpdateTimer call advances the counter and
 * fires and removes the entry for that frame. Nothing counts until the first AddTimer creates the
 * table, and Quit drops pending callbacks without resetting the counter.
 */
using System.Collections.Generic;

public class XFrameTimer
{
    private Dictionary<int, FrameTimerCallBack> mTimerList;
    private int mFrameUpdateCount;   

    public virtual bool Init()
    {
        return true;
    }

    public virtual void Quit()
    {
        if (null != mTimerList)
            mTimerList.Clear();
    }

    /// <summary>
    /// 更新计时器
    /// </summary>
    public void UpdateTimer()
    {
        if (null != mTimerList)
        {
            mFrameUpdateCount++;
            // At most one key matches per call; callbacks sharing a frame were combined into one
            // multicast delegate.
            if (mTimerList.ContainsKey(mFrameUpdateCount))
            {
                FrameTimerCallBack callBack = mTimerList[mFrameUpdateCount];
                callBack();
                mTimerList.Remove(mFrameUpdateCount);
            }
        }
    }

    /// <summary>
    /// 统一管理
    /// </summary>
    /// <param name="timerCallBack"></param>
    /// <param name="timerFrameCount"></param>
    public void AddTimer(FrameTimerCallBack timerCallBack, int timerFrameCount)
    {
        if (null == mTimerList)
        {
            mTimerList = new Dictionary<int, FrameTimerCallBack>();
            mFrameUpdateCount = 0;
        }

        // With the counter at 10 and a delay of 3, the key is 13, fired on the third UpdateTimer.
        // A delay of 0 or less gives a key the counter has already passed, so that callback never
        // runs.
        if (mTimerList.ContainsKey(mFrameUpdateCount + timerFrameCount))
        {
            mTimerList[mFrameUpdateCount + timerFrameCount] += timerCallBack;
        }
        else
        {
            mTimerList.Add(mFrameUpdateCount + timerFrameCount, timerCallBack);
        }
    }
}
