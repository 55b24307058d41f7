// Stands in for the game's scene prefabs of play (UI/GamePanel, UI/ChoosePanel, Prefab/ColorData, Prefab/eff_ball_boom_N), built in code with blank art.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityExtension;

public static partial class Scene
{
    /// <summary>
    /// Called last from Build, after the menu panels are registered. It builds and registers the
    /// play panel, the level chooser, the colour table and four empty break effects at
    /// Prefab/eff_ball_boom_0 to Prefab/eff_ball_boom_3, all built under the inactive Holder.
    /// </summary>
    static void BuildGamePrefabs()
    {
        BuildGamePanel();
        BuildChoosePanel();
        BuildColorData();
        for (int i = 0; i < 4; i++)
        {
            Prefab("Prefab/eff_ball_boom_" + i, UI("eff_boom_" + i, Holder));
        }
    }

    /// <summary>
    /// Sets a field the scripts keep non-public, found by name on the target's runtime type. If no
    /// non-public instance field has that name, GetField returns null and the call throws, so a
    /// misspelled name fails at build time.
    /// </summary>
    static void Wire(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// A blank size by size texture with its pivot at the centre, so sprites from it differ only in
    /// size.
    /// </summary>
    static Sprite BlankSprite(int size)
    {
        return Sprite.Create(new Texture2D(size, size), new Rect(0, 0, size, size), Vector2.one * 0.5f);
    }

    static void BuildGamePanel()
    {
        GamePanel panel = Part<GamePanel>("GamePanel", Holder);
        GameObject g = panel.gameObject;

        // The circle root carries an Image and a RadiusData next to the CircleControl, and
        // RadiusData is filled just below.
        CircleControl control = Part<CircleControl>("circle", g, typeof(Image), typeof(RadiusData));
        GameObject circle = control.gameObject;
        circle.transform.localPosition = new Vector3(0, 200, 0);
        // Six rings, each 30 units thick and spaced 50 apart: ring 0 spans 40 to 70 and ring 5
        // spans 290 to 320.
        RadiusValue[] radius = circle.GetComponent<RadiusData>().radiusData = new RadiusValue[6];
        CircleItem[] allcircle = new CircleItem[6];
        // A single material object is wired into all six arc items.
        Material outline = new Material();
        for (int i = 0; i < 6; i++)
        {
            radius[i] = new RadiusValue { Radius = 70 + 50 * i, innerRadius = 40 + 50 * i };
            allcircle[i] = Part<CircleItem>("circle_" + i, circle);
            ArcItem arc = Part<ArcItem>("arcitem", allcircle[i].gameObject);
            arc.trans_offset = UI("offset", arc.gameObject).transform;
            arc.arc_Circle = MakeArcImage("arc_circle", arc.trans_offset.gameObject);
            arc.arc_Light = MakeArcImage("arc_light", arc.trans_offset.gameObject);
            Wire(arc, "_spriteoutline", outline);
            // Each ring's arc item is left inactive and handed to its CircleItem as obj_arcitem.
            arc.gameObject.SetActive(false);
            Wire(allcircle[i], "obj_arcitem", arc.gameObject);
        }
        Wire(control, "allcircle", allcircle);

        // The centre button sits on the circle root and calls panel.OnClickedCenter. Its trigger
        // radius of 40 equals ring 0's inner radius.
        Button center = Btn("centeritem", circle, panel, "OnClickedCenter");
        CenterItem centeritem = center.gameObject.AddComponent<CenterItem>();
        // Both particle arrays point to one shared empty array.
        centeritem.subParsys = centeritem.allparsys = new ParticleSystem[0];
        CircleCollider2D trigger = center.gameObject.AddComponent<CircleCollider2D>();
        trigger.isTrigger = true;
        trigger.radius = 40;
        Wire(control, "img_center", center.GetComponent<Image>());
        Wire(control, "animator_center", center.gameObject.AddComponent<Animator>());
        Wire(control, "text_circlenum", Label("text_circlenum", center.gameObject));
        Wire(control, "obj_rotate", UI("obj_rotate", center.gameObject, typeof(Image)));

        PlayerControl player = Part<PlayerControl>("player", g);
        GameObject spawn = UI("spawn", player.gameObject);
        spawn.transform.localPosition = new Vector3(0, -700, 0);
        Wire(player, "ballitem", MakeBall("ball", spawn));
        // Home hangs under the outermost ring at y -305, halfway between that ring's inner 290 and
        // outer 320, so the round ball sits on ring 5.
        GameObject home = UI("home", allcircle[5].gameObject);
        home.transform.localPosition = new Vector3(0, -305, 0);
        player.obj_palyerRound = MakeBall("ball_round", home);
        Wire(player, "trans_home", home.transform);
        Wire(player, "trans_center", center.transform);

        GameArcBreakEff eff = Part<GameArcBreakEff>("eff_break", g);
        Wire(eff, "parsys_1", Part<ParticleSystem>("parsys_1", eff.gameObject));
        Wire(eff, "parsys_2", Part<ParticleSystem>("parsys_2", eff.gameObject));
        eff.subParsys = new ParticleSystem[0];
        eff.gameObject.SetActive(false);
        control.eff_break = eff.gameObject;

        // Two boundaries, placed by i * 720 - 360: boundary_0 at x -360 and boundary_1 at x 360.
        panel.allBoundary = new BoundaryCollision[2];
        Transform[] boundry = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            BoundaryCollision b = panel.allBoundary[i] = Part<BoundaryCollision>("boundary_" + i, g);
            b.transform.localPosition = new Vector3(i * 720 - 360, 0, 0);
            b.img_linebg = new[] { Part<Image>("img_linebg", b.gameObject) };
            b.subParsys = new ParticleSystem[0];
            b.img_light = Part<Image>("img_light", b.gameObject);
            boundry[i] = b.transform;
        }
        Wire(control, "allBoundryPanel", boundry);

        panel.boundaryLine = Part<GameBoundaryLine>("line", g, typeof(Image));
        Wire(panel.boundaryLine, "img_color", panel.boundaryLine.GetComponent<Image>());

        panel.gameTitle = Part<GameTitle>("title", g);
        GameTitleItem titleitem = Part<GameTitleItem>("titleitem", panel.gameTitle.gameObject);
        Wire(titleitem, "text_name", Label("text_name", titleitem.gameObject));
        titleitem.gameObject.SetActive(false);
        Wire(panel.gameTitle, "obj_titleitem", titleitem.gameObject);

        panel.text_time = Label("text_time", g);
        Btn("btn_home", g, panel, "OnClickedHome");
        control.obj_Expedite = UI("obj_expedite", g, typeof(Image));

        SetBallSpeed speed = Part<SetBallSpeed>("speed", g);
        speed.text_speed = Label("text_speed", speed.gameObject);
        Btn("btn_add", speed.gameObject, speed, "Add");
        Btn("btn_subtract", speed.gameObject, speed, "Subtract");

        panel.gameSuccessful = Part<GameSuccessful>("success", g);
        // The success view starts with y scale 0, flattened to nothing.
        panel.gameSuccessful.transform.localScale = new Vector3(1, 0, 1);
        Label("text_success", panel.gameSuccessful.gameObject, "Success");

        GameFail fail = panel.gameFail = Part<GameFail>("fail", g, typeof(Animator));
        fail.obj_circle = circle;
        fail.animator_fail = fail.GetComponent<Animator>();
        fail.text_ballnum = Label("text_count", fail.gameObject);
        // Continue and video are GameBtn buttons whose listeners call methods on the fail view,
        // not on the panel.
        fail.obj_haveball = MakeGameBtn("btn_continue", fail, "OnClickedContinue");
        fail.obj_noball = MakeGameBtn("btn_video", fail, "OnClickedAwardVideo");
        fail.obj_useball = UI("obj_use", fail.gameObject);
        // Restart is wired to the panel, so it reloads the level through
        // GamePanel.OnClickedRestart.
        fail.obj_restart = Btn("btn_restart", fail.gameObject, panel, "OnClickedRestart").gameObject;
        fail.gameObject.SetActive(false);

        NoviceGuide guide = Part<NoviceGuide>("guide", g);
        // The guide button calls panel.OnClickedGuide, and the guide text is placed inside that
        // button.
        guide.obj_guide = Btn("btn_guide", guide.gameObject, panel, "OnClickedGuide").gameObject;
        guide.text_content = Label("text_content", guide.obj_guide);

        Prefab("UI/GamePanel", g);
    }

