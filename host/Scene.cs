// Stands in for the Unity player with the game's scene: builds the scene and the prefabs the scripts load, in code, with blank art;
// Show, Click and Tap are the stand-in's screen and input.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static partial class Scene
{
    /// <summary>
    /// Holder is made inactive before any panel is built under it, so every panel is inactive in
    /// the hierarchy while it is assembled.
    /// </summary>
    public static GameObject Holder;
    /// <summary>
    /// The canvas transform, where Show and Find start.
    /// </summary>
    static Transform ui;

    /// <summary>
    /// Creates a RectTransform object, parents it with its local values kept (worldPositionStays
    /// false) and adds each extra component in order.
    /// </summary>
    public static GameObject UI(string name, GameObject parent, params Type[] comps)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        foreach (Type t in comps)
            go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// T is added after the extra components, so a T that needs them finds them.
    /// </summary>
    static T Part<T>(string name, GameObject parent, params Type[] comps) where T : Component
    {
        return UI(name, parent, comps).AddComponent<T>();
    }

    public static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Part<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// With a null method no persistent listener is added, and the caller attaches its own runtime
    /// listener. arg is handed through to AddPersistentListener.
    /// </summary>
    public static Button Btn(string name, GameObject parent, UnityEngine.Object target, string method, object arg = null)
    {
        Button b = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (method != null)
            b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    public static void Prefab(string path, GameObject root)
    {
        Resources.Register(path, root);
    }

    public static GameObject Build()
    {
        Scheduler.Instance = new Scheduler();
        GameObject main = new GameObject("Main", typeof(MainMono));
        ui = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(UIPanelManager)).transform;
        // The canvas is scaled down to 0.01.
        ui.localScale = Vector3.one * 0.01f;
        Holder = new GameObject("Holder");
        Holder.SetActive(false);

        HomePanel h = Part<HomePanel>("HomePanel", Holder);
        GameObject g = h.gameObject;
        h.animator_home = Part<Animator>("animator_home", g);
        Btn("btn_play", g, h, "OnClickedPlay");
        OpenStore o = UI("btn_store", g, typeof(Image), typeof(Button), typeof(OpenStore)).GetComponent<OpenStore>();
        o.GetComponent<Button>().onClick.AddPersistentListener(o, "OnClickedOpenStore");
        o.obj_gift = UI("obj_gift", o.gameObject);
        Btn("btn_setting", g, null, null).onClick.AddListener(() => UIPanelManager.instance.OpenPanel(PanelName.SettingPanel));
        h.obj_rate = Btn("obj_rate", g, null, null).gameObject;
        h.obj_rate.GetComponent<Button>().onClick.AddListener(() => InlandSdkTools.instance.GotoMarket());
        h.obj_share = UI("obj_share", g);

        StorePanel s = Part<StorePanel>("StorePanel", Holder);
        g = s.gameObject;
        s.rect_bg = UI("rect_bg", g, typeof(Image)).GetComponent<RectTransform>();
        s.rect_content = UI("rect_content", g).GetComponent<RectTransform>();
        s.rect_content.sizeDelta = new Vector2(600, 900);
        s.allitem = new StoreItem[4];
        for (int i = 0; i < 4; i++)
        {
            StoreItem it = s.allitem[i] = Part<StoreItem>("item_" + i, g);
            it.text_productName = Label("text_productName", it.gameObject);
            it.text_productDesc = Label("text_productDesc", it.gameObject);
            it.text_price = Label("text_price", it.gameObject);
            Btn("btn_buy", it.gameObject, it, "OnClickedBuy");
        }
        s.slider_monetary = Part<Slider>("slider_monetary", g);
        s.obj_noad = UI("obj_noad", g);
        s.obj_playad = UI("obj_playad", g);
        s.btn_playad = Btn("btn_playad", s.obj_playad, s, "OnClickedPlayAD");
        s.text_playadTime = Label("text_playadTime", s.obj_playad);
        s.obj_gift = UI("obj_gift", s.obj_playad);
        Btn("btn_rate", g, s, "OnClickedGotoMarket");
        Btn("btn_exit", g, s, "OnClickedExitSDK");
        Btn("btn_close", g, s, "ClosePanel");

        SettingPanel t = Part<SettingPanel>("SettingPanel", Holder);
        g = t.gameObject;
        t.obj_setting = UI("obj_setting", g);
        t.obj_about = UI("obj_about", g);
        t.obj_aboutcontent = UI("obj_aboutcontent", g);
        t.obj_cdkey = UI("obj_cdkey", g);
        // The about button calls SetActive(true) on the about content object, passing true as the
        // stored argument.
        Btn("btn_about", t.obj_about, t.obj_aboutcontent, "SetActive", true);
        Btn("btn_close", g, t, "ClosePanel");

        UITips u = Part<UITips>("UITips", Holder);
        g = u.gameObject;
        UI("bg", g, typeof(Canvas));
        u.text_title = Label("text_title", g);
        u.text_tips = Label("text_tips", g);
        u.btn_ok = Btn("btn_ok", g, u, "OnClickedOk");
        u.btn_sure = Btn("btn_sure", g, u, "OnClickedSure");
        u.btn_cancle = Btn("btn_cancle", g, u, "OnClickedCancel");
        u.btn_cancle2 = Btn("btn_cancle2", g, u, "OnClickedCancel");
        u.btn_sure2 = Btn("btn_sure2", g, u, "OnClickedSure");

        Alert a = Part<Alert>("Alert", Holder);
        a.text_content = Label("text_content", a.gameObject);

        Part<UILoadingPanel>("UILoadingPanel", Holder, typeof(Canvas));

        AwardPanel w = Part<AwardPanel>("AwardPanel", Holder);
        w.text_title = Label("text_title", w.gameObject);
        w.text_content = Label("text_content", w.gameObject);
        Btn("btn_get", w.gameObject, w, "OnClickedGet");

        // Always takes child 0 while Holder has children, so the loop ends only if registering a
        // root detaches it from Holder. Each menu panel gets the path UI/ plus its name, such as
        // UI/StorePanel.
        while (Holder.transform.childCount > 0)
        {
            g = Holder.transform.GetChild(0).gameObject;
            Prefab("UI/" + g.name, g);
        }
        // The play prefabs are built after the loop, so they get their own explicit paths instead
        // of the UI/ prefix.
        BuildGamePrefabs();
        return main;
    }

    /// <summary>
    /// Drops the (Clone) suffix so instantiated panels show and resolve under their prefab names.
    /// </summary>
    static string N(Transform t)
    {
        return t.name.Replace("(Clone)", "");
    }

    /// <summary>
    /// Lists each active panel under the canvas as an == header followed by its visible tree.
    /// </summary>
    public static string Show()
    {
        string s = "";
        for (int i = 0; i < ui.childCount; i++)
        {
            Transform p = ui.GetChild(i);
            if (p.gameObject.activeSelf)
                s += "== " + N(p) + "\n" + Lines(p, "");
        }
        return s;
    }

    /// <summary>
    /// Walks depth first and skips inactive children with their whole subtree. Each child prints at
    /// most one line, by the first match: non-empty text, a button in brackets (marked off when not
    /// interactable), a slider value, an animator state, or an obj_ name. The walk then descends
    /// with a slash-joined path such as circle/centeritem.
    /// </summary>
    static string Lines(Transform t, string pre)
    {
        string s = "";
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (!c.gameObject.activeSelf)
                continue;
            string p = pre + N(c);
            Text x = c.GetComponent<Text>();
            Button b = c.GetComponent<Button>();
            Slider v = c.GetComponent<Slider>();
            Animator a = c.GetComponent<Animator>();
            if (x != null && !string.IsNullOrEmpty(x.text))
                s += "  " + p + ": " + x.text + "\n";
            else if (b != null)
                s += "  [" + p + "]" + (b.interactable ? "" : " (off)") + "\n";
            else if (v != null)
                s += "  " + p + " = " + v.value + "\n";
            else if (a != null && !string.IsNullOrEmpty(a.state))
                s += "  " + p + " " + a.state + "\n";
            else if (c.name.StartsWith("obj_"))
                s += "  " + p + "\n";
            s += Lines(c, p + "/");
        }
        return s;
    }

    /// <summary>
    /// Resolves a slash path from the canvas, picking at each step the first active child whose
    /// name matches without (Clone). For example, GamePanel/btn_home. It returns null as soon as a
    /// segment is not found.
    /// </summary>
    public static GameObject Find(string path)
    {
        Transform t = ui;
        foreach (string n in path.Split('/'))
        {
            Transform f = null;
            for (int i = 0; i < t.childCount && f == null; i++)
                if (N(t.GetChild(i)) == n && t.GetChild(i).gameObject.activeSelf)
                    f = t.GetChild(i);
            if (f == null)
                return null;
            t = f;
        }
        return t.gameObject;
    }

    /// <summary>
    /// Returns false when the path is not found, has no Button, or the button is not interactable,
    /// and only then skips invoking onClick.
    /// </summary>
    public static bool Click(string path)
    {
        Button b = Find(path)?.GetComponent<Button>();
        if (b == null || !b.interactable)
            return false;
        b.onClick.Invoke();
        return true;
    }

    /// <summary>
    /// Sends a pointer-down to the circle controller, only when one exists and is active in the
    /// hierarchy.
    /// </summary>
    public static void Tap()
    {
        CircleControl c = CircleControl.Instance;
        if (c != null && c.gameObject.activeInHierarchy)
            c.OnPointerDown(new PointerEventData());
    }
}
