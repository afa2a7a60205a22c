/*
 * Tints the sprite on this object with a color and fades its alpha using TweenAlpha, then runs a
 * one-shot callback. Play stores the callback, stops any running fade, and sets the color and
 * starting alpha. It then starts one of three coroutines, each of which waits the optional delay,
 * tweens over the given time, waits that long and calls ExcuteAction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class MistinessController : GuiController
{
    private UISprite SpriteBackGround;

    private Action actionOver;

    public override void BeforeShow()
    {

    }

    /// <summary>
    /// Looks up the UISprite on first use and caches it; the result is null if the object has none.
    /// </summary>
    public UISprite GetSprite()
    {
        if (SpriteBackGround == null)
        {
            SpriteBackGround = GetComponent<UISprite>();
        }
        return SpriteBackGround;
    }

    public void Play(Color color, float time, PlayType type, Action over, float delaTime = 0.0f)
    {
        actionOver = over;
        // Stopping coroutines means a new Play cancels any fade in progress. The earlier callback
        // was already overwritten above, so it never runs.
        StopAllCoroutines();
        GetSprite().color = color;
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        if (type == PlayType.ToAlpha255)
        {
            GetSprite().alpha = 0;
            StartCoroutine(StartToAlpha255(time, delaTime));
        }
        else if (type == PlayType.ToAlpha0)
        {
            GetSprite().alpha = 1.0f;
            StartCoroutine(StartToAlpha0(time, delaTime));
        }
        else if (type == PlayType.PingPong)
        {
            GetSprite().alpha = 0;
            StartCoroutine(StartPingPong(time, delaTime));
        } 
            
    }
    IEnumerator StartToAlpha255(float time, float delaTime = 0.0f)
    {
        if (delaTime > 0)
        {
            yield return new WaitForSeconds(delaTime);
        }
        TweenAlpha.Begin(gameObject, time, 1.0f);
        yield return new WaitForSeconds(time);
        ExcuteAction();
    }

    IEnumerator StartToAlpha0(float time, float delaTime = 0.0f)
    {
        if (delaTime > 0)
        {
            yield return new WaitForSeconds(delaTime);
        }
        TweenAlpha.Begin(gameObject, time, 0.0f);
        yield return new WaitForSeconds(time);
        ExcuteAction();
    }

    /// <summary>
    /// Fades in, fires the callback once fully visible, then starts the fade back out with no
    /// further callback. That fade-out ends time seconds after the callback.
    /// </summary>
    IEnumerator StartPingPong(float time, float delaTime = 0.0f)
    {
        if (delaTime > 0)
        {
            yield return new WaitForSeconds(delaTime);
        }
        TweenAlpha.Begin(gameObject, time, 1.0f);
        yield return new WaitForSeconds(time);
        ExcuteAction();
        TweenAlpha.Begin(gameObject, time, 0.0f);
    }

    private void ExcuteAction()
    {
        if (actionOver != null)
        {
            Action action = actionOver;
            // Cleared before the call so each Play fires its callback at most once.
            actionOver = null;
            action();
        }
    }
}
