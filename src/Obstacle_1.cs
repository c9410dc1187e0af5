/*
 * Obstacle that grows its child when the player triggers it. Init kills any running grow tween and
 * hides the child at zero scale. The trigger runs once until touch is cleared, spawns two effects,
 * attaches the particle system to this obstacle and scales the child up.
 */
using DG.Tweening;
using UnityEngine;





public class Obstacle_1 : Game_Obstacle
{
    Tween tw;
    public override void Awake()
    {
        base.Awake();
    }



    public override void Init()
    {
        if (tw != null)
        {
            tw.Kill();
        }

        child.transform.localScale = Vector3.zero;
    }

    public override void Func_触发(DALTELIO_Player player)
    {
        // touch is set here and never cleared in this class, so later triggers return at once.
        if (this.touch)
        {
            return;
        }
        this.touch = true;

        float distance = 2.5f; //向玩家移动的距离
        // The grow time is distance over player speed, so speed 5 gives 0.5 seconds. About half of
        // the triggers shorten it to 70 to 100 percent, for example 0.35 to 0.5 seconds.
        float time = distance / player.Speed;

        if (Random.Range(0f, 1f) > 0.5f)
        {
            time *= Random.Range(0.7f, 1f);
        }


        ParticleSystem obj = GamePool.Spawn_植物破土(this);

        GamePool.Spawn植物冒出(this);
        obj.transform.SetParent(transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));

        tw = child.transform.DOScale(Vector3.one, time).SetEase(Ease.OutBack).OnComplete(() =>
        {

        });
    }
}
