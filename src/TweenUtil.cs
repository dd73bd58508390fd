/*
 * Replaces NGUI tween components on a GameObject and configures them in one call, with an optional
 * finished callback.
 */
using System;
using UnityEngine;

public class TweenUtil
{

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the old tween still exists briefly
    /// alongside the newly added one. The style is left at the component's default.
    /// </summary>
    public static TweenPosition AddTweenPosition(GameObject gameObj, Vector3 _from, Vector3 _to, float time, EventDelegate.Callback callback)
    {
        TweenPosition tweenPosition = gameObj.GetComponent<TweenPosition>();
        if (tweenPosition!=null)
        {
            UnityEngine.Object.Destroy(tweenPosition);
        }
        tweenPosition = gameObj.AddComponent<TweenPosition>();
        tweenPosition.duration = time;
        tweenPosition.from = _from;
        tweenPosition.to = _to;
        if (callback != null)
        {
            tweenPosition.AddOnFinished(callback);
        }
        return tweenPosition;
    }
    /// <summary>
    /// 添加旋转
    /// </summary>
    public static TweenRotation AddTweenRotation(GameObject gameObj, Vector3 _from, Vector3 _to, float time, EventDelegate.Callback callback)
    {
        TweenRotation tweenRotation = gameObj.GetComponent<TweenRotation>();
        if (tweenRotation != null)
        {
            UnityEngine.Object.Destroy(tweenRotation);
        }
        tweenRotation = gameObj.AddComponent<TweenRotation>();

        tweenRotation.from = _from;
        tweenRotation.to = _to;
        // Once plays the rotation a single time instead of looping.
        tweenRotation.style = UITweener.Style.Once;
        tweenRotation.duration = time;
        if (callback != null)
        {
            tweenRotation.AddOnFinished(callback);
        }
        return tweenRotation;
    }

    public static TweenScale AddTweenScale(GameObject gameObj, Vector3 _from, Vector3 _to, float time, EventDelegate.Callback callback)
    {
        return AddTweenScale(gameObj, _from, _to, time, callback, true);
    }

    /// <summary>
    /// When DestoryAlreadyTweenScale is false, an existing TweenScale is kept and a second one is
    /// added next to it. Both then drive the same scale.
    /// </summary>
    public static TweenScale AddTweenScale(GameObject gameObj, Vector3 _from, Vector3 _to, float time, EventDelegate.Callback callback, bool DestoryAlreadyTweenScale)
    {
        TweenScale tweenScale = gameObj.GetComponent<TweenScale>();
        if (tweenScale != null)
        {
            if (DestoryAlreadyTweenScale)
            {
                UnityEngine.Object.Destroy(tweenScale);
            }
        }
        tweenScale = gameObj.AddComponent<TweenScale>();

        tweenScale.from = _from;
        tweenScale.to = _to;
        tweenScale.style = UITweener.Style.Once;
        tweenScale.duration = time;
        if (callback != null)
        {
            tweenScale.AddOnFinished(callback);
        }
        return tweenScale;
    }
}
