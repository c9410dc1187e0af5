using DG.Tweening;
using UnityEngine;

/// <summary>
/// The tutorial's "tap" text: hidden until the runner halts on a ring, then it pulses. Found by its
/// tag "tap", so it stays an active object.
/// </summary>
public class Help_Tap : MonoBehaviour
{
    Tween tw;

    void Awake()
    {
        transform.localScale = Vector3.zero;
    }

    public void Func_播放动画()
    {
        transform.localScale = Vector3.one;
        tw = transform.DOScale(1.2f, 0.4f).SetLoops(-1, LoopType.Yoyo);
    }

    public void Func_停住动画()
    {
        if (tw != null)
        {
            tw.Kill();
        }
        transform.localScale = Vector3.zero;
    }
}
