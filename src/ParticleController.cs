/*
 * Play and Stop switch emission on and off on the assigned particle emitter, so Emiter must be set
 * before either call.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    public ParticleEmitter Emiter;
    /// <summary>
    /// 特定动画播放
    /// </summary>
    public void Play()
    {
        Emiter.emit = true;
    }

    /// <summary>
    /// 特定动画停止
    /// </summary>
    public void Stop()
    {
        Emiter.emit = false;
    }
}
