/*
 * Base for obstacles: Awake caches the child named "GameObject", and subclasses supply Init and
 * the trigger behaviour.
 */
using DG.Tweening;
using UnityEngine;

public class Game_Obstacle : MonoBehaviour
{
    public Transform child;

    public bool touch;

    public virtual void Awake()
    {
        child = transform.Find("GameObject");
    }

    

    public virtual void Init()
    {

    }

    public virtual void Func_触发(DALTELIO_Player player)
    {

    }

    
}
