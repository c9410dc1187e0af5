using DD;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The main scene's start: builds the level, spawns the selected runner, and moves the game between
/// its states on taps: start the run, replay after a failure.
/// </summary>
public class GameRoot : MonoBehaviour
{
    public static GameRoot Instance;

    public DALTELIO_Player player;
    public GameShadow gameshadow;
    public Light light;
    public WeatherFollowPlayer weather;

    /// <summary>
    /// Paused while the character screen is open; may stay null.
    /// </summary>
    public Tween tw;

    GameState cur_State;

    /// <summary>
    /// Turning to End counts a failure and shows the failure screen.
    /// </summary>
    public GameState Cur_State
    {
        get { return cur_State; }
        set
        {
            if (value == GameState.End && cur_State != GameState.End)
            {
                Count_失败次数 += 1;
                MainUIRoot.Instance.StartCoroutine(MainUIRoot.Instance.Func_失败动画());
            }
            cur_State = value;
        }
    }

    public PlayerType Cur_Player_Type;

    /// <summary>
    /// 当前关卡的地图单元
    /// </summary>
    public Map[] cur_new_map;

    /// <summary>
    /// 当前关卡第一个地图单元的小块，[0] 是关卡的起点
    /// </summary>
    public Piece[] cur_map;

    /// <summary>
    /// 每个地图单元摆出来的小块，和 arr 一一对应
    /// </summary>
    public List<List<MonoPiece>> list_list = new List<List<MonoPiece>>();

    public int count_存盘点;
    public float speed_通过存盘点的速度;
    public int Count_失败次数;
    public bool Is_Load_Vip;
    public int rand_随机光柱 = -1;
    public int count_中心点击;
    public ParticleSystem ps_rainbow;
    public int cm_index;
    public int count_连续吃到钻石;
    public Vector3 pos_失败标志;

    List<GameObject> tiles = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Func_生成关卡(null);

        // The selected character is the slot saved as '3'.
        Cur_Player_Type = (PlayerType)Mathf.Max(GamePref.sInstance.PlayerItemStr.IndexOf('3'), 0);
        Func_生成角色();

