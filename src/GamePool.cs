/*
 * Turns named game events into sounds and particle effects. Each Spawn method fixes one resource
 * name and passes it to a private helper, which either plays the sound through DDPool or
 * instantiates the ParticleSystem loaded under that name. Nothing is kept between calls except the
 * index the caller passes by reference into the light-pillar method.
 */
using DD;
using UnityEngine;

/// <summary>
/// Sounds and effects by name. A sound is played through DDPool; an effect is a ParticleSystem
/// instantiated from the resource of its name, placed by the caller.
/// </summary>
public class GamePool
{
    static void Func_播放音效(string name)
    {
        DDPool.PlaySound(name);
    }

    static ParticleSystem Func_生成特效(string name)
    {
        // Every call loads the resource and instantiates a new copy, which the caller then owns.
        return Object.Instantiate(DDResourcesDD.Load<ParticleSystem>(name));
    }

    public static void Spawn按钮点击(MonoBehaviour mono) { Func_播放音效("按钮点击"); }
    public static void Spawn过关(MonoBehaviour mono) { Func_播放音效("过关"); }
    public static void Spawn动物掉落(MonoBehaviour mono) { Func_播放音效("动物掉落"); }
    public static void Spawn动物失败倒下(MonoBehaviour mono) { Func_播放音效("动物失败倒下"); }
    public static void Spawn撞到障碍(MonoBehaviour mono) { Func_播放音效("撞到障碍"); }
    public static void Spawn跳跃(MonoBehaviour mono) { Func_播放音效("跳跃"); }
    public static void Spawn转向(MonoBehaviour mono) { Func_播放音效("转向"); }
    public static void Spawn吃钻石(MonoBehaviour mono) { Func_播放音效("吃钻石"); }
    public static void Spawn彩虹出现(MonoBehaviour mono) { Func_播放音效("彩虹出现"); }
    public static void Spawn左脚步声(MonoBehaviour mono) { Func_播放音效("左脚步声"); }
    public static void Spawn右脚步声(MonoBehaviour mono) { Func_播放音效("右脚步声"); }
    public static void Spawn数字碎开(MonoBehaviour mono) { Func_播放音效("数字碎开"); }
    public static void Spawn动物1(MonoBehaviour mono) { Func_播放音效("动物1"); }
    public static void Spawn动物2(MonoBehaviour mono) { Func_播放音效("动物2"); }
    public static void Spawn动物3(MonoBehaviour mono) { Func_播放音效("动物3"); }
    public static void Spawn打开礼盒(MonoBehaviour mono) { Func_播放音效("打开礼盒"); }
    public static void Spawn植物冒出(MonoBehaviour mono) { Func_播放音效("植物冒出"); }

    public static ParticleSystem Spawn_植物破土(MonoBehaviour mono) { return Func_生成特效("植物破土"); }
    public static ParticleSystem Spawn点击特效(MonoBehaviour mono) { return Func_生成特效("点击特效"); }
    public static ParticleSystem Spawn_彩虹(MonoBehaviour mono) { return Func_生成特效("彩虹"); }
    public static ParticleSystem Spawn吃钻石特效(MonoBehaviour mono) { return Func_生成特效("吃钻石特效"); }
    public static ParticleSystem Spawn_烟幕(MonoBehaviour mono) { return Func_生成特效("烟幕"); }
    public static ParticleSystem Spawn_percent百分比数字爆炸(MonoBehaviour mono) { return Func_生成特效("百分比数字爆炸"); }
    public static ParticleSystem Spawn_giftboom礼盒爆炸(MonoBehaviour mono) { return Func_生成特效("礼盒爆炸"); }

    /// <summary>
    /// One of five coloured light pillars, never the colour of the last one; last keeps the pick.
    /// </summary>
    public static ParticleSystem Spawn_随机颜色光柱(MonoBehaviour mono, ref int last)
    {
        // Random.Range with int bounds excludes 5, so index is 0 to 4, and it is redrawn while it
        // equals last. With last at 2, draws of 2 then 4 give 光柱4 and set last to 4; a last
        // outside 0 to 4 accepts the first draw.
        int index = Random.Range(0, 5);
        while (index == last)
        {
            index = Random.Range(0, 5);
        }
        last = index;
        return Func_生成特效("光柱" + index);
    }
}
