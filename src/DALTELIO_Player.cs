/*
 * Runs one player-controlled animal along a path of tile pieces, handling scoring, checkpoints,
 * deaths, tap-driven turns and jumps, food pickups and the menu and level-transition animations.
 * Each gameplay frame, Update casts rays straight down to find the tile underneath (layer 12) and
 * any tutorial marker (layer 13), and reads mouse-button input. FixedUpdate moves the rigidbody
 * along dir at Speed horizontally and hSpeed vertically. A jump saves the running speed in
 * temp_speed, sets Speed to 2 and adds upward motion; landing on "ground" in OnCollisionEnter
 * restores that speed and runs any tap buffered mid-air through wait_com. The coroutines rely on
 * GameRoot, GamePool, GamePref and DALTELIO_Camera singletons, and penguins are replaced by fresh
 * instances at checkpoints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Needs a Rigidbody, Animator and Collider on the same GameObject (see Awake). Many members are
/// public so that GameRoot and other scripts can read and reset them between runs.
/// </summary>
public class DALTELIO_Player : MonoBehaviour
{
    public Animator ator;
    /// <summary>
    /// Filled right after Play("Run") in the resume paths and checked with IsName("Run") before the
    /// animator speed is set there.
    /// </summary>
    public AnimatorStateInfo info;
    /// <summary>
    /// Backing value for Speed. Only the serialized initial value skips the setter's clamp.
    /// </summary>
    [SerializeField] float speed;

    [HideInInspector] public ParticleSystem speed_ps;

    ///速度属性的创建
    public float Speed
    {
        get { return speed; }
        // Clamps to at most 4 but has no lower bound, so 0 and negatives pass through. For
        // example, 4.3 becomes 4 and 3.1 stays 3.1.
        set
        {
            if (value <= 4)
            {
                speed = value;
            }
            else
            {
                speed = 4;
            }

            // Animator playback follows speed only while run is true: speed 2 gives 1.1 and speed
            // 4 gives 1.2. When run is false the animator speed is left unchanged, so the resume
            // paths set it themselves.
            if (run)
                ator.speed = 1f + speed * 0.05f;
        }
    }


    public Rigidbody rigi;

    /// <summary>
    /// Time of the last tap buffered during a jump. The initial -1 keeps the 0.4 s window test in
    /// Update false until a tap has been buffered.
    /// </summary>
    private float mLastTouchBeganTime = -1.0f;

    /// <summary>
    /// Both counters grow over a level, are added to GamePref and zeroed when the last checkpoint
    /// is crossed, and are copied onto the new instance when a penguin is replaced at a checkpoint.
    /// </summary>
    public int eat_food;//吃到的食物
    public int score;//本局关卡获得的分数

    public PlayerType type;

    /// <summary>
    /// Holds the running speed during a jump (Speed is forced to 2 while airborne) and during the
    /// tutorial pause (Speed is 0). Landing and the tutorial tap both restore Speed from it.
    /// </summary>
    public float temp_speed;

    /// <summary>
    /// Horizontal heading plus a vertical component: dir.y is 1 while rising from a jump and is
    /// reset to 0 on landing. Turning code compares the x and z parts with exact ±1 and 1 values.
    /// </summary>
    public Vector3 dir = Vector3.forward;


    public GameShadow shadow;

    private float mGravity = 12f;
    /// <summary>
    /// Vertical speed used by FixedUpdate. A jump sets it to 6 and landing sets it to 0.
    /// </summary>
    private float hSpeed = 6f;

    /// <summary>
    /// Local position where the diamond-eating effect is attached under the player.
    /// </summary>
    public Vector3 cir_point;

    /// <summary>
    /// The down-rays start this far above the pivot so that they begin above the tile surface the
    /// player stands on.
    /// </summary>
    float ray_high = 1f;

    public Coroutine cor_开始界面动画;

    /// <summary>
    /// Keeps Func_开始界面动画 looping; the loop only checks it after each clip finishes.
    /// </summary>
    public bool circle = true;

    public Collider coll;
    /// <summary>
    /// Serialized backing field for Jump. Writing it directly skips the GameRoot notifications in
    /// the setter.
    /// </summary>
    [SerializeField] public bool jump;

    public bool die;
    /// <summary>
    /// Set true by OnTriggerExit when the player leaves the "start" trigger, and set false on
    /// re-entry or at an end piece. Taps are ignored while it is false.
    /// </summary>
    public bool exit_start;
    /// <summary>
    /// True while inside a "touch" trigger. A command tap made inside it counts toward the rainbow
    /// streak.
    /// </summary>
    public bool inCenterCir;

    /// <summary>
    /// Rotation tweens for turning. A non-null field means that turn is still running; before a new
    /// turn, the turn code snaps the rotation to that tween's end value and kills it.
    /// </summary>
    public Tween tw_left;
    public Tween tw_right;
    public Tween tw_forward;

    [SerializeField]private bool touched;

    /// <summary>
    /// Latched while the level-1 tutorial has frozen the runner at a marker, and cleared by the tap
    /// that resumes it.
    /// </summary>
    bool enter_timescale;
    /// <summary>
    /// Caches components before any other method uses them; the Speed setter already needs ator.
    /// </summary>
    void Awake()
    {
        rigi = GetComponent<Rigidbody>();
        ator = GetComponent<Animator>();
        coll = GetComponent<Collider>();
    }

    /// <summary>
    /// The tutorial helpers exist only on level 1, and every use of finger and tap is also guarded
    /// by a CurrentLevel == 1 check.
    /// </summary>
    private void Start()
    {
        if (GamePref.sInstance.CurrentLevel == 1)
        {
            finger = GameObject.FindGameObjectWithTag("finger").GetComponent<Help_Finger>();
            tap = GameObject.FindGameObjectWithTag("tap").GetComponent<Help_Tap>();
        }
    }

    /// <summary>
    /// Restarts the menu idle loop: it stops any running instance first so that two loops never
    /// play clips on the same animator.
    /// </summary>
    public void Func_start界面动画()
    {
        if (cor_开始界面动画 != null)
        {
            StopCoroutine(cor_开始界面动画);
        }

        circle = true;
        cor_开始界面动画 = StartCoroutine(Func_开始界面动画());
    }


    /// <summary>
    /// Setting the value also tells GameRoot to enable or disable its hit handling, but only while
    /// the player is alive and run is true. Callers that change die or run first can therefore skip
    /// that notification.
    /// </summary>
    public bool Jump
    {
        get { return jump; }
        set
        {
            jump = value;
            // Dying sets die before clearing Jump, so no "jump false" call reaches GameRoot after
            // a death.
            if (jump && !die && run)
            {
                GameRoot.Instance.Func_jump等于true激活Hit();
            }
            else if (!Jump && !die && run)
            {
                GameRoot.Instance.Func_jump等于false关闭Hit();
            }
        }
    }

    /// <summary>
    /// Set on the landing collision and cleared at the end of Update. Together with
    /// mLastTouchBeganTime it forms the tap-buffer window.
    /// </summary>
    bool mCurrentGroundEvent;
    /// <summary>
    /// A tap made while airborne that waits for the next landing, where OnCollisionEnter carries it
    /// out and then clears it.
    /// </summary>
    bool wait_com;
    Coroutine cor_角色倒下;
    public Tween tw_cam;
    public Help_Finger finger;
    public Help_Tap tap;
    public Camera orth_camera;



    /// <summary>
    /// Per frame while playing and alive: score the tile below, handle checkpoints and the level
    /// end, trigger obstacles ahead, die if nothing is below, run the level-1 tutorial pause, and
    /// loop the command-tile animation. Input handling follows and can buffer a tap, turn or jump.
    /// </summary>
    void Update()
    {

        if (GameRoot.Instance.Cur_State == GameState.Game && !die)
        {
            Ray ray = new Ray(transform.position + Vector3.up * ray_high, -transform.up);
            // Only layer 12 tiles count as floor. A miss means the player has left the path, which
            // is handled as a fall in the else branch.
            if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, 1 << 12))
            {
                // passed makes each tile score at most once even though the ray hits it on many
                // frames.
                if (!hit.collider.transform.parent.GetComponent<MonoPiece>().passed)
                {
                    hit.collider.transform.parent.GetComponent<MonoPiece>().passed = true;
                    // The start piece is marked passed but adds no point; the progress event is
                    // still sent with the current score.
                    if (hit.collider.transform.parent.GetComponent<MonoPiece>().piece.type != PieceType.start)
                    {
                        score += 1;
                    }
                    DD.DDEvent.SendEvent(GameEventType.完成一个地图单元, score);

                    if (hit.collider.transform.parent.GetComponent<MonoPiece>().piece.type == PieceType.end)
                    {

                        exit_start = false;

                        GameRoot.Instance.Func_通过一个存盘点();

                        // When every map segment has been passed the level is finished; otherwise
                        // the player glides to the next segment's first piece.
                        if (GameRoot.Instance.count_存盘点 == GameRoot.Instance.cur_new_map.Length)
                        {
                            GameRoot.Instance.Func_下一关();

                            // The per-level counters are banked into the saved totals before they
                            // are zeroed, so Func_达到下一关动画 starts from 0.
                            GamePref.sInstance.Food_Count += eat_food;

                            GamePref.sInstance.Score += score;

                            eat_food = 0;
                            score = 0;



                            // The celebration coroutine only starts if the player is still
                            // running, so a player already stopped by an obstacle does not trigger
                            // it.
                            if (run)
                            {
                                GamePool.Spawn过关(this);
                                DD.DDAnalytics.LogEvent("level " + GamePref.sInstance.CurrentLevel);
                                StartCoroutine(Func_达到下一关动画());
                            }
                        }
                        else
                        {
                            // Started on each frame that crosses an unpassed end piece; passed
                            // keeps this to once per checkpoint.
                            StartCoroutine(Func_路过存盘点位置纠正());
                        }
                    }

                }

                // The obstacle paired with a touchOb piece is looked up three entries further
                // along the current segment's list, so it is triggered before the player reaches
                // it.
                if (hit.collider.transform.parent.GetComponent<MonoPiece>().piece.touchOb)
                {
                    MonoPiece mp = hit.collider.transform.parent.GetComponent<MonoPiece>();
                    if (GameRoot.Instance.list_list[GameRoot.Instance.count_存盘点][mp.index + 3].ob != null)
                    {
                        GameRoot.Instance.list_list[GameRoot.Instance.count_存盘点][mp.index + 3].ob.Func_触发(this);
                    }
                }
            }
            else
            {
                // Falling death: the collider is turned off so the body drops freely, and the
                // camera stops following.
                die = true;
                DD.DDAnalytics.LogEvent("level " + GamePref.sInstance.CurrentLevel);

                coll.enabled = false;
                GamePool.Spawn动物掉落(this);
                DALTELIO_Camera.Instance.target = null;

                // Speed is exactly 2 only while jumping (or by level formula). When temp_speed
                // holds a saved speed it is restored, so later reads see the running speed instead
                // of the jump speed.
                if (Speed == 2 && temp_speed != 0)
                {
                    Speed = temp_speed;
                }

                GameRoot.Instance.gameshadow.gameObject.SetActive(false);

                GameRoot.Instance.Cur_State = GameState.End;

                GameRoot.Instance.pos_失败标志 = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
            }

            // The tutorial pause only applies on level 1 before the first checkpoint.
            if (GamePref.sInstance.CurrentLevel == 1 && GameRoot.Instance.count_存盘点 == 0)
            {
                Ray ray2 = new Ray(transform.position + Vector3.up * ray_high, -transform.up);

                // Layer 13 holds the tutorial markers, which are separate from the floor tiles on
                // layer 12.
                if (Physics.Raycast(ray2, out RaycastHit hit2, Mathf.Infinity, 1 << 13))
                {
                    if (hit2.collider.tag == "timescale")
                    {
                        // The runner stops when it is within 0.05 units of the marker.
                        // enter_timescale keeps the pause from firing again until a tap clears it.
                        if (Vector3.Distance(transform.position, hit2.collider.transform.position) <= 0.05f && !enter_timescale)
                        {
                            // play_com set means the marker's command tile was already used, so no
                            // pause happens.
                            if (!hit2.collider.transform.parent.GetComponent<Cir_Touch>().play_com)
                            {
                                enter_timescale = true;
                                temp_speed = Speed;
                                Speed = 0;
                                // Setting Speed to 0 while run is true makes the setter put
                                // ator.speed at 1, so the animator is frozen explicitly
                                // afterwards.
                                ator.speed = 0;
                                hit2.collider.transform.parent.GetComponent<Cir_Touch>().Func_教程停住();
                                finger.Func_播放动画();
                                tap.Func_播放动画();
                            }
                        }
                    }
                }
            }


            // Starts the idle loop of the command tile underneath as soon as the player stands on
            // it. The loop period shrinks as speed rises.
            Ray ray3 = new Ray(transform.position + Vector3.up * ray_high, -transform.up);

            if (Physics.Raycast(ray3, out RaycastHit hit3, Mathf.Infinity, 1 << 12))
            {
                MonoPiece mp = hit3.collider.transform.parent.GetComponentInChildren<MonoPiece>();

                if (mp)
                {
                    if (mp.touch != null)
                    {
                        if (!mp.touch.play_cir && !mp.touch.play_com)
                        {
                            // For example, Speed 2.5 gives a 0.2 s loop.
                            float time = 0.5f / Speed;

                            mp.touch.Func_循环动画(time);
                        }
                    }
                }
            }
        }
        // Tap buffering. A new mouse press, or a recent buffered tap seen on the frame of a
        // landing, while airborne (Jump true) only sets wait_com, and the landing carries it out.
        if ((mCurrentGroundEvent && mLastTouchBeganTime > Time.time - 0.4f) || Input.GetMouseButtonDown(0))
        {

            if (GameRoot.Instance.Cur_State == GameState.Game && exit_start && !die && EventSystem.current.currentSelectedGameObject == null
                && !GameRoot.Instance.Is_Load_Vip
                && Jump
                )
            {
                // The return skips the rest of Update, including the mCurrentGroundEvent reset at
                // its end.
                mLastTouchBeganTime = Time.time;

                wait_com = true;
                return;
            }
        }

        // Immediate taps happen only on the ground (Jump false), after the start area has been
        // left, with no UI element selected and no VIP loading in progress.
        if (Input.GetMouseButtonDown(0) && GameRoot.Instance.Cur_State == GameState.Game && exit_start && !die && EventSystem.current.currentSelectedGameObject == null
            && !GameRoot.Instance.Is_Load_Vip
            && !Jump)
        {
            // On level 1 before the first checkpoint, taps are swallowed unless the tutorial pause
            // is active, so the first command cannot be used early.
            if (GamePref.sInstance.CurrentLevel == 1 && !enter_timescale &&
                GameRoot.Instance.count_存盘点 == 0)
            {
                return;
            }

            if (die)
                return;

            touched = true;

            // Any unfinished turn is completed instantly and its tween killed, so the new rotation
            // tween starts from an exact heading and only one turn tween is ever live.
            if (tw_forward != null)
            {
                rigi.rotation = Quaternion.Euler(Vector3.zero);
                tw_forward.Kill();
                tw_forward = null;
            }
            else if (tw_left != null)
            {
                rigi.rotation = Quaternion.Euler(Vector3.up * -90f);
                tw_left.Kill();
                tw_left = null;
            }
            else if (tw_right != null)
            {
                rigi.rotation = Quaternion.Euler(Vector3.up * 90f);
                tw_right.Kill();
                tw_right = null;
            }


            // The piece under the player decides the action: a command tile carries out its
            // DALTELIO_Command, and a plain tile allows a free jump in its own direction.
            Ray ray = new Ray(transform.position + Vector3.up * ray_high, -transform.up);
            if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, 1 << 12))
            {
                // This branch is taken when the piece has a touch component, i.e. it is a command
                // tile.
                if (hit.collider.transform.parent.GetComponent<MonoPiece>().touch)
                {

                    // The tutorial resume restores the saved speed and sets run, which also makes
                    // the Speed setter give the animator its running rate back.
                    if (GamePref.sInstance.CurrentLevel == 1 &&
                        enter_timescale)
                    {
                        run = true;
                        Speed = temp_speed;
                        finger.Func_停住动画();
                        tap.Func_停住动画();
                        enter_timescale = false;
                    }

                    MonoPiece mp = hit.collider.transform.parent.GetComponent<MonoPiece>();

                    DALTELIO_Command com = hit.collider.transform.parent.GetComponent<MonoPiece>().piece.com;

                    // play_com marks a command tile as already used, so a second tap on it does
                    // nothing.
                    if (!mp.touch.play_com)
                    {
                        // Jumping command: turn toward com.dir, play a jump clip, save the running
                        // speed, then switch to airborne motion.
                        if (com.jump)
                        {
                            GamePool.Spawn跳跃(this);
                            dir = com.dir;

                            if (dir.x == -1f)
                            {

                                // The duration uses the speed from before the jump. At Speed 2.5
                                // the turn takes 0.2 s; Speed becomes 2 only a few lines later.
                                tw_left = rigi.DORotate(Vector3.up * -90f, 0.5f / Speed).OnComplete(() =>
                                {

                                    tw_left.Kill();
                                    tw_left = null;
                                }
                                );
                            }
                            else if (dir.x == 1f)
                            {

                                tw_right = rigi.DORotate(Vector3.up * 90f, 0.5f / Speed).OnComplete(() =>
                                {
                                    tw_right.Kill();
                                    tw_right = null;
                                }
                                );
                            }
                            else if (dir.z == 1f)
                            {

                                tw_forward = rigi.DORotate(Vector3.up * 0f, 0.5f / Speed).OnComplete(() =>
                                {
                                    tw_forward.Kill();
                                    tw_forward = null;
                                }
                                );
                            }

                            // These five animal types have a clip named "Jump"; all others use
                            // "Run_Jump".
                            if (type == PlayerType._0 || type == PlayerType.Rat || type == PlayerType.Dog || type == PlayerType.Turtle || type == PlayerType.Owl)
                            {
                                ator.Play("Jump", 0, 0);
                            }
                            else
                            {
                                ator.Play("Run_Jump", 0, 0);
                            }
                            // temp_speed keeps the larger of its current value and Speed. This
                            // keeps the running speed rather than the fixed jump speed of 2.
                            if (Speed >= temp_speed)
                            {
                                temp_speed = Speed;
                            }


                            // Jump is set before Speed = 2, and both are set before the vertical
                            // component, so GameRoot is notified while the state is consistent.
                            Jump = true;
                            Speed = 2;

                            // Adds 1 to dir.y. With hSpeed 6, FixedUpdate then raises the body 6
                            // units per second until the landing collision zeroes both.
                            dir.y += 1;

                            hSpeed = 6f;

                            shadow.Func_逐渐变小后变大(1f);

                        }
                        else
                        {
                            // Turning command: only the heading changes, with no jump and no speed
                            // change.
                            GamePool.Spawn转向(this);
                            dir = com.dir;
                            if (dir.x == -1)
                            {
                                tw_left = rigi.DORotate(Vector3.up * -90f, 0.5f / Speed).OnComplete(() =>
                                {
                                    tw_left.Kill();
                                    tw_left = null;
                                }
                                );
                            }
                            else if (dir.x == 1)
                            {
                                tw_right = rigi.DORotate(Vector3.up * 90f, 0.5f / Speed).OnComplete(() =>
                                {
                                    tw_right.Kill();
                                    tw_right = null;
                                }

                                );
                            }
                            else if (dir.z == 1)
                            {
                                tw_forward = rigi.DORotate(Vector3.up * 0f, 0.5f / Speed).OnComplete(() =>
                                {


                                    tw_forward.Kill();
                                    tw_forward = null;
                                }

                                );
                            }
                        }

                        // Shared follow-up for both command kinds: play the tile's merge
                        // animation, mark it used, and spawn the click effect slightly above the
                        // tile.
                        mp.touch.Func_合拼动画();

                        mp.useed_CM = true;

                        ParticleSystem ps = GamePool.Spawn点击特效(this);
                        ps.transform.position = mp.gameObject.transform.position + Vector3.up * 0.51f;

                        // Consecutive command taps inside the centre circle build a streak. The
                        // 7th spawns a rainbow under the main UI and resets the count, and any
                        // off-centre tap resets it to 0.
                        if (inCenterCir)
                        {
                            ParticleSystem ps2 = GamePool.Spawn_随机颜色光柱(this, ref GameRoot.Instance.rand_随机光柱);

                            ps2.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
                            ps2.transform.position = mp.gameObject.transform.position + Vector3.up * 0.51f;
                            GameRoot.Instance.count_中心点击 += 1;
                            if (GameRoot.Instance.count_中心点击 == 7)
                            {
                                GameRoot.Instance.ps_rainbow = GamePool.Spawn_彩虹(this);
                                GamePool.Spawn彩虹出现(this);
                                GameRoot.Instance.ps_rainbow.transform.SetParent(MainUIRoot.Instance.transform);
                                GameRoot.Instance.ps_rainbow.transform.localPosition = Vector3.up * 100;
                                GameRoot.Instance.count_中心点击 = 0;
                            }
                        }
                        else
                        {
                            GameRoot.Instance.count_中心点击 = 0;
                        }

                        // Points GameRoot at the command after this one in the command list.
                        GameRoot.Instance.cm_index = com.list_index + 1;
                    }
                }
                else if (!Jump && !hit.collider.transform.parent.GetComponent<MonoPiece>().housige && !wait_com && !die && hit.collider.transform.parent.GetComponent<MonoPiece>().piece.type != PieceType.start)
                {
                    // Free jump from a plain tile: the heading comes from the piece's own Dir.
                    // Jumps are refused while airborne, on housige pieces, on the start piece, or
                    // while a buffered tap is pending.
                    Dir d = hit.collider.transform.parent.GetComponent<MonoPiece>().piece.dir;
                    if (d == Dir.left)
                        dir = Vector3.left;
                    else if (d == Dir.right)
                        dir = Vector3.right;
                    else if (d == Dir.forward)
                        dir = Vector3.forward;


                    GamePool.Spawn跳跃(this);


                    if (dir.x == -1f)
                    {

                        tw_left = rigi.DORotate(Vector3.up * -90f, 0.5f / Speed).OnComplete(() =>
                        {

                            tw_left.Kill();
                            tw_left = null;
                        }
                        );
                    }
                    else if (dir.x == 1f)
                    {

                        tw_right = rigi.DORotate(Vector3.up * 90f, 0.5f / Speed).OnComplete(() =>
                        {

                            tw_right.Kill();
                            tw_right = null;
                        }
                        );
                    }
                    else if (dir.z == 1f)
                    {

                        tw_forward = rigi.DORotate(Vector3.up * 0f, 0.5f / Speed).OnComplete(() =>
                        {
                            tw_forward.Kill();
                            tw_forward = null;
                        }
                        );
                    }

                    if (type == PlayerType._0 || type == PlayerType.Rat || type == PlayerType.Dog || type == PlayerType.Turtle || type == PlayerType.Owl)
                    {
                        ator.Play("Jump", 0, 0);
                    }
                    else
                    {
                        ator.Play("Run_Jump", 0, 0);
                    }
                    if (Speed >= temp_speed)
                    {
                        temp_speed = Speed;
                    }


                    Jump = true;
                    Speed = 2;

                    dir.y += 1;

                    hSpeed = 6f;

                    shadow.Func_逐渐变小后变大(1f);
                }
            }
        }
        else if (Input.GetMouseButtonUp(0) && GameRoot.Instance.Cur_State == GameState.Game && exit_start && !die)
        {

            touched = false;
        }

        // Cleared every frame that reaches here, so the landing flag lasts only until the next
        // full Update.
        mCurrentGroundEvent = false;

    }


    /// <summary>
    /// Moves the body kinematically. With dir (1,1,0), Speed 2, hSpeed 6 and a 0.02 s step, each
    /// step moves it by (0.04, 0.12, 0). Nothing moves while run is false.
    /// </summary>
    private void FixedUpdate()
    {
        if (run)
        {
            rigi.MovePosition(rigi.position + new Vector3(dir.x * Speed, dir.y * hSpeed, dir.z * Speed) * Time.fixedDeltaTime);
        }
    }




    /// <summary>
    /// Obstacle death: the camera shakes for the length of the Die clip, and the game switches to
    /// End only after 0.5 s so that the fall starts playing first.
    /// </summary>
    public IEnumerator Func_角色倒下()
    {
        ator.Play("Die", 0, 0);
        // DOShakePosition with strength (0.5, 0.5, 0), vibrato 5 and randomness 90. The tween is
        // kept in tw_cam so it can be stopped elsewhere.
        tw_cam = DALTELIO_Camera.Instance.cam.DOShakePosition(Func_获取动画时间长度("Die"), new Vector3(0.5f, 0.5f, 0f), 5, 90);
        yield return new WaitForSeconds(0.5f);

        GamePool.Spawn动物失败倒下(this);
        GameRoot.Instance.Cur_State = GameState.End;
    }
    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="collisioninfo"></param>
    private void OnCollisionEnter(Collision collisioninfo)
    {
        // Landing: only counts while a jump is in progress. It restores running motion and then
        // carries out any tap buffered while airborne.
        if (collisioninfo.gameObject.tag == "ground")
        {
            if (Jump && !die)
            {
                mCurrentGroundEvent = true;


                ator.Play("Run", 0, 0);

                dir.y = 0;

                Jump = false;

                // Restores the running speed saved when the jump began.
                Speed = temp_speed;

                hSpeed = 0;




                // Replays the buffered command tile action. This is the same command-tile logic as
                // the tap path in Update, but without the tutorial resume or the plain-tile jump.
                if (wait_com)
                {

                    Ray ray = new Ray(transform.position + Vector3.up * ray_high, -transform.up);
                    if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, 1 << 12))
                    {
                        if (hit.collider.transform.parent.GetComponent<MonoPiece>().touch)
                        {


                            MonoPiece mp = hit.collider.transform.parent.GetComponent<MonoPiece>();

                            DALTELIO_Command com = hit.collider.transform.parent.GetComponent<MonoPiece>().piece.com;

                            if (!mp.touch.play_com)
                            {
                                if (com.jump)
                                {
                                    GamePool.Spawn跳跃(this);
                                    dir = com.dir;

                                    // A buffered jump can start while the previous turn tween is
                                    // still running, so that tween is snapped and killed first.
                                    if (tw_forward != null)
                                    {
                                        rigi.rotation = Quaternion.Euler(Vector3.zero);
                                        tw_forward.Kill();
                                        tw_forward = null;
                                    }
                                    else if (tw_left != null)
                                    {
                                        rigi.rotation = Quaternion.Euler(Vector3.up * -90f);
                                        tw_left.Kill();
                                        tw_left = null;
                                    }
                                    else if (tw_right != null)
                                    {
                                        rigi.rotation = Quaternion.Euler(Vector3.up * 90f);
                                        tw_right.Kill();
                                        tw_right = null;
                                    }

                                    if (dir.x == -1f)
                                    {

                                        tw_left = rigi.DORotate(Vector3.up * -90f, 0.5f / Speed).OnComplete(() =>
                                        {

                                            tw_left.Kill();
                                            tw_left = null;
                                        }
                                        );
                                    }
                                    else if (dir.x == 1f)
                                    {

                                        tw_right = rigi.DORotate(Vector3.up * 90f, 0.5f / Speed).OnComplete(() =>
                                        {

                                            tw_right.Kill();
                                            tw_right = null;
                                        }
                                        );
                                    }
                                    else if (dir.z == 1f)
                                    {

                                        tw_forward = rigi.DORotate(Vector3.up * 0f, 0.5f / Speed).OnComplete(() =>
                                        {

                                            tw_forward.Kill();
                                            tw_forward = null;
                                        }
                                        );
                                    }

                                    if (type == PlayerType._0 || type == PlayerType.Rat || type == PlayerType.Dog || type == PlayerType.Turtle || type == PlayerType.Owl)
                                    {
                                        ator.Play("Jump", 0, 0);
                                    }
                                    else
                                    {
                                        ator.Play("Run_Jump", 0, 0);
                                    }
                                    if (Speed >= temp_speed)
                                    {
                                        temp_speed = Speed;
                                    }


                                    Jump = true;
                                    Speed = 2;

                                    dir.y += 1;

                                    print("落地跳跃");

                                    hSpeed = 6f;

                                    shadow.Func_逐渐变小后变大(1f);
                                }
                                else
                                {
                                    GamePool.Spawn转向(this);
                                    dir = com.dir;
                                    if (dir.x == -1)
                                    {
                                        tw_left = rigi.DORotate(Vector3.up * -90f, 0.5f / Speed).OnComplete(() =>
                                        {

                                            tw_left.Kill();
                                            tw_left = null;
                                        }
                                        );
                                    }
                                    else if (dir.x == 1)
                                    {
                                        tw_right = rigi.DORotate(Vector3.up * 90f, 0.5f / Speed).OnComplete(() =>
                                        {

                                            tw_right.Kill();
                                            tw_right = null;
                                        });
                                    }
                                    else if (dir.z == 1)
                                    {
                                        tw_forward = rigi.DORotate(Vector3.up * 0f, 0.5f / Speed).OnComplete(() =>
                                        {

                                            tw_forward.Kill();
                                            tw_forward = null;
                                        }

                                        );
                                    }
                                }

                                mp.touch.Func_合拼动画();



                                mp.useed_CM = true;


                                ParticleSystem ps = GamePool.Spawn点击特效(this);
                                ps.transform.position = mp.gameObject.transform.position + Vector3.up * 0.51f;

                                if (inCenterCir)
                                {
                                    ParticleSystem ps2 = GamePool.Spawn_随机颜色光柱(this, ref GameRoot.Instance.rand_随机光柱);

                                    ps2.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
                                    ps2.transform.position = mp.gameObject.transform.position + Vector3.up * 0.51f;
                                    GameRoot.Instance.count_中心点击 += 1;
                                    if (GameRoot.Instance.count_中心点击 == 7)
                                    {
                                        GameRoot.Instance.ps_rainbow = GamePool.Spawn_彩虹(this);
                                        GamePool.Spawn彩虹出现(this);
                                        GameRoot.Instance.ps_rainbow.transform.SetParent(MainUIRoot.Instance.transform);
                                        GameRoot.Instance.ps_rainbow.transform.localPosition = Vector3.up * 100;
                                        GameRoot.Instance.count_中心点击 = 0;
                                    }
                                }
                                else
                                {
                                    GameRoot.Instance.count_中心点击 = 0;
                                }

                                GameRoot.Instance.cm_index = com.list_index + 1;



                            }
                        }
                    }

                    // The buffer is cleared whether or not the landing tile had an unused command,
                    // so a stale tap never fires later.
                    wait_com = false;
                }
            }
        }

        // Hitting anything tagged "ob" kills the player once; the die check stops repeat contacts
        // from restarting the sequence.
        if (collisioninfo.gameObject.tag == "ob")
        {
            if (!die)
            {
                die = true;
                DD.DDAnalytics.LogEvent("level " + GamePref.sInstance.CurrentLevel);

                GamePool.Spawn撞到障碍(this);

                DALTELIO_Camera.Instance.target = null;

                // die is already true here, so the Jump setter does not notify GameRoot.
                Jump = false;
                GameRoot.Instance.pos_失败标志 = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);

                // Stops FixedUpdate movement and the footstep animation events.
                run = false;


                if (speed_ps && speed_ps.gameObject.activeSelf)
                {
                    speed_ps.gameObject.SetActive(false);
                }

                // Any earlier fall coroutine is stopped, so only one Die sequence runs.
                if (cor_角色倒下 != null)
                {
                    StopCoroutine(cor_角色倒下);
                }
                cor_角色倒下 = StartCoroutine(Func_角色倒下());


            }


        }
    }

    /// <summary>
    /// Food pickups, centre-circle entry and start-area entry are told apart by the tag of the
    /// trigger.
    /// </summary>
    private void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.CompareTag("food"))
        {
            GamePool.Spawn吃钻石(this);

            // From the 10th consecutive pickup on, the speed-lines effect is shown. It is created
            // once from resources as a child of the player and then only re-enabled.
            GameRoot.Instance.count_连续吃到钻石 += 1;
            if (GameRoot.Instance.count_连续吃到钻石 >= 10)
            {
                if (speed_ps == null)
                {
                    ParticleSystem ps = DD.DDResourcesDD.Load<ParticleSystem>("bg_Speed");
                    speed_ps = Instantiate(ps, transform);
                }
                else if (speed_ps != null && !speed_ps.gameObject.activeSelf)
                {
                    speed_ps.gameObject.SetActive(true);
                }
            }

            // Marking a diamond piece as eaten stops OnCollisionExit from breaking the streak when
            // the player leaves that piece.
            if (coll.transform.parent.GetComponent<MonoPiece>().is_diamond)
            {
                coll.transform.parent.GetComponent<MonoPiece>().is_eat = true;
            }

            ParticleSystem ps2 = GamePool.Spawn吃钻石特效(this);
            ps2.transform.parent = transform;
            // The effect is parented to the player so that it moves with it.
            ps2.transform.localPosition = cir_point;
            ps2.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));

            eat_food += 1;
            DD.DDEvent.SendEvent(GameEventType.吃食物, eat_food);

            // Each item adds 0.1 to Speed until the setter's cap of 4. For example, 3.95 becomes
            // 4.
            Speed += 0.1f;

            Destroy(coll.gameObject);
        }

        else if (coll.gameObject.CompareTag("touch"))
        {
            inCenterCir = true;
        }
        else if (coll.gameObject.CompareTag("start"))
        {

            exit_start = false;
        }
    }

    /// <summary>
    /// Leaving the "start" trigger is what enables tapping (exit_start true).
    /// </summary>
    private void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.CompareTag("touch"))
        {
            inCenterCir = false;
        }
        else if (coll.gameObject.CompareTag("start"))
        {

            exit_start = true;
        }
    }


    /// <summary>
    /// Leaving a diamond piece without having eaten its diamond ends the streak: the speed-lines
    /// effect is hidden and the count reset to 0.
    /// </summary>
    private void OnCollisionExit(Collision collisioninfo)
    {
        if (collisioninfo.gameObject.CompareTag("ground"))
        {
            MonoPiece mono = collisioninfo.transform.parent.GetComponent<MonoPiece>();
            if (mono != null)
            {
                if (mono.is_diamond && !mono.is_eat)
                {
                    if (speed_ps != null)
                    {
                        speed_ps.gameObject.SetActive(false);
                    }
                    GameRoot.Instance.count_连续吃到钻石 = 0;
                }
            }
        }
    }


    Coroutine cor_热身;

    /// <summary>
    /// Total warm-up length, which matches Func_热身运动 because both orders play the same two clips
    /// once.
    /// </summary>
    public float Func_热身运动的时间()
    {
        return Func_获取动画时间长度("Rolling") +  Func_获取动画时间长度("Success");
    }

    /// <summary>
    /// Stops the warm-up and clears the handle, so a later start does not stop a finished
    /// coroutine.
    /// </summary>
    public void Func_停止热身运动()
    {
        if (cor_热身 != null)
        {
            StopCoroutine(cor_热身);
            cor_热身 = null;
        }
    }

    /// <summary>
    /// 热身移动
    /// </summary>
    public void Func_开始热身运动()
    {
        // Restarting stops any warm-up already running on the animator.
        if (cor_热身 != null)
        {
            StopCoroutine(cor_热身);
        }
        cor_热身 = StartCoroutine(Func_热身运动());
    }

    IEnumerator Func_热身运动()
    {
        // Penguins play Success first and then Rolling; all other types play Rolling then Success.
        if(type == PlayerType.penguin)
        {
            ator.Play("Success", 0, 0);
            yield return new WaitForSeconds(Func_获取动画时间长度("Success"));

            ator.Play("Rolling", 0, 0);
            yield return new WaitForSeconds(Func_获取动画时间长度("Rolling"));
        }
        else
        {
            ator.Play("Rolling", 0, 0);
            yield return new WaitForSeconds(Func_获取动画时间长度("Rolling"));

            ator.Play("Success", 0, 0);
            yield return new WaitForSeconds(Func_获取动画时间长度("Success"));
        }
    }


    /// <summary>
    /// Each pass plays one clip from the array, waits for its full length, then draws a different
    /// random index for the next pass.
    /// </summary>
    public IEnumerator Func_开始界面动画()
    {
        string[] strs = new string[] { "Rolling", "Idle2", "Idle1" };
        // The menu idle animation picks clips at random and never repeats the previous one.
        // "Success" is not in the array, so the Spawn动物2 branch cannot be reached.
        int first_index = Random.Range(0, 3);

        int record_index = 0;

        // circle is only checked between clips, so clearing it lets the current clip finish before
        // the loop exits.
        while (circle)
        {
            record_index = first_index;

            if (strs[first_index] == "Rolling")
            {
                GamePool.Spawn动物1(this);
            }
            else if (strs[first_index] == "Success")
            {
                GamePool.Spawn动物2(this);
            }
            else if (strs[first_index] == "Idle1")
            {
                GamePool.Spawn动物3(this);
            }

            ator.Play(strs[first_index], 0, 0);
            yield return new WaitForSeconds(Func_获取动画时间长度(strs[first_index]));



            // Redraws until the index differs from the last one. With three entries a draw matches
            // with 1/3 chance, so the loop ends quickly.
            while (true)
            {
                first_index = Random.Range(0, 3);
                if (first_index != record_index)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Master movement flag, read by FixedUpdate, the Speed and Jump setters, the level-end check
    /// and the footstep events.
    /// </summary>
    public bool run;

    /// <summary>
    /// Plays the level-clear celebration without the move to the next segment, then starts running
    /// again from the first map piece.
    /// </summary>
    public IEnumerator Func_到达下一关动画跳过版()
    {
        DALTELIO_Camera.Instance.isShot = false;

        DALTELIO_Camera.Instance.follow = true;

        transform.rotation = Quaternion.Euler(Vector3.up * 90);

        // Chickens turn back to face forward during Success. Non-cube animals play Success and
        // then turn during Rolling. Cube animals play Rolling and Success, then turn during Jump.
        if (type == PlayerType.Chicken)
        {
            transform.DORotate(Vector3.zero, Func_获取动画时间长度("Success"));
            ator.Play("Success", 0, 0);
            yield return new WaitForSeconds(Func_获取动画时间长度("Success"));
        }
        else if (transform.tag != "cube_animal")
        {



            ator.Play("Success", 0, 0);
            yield return new WaitForSeconds(Func_获取动画时间长度("Success"));

            ator.Play("Rolling", 0, 0);

            transform.DORotate(Vector3.zero, Func_获取动画时间长度("Rolling"));
            yield return new WaitForSeconds(Func_获取动画时间长度("Rolling"));


        }
        else
        {
            ator.Play("Rolling", 0, 0);
            yield return new WaitForSeconds(Func_获取动画时间长度("Rolling"));

            ator.Play("Success", 0, 0);
            yield return new WaitForSeconds(Func_获取动画时间长度("Success"));

            ator.Play("Jump", 0, 0);

            transform.DORotate(Vector3.zero, Func_获取动画时间长度("Jump"));
            yield return new WaitForSeconds(Func_获取动画时间长度("Jump"));
        }




        // The penguin is replaced with a fresh instance at the map start that keeps the score and
        // food so far, and the camera is retargeted to it. All other animals reset in place.
        if (type == PlayerType.penguin)
        {
            DALTELIO_Camera.Instance.follow = false;

            DALTELIO_Camera.Instance.transform.SetParent(null);

            DALTELIO_Camera.Instance.target = null;

            GameRoot.Instance.player = Instantiate(GameRoot.Instance.Func_根据动物类型加载prefab(GameRoot.Instance.Cur_Player_Type), GameRoot.Instance.cur_map[0].pos
                + Vector3.up * 0.5f, Quaternion.identity);
            GameRoot.Instance.player.score = score;
            GameRoot.Instance.player.eat_food = eat_food;

            DALTELIO_Camera.Instance.transform.rotation = Quaternion.Euler(new Vector3(45, 0, 0));

            DALTELIO_Camera.Instance.isShot = true;

            DALTELIO_Camera.Instance.target = GameRoot.Instance.player.transform;

            GameRoot.Instance.player.ator.Play("Run");
            GameRoot.Instance.player.info = GameRoot.Instance.player.ator.GetCurrentAnimatorStateInfo(0);
            // Speed is set from the level formula before the animator speed is derived: a speed of
            // 2.5 gives ator.speed 1.25.
            GameRoot.Instance.player.Func_根据关卡等级设置初始速度();
            if (GameRoot.Instance.player.info.IsName("Run"))
            {
                GameRoot.Instance.player.ator.speed = GameRoot.Instance.player.Speed * 0.5f;
            }

            GameRoot.Instance.player.run = true;

            GameRoot.Instance.gameshadow.Func_设置阴影跟随的角色(GameRoot.Instance.player);

            GamePool.Spawn_烟幕(this).transform.position = transform.position + Vector3.up * 0.5f;

            Destroy(gameObject);
        }
        else
        {
            DALTELIO_Camera.Instance.follow = false;

            DALTELIO_Camera.Instance.isShot = true;

            rigi.rotation = Quaternion.Euler(Vector3.forward);
            DALTELIO_Camera.Instance.transform.rotation = Quaternion.Euler(new Vector3(45, 0, 0));
            ator.Play("Run");
            info = ator.GetCurrentAnimatorStateInfo(0);
            Func_根据关卡等级设置初始速度();
            if (info.IsName("Run"))
            {
                ator.speed = Speed * 0.5f;
            }

            run = true;
        }
    }

    /// <summary>
    /// Checkpoint glide: moves the player linearly onto the first piece of the segment at index
    /// count_存盘点, which GameRoot has just advanced via Func_通过一个存盘点.
    /// </summary>
    public IEnumerator Func_路过存盘点位置纠正()
    {
        DALTELIO_Camera.Instance.isShot = false;

        DALTELIO_Camera.Instance.follow = true;

        // Records the speed at the checkpoint in GameRoot before the glide.
        GameRoot.Instance.speed_通过存盘点的速度 = Speed;
        if (type == PlayerType._0 || type == PlayerType.Dog || type == PlayerType.Owl || type == PlayerType.Rat || type == PlayerType.Turtle || type == PlayerType.penguin)
        {
            // The glide time shrinks as speed rises; for example, Speed 2.5 gives 0.8 s. Both
            // branches do the same thing.
            float time = 2 / Speed;
            transform.DOMove(GameRoot.Instance.cur_new_map[GameRoot.Instance.count_存盘点].arr[0].pos + Vector3.up * 0.5f, time).SetEase(Ease.Linear);
            yield return new WaitForSeconds(time);
        }
        else
        {
            float time = 2 / Speed;
            transform.DOMove(GameRoot.Instance.cur_new_map[GameRoot.Instance.count_存盘点].arr[0].pos + Vector3.up * 0.5f, time).SetEase(Ease.Linear);
            yield return new WaitForSeconds(time);
        }

        DALTELIO_Camera.Instance.isShot = true;

        DALTELIO_Camera.Instance.follow = false;


        // The segment's first object has a "Bill" child, which is replaced by a burst effect and
        // then hidden.
        Transform bill = GameRoot.Instance.list_list[GameRoot.Instance.count_存盘点][0].transform.Find("Bill");
        GamePool.Spawn_percent百分比数字爆炸(this).transform.position = bill.transform.position;
        bill.gameObject.SetActive(false);

        GamePool.Spawn数字碎开(this);


        // The penguin is swapped for a fresh instance at its current position and rotation,
        // carrying over score and food, then the old object is destroyed behind a smoke effect.
        if (type == PlayerType.penguin)
        {
            GameRoot.Instance.player = Instantiate(GameRoot.Instance.Func_根据动物类型加载prefab(GameRoot.Instance.Cur_Player_Type), transform.position, transform.rotation);
            GameRoot.Instance.player.score = score;
            GameRoot.Instance.player.eat_food = eat_food;

            GameRoot.Instance.player.ator.Play("Run");
            GameRoot.Instance.player.info = GameRoot.Instance.player.ator.GetCurrentAnimatorStateInfo(0);
            GameRoot.Instance.player.Func_根据关卡等级设置初始速度();
            GameRoot.Instance.player.run = true;

            GameRoot.Instance.gameshadow.Func_设置阴影跟随的角色(GameRoot.Instance.player);

            DALTELIO_Camera.Instance.follow = false;

            DALTELIO_Camera.Instance.transform.rotation = Quaternion.Euler(new Vector3(45, 0, 0));

            DALTELIO_Camera.Instance.isShot = true;

            DALTELIO_Camera.Instance.target = GameRoot.Instance.player.transform;

            GamePool.Spawn_烟幕(this).transform.position = transform.position + Vector3.up * 0.5f;

            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Level-end sequence: movement stops, the player is carried onto the first piece of the next
    /// map and turned sideways while the camera tilts to 45 degrees, then a celebration plays
    /// before running resumes.
    /// </summary>
    public IEnumerator Func_达到下一关动画()
    {
        DALTELIO_Camera.Instance.isShot = false;

        DALTELIO_Camera.Instance.follow = true;

        // Speed is set to 0 while run is still true, so the setter puts the animator at normal
        // speed (1) for the celebration clips.
        Speed = 0;
        run = false;
        if (type == PlayerType._0 || type == PlayerType.Dog || type == PlayerType.Owl || type == PlayerType.Rat || type == PlayerType.Turtle || type == PlayerType.penguin)
        {
            float time = Func_获取动画时间长度("Rolling");

            rigi.DOMove(GameRoot.Instance.cur_new_map[GameRoot.Instance.count_存盘点].arr[0].pos + Vector3.up * 0.5f, time);
            // The camera's tilt tween starts when the body rotation starts playing and uses the
            // same duration.
            rigi.DORotate(Vector3.up * 90, time).SetEase(Ease.Linear).OnPlay(() =>
            {

                DALTELIO_Camera.Instance.transform.DORotate(new Vector3(45, 0, 0), time);
            }
            );

            ator.Play("Rolling", 0, 0);
            yield return new WaitForSeconds(time);
        }
        else
        {
            float time = Func_获取动画时间长度("Jump");

            rigi.DOMove(GameRoot.Instance.cur_new_map[GameRoot.Instance.count_存盘点].arr[0].pos + Vector3.up * 0.5f, time);
            rigi.DORotate(Vector3.up * 90, time).SetEase(Ease.Linear).OnPlay(() =>
            {

                DALTELIO_Camera.Instance.transform.DORotate(new Vector3(45, 0, 0), time);
            }
            );

            ator.Play("Jump", 0, 0);
            yield return new WaitForSeconds(time);
        }



        if (type == PlayerType.Chicken)
        {
            transform.DORotate(Vector3.zero, Func_获取动画时间长度("Success"));
            ator.Play("Success", 0, 0);
            yield return new WaitForSeconds(Func_获取动画时间长度("Success"));
        }
        else if (transform.tag != "cube_animal")
        {



            ator.Play("Success", 0, 0);
            yield return new WaitForSeconds(Func_获取动画时间长度("Success"));

            ator.Play("Rolling", 0, 0);

            transform.DORotate(Vector3.zero, Func_获取动画时间长度("Rolling"));
            yield return new WaitForSeconds(Func_获取动画时间长度("Rolling"));


        }
        else
        {
            ator.Play("Rolling", 0, 0);
            yield return new WaitForSeconds(Func_获取动画时间长度("Rolling"));
            // The cube-animal Jump plays at double animator speed for half the clip length, then
            // the previous animator speed is restored.
            float speed = ator.speed;
            ator.speed = 2;
            ator.Play("Jump", 0, 0);

            transform.DORotate(Vector3.zero, Func_获取动画时间长度("Jump") * 0.5f);
            yield return new WaitForSeconds(Func_获取动画时间长度("Jump") * 0.5f);

            ator.speed = speed;
        }



        if (type == PlayerType.penguin)
        {
            DALTELIO_Camera.Instance.follow = false;

            DALTELIO_Camera.Instance.transform.SetParent(null);

            DALTELIO_Camera.Instance.target = null;

            // No score or food is copied here because Update already banked and zeroed them before
            // starting this coroutine.
            GameRoot.Instance.player = Instantiate(GameRoot.Instance.Func_根据动物类型加载prefab(GameRoot.Instance.Cur_Player_Type), GameRoot.Instance.cur_new_map[GameRoot.Instance.count_存盘点].arr[0].pos
                + Vector3.up * 0.5f, Quaternion.identity);


            DALTELIO_Camera.Instance.transform.rotation = Quaternion.Euler(new Vector3(45, 0, 0));

            DALTELIO_Camera.Instance.isShot = true;

            DALTELIO_Camera.Instance.target = GameRoot.Instance.player.transform;

            GameRoot.Instance.player.ator.Play("Run");
            GameRoot.Instance.player.info = GameRoot.Instance.player.ator.GetCurrentAnimatorStateInfo(0);
            GameRoot.Instance.player.Func_根据关卡等级设置初始速度();
            if (GameRoot.Instance.player.info.IsName("Run"))
            {
                GameRoot.Instance.player.ator.speed = GameRoot.Instance.player.Speed * 0.5f;
            }

            GameRoot.Instance.player.run = true;

            GameRoot.Instance.gameshadow.Func_设置阴影跟随的角色(GameRoot.Instance.player);

            GamePool.Spawn_烟幕(this).transform.position = transform.position + Vector3.up * 0.5f;

            Destroy(gameObject);
        }
        else
        {
            DALTELIO_Camera.Instance.follow = false;
            DALTELIO_Camera.Instance.transform.rotation = Quaternion.Euler(new Vector3(45, 0, 0));

            DALTELIO_Camera.Instance.isShot = true;

            rigi.rotation = Quaternion.Euler(Vector3.forward);
            ator.Play("Run");
            info = ator.GetCurrentAnimatorStateInfo(0);
            Func_根据关卡等级设置初始速度();
            if (info.IsName("Run"))
            {
                ator.speed = Speed * 0.5f ;
            }

            run = true;
        }

    }

    /// <summary>
    /// Returns the length of the controller clip with the given name. If no clip matches, index
    /// stays 0 and the first clip's length is returned.
    /// </summary>
    private float Func_获取动画时间长度(string name)
    {
        RuntimeAnimatorController ac = ator.runtimeAnimatorController;    //动画片段

        AnimationClip[] acs = ac.animationClips;

        int index = 0;

        for (int i = 0; i < acs.Length; i++)
        {
            if (acs[i].name == name)
            {
                index = i;
                break;
            }
        }

        return acs[index].length;
    }

    /// <summary>
    /// Starting speed depends on the level. Multiples of 10 start at 2. Other levels from 20 up use
    /// 2 + (level % 20) × 0.1, so 25 gives 2.5 and 39 gives 3.9. Levels below 20 use 2 + level ×
    /// 0.1, so 7 gives 2.7 and 15 gives 3.5. None of these exceeds 3.9, so the cap of 4 never
    /// applies here.
    /// </summary>
    public void Func_根据关卡等级设置初始速度()
    {
        if (GamePref.sInstance.CurrentLevel % 10 == 0)
        {
            Speed = 2;
            // Inside the multiple-of-10 branch this applies only to levels below 10, which means 0
            // or negative levels.
            if (GamePref.sInstance.CurrentLevel < 10)
            {
                Speed = 2 + GamePref.sInstance.CurrentLevel * 0.1f;
            }
        }
        else if (GamePref.sInstance.CurrentLevel >= 20)

        {
            Speed = 2 + GamePref.sInstance.CurrentLevel % 20 * 0.1f;
        }
        else
        {
            Speed = 2 + GamePref.sInstance.CurrentLevel * 0.1f;
        }
    }

    /// <summary>
    /// 动画事件
    /// </summary>
    public void LeftRunMusic()
    {
        // Footstep sounds play only while running on the ground and alive, so jumps, deaths and
        // stops stay silent.
        if (run)
        {
            if (!Jump)
            {
                if (!die)
                {
                    GamePool.Spawn左脚步声(this);
                }
            }
        }

    }

    /// <summary>
    /// 动画事件
    /// </summary>
    public void RightRunMusic()
    {
        if (run)
        {
            if (!Jump)
            {
                if (!die)
                {
                    GamePool.Spawn右脚步声(this);
                }
            }
        }
    }


    /// <summary>
    /// Returns the player to a fresh running state. temp_speed is zeroed so no speed saved from a
    /// previous run is restored by a fall or landing.
    /// </summary>
    public void Func_重置状态()
    {
        temp_speed = 0;
        dir = Vector3.forward;

        exit_start = false;
        die = false;

        // Jump is cleared before run is set to true, so its setter notifies GameRoot only if run
        // was already true.
        Jump = false;
        run = true;

        coll.enabled = true;

        transform.localScale = Vector3.one;

        transform.rotation=Quaternion.Euler(Vector3.zero);
        rigi.rotation = Quaternion.Euler(Vector3.zero);

        wait_com = false;
    }
}
