using DG.Tweening;
using UnityEngine;

/// <summary>
/// The tutorial's finger: hidden until the runner halts on a ring, then it taps up and down.
/// Found by its tag "finger", so it stays an active object.
/// </summary>
public class Help_Finger : MonoBehaviour
{
    Vector3 start_pos;
    Tween tw;

    void Awake()
    {
        start_pos = transform.localPosition;
        transform.localScale = Vector3.zero;
    }

    public void Func_播放动画()
    {
        transform.localScale = Vector3.one;
        tw = transform.DOLocalMoveY(start_pos.y - 30, 0.4f).SetLoops(-1, LoopType.Yoyo);
    }

    public void Func_停住动画()
    {
        if (tw != null)
        {
            tw.Kill();
        }
        transform.localPosition = start_pos;
        transform.localScale = Vector3.zero;
    }
}
