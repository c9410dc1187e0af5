using DG.Tweening;
using UnityEngine;

/// <summary>
/// The ring on a touch tile. Its picture is the child "ring"; the "timescale" marker beside it
/// stays put, so the tutorial can halt the runner on it.
/// </summary>
public class Cir_Touch : MonoBehaviour
{
    /// <summary>
    /// 圆环在循环动画中
    /// </summary>
    public bool play_cir;

    /// <summary>
    /// 这个圆环的命令已经用过
    /// </summary>
    public bool play_com;

    Transform ring;
    Tween tw;

    void Awake()
    {
        ring = transform.Find("ring");
    }

    /// <summary>
    /// The ring pulses while the runner is on its tile; one beat lasts time.
    /// </summary>
    public void Func_循环动画(float time)
    {
        play_cir = true;
        Func_停止动画();
        tw = ring.DOScale(1.2f, time).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// The command is used: the ring closes.
    /// </summary>
    public void Func_合拼动画()
    {
        play_com = true;
        Func_停止动画();
        tw = ring.DOScale(0, 0.2f);
    }

    /// <summary>
    /// The tutorial halts here: the ring holds still, wide open.
    /// </summary>
    public void Func_教程停住()
    {
        Func_停止动画();
        ring.localScale = Vector3.one * 1.2f;
    }

    /// <summary>
    /// Back to unused, for a replay of the unit.
    /// </summary>
    public void Func_重置()
    {
        play_cir = false;
        play_com = false;
        Func_停止动画();
        ring.localScale = Vector3.one;
    }

    void Func_停止动画()
    {
        if (tw != null)
        {
            tw.Kill();
            tw = null;
        }
    }
}