    static ArcImage MakeArcImage(string name, GameObject parent)
    {
        ArcImage img = Part<ArcImage>(name, parent);
        img.img_boundary = Part<Image>("img_boundary", img.gameObject);
        return img;
    }

    /// <summary>
    /// A ball has an Image, a Rigidbody2D, a 15-radius CircleCollider2D and a trail particle child.
    /// It starts inactive.
    /// </summary>
    static GameObject MakeBall(string name, GameObject parent)
    {
        Ball ball = Part<Ball>(name, parent, typeof(Image), typeof(Rigidbody2D), typeof(CircleCollider2D));
        GameObject obj = ball.gameObject;
        CircleCollider2D collider = obj.GetComponent<CircleCollider2D>();
        collider.radius = 15;
        ball.img = obj.GetComponent<Image>();
        Wire(ball, "ballCollider", collider);
        ParticleSystem trail = Part<ParticleSystem>("trail", obj);
        Wire(ball, "parsys", trail);
        ball.obj_boom_false = new[] { trail.gameObject };
        ball.obj_boom_true = new[] { UI("boom", obj) };
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// Adds a button under the fail view with a GameBtn that holds the button, its image, a
    /// progress slider and a light image. The click calls method on the fail view.
    /// </summary>
    static GameBtn MakeGameBtn(string name, GameFail fail, string method)
    {
        Button btn = Btn(name, fail.gameObject, fail, method);
        GameBtn gbtn = btn.gameObject.AddComponent<GameBtn>();
        gbtn.btn = btn;
        gbtn.imgs = new[] { btn.GetComponent<Image>() };
        gbtn.slider_pro = Part<Slider>("slider_pro", btn.gameObject);
        gbtn.img_light = Part<Image>("img_light", btn.gameObject);
        return gbtn;
    }

    static void BuildChoosePanel()
    {
        ChoosePanel panel = Part<ChoosePanel>("ChoosePanel", Holder);
        GameObject g = panel.gameObject;
        panel.obj_mode = UI("mode", g);
        for (int i = 0; i < 4; i++)
        {
            // Each mode button is named after its GameType and passes its index as the argument.
            // For example, btn_EXPANSION passes 2 to OnClickedMode.
            Btn("btn_" + (GameType)i, panel.obj_mode, panel, "OnClickedMode", i);
        }
        panel.obj_level = UI("level", g);
        panel.text_type = Label("text_type", panel.obj_level);
        panel.trans_normal = UI("normal", panel.obj_level).transform;
        panel.trans_hard = UI("hard", panel.obj_level).transform;
        // A level-button template whose children text_level, obj_pass and obj_lock are looked up
        // by those names in ChoosePanel.UpdateLevels. The template stays inactive.
        panel.levelitem = UI("levelitem", panel.obj_level, typeof(Image), typeof(Button));
        Label("text_level", panel.levelitem);
        UI("obj_pass", panel.levelitem);
        UI("obj_lock", panel.levelitem);
        panel.levelitem.SetActive(false);
        Btn("btn_back", g, panel, "OnClickedBack");
        Prefab("UI/ChoosePanel", g);
    }

    static void BuildColorData()
    {
        ColorData data = Part<ColorData>("ColorData", Holder);
        data.CenterColor = new[] { new Color(1, 0.4f, 0.4f), new Color(0.4f, 0.8f, 1), new Color(1, 0.8f, 0.3f), new Color(0.6f, 1, 0.5f) };
        data.BoundayLight = new[] { BlankSprite(64), BlankSprite(64), BlankSprite(64), BlankSprite(64) };
        Sprite[] sprites = new Sprite[6];
        for (int i = 0; i < 6; i++)
        {
            // Sprite size is the ring's outer diameter, 2 * (70 + 50i): 140 for ring 0 and 640 for
            // ring 5.
            sprites[i] = BlankSprite(2 * (70 + 50 * i));
        }
        // One ColorValue uses the same six-sprite array for all four roles, and it is shared by
        // hit_0, hit_1 and every hit_2 entry.
        ColorValue value = new ColorValue { spr_Circle = sprites, spr_CircleBoundary = sprites, spr_Light = sprites, spr_LightBoundary = sprites };
        data.hit_0 = data.hit_1 = value;
        data.hit_2 = new[] { value, value, value, value };
        Prefab("Prefab/ColorData", data.gameObject);
    }
}