        if (weather != null)
        {
            weather.Func_设置跟随角色(true, weather.transform.position);
        }
    }

    /// <summary>
    /// The selected runner on the level's first start, idling, with the shadow and the camera on it.
    /// </summary>
    void Func_生成角色()
    {
        player = Instantiate(Func_根据动物类型加载prefab(Cur_Player_Type), cur_map[0].pos + Vector3.up * 0.5f, Quaternion.identity);
        player.Func_根据关卡等级设置初始速度();
        player.Func_start界面动画();
        gameshadow.Func_设置阴影跟随的角色(player);
        DALTELIO_Camera.Instance.target = player.transform;
    }

    void Update()
    {
        // Only a tap on the screen counts: not on a button, not under the character screen; after a
        // failure, once the end screen shows.
        if (!Input.GetMouseButtonDown(0) || EventSystem.current.currentSelectedGameObject != null
            || SceneManager.GetSceneByName(DALTELIO_SceneName.player).isLoaded)
        {
            return;
        }

        if (Cur_State == GameState.StartGame)
        {
            Func_开始游戏();
        }
        else if (Cur_State == GameState.End && MainUIRoot.Instance.tap_to_rePlay.gameObject.activeInHierarchy)
        {
            Func_重玩当前地图();
        }
    }

    void Func_开始游戏()
    {
        Cur_State = GameState.Game;
        Func_显示游戏界面();
        Func_停止待机动画();
        DALTELIO_Camera.Instance.target = player.transform;
        StartCoroutine(Func_热身后开跑());
    }

    void Func_停止待机动画()
    {
        player.circle = false;
        if (player.cor_开始界面动画 != null)
        {
            player.StopCoroutine(player.cor_开始界面动画);
        }
    }

    IEnumerator Func_热身后开跑()
    {
        DALTELIO_Player p = player;
        p.Func_开始热身运动();
        yield return new WaitForSeconds(p.Func_热身运动的时间());

        p.Func_重置状态();
        p.Func_根据关卡等级设置初始速度();
        p.ator.Play("Run");
    }

    /// <summary>
    /// The settings menu closes, the start and end screens go; the bottom buttons leave the screen
    /// until the failure screen slides them back.
    /// </summary>
    void Func_显示游戏界面()
    {
        MainUIRoot.Instance.Func_setting按钮的子物体为初始状态();
        foreach (GameObject go in MainUIRoot.Instance.UI_Start)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in MainUIRoot.Instance.UI_End)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in MainUIRoot.Instance.UI_Game)
        {
            go.SetActive(true);
        }
        MainUIRoot.Instance.Func_设置按钮回到原来的位置();
    }

    /// <summary>
    /// Replays the current unit from its start with the rings, obstacles and Hit colliders as they
    /// were; the score and food of the run so far stay.
    /// </summary>
    public void Func_重玩当前地图()
    {
        Func_回到起点(cur_new_map[count_存盘点].arr[0].pos);

        // No stored checkpoint speed (the level's first unit) means the level's speed.
        if (speed_通过存盘点的速度 == 0)
        {
            player.Func_根据关卡等级设置初始速度();
        }
        else
        {
            player.Speed = speed_通过存盘点的速度;
        }
        player.ator.Play("Run");

        foreach (MonoPiece mp in list_list[count_存盘点])
        {
            if (mp.touch != null)
            {
                mp.touch.Func_重置();
            }
            if (mp.ob != null)
            {
                mp.ob.Init();
                mp.ob.touch = false;
            }
            mp.Func_重置Hit碰撞体();
        }
    }

    /// <summary>
    /// UI_End[3]: the unit again, slower.
    /// </summary>
    public void Func_点击低速()
    {
        GamePool.Spawn按钮点击(this);
        Func_重玩当前地图();
        player.Speed *= 0.8f;
    }

    /// <summary>
    /// UI_End[4]: skips to the next level, which starts from its first start.
    /// </summary>
    public void Func_点击跳过()
    {
        GamePool.Spawn按钮点击(this);
        Func_下一关();
        Func_回到起点(cur_map[0].pos);
        player.run = false;
        player.StartCoroutine(player.Func_到达下一关动画跳过版());
    }

    /// <summary>
    /// The runner back on a start, alive, in the Game state, with its shadow and the camera on it.
    /// </summary>
    void Func_回到起点(Vector3 pos)
    {
        Cur_State = GameState.Game;
        Func_显示游戏界面();

        Func_停止待机动画();
        player.transform.position = pos + Vector3.up * 0.5f;
        player.rigi.velocity = Vector3.zero;
        player.Func_重置状态();

        gameshadow.gameObject.SetActive(true);
        gameshadow.Func_设置阴影跟随的角色(player);
        DALTELIO_Camera.Instance.target = player.transform;
    }

    public DALTELIO_Player Func_根据动物类型加载prefab(PlayerType type)
    {
        return DDResourcesDD.Load<DALTELIO_Player>(type.ToString());
    }

    public void Func_通过一个存盘点()
    {
        count_存盘点 += 1;
    }

    /// <summary>
    /// The next level lies ahead of the last end; the old tiles stay under the runner until it runs
    /// on.
    /// </summary>
    public void Func_下一关()
    {
        GamePref.sInstance.CurrentLevel += 1;
        Map last = cur_new_map[cur_new_map.Length - 1];
        StartCoroutine(Func_清除旧关卡(tiles));
        Func_生成关卡(last.arr[last.arr.Length - 1]);

        DDEvent.SendEvent(GameEventType.进入下一关, null);
    }

    IEnumerator Func_清除旧关卡(List<GameObject> old)
    {
        yield return null;
        while (!player.run)
        {
            yield return null;
        }
        foreach (GameObject go in old)
        {
            Destroy(go);
        }
    }

    public void Func_jump等于true激活Hit()
    {
        foreach (MonoPiece mp in list_list[count_存盘点])
        {
            mp.Func_开启碰撞体();
        }
    }

    public void Func_jump等于false关闭Hit()
    {
        foreach (MonoPiece mp in list_list[count_存盘点])
        {
            mp.Func_关闭碰撞体();
        }
    }

    /// <summary>
    /// 生成一关：地图单元一个接一个，每个单元的起点在前一块的正前方。高的关卡单元更多。
    /// </summary>
    void Func_生成关卡(Piece before)
    {
        // A new level starts at its first checkpoint, with no stored speed and no failures.
        count_存盘点 = 0;
        speed_通过存盘点的速度 = 0;
        Count_失败次数 = 0;

        int level = GamePref.sInstance.CurrentLevel;
        cur_new_map = new Map[Mathf.Min(2 + level / 3, 6)];
        list_list = new List<List<MonoPiece>>();
        tiles = new List<GameObject>();
        for (int i = 0; i < cur_new_map.Length; i++)
        {
            cur_new_map[i] = Func_生成地图单元(i, level, before);
            list_list.Add(Func_摆放地图单元(cur_new_map[i]));
            before = cur_new_map[i].arr[cur_new_map[i].arr.Length - 1];
        }
        cur_map = cur_new_map[0].arr;
    }

    /// <summary>
    /// A unit: a start, straight runs joined by rings where the path turns (forward to left or
    /// right, then back to forward), and an end; it always ends heading forward.
    /// </summary>
    Map Func_生成地图单元(int map_index, int level, Piece before)
    {
        // Level 1's first unit is the tutorial: the runner halts on each ring, so no obstacles.
        bool can_ob = level > 1 || map_index > 0;
        bool has_ob = false;
        List<Piece> list = new List<Piece>();
        Func_添加(list, PieceType.start, Dir.forward, before).can_set_food = false;

        Dir dir = Dir.forward;
        int turns = 2 * Mathf.Min(1 + level / 3, 4);
        for (int t = 0; t < turns; t++)
        {
            Func_添加直路(list, dir, can_ob, ref has_ob);
            dir = dir != Dir.forward ? Dir.forward : (Random.Range(0, 2) == 0 ? Dir.left : Dir.right);
            Piece cir = Func_添加(list, PieceType.cir, dir, list[list.Count - 1]);
            cir.can_set_food = false;
            // From level 3 on, some turns are taken with a jump.
            cir.com = new DALTELIO_Command(level > 2 && Random.Range(0, 3) == 0, Func_方向(dir), list.Count - 1, t);
        }
        Func_添加直路(list, dir, can_ob, ref has_ob);
        Func_添加(list, PieceType.end, dir, list[list.Count - 1]).can_set_food = false;

        Map map = new Map(list.ToArray(), map_index);
        map.ob = has_ob;
        return map;
    }

    /// <summary>
    /// 3 to 7 plain pieces. A run of 6 or more may hold the unit's obstacle, with 3 pieces before
    /// it to grow on and 2 after it to land on.
    /// </summary>
    void Func_添加直路(List<Piece> list, Dir dir, bool can_ob, ref bool has_ob)
    {
        int first = list.Count;
        int count = Random.Range(3, 8);
        for (int i = 0; i < count; i++)
        {
            PieceType type = dir == Dir.forward ? PieceType.col_cuboid : PieceType.row_cuboid;
            Func_添加(list, Random.Range(0, 2) == 0 ? PieceType.cube : type, dir, list[list.Count - 1]);
        }

        if (can_ob && !has_ob && count >= 6 && Random.Range(0, 2) == 0)
        {
            has_ob = true;
            int index = first + 3 + Random.Range(0, count - 5);
            list[index].obstacle = true;
            list[index].obtype = ObType.Obstacle_1;
            list[index].can_set_food = false;
            list[index - 3].touchOb = true;
        }
    }

    /// <summary>
    /// Pieces touch: their centres lie the sum of their radii apart, the way the piece before runs.
    /// </summary>
    Piece Func_添加(List<Piece> list, PieceType type, Dir dir, Piece before)
    {
        Piece p = new Piece();
        p.type = type;
        p.dir = dir;
        p.Func_根据类型设置半径();
        if (before != null)
        {
            p.pos = before.pos + Func_方向(before.dir) * (before.radius + p.radius);
        }
        list.Add(p);
        return p;
    }

    Vector3 Func_方向(Dir dir)
    {
        if (dir == Dir.left)
        {
            return Vector3.left;
        }
        if (dir == Dir.right)
        {
            return Vector3.right;
        }
        return Vector3.forward;
    }

    /// <summary>
    /// Tiles from the prefab of each piece's type: a ring and arrow where the path turns, the
    /// obstacle, or food on some plain pieces.
    /// </summary>
    List<MonoPiece> Func_摆放地图单元(Map map)
    {
        List<MonoPiece> list = new List<MonoPiece>();
        for (int i = 0; i < map.arr.Length; i++)
        {
            Piece p = map.arr[i];
            MonoPiece mp = Instantiate(DDResourcesDD.Load<MonoPiece>(p.type.ToString()), p.pos, Quaternion.identity);
            mp.piece = p;
            mp.index = i;

            if (p.com != null)
            {
                mp.touch = Instantiate(DDResourcesDD.Load<Cir_Touch>("Cir_Touch"), mp.transform);
                mp.Func_显示箭头();
            }
            else
            {
                mp.Func_隐藏箭头();
            }

            if (p.obstacle)
            {
                mp.ob = Instantiate(DDResourcesDD.Load<Game_Obstacle>(p.obtype.ToString()), mp.transform);
                mp.ob.Init();
            }
            else if (p.can_set_food && Random.Range(0, 2) == 0)
            {
                mp.is_diamond = true;
                Instantiate(DDResourcesDD.Load<GameObject>("food"), mp.transform);
            }

            mp.Func_关闭碰撞体();
            tiles.Add(mp.gameObject);
            list.Add(mp);
        }
        return list;
    }
}
