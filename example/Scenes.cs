/*
 * Registers two scene builders with Engine and builds each scene in code when it loads: Game wires
 * scr_Game's fields to the UI, player, prefab and shop objects made by the helpers below, and Map
 * builds the map canvas. Most helpers create an object, attach a script, fill its fields with
 * placeholder art named for its role, and return it so the caller can store it in one step. Order
 * matters: the game, sound and Perm objects come right after the prefab root, the materials and
 * Perm are set before Prefabs reads them, and the Fade is built last in both scenes.
 */
using System.Linq;
using Assets.Scripts.Commom;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds scene 0 (the game) and scene 1 (the map) as their scene files would: the objects with the
/// scripts of src/ attached and their fields wired as in the Inspector. Prefabs are kept under an
/// inactive root, out of the scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Program calls this before Host.Start loads scene 0, so index 0 must be Game.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene(0, Game);
        Engine.AddScene(1, Map);
    }

    public static void Game()
    {
        // Each prefab built under this inactive root is itself inactive in the hierarchy, so
        // Host.Show never lists it.
        Transform prefabs = Off(Obj("Prefabs", null)).transform;

        // Created in Unity's script order: scr_Game's Awake (which instantiates SCDD), then
        // scr_Sounds', then scr_Perm's.
        scr_Game game = Obj("Game", null).AddComponent<scr_Game>();
        GameObject sounds = Obj("Sounds", null);
        sounds.AddComponent<AudioSource>().playOnAwake = false;
        Sounds(sounds.AddComponent<scr_Sounds>());
        // Perm returns the same scr_Perm it filled. It must be set before Prefabs runs, because
        // Prefabs reads perm_.mat_haus1 and perm_.mat_baum1.
        game.perm_ = Perm(Obj("Perm", null).AddComponent<scr_Perm>());

        GameObject cam = Obj("Main Camera", null, 0, 30, -30);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<scr_Camera>();
        cam.AddComponent<Scr_PP>();
        Obj("EventSystem", null).AddComponent<EventSystem>();
        // The spawner gets the Person prefab, which is built under the inactive prefab root.
        Obj("DynamicSpawn", null).AddComponent<DynamicSpawn>().go = Person(prefabs);

        game.mat_water = Art<Material>("water");
        game.mat_ground = Art<Material>("ground");
        game.mat_bridge = Art<Material>("bridge");
        game.mat_markierung = Art<Material>("markierung");
        game.mat_bonusLineGround = Art<Material>("bonusLineGround");
        game.mat_bonusLineMarkierung = Art<Material>("bonusLineMarkierung");
        game.mesh = Arts<Mesh>("skin", 5);
        game.ms_crystal = Art<Mesh>("crystal");
        game.mat_crystal = Art<Material>("crystal");
        // The water sits 3 below the road and 500 ahead, scaled to 400 wide and 2000 deep.
        GameObject water = Obj("Water", null, 0, -3, 500);
        Scale(water, 400, 1, 2000);
        Mesh<MeshRenderer>(water, game.mat_water);
        water.AddComponent<anim_water>();

        // Child 0 of the player is the Skin holder, which the shop later receives as tr_player.
        Transform playerSkin = Player(game).GetChild(0);
        // Prefabs reads game.mat_ground and the other materials, so it has to follow their
        // assignments above.
        Prefabs(game, prefabs);

        GameObject ui = Ui("UI", null);
        ui.tag = "MainCanvas";
        ui.AddComponent<CanvasScaler>();
        ui.AddComponent<scr_Canvas>();
        Transform canvas = Ui("Canvas", ui.transform).transform;
        game.obj_title = Pic("obj_title", canvas, "title").gameObject;
        game.obj_title.AddComponent<Scr_Title>();
        game.obj_tts = Pic("obj_tts", canvas, "tap_to_start").gameObject;
        game.obj_tts.AddComponent<anim_taptostart>();
        game.img_start = Pic("img_start", canvas);
        game.obj_gems = Ui("obj_gems", canvas);
        Pic("Gem", game.obj_gems.transform, "gem");
        (game.txt_myCrystalOut, game.txt_myCrystal) = Outlined("txt_myCrystalOut", "txt_myCrystal", game.obj_gems.transform);
        game.obj_shop = Ui("obj_shop", canvas);
        // The button is kept because more listeners are added to it later. On a click they run in
        // this order: ClickShop, the button sound, then shopCam on, shopCanvas on and the game
        // canvas off.
        Button clickShop = Btn("ClickShop", game.obj_shop.transform, "shop", game.ClickShop);
        game.obj_map = Ui("obj_map", canvas);
        Btn("ClickMap", game.obj_map.transform, "map", game.ClickMap);
        game.obj_mark = Off(Pic("obj_mark", game.obj_map.transform, "new").gameObject);

        // Btn is given no click action, so ClickVib, added after VibState exists, is the button's
        // first listener. The chained assignments make vib.onSprite and game.spr_VibOn the same
        // Sprite object.
        VibState vib = Btn("obj_vib", canvas, "vib_on").gameObject.AddComponent<VibState>();
        vib.onSprite = game.spr_VibOn = Art<Sprite>("vib_on");
        vib.offSprite = game.spr_VibOff = Art<Sprite>("vib_off");
        vib.GetComponent<Button>().onClick.AddListener(vib.ClickVib);
        game.obj_vib = vib.gameObject;
        // Same pattern as the vibration toggle, but here only BgmState holds the two sprites.
        BgmState bgm = Btn("obj_bgm", canvas, "bgm_on").gameObject.AddComponent<BgmState>();
        bgm.onSprite = Art<Sprite>("bgm_on");
        bgm.offSprite = Art<Sprite>("bgm_off");
        bgm.GetComponent<Button>().onClick.AddListener(bgm.ClickBgm);
        game.obj_bgm = bgm.gameObject;
        game.obj_NoAD = Btn("obj_NoAD", canvas, "no_ads").gameObject;

        (game.txt_scoreOut, game.txt_score) = Outlined("txt_scoreOut", "txt_score", canvas, "0");
        // The score starts hidden, with both its outer and inner text set to "0".
        Off(game.txt_scoreOut.gameObject);
        scr_LevelBar bar = Ui("obj_gridLevel", canvas).AddComponent<scr_LevelBar>();
        // The first and last level images each carry an outlined "Level" text as their child.
        bar.img_first = Pic("img_first", bar.transform, "level");
        Outlined("Level", "Level", bar.img_first.transform);
        bar.img_last = Pic("img_last", bar.transform, "level");
        ((RectTransform)bar.img_last.transform).sizeDelta = new Vector2(80, 40);
        Outlined("Level", "Level", bar.img_last.transform);
        // The level marker is a prefab with an inactive "Lit" child, handed to the level bar as
        // pref_levelImg.
        Image marker = Pic("LevelImg", prefabs, "stage");
        Off(Pic("Lit", marker.transform, "stage_lit").gameObject);
        bar.pref_levelImg = marker.gameObject;
        game.obj_gridLevel = bar.gameObject;

        // Popup adds anim_PopupText and then hides the object. bl_bonus is true only for the bonus
        // image, and the perfect popup is the outer outlined text.
        game.obj_perfectText = Popup(Outlined("obj_perfectText", "Perfect", canvas).outer.gameObject, false);
        game.obj_bonusText = Popup(Pic("obj_bonusText", canvas, "bonus").gameObject, true);
        game.obj_sizeText = Popup(Pic("obj_sizeText", canvas, "size_up").gameObject, false);
        game.commonPanel = Ui("commonPanel", canvas).transform;
        // The revive panel starts hidden, and the fill image, the revive and ok buttons and the
        // gems image are all built as its children.
        game.obj_Revive = Off(Pic("obj_Revive", canvas, "revive").gameObject);
        game.img_fillRevive = Pic("img_fillRevive", game.obj_Revive.transform, "fill");
        game.but_revive = Btn("but_revive", game.obj_Revive.transform, "revive").gameObject;
        game.but_ok = Btn("but_ok", game.obj_Revive.transform, "ok").gameObject;
        game.obj_getGems = Pic("obj_getGems", game.obj_Revive.transform, "gems").gameObject;
        game._txt_coin = Label("_txt_coin", canvas);
        game.can = Ui("can", canvas);
        game.can2 = Ui("can2", canvas);

        // The end panels: their popups come in one by one, the GameRestart button after the panel's wait.
        GameObject win = Off(Pic("obj_win", canvas, "win").gameObject);
        Pic("Shine", win.transform, "shine").gameObject.AddComponent<anim_winshine>();
        (game.EndLevelOut, game.EndLevel) = Outlined("EndLevelOut", "EndLevel", win.transform);
        (game.txt_endScoreOut, game.txt_endScore) = Outlined("txt_endScoreOut", "txt_endScore", win.transform);
        (game.txt_endBestOut, game.txt_endBest) = Outlined("txt_endBestOut", "txt_endBest", win.transform);
        (game.txt_endCrystalOut, game.txt_endCrystal) = Outlined("txt_endCrystalOut", "txt_endCrystal", win.transform);
        game.succeedAdButton = Btn("succeedAdButton", win.transform, "ad", game.AdButton);
        // Popups adds anim_Popup to each item and hides it; the order is score, best, crystal,
        // then the ad button. EndLevel is not among them, so it stays active inside the panel.
        game.obj_winPanel = Popups(game.txt_endScoreOut, game.txt_endBestOut, game.txt_endCrystalOut, game.succeedAdButton);
        // Panel adds the hidden GameRestart button and anim_Panel, then returns the same win
        // object.
        game.obj_win = Panel(win, true, game);

        GameObject fail = Off(Pic("obj_fail", canvas, "fail").gameObject);
        (game.FEndLevelOut, game.FEndLevel) = Outlined("FEndLevelOut", "FEndLevel", fail.transform);
        (game.txt_FendScoreOut, game.txt_FendScore) = Outlined("txt_FendScoreOut", "txt_FendScore", fail.transform);
        (game.txt_FendBestOut, game.txt_FendBest) = Outlined("txt_FendBestOut", "txt_FendBest", fail.transform);
        game.failureAdButton = Btn("failureAdButton", fail.transform, "ad", game.AdButton);
        // The fail panel has three popups, since it has no crystal text.
        game.obj_losePanel = Popups(game.txt_FendScoreOut, game.txt_FendBestOut, game.failureAdButton);
        game.obj_fail = Panel(fail, false, game);
        // The canvas's buttons, but the revive panel's, also play the button sound, as their events
        // in the scene file do.
        foreach (Button b in canvas.GetComponentsInChildren<Button>(true).Where(b => b.transform.parent != game.obj_Revive.transform))
            b.onClick.AddListener(sounds.GetComponent<scr_Sounds>().Button);

        // The shop, shown by ClickShop with its camera, in place of the game's canvas.
        GameObject shopCam = Off(Obj("shopCamera", null));
        // The shop camera starts inactive and is turned on only by the ClickShop listener below.
        shopCam.AddComponent<Camera>();
        GameObject shopCanvas = Ui("shopCanvas", null);
        scr_Shop shop = Ui("Shop", shopCanvas.transform).AddComponent<scr_Shop>();
        shop.tr_parent = Ui("Skins", shopCanvas.transform).transform;
        shop.txt_name = Outlined("txt_name", "Name", shopCanvas.transform).outer;
        // Left passes false and Right passes true to ChangeSkinSelection.
        Btn("Left", shopCanvas.transform, "left", () => shop.ChangeSkinSelection(false));
        Btn("Right", shopCanvas.transform, "right", () => shop.ChangeSkinSelection(true));
        Btn("ClickShopBack", shopCanvas.transform, "back", game.ClickShopBack);
        // Four skin prefabs, skin1 to skin4, each built by Skin under the prefab root.
        shop.pref_skins = Enumerable.Range(1, 4).Select(i => Skin("skin" + i, prefabs)).ToArray();
        // The buy button is a prefab with no click listeners here; its children are a Label and
        // then a Gem image.
        Button buy = Btn("BuyOrSelect", prefabs, "buy");
        Label("Label", buy.transform);
        Pic("Gem", buy.transform, "gem");
        shop.pref_shopButton = buy.gameObject;
        shop.obj_shopCam = shopCam;
        shop.obj_otherCanvas = canvas.gameObject;
        shop.tr_player = playerSkin;
        shop.spr_select = Art<Sprite>("select");
        // spr_buy is the buy prefab's own Sprite object, named "buy".
        shop.spr_buy = buy.GetComponent<Image>().sprite;
        clickShop.onClick.AddListener(() => shopCam.SetActive(true));
        clickShop.onClick.AddListener(() => shopCanvas.SetActive(true));
        clickShop.onClick.AddListener(() => canvas.gameObject.SetActive(false));

        // The fade is built last, so it is the UI root's last child. Host.Click refuses clicks
        // while its Image is still a raycast target.
        Fade(ui.transform);
    }

    static void Map()
    {
        // The map camera stands twice as high and as far back as the game camera, at (0, 60, -60).
        GameObject cam = Obj("Main Camera", null, 0, 60, -60);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        Obj("EventSystem", null).AddComponent<EventSystem>();
        GameObject ui = Ui("MapCanvas", null);
        scr_Map map = Ui("Map", ui.transform).AddComponent<scr_Map>();
        // Five map pieces, piece1 to piece5, are made as Images directly under the Map object, in
        // index order.
        map.allobjects = Enumerable.Range(1, 5).Select(i => Pic("Piece" + i, map.transform, "piece" + i).gameObject).ToArray();
        (map.txt_gemsOut, map.txt_gems) = Outlined("txt_gemsOut", "txt_gems", map.transform);
        // but_Buy calls map.Buy when clicked, and the cost text is built as its child.
        map.but_Buy = Btn("but_Buy", map.transform, "buy", map.Buy);
        map.txt_cost = Label("txt_cost", map.but_Buy.transform);
        Btn("Back", map.transform, "back", map.Back);
        Fade(ui.transform);
    }

    /// <summary>
    /// The fade Image has no sprite, only a black colour; Scr_Fade sits on the same object as the
    /// Image that Host.Click inspects.
    /// </summary>
    static void Fade(Transform parent)
    {
        Image fade = Pic("Fade", parent);
        fade.color = Color.black;
        fade.gameObject.AddComponent<Scr_Fade>();
    }

    static GameObject Popup(GameObject o, bool bonus)
    {
        o.AddComponent<anim_PopupText>().bl_bonus = bonus;
        return Off(o);
    }

    /// <summary>
    /// Select is lazy, but ToArray runs it at once, so each anim_Popup is added and each item
    /// hidden at build time.
    /// </summary>
    static GameObject[] Popups(params Component[] items) =>
        items.Select(c =>
        {
            c.gameObject.AddComponent<anim_Popup>();
            return Off(c.gameObject);
        }).ToArray();

    // The panel's GameRestart button calls ReviewScreen.showRate, then scr_Game.GameRestart, on
    // release (anim_button's events); it is the panel's DelayBtns and starts hidden.
    static GameObject Panel(GameObject panel, bool win, scr_Game game)
    {
        // The restart button gets no onClick listeners; its actions run through anim_button's
        // methods event instead.
        Button restart = Btn("GameRestart", panel.transform, "restart");
        anim_button press = restart.gameObject.AddComponent<anim_button>();
        press.methods = new UnityEvent();
        // The lambda looks up ReviewScreen.instance when it runs, not when the scene is built.
        // showRate is added before GameRestart, so it runs first.
        press.methods.AddListener(() => ReviewScreen.instance.showRate());
        press.methods.AddListener(game.GameRestart);
        Off(restart.gameObject);
        anim_Panel anim = panel.AddComponent<anim_Panel>();
        anim.win = win;
        // DelayBtns holds only this restart button.
        anim.DelayBtns = new[] { restart };
        return panel;
    }

    static void Sounds(scr_Sounds s)
    {
        // Each clip is a blank AudioClip named for its sound.
        s.ac_boom_ = Art<AudioClip>("boom");
        s.ac_winBack_ = Art<AudioClip>("winBack");
        s.ac_but_ = Art<AudioClip>("but");
        s.ac_win_ = Art<AudioClip>("win");
        s.ac_nextStage_ = Art<AudioClip>("nextStage");
        s.ac_getCoin = Art<AudioClip>("getCoin");
        s.ac_coin_3 = Art<AudioClip>("coin3");
        s.ac_unlock_ = Art<AudioClip>("unlock");
        s.ac_perfect_ = Art<AudioClip>("perfect");
        s.ac_sizeUp_ = Art<AudioClip>("sizeUp");
        s.ac_remove_ = Art<AudioClip>("remove");
        s.ac_bg_ = Art<AudioClip>("bg");
        s.ac_failed_ = Art<AudioClip>("failed");
        s.ac_enemy_ = Art<AudioClip>("enemy");
        s.ac_triggleCup_ = Art<AudioClip>("triggleCup");
    }

    static scr_Perm Perm(scr_Perm p)
    {
        p.mat_objects = Art<Material>("objects");
        p.t_normal = Art<Texture>("normal");
        p.t_dark = Art<Texture>("dark");
        p.t_orange = Art<Texture>("orange");
        p.t_pink = Art<Texture>("pink");
        p.t_ice = Art<Texture>("ice");
        p.t_blue = Art<Texture>("blue");
        p.mat_haus1 = Art<Material>("haus1");
        p.mat_haus2 = Art<Material>("haus2");
        p.mat_haus3 = Art<Material>("haus3");
        // Arts("red", 3) gives red1, red2 and red3. For the tree textures below, the trailing
        // underscore gives names like baum1_1 to baum1_5.
        p.txt_red = Arts<Texture>("red", 3);
        p.txt_orange = Arts<Texture>("orange", 3);
        p.txt_yellow = Arts<Texture>("yellow", 3);
        p.txt_lila = Arts<Texture>("lila", 3);
        p.mat_baum1 = Art<Material>("baum1");
        p.mat_baum2 = Art<Material>("baum2");
        p.mat_baum3 = Art<Material>("baum3");
        p.txt_baum1 = Arts<Texture>("baum1_", 5);
        p.txt_baum2 = Arts<Texture>("baum2_", 5);
        p.txt_baum3 = Arts<Texture>("baum3_", 5);
        return p;
    }

    // The player: a solid box that pushes what it meets, a trigger that catches it, and children
    // 0 (skin holder), 1 (nozzle) and 2 (body). The vacuum target moves 4.5 ahead of it.
    static Transform Player(scr_Game game)
    {
        GameObject o = Obj("Player", null);
        o.tag = "Player";
        // Box sizes below are local, so this scale multiplies them. For example, the solid 4×4×2
        // box becomes 7.2×4.8×3.6 in the world.
        Scale(o, 1.8f, 1.2f, 1.8f);
        Body(o, 10, 0);
        scr_Player p = o.AddComponent<scr_Player>();
        p.box_ = Box(o, 4, 4, 2);
        // This trigger is larger than the solid box and shifted 1 forward locally, which is 1.8 in
        // the world.
        Box(o, 5, 4, 3, true, 1);
        p.trail = o.AddComponent<TrailRenderer>();
        p.c_trail2 = Color.white;
        p.scr_game = game;
        p.mat_perfect = Art<Material>("perfect");
        // The order of these three Obj calls sets the child indices; a child created earlier would
        // shift the GetChild(0) that Game uses.
        Obj("Skin", o.transform);
        p.staub_par = Obj("Nozzle", o.transform).transform;
        Mesh<MeshRenderer>(Obj("Body", o.transform), Art<Material>("player"));
        o.AddComponent<scr_Material>().mat_starPlayer = Art<Material>("star");
        // The vacuum target is a root object, not a child of the player, placed 4.5 ahead with the
        // player's scale and a 6×4×4 trigger.
        GameObject vacuum = Obj("Staubsauger", null, 0, 0, 4.5f);
        Scale(vacuum, 1.8f, 1.2f, 1.8f);
        vacuum.AddComponent<scr_Staubsauger>();
        Box(vacuum, 6, 4, 4, true);
        p.tr_targetStaubsauger = vacuum.transform;
        return o.transform;
    }

    static GameObject Person(Transform prefabs)
    {
        GameObject p = Obj("Person", prefabs);
        p.tag = "Person";
        p.AddComponent<PersonAnim>();
        p.AddComponent<Animator>();
        // A person has a mass of 1 and a drag of 5, with a small solid 0.4 box; its model is a
        // child with a SkinnedMeshRenderer.
        Body(p, 1, 5);
        Box(p, 0.4f, 0.4f, 0.4f);
        Mesh<SkinnedMeshRenderer>(Obj("Model", p.transform), Art<Material>("person"));
        return p;
    }

    static void Prefabs(scr_Game game, Transform prefabs)
    {
        // The single Poof particle prefab is later shared as every cup's particle.
        GameObject poof = Particles("Poof", prefabs).gameObject;
        game.pref_stage = Stage(game, prefabs, poof);
        // Each pref_ array holds one prefab. End defaults to a depth of 100, while the house and
        // forest pieces are only 10 deep.
        game.pref_end = new[] { End("End", prefabs, game.mat_ground) };
        game.pref_endHouse = new[] { End("EndHouse", prefabs, game.mat_ground) };
        game.pref_endForest = new[] { End("EndForest", prefabs, game.mat_ground) };
        game.pref_deko = new[] { Mesh<MeshRenderer>(Obj("Deko", prefabs), Art<Material>("deko")).gameObject };
        game.pref_haus = new[] { End("Haus", prefabs, game.perm_.mat_haus1, 10) };
        game.pref_forest = new[] { End("Forest", prefabs, game.perm_.mat_baum1, 10) };
        Material obstacle = Art<Material>("obstacle");
        // Groups 1 and 2 have no car; groups 3 to 5 do.
        game.obj_balls1 = new[] { Balls("Balls1", prefabs, obstacle, false) };
        game.obj_balls2 = new[] { Balls("Balls2", prefabs, obstacle, false) };
        game.obj_balls3 = new[] { Balls("Balls3", prefabs, obstacle, true) };
        game.obj_balls4 = new[] { Balls("Balls4", prefabs, obstacle, true) };
        game.obj_balls5 = new[] { Balls("Balls5", prefabs, obstacle, true) };
        // SCDD is built under the inactive prefab root, like the other prefabs.
        game.SCDD = Scdd(prefabs);
    }

    // Children 0 ground, 1 cup, 2 stop and 3 markers (whose grandchild is the cup's count text),
    // as scr_Game.SpawnStage reaches them by index; then the walls and an exclamation mark.
    static GameObject Stage(scr_Game game, Transform prefabs, GameObject poof)
    {
        GameObject stage = Obj("Stage", prefabs);
        GameObject ground = Obj("Ground", stage.transform);
        // The ground is scaled 30 wide, 50 high and 20 deep.
        Scale(ground, 30, 50, 20);
        Mesh<MeshRenderer>(ground, game.mat_ground);
        // A local y of 0.5 under the ground's height scale of 50 puts the marking 25 above the
        // ground's pivot.
        GameObject line = Obj("Markierung", ground.transform, 0, 0.5f, 0);
        line.tag = "bonuslinerand";
        Mesh<MeshRenderer>(line, game.mat_markierung);

        // The cup sits at 25.5 in stage space, just above that marking, with a 30×10×14 trigger.
        GameObject cupObj = Obj("Cup", stage.transform, 0, 25.5f, 0);
        scr_Cup cup = cupObj.AddComponent<scr_Cup>();
        Box(cupObj, 30, 10, 14, true);
        // The bridge is nested under a BridgeBase and turned -90 degrees about y.
        GameObject bridge = Obj("Bridge", Obj("BridgeBase", cupObj.transform).transform);
        bridge.transform.localRotation = Quaternion.Euler(0, -90, 0);
        Mesh<MeshRenderer>(bridge, game.mat_bridge);
        cup.tr_bridge = bridge.transform;
        cup.ps = new[] { Particles("Confetti1", cupObj.transform), Particles("Confetti2", cupObj.transform) };
        cup.psHell = Particles("Hell", cupObj.transform);
        cup.tr_parRays = Obj("Rays", cupObj.transform).transform;
        cup.particle = poof;

        GameObject stop = Obj("Stop", stage.transform, 0, 25.5f, 0);
        stop.tag = "Stop";
        // Stop is a thin trigger, 0.02 deep, tagged "Stop".
        Box(stop, 1, 1, 0.02f, true);
        cup.stop = stop.transform;
        // The inner call creates Markers, stage child 3, before Finish, so the count text ends up
        // two levels below Markers.
        Transform finish = Obj("Finish", Obj("Markers", stage.transform, 0, 25.5f, 0).transform).transform;
        cup.txt_ballCount = Label("txt_ballCount", finish, "0/0");
        cup.txt_ballCount.gameObject.AddComponent<Outline>();
        // The left wall's collider is offset by -0.5 and the right one's by +0.5.
        cup.tr_L = Wall("WallL", stage.transform, game.mat_ground, -0.5f);
        cup.tr_R = Wall("WallR", stage.transform, game.mat_ground, 0.5f);

        // The exclamation trigger stands 40 before the cup, and its image is 5 above it.
        GameObject mark = Obj("Exclamation", stage.transform, 0, 25.5f, -40);
        Box(mark, 30, 10, 2, true);
        mark.AddComponent<scr_ExclamationMark>().tr_image = Obj("Mark", mark.transform, 0, 5, 0).transform;
        return stage;
    }

    // A wall stands just outside the road's edge, where SpawnStage moves it.
    static Transform Wall(string name, Transform stage, Material material, float outside)
    {
        GameObject wall = Obj(name, stage, 0, 26.5f, 0);
        // A 1×1×1 box under this 1×3×20 scale fills the wall's shape. The x centre offset of ±0.5
        // is not scaled here, so it moves the collider half a unit sideways.
        Scale(wall, 1, 3, 20);
        Box(wall, 1, 1, 1).center = new Vector3(outside, 0, 0);
        Mesh<MeshRenderer>(wall, material);
        return wall.transform;
    }

    static GameObject End(string name, Transform prefabs, Material material, float size = 100)
    {
        GameObject end = Obj(name, prefabs);
        Scale(end, 30, 50, size);
        Mesh<MeshRenderer>(end, material);
        return end;
    }

    // A collectables group: placeholders down the middle (people on the first two stages), two
    // enemies of each kind, a bomb, and on later stages a parked car.
    static GameObject Balls(string name, Transform prefabs, Material material, bool car)
    {
        GameObject balls = Obj(name, prefabs);
        // Seven slots run down the middle at z -60, -40, -20, 0, 20, 40 and 60; each carries only
        // a MeshFilter.
        for (int i = 0; i < 7; i++)
            Obj("Slot", balls.transform, 0, 0, -60 + 20 * i).AddComponent<MeshFilter>();
        // Each enemy kind appears twice, on opposite sides at x 7 and -7.
        Enemy("Enemy1", balls.transform, 7, 40);
        Enemy("Enemy1", balls.transform, -7, -40);
        Enemy("Enemy2", balls.transform, -7, 20);
        Enemy("Enemy2", balls.transform, 7, -20);
        Enemy("Enemy3", balls.transform, 7, 0);
        Enemy("Enemy3", balls.transform, -7, -60);

        // The bomb is a 2-scaled trigger tagged "BOOM", with an Explosion particle child and a
        // Fire mesh child.
        GameObject bomb = Obj("Bomb", balls.transform, 9, 0, 10);
        bomb.tag = "BOOM";
        Scale(bomb, 2, 2, 2);
        scr_BOOM boom = bomb.AddComponent<scr_BOOM>();
        Box(bomb, 1, 1, 1, true);
        Mesh<MeshRenderer>(bomb, material);
        boom.ps = Particles("Explosion", bomb.transform);
        boom.obj_fire = Mesh<MeshRenderer>(Obj("Fire", bomb.transform), material).gameObject;

        if (car)
        {
            // The car stands 50 ahead. It reuses PersonAnim with personSpeed set to 0 and has a
            // solid box, a mass of 1 and a drag of 5.
            GameObject c = Obj("Car", balls.transform, 0, 0, 50);
            c.tag = "Car";
            Scale(c, 3, 3, 3);
            c.AddComponent<PersonAnim>().personSpeed = 0;
            c.AddComponent<Animator>();
            Body(c, 1, 5);
            Box(c, 1, 1, 1);
            c.AddComponent<MeshFilter>();
        }
        return balls;
    }

    // Enemy1 and Enemy3 remove what they touch; Enemy2 is the moving roadblock.
    static void Enemy(string name, Transform parent, float x, float z)
    {
        GameObject e = Obj(name, parent, x, 0, z);
        e.tag = "Enemy";
        Scale(e, 3, 3, 3);
        Box(e, 1, 1, 1, true);
        e.AddComponent<MeshFilter>();
        // The name decides the script: Enemy2 gets scr_wall and returns early, so it never gets
        // scr_Enemy.
        if (name == "Enemy2")
        {
            e.AddComponent<scr_wall>().ps = Particles("Particles", e.transform);
            return;
        }
        scr_Enemy enemy = e.AddComponent<scr_Enemy>();
        // Enemies other than Enemy2 get a "can" child transform and their own particle system.
        enemy.tr_can = Obj("can", e.transform).transform;
        enemy.ps = Particles("Particles", e.transform);
    }

    static GameObject Skin(string name, Transform prefabs)
    {
        GameObject skin = Obj(name, prefabs);
        // skinName and the material both take the prefab's name, for example skin1.
        skin.AddComponent<str_name>().skinName = name;
        Mesh<MeshRenderer>(skin, Art<Material>(name));
        return skin;
    }

    // The persistent object: music, the Android bridge, and the rate prompt with its overlay and
    // award hint.
    static GameObject Scdd(Transform prefabs)
    {
        // SCDD is built with Ui, so it has a RectTransform for its image and text children.
        GameObject o = Ui("SCDD", prefabs);
        AudioSource music = o.AddComponent<AudioSource>();
        music.clip = Art<AudioClip>("music");
        music.loop = true;
        o.AddComponent<SceneChangeDontDestroy>().bg = music;
        o.AddComponent<AndroidUtil>();
        ReviewScreen review = o.AddComponent<ReviewScreen>();
        // The mask has no sprite and starts hidden. The rate prompt starts hidden too, and its Yes
        // and No buttons get no listeners here.
        review.mesk = Off(Pic("mesk", o.transform).gameObject);
        review.comment = Off(Pic("comment", o.transform, "rate").gameObject).transform;
        Btn("Yes", review.comment, "yes");
        Btn("No", review.comment, "no");
        Text hint = Label("awardHint", o.transform, "+200");
        // The "+200" hint starts with its Text disabled and its object inactive.
        hint.enabled = false;
        hint.gameObject.AddComponent<AwardHint>();
        review.awardHint = Off(hint.gameObject);
        return o;
    }
}
