/*
 * Drives one arc segment of a ring. It builds the sector mesh and a polygon collider from
 * SectorData, picks sprites from CircleControl by the remaining hit count and this ring's index,
 * and reacts to balls that collide with it. A SetValue call (or its Termination variant) must come
 * first, because BaseIni fixes the clamped hit count and whether the arc can be hit, and the
 * UpdateArc methods then read that state. On each ball hit, a hittable arc spends one hit, starts
 * the break effect and outline-glow coroutines, and may turn the parent circle or reveal the next
 * one; an arc that cannot be hit raises eventGameOver instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityExtension;
using DG.Tweening;
using System.Collections;
using DarkTonic.MasterAudio;
using PathExtension;

public class ArcItem : MonoBehaviour {

    /// <summary>
    /// Hit count set by BaseIni and clamped to 0..2; zero marks an arc that cannot be hit at all.
    /// </summary>
    int allhittime;
    int circleidx;

    /// <summary>
    /// Hits still left; starts at allhittime, drops by one per ball hit and is held at zero.
    /// </summary>
    int curhittime;
    /// <summary>
    /// Fixed in BaseIni as allhittime != 0; curhittime reaching zero later does not clear it, which
    /// is why IsNeedHit checks both.
    /// </summary>
    bool canhit;

    /// <summary>
    /// Raised when a ball strikes an arc that cannot be hit; invoked only when something has
    /// subscribed.
    /// </summary>
    public static event Action eventGameOver;

    Mesh selfmesh;
    public CircleItem circleitem;

    [SerializeField]
    Material _spriteoutline;
    /// <summary>
    /// Per-arc copy of _spriteoutline made once by IniSpriteOutline, so animating _LineWidth on it
    /// leaves the shared asset and other arcs untouched.
    /// </summary>
    Material SpriteOutline;

    public ArcImage arc_Circle;
    public ArcImage arc_Light;

    SectorData curdata;
    PolygonCollider2D pcollider;

    [SerializeField]
    string sound_break = "break";
    string sound_break_collision = "break_collision";
    [SerializeField]
    int interval_Arc = 4;

    public float time_delayEffect = 0.2f;

    //轮廓光时间
    public float time_SpriteOutline = 0.5f;
    public float time_SpriteOutlineWhite = 0.2f;

    public int max_SpriteOutline = 20;
    //圆圈渐变出现时间（时间轴）
    public float time_EnterOutline = 0.5f;

    //offset
    public Transform trans_offset;
    //self
    public Vector3 baseEulerAngles;

    /// <summary>
    /// 是否需要挡住进入的ball
    /// </summary>
    public bool IsNeedHit() {

        // True only while the arc is hittable and has hits left; for example allhittime 2 after
        // two hits gives curhittime 0 and so false, even though canhit stays true.
        if (canhit == false) {
            return false;
        }

        return curhittime > 0;
    }

    public bool CanHit {
        get {
            return this.canhit;
        }
    }

    void Start() {
    }

    void Update() {
        UpdateColorA();
    }

    void UpdateColorA() {

        // Copies the parent circle's current alpha onto the light layer each frame so the glow
        // fades with the circle; skipped without a circleitem or when highlighting is off.
        if (circleitem != null && CircleControl.Instance.OpenHightLight) {
            float alpha = circleitem.GetColorA();
            Color color = arc_Light.color;
            color.a = alpha;
            arc_Light.SetColor(color);
        }
    }

    public void SetValue(SectorData cdata, int hitnum, int idx) {
        BaseIni(hitnum, idx);
        UpdateArc(cdata);
    }

    public void SetValue_Termination(SectorData cdata, int hitnum, int idx) {
        BaseIni(hitnum, idx);
        UpdateArc_Termination(cdata);
    }

    /// <summary>
    /// Clamps hitnum into 0..2 (5 becomes 2, -1 becomes 0), stores the ring index, resets the
    /// remaining hits to the clamped count, makes sure the outline material exists, then refreshes
    /// the visuals for that count.
    /// </summary>
    private void BaseIni(int hitnum, int idx) {

        this.allhittime = hitnum;
        if (allhittime > 2) {
            allhittime = 2;
        }
        this.circleidx = idx;

        if (allhittime < 0) {
            allhittime = 0;
        }

        this.canhit = allhittime != 0;
        curhittime = allhittime;

        IniSpriteOutline();

        UpdateHitTime();
    }

    public void UpdateArc(SectorData data) {
        this.curdata = data;
        UpdateMesh();
        arc_Light.gameObject.SetActive(canhit);
        // Fill fraction of a full turn minus the gap; for example 90 degrees at Radius 100 with
        // interval_Arc 4 gives 0.25 - 4 / 314.16 ≈ 0.237.
        float angle = curdata.angleDegree / 360f - interval_Arc / (Mathf.PI * curdata.Radius);
        // The sprite set is chosen by the remaining hits, and the entry inside it by this ring's
        // circleidx.
        ColorValue cval = CircleControl.Instance.GetSpriteByCircleIdx(curhittime);
        Vector3 boundaryEuler = UpdateBoundry(cval.spr_Circle[circleidx].rect.width);
        arc_Circle.SetValue(cval.spr_Circle[circleidx], angle, cval.spr_CircleBoundary[circleidx], boundaryEuler, canhit);
        // The light layer is filled only for hittable arcs, and only when this ring has a light
        // sprite.
        if (canhit) {
            if (cval.spr_Light[circleidx] != null) {
                boundaryEuler = UpdateBoundry(cval.spr_Light[circleidx].rect.width);
                arc_Light.SetValue(cval.spr_Light[circleidx], angle, cval.spr_LightBoundary[circleidx], boundaryEuler, canhit);
            }
        }
        UpdateCollider();
        UpdateArcColor2D(curhittime);
    }

    public void UpdateArc_Termination(SectorData data) {
        this.curdata = data;
        UpdateMesh();
        arc_Light.gameObject.SetActive(canhit);
        // Termination arcs use a full fill, no boundary rotation and the first sprite entry of the
        // set, whatever the ring index.
        float angle = 1;
        Vector3 boundaryEuler = Vector3.zero;
        int cidx = 0;
        ColorValue cval = CircleControl.Instance.GetSpriteByCircleIdx(curhittime);
        arc_Circle.SetValue(cval.spr_Circle[cidx], angle, cval.spr_CircleBoundary[cidx], boundaryEuler, canhit);
        if (canhit) {
            if (cval.spr_Light[cidx] != null) {
                boundaryEuler = UpdateBoundry(cval.spr_Light[cidx].rect.width);
                arc_Light.SetValue(cval.spr_Light[cidx], angle, cval.spr_LightBoundary[cidx], boundaryEuler, canhit);
            }
        }
        // Ring 0 keeps size 160; every other ring takes the width of the light sprite at its
        // circleidx.
        float rsize = 160;
        if (circleidx != 0) {
            rsize = cval.spr_Light[circleidx].rect.width;
        }

        arc_Circle.UpdateSizeDelta(new Vector2(rsize, rsize));
        UpdateCollider();
        UpdateArcColor2D(curhittime);
    }

    /// <summary>
    /// Moves the arc to ring cidx and animates growth: it starts scaled by the previous ring's
    /// circle sprite width over the new one and tweens to full size over time. cidx must be at
    /// least 1 because entry cidx - 1 is read; widths 300 and 400 give a start scale of 0.75.
    /// </summary>
    public void UpdateArc(SectorData data, int cidx, float time) {

        this.curdata = data;
        this.circleidx = cidx;
        UpdateMesh();

        arc_Light.gameObject.SetActive(canhit);
        float angle = curdata.angleDegree / 360f - interval_Arc / (Mathf.PI * curdata.Radius);
        ColorValue cval = CircleControl.Instance.GetSpriteByCircleIdx(curhittime);
        Vector3 boundaryEuler = UpdateBoundry(cval.spr_Circle[cidx].rect.width);
        arc_Circle.SetValue(cval.spr_Circle[cidx], angle, cval.spr_CircleBoundary[cidx], boundaryEuler, canhit);
        if (canhit) {
            if (cval.spr_Light[cidx] != null) {
                boundaryEuler = UpdateBoundry(cval.spr_Light[cidx].rect.width);
                arc_Light.SetValue(cval.spr_Light[cidx], angle, cval.spr_LightBoundary[cidx], boundaryEuler, canhit);
            }
        }

        var precir = GetSpriteSize(cval.spr_Circle[cidx - 1]).x
            / GetSpriteSize(cval.spr_Circle[cidx]).x;
        transform.localScale = Vector3.one * precir;
        transform.DOScale(Vector3.one, time);

        UpdateCollider();
        UpdateArcColor2D(curhittime);
    }

    /// <summary>
    /// Shrinks the circle image to ring cidx's sprite width minus 40 over time and turns it grey;
    /// unlike the other overloads it neither stores cidx nor assigns new sprites.
    /// </summary>
    public void UpdateArc_Termination(SectorData data, int cidx, float time) {

        this.curdata = data;

        UpdateMesh();

        arc_Light.gameObject.SetActive(canhit);

        ColorValue cval = CircleControl.Instance.GetSpriteByCircleIdx(curhittime);
        var rsize = (GetSpriteSize(cval.spr_Circle[cidx]).x - 40) * Vector2.one;
        arc_Circle.rectTransform.DOSizeDelta(rsize, time, false);

        UpdateCollider();
        arc_Circle.SetColor(Color.gray);
        UpdateArcColor2D(curhittime);
    }

    Vector2 GetSpriteSize(Sprite spr) {
        return new Vector2(spr.rect.width, spr.rect.height);
    }

    void UpdateMesh() {
        selfmesh = CircleMake.CreateMesh(curdata);
    }

    //碰撞检测
    void UpdateCollider() {

        // Reuses the existing collider or adds one, so repeated UpdateArc calls never stack
        // colliders.
        pcollider = gameObject.GetComponent<PolygonCollider2D>();
        if (pcollider == null) {
            pcollider = gameObject.AddComponent<PolygonCollider2D>();
        }

        //将扇形分为N分，从而形成一个N边形
        int numberOfSegments = Mathf.RoundToInt(curdata.angleDegree / 15);

        //N小于3时不能形成N边形，N边形的最少边数为3（三角形）
        if (numberOfSegments < 3) {
            numberOfSegments = 3;
        }

        int numberOfPoints = numberOfSegments + 1;

        Vector2[] points = new Vector2[numberOfPoints];

        //扇形弧度
        float currentAngle = curdata.angleDegree;

        //== 减去每块之间的间隔
        float numIntervalDegree  = 5760f / (Mathf.PI * curdata.Radius);

        // Unhittable arcs lose the whole gap from their span and are turned forward by it;
        // hittable arcs keep the full span, with both the offset child and this transform turned
        // by half the gap. At Radius 100 the gap is 5760 / 314.16 ≈ 18.3 degrees.
        if (!canhit) {
            currentAngle -= numIntervalDegree;
            trans_offset.localEulerAngles = Vector3.zero;

            var euler = baseEulerAngles;
            euler.z += numIntervalDegree;
            transform.localEulerAngles = euler;
        }
        else {
            Vector3 euler = Vector3.zero;
            euler.z += numIntervalDegree * 0.5f;
            trans_offset.localEulerAngles = euler;

            euler = baseEulerAngles;
            euler.z += numIntervalDegree * 0.5f;
            transform.localEulerAngles = euler;
        }

        // Points run on the outer radius from the full span down to 0 in equal steps; no centre
        // point is added, so the polygon closes with a chord between the two ends.
        float deltaAngle = currentAngle * Mathf.Deg2Rad;
        float angle = deltaAngle;
        float anglestep = deltaAngle / numberOfSegments;//计算弧度步进
        for (int i = 0; i < numberOfPoints; i++) {

            // Setting the last angle to exactly 0 removes the rounding drift left by repeated
            // subtraction.
            if (i == numberOfPoints - 1) {
                angle = 0;//最后一个点用于首尾衔接
            }

            float cosA = Mathf.Cos(angle);
            float sinA = Mathf.Sin(angle);

            //以扇形的圆心作为原点，矫正点的位置
            points[i] = new Vector2(curdata.Radius * cosA, curdata.Radius * sinA);

            angle = angle - anglestep;
        }

        pcollider.points = points;
    }

    private void UpdatePic(Image tempimg, Sprite sprite, float amount) {
        tempimg.sprite = sprite;
        tempimg.SetNativeSize();
        tempimg.raycastTarget = false;
        tempimg.type = Image.Type.Filled;
        tempimg.fillOrigin = 3;
        tempimg.fillAmount = amount;
    }

    /// <summary>
    /// The z rotation is 180 minus the arc span net of the gap; for example 90 degrees at Radius
    /// 100 with interval_Arc 4 gives 180 - (90 - 4.58) ≈ 94.6.
    /// </summary>
    Vector3 UpdateBoundry(float r) {

        float angle = 180.0f - (curdata.angleDegree - 360 * interval_Arc / (Mathf.PI * curdata.Radius));

        return new Vector3(0, 0, angle);
    }

    void OnCollisionEnter2D(Collision2D collision) {

        // Collisions are ignored outside active play.
        if (!CircleControl.Instance.IsGamePlay()) {
            return;
        }

        if (collision.gameObject.name.Contains("ball")) {

            var target = collision.gameObject;
            var ball = target.GetComponent<Ball>();

            // A ball counts once: the flag is set on its first contact, so later contacts with any
            // arc or the centre return early.
            if (ball.IsCollision()) {
                return;
            }

            ball.SetCollision();

            // A hittable arc removes the ball at once; otherwise the ball plays its explosion and
            // is removed by a timer callback with delay 2.
            if (CanHit) {
                PlayerControl.Instance.CloseBall(ball, collision.gameObject);
            }
            else {
                ball.PlayBoom(true);
                UTimer.AddTimer(2, () => {
                    PlayerControl.Instance.CloseBall(ball, collision.gameObject);
                });
            }

            GameType gameType = CircleControl.Instance.GetGameType();

            if (canhit) {
                SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_break.toSoundPath(), MASound.Sfx, false);
                SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_break_collision.toSoundPath(), MASound.Sfx, false);

                // Spending the last hit turns the collider into a trigger, so later balls pass
                // through instead of colliding.
                curhittime--;
                if (curhittime <= 0) {
                    curhittime = 0;
                    if (pcollider != null) {
                        pcollider.isTrigger = true;
                    }
                }

                // With hit true this starts the crack effect and the outline glow.
                UpdateHitTime(true);

                if (CircleControl.Instance.IsChangeDirection()) {
                    circleitem.ChangeTurnTo();
                }

                // In TERMINATION mode the next circle is shown once the parent circle reports
                // every arc hit.
                if (gameType == GameType.TERMINATION && circleitem.IsHitAll()) {
                    //show all
                    CircleControl.Instance.ShowNextCircle();
                }
            } else {
                //game over
                if (ArcItem.eventGameOver != null) {
                    eventGameOver();
                }
            }
        }
    }

    private void UpdateHitTime(bool hit = false) {

        // A hit, or a hittable arc with no hits left, starts the crack and glow coroutines;
        // otherwise only the colors refresh, using allhittime for unhittable arcs.
        if (canhit) {
            if (curhittime > 0) {
                if (hit) {
                    StartCoroutine(ShowEffCrazing(time_delayEffect));
                    StartCoroutine(PlayOutLighting());
                }
                else {
                    UpdateArcColor2D(curhittime);
                }
            } else {
                StartCoroutine(ShowEffCrazing(time_delayEffect));
                StartCoroutine(PlayOutLighting());
            }
        } else {
            UpdateArcColor2D(allhittime);
        }

    }

    //碎裂+光效
    bool lockColor;
    /// <summary>
    /// lockColor is set here but never read.
    /// </summary>
    IEnumerator PlayOutLighting() {

        lockColor = true;

        Color color = Color.white;

        //刷新底色
        var cval = CircleControl.Instance.GetSpriteByCircleIdx(1);
        // If hits remain, the base sprite switches to the one-hit set for this ring; otherwise the
        // circle layer is hidden.
        if (curhittime > 0) {
            arc_Circle.SetSprite(cval.spr_Circle[circleidx], cval.spr_CircleBoundary[circleidx]);
        } else {
            arc_Circle.SetEnable(false);
        }

        //轮廓光
        IniSpriteOutline();
        arc_Light.ResetColor();
        arc_Light.SetMaterial(SpriteOutline);

        color.a = 180 / 255.0f;
        arc_Light.SetColor(color);

        float cur = 0;

        float time_start = 0f;

        // Outline width grows linearly toward max_SpriteOutline over endtime, which is
        // time_SpriteOutline while hits remain and the shorter white time on the final hit;
        // halfway through with max 20 the width is 10.
        float endtime = time_SpriteOutlineWhite;
        if (curhittime > 0) {
            endtime = time_SpriteOutline;
        }

        while (time_start <= endtime) {
            time_start += Time.deltaTime;
            cur = max_SpriteOutline * time_start / endtime;
            SpriteOutline.SetFloat("_LineWidth", cur);
            yield return null;
        }

        cur = 0;
        color.a = cur / 255.0f;
        arc_Light.SetColor(color);

        arc_Light.SetSprite(cval.spr_Light[circleidx], cval.spr_LightBoundary[circleidx]);

        SpriteOutline.SetFloat("_LineWidth", 0);
        arc_Light.SetMaterial(null);

        // An arc with no hits left deactivates itself here, and Unity stops its coroutines when it
        // does, so the fade-in below runs only while hits remain.
        this.gameObject.SetActive(curhittime > 0);

        //时间轴出现
        time_start = 0f;
        // The light alpha fades back in to the parent circle's alpha over time_EnterOutline.
        while (time_start <= time_EnterOutline) {
            time_start += Time.deltaTime;
            color.a = circleitem.GetColorA() * time_start / time_EnterOutline;
            arc_Light.SetColor(color);
            yield return null;
        }

        lockColor = false;
    }

    void IniSpriteOutline() {
        if (SpriteOutline == null) {
            SpriteOutline = Instantiate(_spriteoutline);
            SpriteOutline.SetFloat("_LineWidth", 0);
        }
    }

    void UpdateArcColor2D(int coloridx) {
    }

    IEnumerator ShowEffCrazing(float delay = 0) {
        // Fragment count is arc length divided by 10, at least 4; for example 90 degrees at Radius
        // 100 gives 157 / 10, truncated to 15.
        int count = (int)(curdata.angleDegree / 180 * Mathf.PI * curdata.Radius / 10);
        if (count < 4) {
            count = 4;
        }

        Transform[] allboundry = CircleControl.Instance.GetBoundryPanel();
        // The effect gets this arc's mesh, the color for curhittime + 1 (the count before the hit)
        // and the boundary planes. It is then moved beside the circle controller and shown only
        // after the delay.
        GameObject obj = AppConst.CreateObject(transform, CircleControl.Instance.eff_break);
        GameArcBreakEff eff = obj.GetComponent<GameArcBreakEff>();

        Color color = CircleControl.Instance.GetColorByIdx(curhittime + 1);
        eff.SetValue(selfmesh, color, count, allboundry);
        eff.UpdateSubParsys(CircleControl.Instance.GetCenterColor());
        obj.transform.SetParent(CircleControl.Instance.transform.parent);
        obj.transform.localScale = Vector3.one;
        UTimer.AddTimer(delay, () => {
            if (obj != null) {
                obj.SetActive(true);
            }
        });
        yield return null;
    }
}
