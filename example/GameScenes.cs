/*
 * Builds every prefab and registers the three scene builders through one call, Register, which has
 * to run before any scene is loaded or any prefab is looked up by these names. Each prefab comes
 * from Host.NewPrefab and is filled through the small helpers Add, Box, Btn and Label. The scene
 * methods are only handed to Host.AddScene and run later. Inside them, the scripts' fields are
 * wired by hand to the objects just made, in place of references the editor would store.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What the Unity editor would hold: the prefabs and the scenes "main", "player" and "vip", built
/// from code. Geometry: a piece's position is its tile's top centre at y 0; the runner's pivot
/// stands 0.5 above it.
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// Character types that get the ad-unlock extras on the character screen: a flag, a VIP button
    /// and a Btn_ads button with two labels. Every other type gets none of them.
    /// </summary>
    static readonly PlayerType[] ad_types = { PlayerType.Dog, PlayerType.Owl, PlayerType.Rat, PlayerType.Turtle, PlayerType.Chicken };

    public static void Register()
    {
        // One runner prefab per PlayerType value, named by the value's ToString, so a lookup by
        // the type's name finds it.
        foreach (PlayerType type in Enum.GetValues(typeof(PlayerType)))
            Runner(type);
        // The arguments are name, width along x, depth along z and, for cuboids, the direction of
        // their two Hit boxes. The start tile is 3 by 3; the end tile is 1 wide and 0.5 deep.
        Tile("start", 3, 3, null);
        Tile("cube", 1, 1, null);
        Tile("cir", 1, 1, null);
        Tile("end", 1, 0.5f, null);
        // col_cuboid places its Hit boxes one unit left and right along x; row_cuboid places them
        // one unit back and forward along z.
        Tile("col_cuboid", 1, 1, Vector3.right);
        Tile("row_cuboid", 1, 1, Vector3.forward);
        Ring();
        Food();
        Obstacle();
        // Only registered here; each builder runs later, when its scene is loaded by that name.
        Host.AddScene("main", MainScene);
        Host.AddScene("player", CharacterScreen);
        Host.AddScene("vip", VipScreen);
    }

    /// <summary>
    /// Makes a child of parent and adds the given component types in order. Passing false to
    /// SetParent keeps the new object's local position, rotation and scale at their defaults, so it
    /// sits at its parent's origin.
    /// </summary>
    static GameObject Add(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Adds one box collider with the given local centre and size; trigger boxes report overlaps
    /// instead of blocking.
    /// </summary>
    static void Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
    }

    /// <summary>
    /// A Button on a new child, with action attached as its click listener, so invoking onClick, as
    /// the example host does, runs it.
    /// </summary>
    static Button Btn(GameObject parent, string name, UnityAction action)
    {
        Button b = Add(parent, name, typeof(Button)).GetComponent<Button>();
        b.onClick.AddListener(action);
        return b;
    }

    static Text Label(GameObject parent, string name)
    {
        return Add(parent, name, typeof(Text)).GetComponent<Text>();
    }

    /// <summary>
    /// Builds a new controller with eight named clips and their lengths in seconds on every call,
    /// so no two animators share one.
    /// </summary>
    static RuntimeAnimatorController Clips()
    {
        return new RuntimeAnimatorController(new AnimationClip("Run", 0.6f), new AnimationClip("Jump", 0.8f),
            new AnimationClip("Run_Jump", 0.8f), new AnimationClip("Success", 1f), new AnimationClip("Rolling", 0.8f),
            new AnimationClip("Idle1", 1.2f), new AnimationClip("Idle2", 1.5f), new AnimationClip("Die", 1f));
    }

    static void Runner(PlayerType type)
    {
        GameObject go = Host.NewPrefab(type.ToString());
        // Names that start with cube_ get the tag cube_animal; all others get Player.
        go.tag = type.ToString().StartsWith("cube_") ? "cube_animal" : "Player";
        go.AddComponent<Rigidbody>();
        // The body box is 0.5 by 1 by 0.5 around the pivot. With the pivot 0.5 above the tile top,
        // the box's bottom sits exactly on y 0.
        Box(go, Vector3.zero, new Vector3(0.5f, 1, 0.5f), false);
        go.AddComponent<Animator>().runtimeAnimatorController = Clips();
        go.AddComponent<DALTELIO_Player>().type = type;
    }

    /// <summary>A tile: its box on layer 12 tagged "ground", an arrow, and on cuboids the Hit boxes beside it.</summary>
    static GameObject Tile(string name, float width, float depth, Vector3? side)
    {
        GameObject go = Host.NewPrefab(name);
        // MonoPiece sits on the prefab root, the parent of the ground box. That is where
        // Program.Print looks for it after a downward raycast hits the box.
        go.AddComponent<MonoPiece>();
        GameObject box = Add(go, "box");
        // Layer 12 is the only layer Program.Print raycasts against, so only these ground boxes
        // are found under the runner.
        box.layer = 12;
        box.tag = "ground";
        // A centre of -0.5 with height 1 spans y -1 to 0, so the box's top face lies at the
        // piece's origin. For the start tile the box is 3 by 3 in x and z.
        Box(box, new Vector3(0, -0.5f, 0), new Vector3(width, 1, depth), false);
        Add(go, "关卡箭头");
        if (side != null)
        {
            for (int i = 1; i <= 2; i++)
            {
                GameObject hit = Add(go, "Hit" + i);
                hit.tag = "ground";
                // i 1 gives minus side and i 2 gives plus side. For col_cuboid, Hit1 sits at (-1,
                // 0, 0) and Hit2 at (1, 0, 0), each a unit ground box like the cube tile's.
                hit.transform.localPosition = side.Value * (i == 1 ? -1 : 1);
                Box(hit, new Vector3(0, -0.5f, 0), Vector3.one, false);
                // Both Hit boxes are built inactive.
                hit.SetActive(false);
            }
        }
        if (name == "start")
        {
            GameObject trigger = Add(go, "start_area");
            trigger.tag = "start";
            // The start trigger stands on the tile from y 0 to 1, over the tile's 3 by 3
            // footprint.
            Box(trigger, new Vector3(0, 0.5f, 0), new Vector3(width, 1, depth), true);
            // Bill stands 2 above the tile top and 1.5 forward, which is the start tile's far edge
            // since its depth is 3.
            Add(go, "Bill").transform.localPosition = new Vector3(0, 2, 1.5f);
        }
        return go;
    }

    /// <summary>The ring: a small "touch" trigger at its centre, its picture, and the tutorial's marker
    /// on layer 13 level with the runner's pivot.</summary>
    static void Ring()
    {
        GameObject go = Host.NewPrefab("Cir_Touch");
        go.tag = "touch";
        // A thin trigger, 0.1 wide and 1 tall, rising from y 0 at the ring's centre.
        Box(go, new Vector3(0, 0.5f, 0), new Vector3(0.1f, 1, 0.1f), true);
        go.AddComponent<Cir_Touch>();
        Add(go, "ring");
        GameObject marker = Add(go, "timescale");
        marker.tag = "timescale";
        marker.layer = 13;
        // Raised 0.5, the same height as a runner's pivot standing on a tile, inside a flat 0.2 by
        // 0.1 by 0.2 trigger box.
        marker.transform.localPosition = new Vector3(0, 0.5f, 0);
        Box(marker, Vector3.zero, new Vector3(0.2f, 0.1f, 0.2f), true);
    }

    static void Food()
    {
        GameObject go = Host.NewPrefab("food");
        go.tag = "food";
        // A 0.6 cube trigger centred 0.5 up, so it spans y 0.2 to 0.8 above the tile top.
        Box(go, new Vector3(0, 0.5f, 0), new Vector3(0.6f, 0.6f, 0.6f), true);
    }

    static void Obstacle()
    {
        GameObject go = Host.NewPrefab("Obstacle_1");
        go.AddComponent<Obstacle_1>();
        GameObject plant = Add(go, "GameObject");
        plant.tag = "ob";
        // A solid box 0.4 wide, reaching from y 0 to 0.8. The ob tag goes on this child, not on
        // the prefab root.
        Box(plant, new Vector3(0, 0.4f, 0), new Vector3(0.4f, 0.8f, 0.4f), false);
    }

    static void MainScene()
    {
        // The main scene's script objects are handed to GameRoot's fields directly as they are
        // created.
        GameRoot root = new GameObject("GameRoot").AddComponent<GameRoot>();
        root.light = new GameObject("Directional Light").AddComponent<Light>();
        root.light.transform.rotation = Quaternion.Euler(120, 0, 0);
        root.gameshadow = new GameObject("Shadow").AddComponent<GameShadow>();
        GameObject rig = new GameObject("Camera");
        // The rig, not the camera, carries the 45 degree pitch and DALTELIO_Camera; the Camera is
        // a child at the rig's origin.
        rig.transform.rotation = Quaternion.Euler(45, 0, 0);
        rig.AddComponent<DALTELIO_Camera>().cam = Add(rig, "Main Camera", typeof(Camera)).GetComponent<Camera>();
        root.weather = new GameObject("Weather").AddComponent<WeatherFollowPlayer>();
        root.weather.transform.position = new Vector3(0, 10, 0);
        new GameObject("EventSystem").AddComponent<EventSystem>();

        GameObject canvas = new GameObject("Canvas");
        MainUIRoot ui = canvas.AddComponent<MainUIRoot>();
        ui.cur_level = Label(canvas, "cur_level");
        ui.next_level = Label(canvas, "next_level");
        ui.text_score = Label(canvas, "text_score");
        ui.text_food = Label(canvas, "text_food");
        ui.slider_parent = Add(canvas, "slider_parent").transform;
        // Made with a RectTransform from the start, because Add gives a plain Transform and the
        // cast below needs a RectTransform. The slider is 0 wide and 28 high.
        GameObject slider = new GameObject("slider", typeof(RectTransform));
        slider.transform.SetParent(ui.slider_parent, false);
        ui.slider = (RectTransform)slider.transform;
        ui.slider.sizeDelta = new Vector2(0, 28);
        ui.buddy = Add(canvas, "buddy").transform;
        ui.love = Add(canvas, "love").transform;
        ui.Tap_to_start = Add(canvas, "Tap_to_start").transform;
        ui.view_map = Add(canvas, "view_map").transform;
        ui.tap_to_rePlay = Add(canvas, "tap_to_rePlay").transform;
        // Of the three groups, the end group is switched off just below, and the score label, the
        // only member of the game group, is too. The scene is therefore built with only the start
        // group showing.
        ui.UI_Start = new[] { ui.Tap_to_start.gameObject, ui.buddy.gameObject, ui.love.gameObject };
        ui.UI_Game = new[] { ui.text_score.gameObject };
        // The low_speed and skip buttons call GameRoot methods, while the other buttons in this
        // scene call MainUIRoot or ResetPanel methods.
        ui.UI_End = new[] { ui.tap_to_rePlay.gameObject, Add(canvas, "end_panel"), Add(canvas, "end_title"),
            Btn(canvas, "low_speed", root.Func_点击低速).gameObject, Btn(canvas, "skip", root.Func_点击跳过).gameObject };
        foreach (GameObject go in ui.UI_End)
            go.SetActive(false);
        ui.text_score.gameObject.SetActive(false);

        ui.Setting = Btn(canvas, "Setting", ui.Func_点击设置按钮).transform;
        ui.ChangePlayer = Btn(canvas, "ChangePlayer", ui.Func_进入角色切换).transform;
        // red_point is a child of the ChangePlayer button, so it shows and hides with it.
        ui.red_point = Add(ui.ChangePlayer.gameObject, "red_point").transform;
        ui.Star = Btn(canvas, "Star", ui.Func_评星).transform;
        ui.Ban_Ads = Btn(canvas, "Ban_Ads", ui.Func_去广告).transform;
        // The settings buttons and p1 to p6 are children of Setting, so they move and hide with
        // it. ban_music starts inactive.
        ui.music = Btn(ui.Setting.gameObject, "music", ui.Func_点击背景音);
        ui.ban_music = Add(ui.music.gameObject, "ban_music");
        ui.ban_music.SetActive(false);
        ui.app = Btn(ui.Setting.gameObject, "app", ui.Func_点击app);
        ui.facebook = Btn(ui.Setting.gameObject, "facebook", ui.Func_点击fackbook);
        ui.share = Btn(ui.Setting.gameObject, "share", ui.Func_点击分享);
        ui.twitter = Btn(ui.Setting.gameObject, "twitter", ui.Func_点击twitter);
        ui.reset_level = Btn(ui.Setting.gameObject, "reset_level", ui.Func_点击重置关卡);
        Transform[] ps = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            ps[i] = Add(ui.Setting.gameObject, "p" + (i + 1)).transform;
            // p1 to p6 stack 150 apart above Setting: p1 at y 150, p6 at y 900.
            ps[i].localPosition = new Vector3(0, 150 * (i + 1), 0);
        }
        ui.p1 = ps[0];
        ui.p2 = ps[1];
        ui.p3 = ps[2];
        ui.p4 = ps[3];
        ui.p5 = ps[4];
        ui.p6 = ps[5];
        // Called during the build, once every Setting child and p1 to p6 exist.
        ui.Func_setting按钮的子物体为初始状态();

        GameObject panel = Add(canvas, "ResetPanel");
        // The reset panel is hidden by zero scale rather than by deactivation, so its objects stay
        // active.
        panel.transform.localScale = Vector3.zero;
        ui.resetPanel = panel.AddComponent<ResetPanel>();
        ui.resetPanel.image = Add(panel, "image", typeof(Image)).GetComponent<Image>();
        ui.resetPanel.root = Add(panel, "root").transform;
        Btn(ui.resetPanel.root.gameObject, "confirm", ui.resetPanel.Func_点击确定);
        Btn(ui.resetPanel.root.gameObject, "cancel", ui.resetPanel.Func_点击取消);

        GameObject finger = Add(canvas, "finger", typeof(Help_Finger));
        // These two are the only objects in the scene tagged finger and tap.
        finger.tag = "finger";
        GameObject tap = Add(canvas, "tap", typeof(Help_Tap));
        tap.tag = "tap";
    }

    static void CharacterScreen()
    {
        GameObject root = new GameObject("CharacterScreen");
        ChangePlayer screen = root.AddComponent<ChangePlayer>();
        screen.exit = Btn(root, "exit", screen.Func_点击Exit).transform;
        // One item per PlayerType in Enum.GetValues order. Its count equals the length of
        // GamePref.PlayerItemStr's default, so items[i] lines up with character i of that string.
        PlayerType[] types = (PlayerType[])Enum.GetValues(typeof(PlayerType));
        screen.items = new DALTELIO_Item[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            GameObject go = Add(root, types[i].ToString());
            DALTELIO_Item item = go.AddComponent<DALTELIO_Item>();
            item.type = types[i];
            foreach (string name in new[] { "head_frame", "tick", "gray_gift", "Diamond" })
                Add(go, name);
            GameObject gift = Add(go, "gift", typeof(MeshRenderer));
            Add(gift, "问号", typeof(MeshRenderer));
            Add(go, "Button", typeof(Button));
            Label(go, "Text");
            // Each item's animal gets its own controller from Clips.
            Add(go, "Animal", typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController = Clips();
            Label(go, "Name");
            if (Array.IndexOf(ad_types, types[i]) >= 0)
            {
                Add(go, "flag");
                Btn(go, "Btn_vip", screen.Func_点击vip);
                // Btn_ads calls the item's own method, while Btn_vip calls the shared screen's.
                Button ads = Btn(go, "Btn_ads", item.Func_看N次广告解锁角色);
                Label(ads.gameObject, "Text");
                Label(ads.gameObject, "Text1");
            }
            screen.items[i] = item;
        }
    }

    static void VipScreen()
    {
        // The VIP screen's buttons hang from one root with DALTELIO_Vip; the animal is a separate
        // root object.
        GameObject root = new GameObject("VipScreen");
        DALTELIO_Vip vip = root.AddComponent<DALTELIO_Vip>();
        Btn(root, "week", vip.Func_点击周订阅);
        Btn(root, "month", vip.Func_点击月订阅);
        Btn(root, "year", vip.Func_点击年订阅);
        Btn(root, "exit", vip.Func_点击Exit);
        GameObject animal = new GameObject("VipAnimal");
        animal.AddComponent<VipAnimal>();
        Add(animal, "Animal", typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController = Clips();
    }
}
