// Stand-in for the LeanTween library (a small working replacement, not the real one): delayed calls
// and value, alpha and scale tweens, advanced each frame by an updater object that init makes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject owner;
    internal float time;
    internal Action<float> update;
    internal Action onComplete;
    private float passed;
    private int repeat = 1;
    private bool pingPong;
    private bool backwards;
    private bool destroyOnComplete;

    public LTDescr setRepeat(int repeat)
    {
        this.repeat = repeat;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }

    public LTDescr setDestroyOnComplete(bool destroy)
    {
        destroyOnComplete = destroy;
        return this;
    }

    /// <summary>
    /// Returns true once the tween is over, or its GameObject is destroyed.
    /// </summary>
    internal bool Advance(float deltaTime)
    {
        if (!ReferenceEquals(owner, null) && !owner)
        {
            return true;
        }
        passed += deltaTime;
        float ratio = time > 0 ? Math.Min(passed / time, 1) : 1;
        if (update != null)
        {
            update(backwards ? 1 - ratio : ratio);
        }
        if (passed < time)
        {
            return false;
        }
        if (pingPong)
        {
            backwards = !backwards;
            passed = 0;
            return false;
        }
        if (onComplete != null)
        {
            onComplete();
        }
        if (--repeat > 0)
        {
            passed -= time;
            return false;
        }
        if (destroyOnComplete)
        {
            UnityEngine.Object.Destroy(owner);
        }
        return true;
    }
}

public class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static GameObject updater;

    /// <summary>
    /// Makes the updater object if the scene has none; a new scene starts with no tweens.
    /// </summary>
    public static void init(int maxTweens)
    {
        // maxTweens is ignored here, unlike LeanTween, where init sizes the tween pool. In this
        // stub the list grows without limit.
        if (!updater)
        {
            tweens.Clear();
            updater = new GameObject("LeanTween");
            updater.AddComponent<LeanTweenUpdater>();
        }
    }

    public static LTDescr delayedCall(float delay, Action callback)
    {
        return Add(null, delay, null).setOnComplete(callback);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delay, Action callback)
    {
        return Add(gameObject, delay, null).setOnComplete(callback);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callback, float from, float to, float time)
    {
        return Add(gameObject, time, ratio => callback(from + (to - from) * ratio));
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        float from = canvasGroup.alpha;
        return Add(canvasGroup.gameObject, time, ratio => canvasGroup.alpha = from + (to - from) * ratio);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.localScale;
        return Add(gameObject, time, ratio => gameObject.transform.localScale = from + (to - from) * ratio);
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        float from = gameObject.transform.localScale.x;
        return Add(gameObject, time, ratio => gameObject.transform.localScale.x = from + (to - from) * ratio);
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        float from = gameObject.transform.localScale.y;
        return Add(gameObject, time, ratio => gameObject.transform.localScale.y = from + (to - from) * ratio);
    }

    private static LTDescr Add(GameObject owner, float time, Action<float> update)
    {
        LTDescr tween = new LTDescr { owner = owner, time = time, update = update };
        tweens.Add(tween);
        return tween;
    }

    internal static void Advance(float deltaTime)
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (tween.Advance(deltaTime))
            {
                tweens.Remove(tween);
            }
        }
    }
}

internal class LeanTweenUpdater : MonoBehaviour
{
    void Update()
    {
        LeanTween.Advance(Time.deltaTime);
    }
}
