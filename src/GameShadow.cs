using DG.Tweening;
using UnityEngine;

public class GameShadow : MonoBehaviour
{
    public DALTELIO_Player player;
    Tweener tw;

    void Start()
    {

    }

    void Update()
    {
        Func_跟随角色();

    }


    void Func_跟随角色()
    {

        if (player != null)
        {
            // Y is pinned just above the ground plane so the shadow tracks the player on X/Z only
            // and never sinks into the tiles.
            transform.position = new Vector3(player.transform.position.x, 0.01f, player.transform.position.z);
        }
    }


    /// <summary>
    /// Links both ways: the player keeps a back-reference to this shadow.
    /// </summary>
    public void Func_设置阴影跟随的角色(DALTELIO_Player player)
    {
        this.player = player;
        this.player.shadow = this;
    }

    /// <summary>
    /// Killing the previous tween first keeps two scale tweens from fighting; the grow-back tween
    /// started in OnComplete is stored too, so it is killed here as well.
    /// </summary>
    public void Func_逐渐变小后变大(float time)
    {
        if (tw != null)
        {
            tw.Kill();
            tw = null;
        }


        tw = transform.DOScale(0.5f, time).OnComplete(() =>
        {
            tw = transform.DOScale(1, time);
        });
    }

}
