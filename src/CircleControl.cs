/*
 * Runs one level of a ring-shooting game. IniLevel resets every ring, counts the arcs that need
 * hits, sets the ball colour and sound pitch, and starts a creation coroutine for the game type;
 * that coroutine scales rings in and ends with SetGamePlay(true). Presses on this object fire
 * balls only while play is on and neither isChangeBall nor isChangeCircle is set. ShowNextCircle
 * starts a transition for the mode, and the transition clears isChangeCircle when it ends.
 * CircleItem calls back here for radii, sector shapes, colours, pitch and the Expedite multiplier,
 * so IniLevel must run before any getter that reads curlevelData.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PathExtension;

public class CircleControl : MonoBehaviour, IPointerDownHandler
{
    //======单例
    public static CircleControl Instance = null;
    /// <summary>
    /// Keeps the first instance in Instance; a later copy destroys its own GameObject, and Instance
    /// still points at the first one.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// True while fewer than 10 arcs in the level need hits; CircleItem.GetColorA uses it to choose
    /// the blinking alpha instead of the fixed one.
    /// </summary>
    public bool OpenHightLight
    {
        get
        {
            return allHitArcNum < 10;
        }
    }

    [Header("Global")]
    public GameObject eff_break;
    //圆环数据源
    [SerializeField]
    RadiusData radiusdata;
    //圆环组件
    [SerializeField]
    CircleItem[] allcircle;
    //圆环数量显示组件 
    [SerializeField]
    Text text_circlenum;
    //旋转提示显示组件 
    [SerializeField]
    GameObject obj_rotate;
    //中心控件动画器组件
    [SerializeField]
    Animator animator_center;

    //======表现数据
    //当前关卡数据源
    CircleData curlevelData;
    GameType gametype;
    /// <summary>
    /// Number of rings opened so far in this level. It starts at 1 and is compared with
    /// GetCircleNum to detect the last ring.
    /// </summary>
    int curExpandNum;
    //全部环的数量
    int allHitArcNum;
    //加速
    private bool isexpedite = false;
    /// <summary>
    /// IniLevel sets this to true and UseRestart sets it to false, so one restart is available per
    /// level start.
    /// </summary>
    private bool _canrestart = false;
    public GameObject obj_Expedite;
    [SerializeField]
    Image img_center;
    /// <summary>
    /// Multiplier applied to ring rotation in CircleItem.CircleRotate. It is expediteValue (1.5 by
    /// default) while the speed-up button is held, otherwise 1.
    /// </summary>
    public float Expedite
    {
        get
        {
            if (isexpedite)
            {
                return expediteValue;
            }
            return 1;
        }
    }

    public void UseRestart()
    {
        _canrestart = false;
    }

    public bool CanreStart
    {
        get
        {
            return _canrestart;
        }
    }

    public void OnClickedExpediteDown()
    {
        isexpedite = true;
    }

    public void OnClilckedExpediteUp()
    {
        isexpedite = false;
    }
    //如果因为游戏状态变化而停止加速 调用此方法
    public void ResetExpedite()
    {
        isexpedite = false;
    }

    /// <summary>
    /// 初始化关卡
    /// </summary>
    /// <param name="data"></param>
    public void IniLevel(GameType gtype, CircleData data)
    {
        //清除旧环
        ClearCircle();
        //重置加速
        ResetExpedite();

        //创建新关卡
        _canrestart = true;
        // Each level starts with one ring counted as open.
        curExpandNum = 1;
        gametype = gtype;
        curlevelData = data;
        allHitArcNum = 0;
        // Counts every arc entry with a positive hit count across ring indices 0 to num inclusive.
        // Example: num 2 with hitnum {0}, {1,0,2} and {1} gives 3. A ring with null hitnum adds
        // nothing.
        for (int i = 0; i <= curlevelData.num; i++)
        {
            ArcData arcval = CircleConfig.GetCircleByIdx(curlevelData, i);
            if (arcval.hitnum != null)
            {
                for (int j = 0; j < arcval.hitnum.Length; j++)
                {
                    if (arcval.hitnum[j] > 0)
                    {
                        allHitArcNum++;
                    }
                }
            }
        }
        //表现中心控件
        PlayCenter();

        //表现球
        Color color = SingletonMono<ColorData>.instance.GetCenterColorByLevelId(int.Parse(curlevelData.id));
        // Any pitch other than exactly 1 sets layer 0 to a fixed 1.2, whatever the value is; ring
        // speed still scales by the raw pitch through GetPitch.
        if (curlevelData.pitch != 1)
        {
            SingletonMono<SoundManager>.instance.SetPitchByLayer(0, 1.2f);
        }
        else
        {
            SingletonMono<SoundManager>.instance.SetPitchByLayer(0, 1);
        }
        // The reset is told whether this is a ROUND level, which fires balls through a separate
        // path.
        PlayerControl.Instance.ResetAllBallState(gametype == GameType.ROUND);
        PlayerControl.Instance.SetBallColor(color);

        //表现缩放完毕时间
        float animaterTime = 0.2f;
        // A game type with no case here starts no creation coroutine and so never reaches
        // SetGamePlay(true).
        switch (gtype)
        {
            case GameType.CLASSIC:
                StartCoroutine(CreateClassicCircle(animaterTime));
                break;
            case GameType.TERMINATION:
                StartCoroutine(CreateTerminationCircle(animaterTime));
                break;
            case GameType.EXPANSION:
                StartCoroutine(CreateExpansionCircle(animaterTime));
                break;
            case GameType.ROUND:
                StartCoroutine(CreateRoundCircle(animaterTime));
                break;
        }
    }

    /// <summary>
    /// 表现中心
    /// </summary>
    public void PlayCenter()
    {
        animator_center.Play("start");
        UpdateCenterColor();
        // UpdateRotate and UpdateCenterColor read curlevelData, so this must run after it is
        // assigned.
        UpdateCircleNum();
        UpdateRotate();
    }

    /// <summary>
    /// 新关卡 再次点击中心
    /// </summary>
    public void PlayNext()
    {
        animator_center.Play("play");
        //清除提示框
        ClearCenterShow();
    }

    /// <summary>
    /// 初始化重置当前关卡的环
    /// </summary>
    public void ClearCircle()
    {
        // Scale zero hides every ring until DoOpen tweens it back to 1. The change flags are
        // cleared so a transition left over from the previous level cannot block input.
        for (int i = 0; i < allcircle.Length; i++)
        {
            allcircle[i].ResetTransform();
            allcircle[i].ClearAllArc();
            allcircle[i].transform.localScale = Vector3.zero;
        }
        isChangeBall = false;
        isChangeCircle = false;
    }

    /// <summary>
    /// Waits for the centre animation first. An expand level opens only ring num, placed in radius
    /// slot curExpandNum (1). Otherwise rings open from num down to 1 with nextcircleTime between
    /// them; index 0 is not opened. Example: num 3 opens 3, 2, 1 with 0.1 s gaps. Play starts after
    /// the last ring.
    /// </summary>
    IEnumerator CreateClassicCircle(float startwait)
    {
        yield return new WaitForSeconds(startwait);
        int circleidx = curlevelData.num;
        if (IsExpand())
        {
            allcircle[circleidx].CreateNewLevel(curExpandNum, CircleConfig.GetCircleByIdx(curlevelData, circleidx));
            allcircle[circleidx].DoOpen();
            SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
        }
        else
        {
            for (int i = circleidx; i > 0; i--)
            {
                allcircle[i].CreateNewLevel(i, CircleConfig.GetCircleByIdx(curlevelData, i));
                allcircle[i].DoOpen();
                SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
                yield return new WaitForSeconds(nextcircleTime);
            }
        }
        
        SetGamePlay(true);
    }
    /// <summary>
    /// Runs the same open sequence as CreateClassicCircle; the modes differ only in how
    /// ShowNextCircle advances.
    /// </summary>
    IEnumerator CreateExpansionCircle(float startwait)
    {
        yield return new WaitForSeconds(startwait);
        int circleidx = curlevelData.num;
        if (IsExpand())
        {
            allcircle[circleidx].CreateNewLevel(curExpandNum, CircleConfig.GetCircleByIdx(curlevelData, circleidx));
            allcircle[circleidx].DoOpen();
            SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
        }
        else
        {
            for (int i = circleidx; i > 0; i--)
            {
                allcircle[i].CreateNewLevel(i, CircleConfig.GetCircleByIdx(curlevelData, i));
                allcircle[i].DoOpen();
                SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
                yield return new WaitForSeconds(nextcircleTime);
            }

        }
        SetGamePlay(true);
    }
    /// <summary>
    /// Ring 0 becomes the filled centre, sized to ring num with no tween, and ring num opens at its
    /// own radius. Both open together, with no stagger.
    /// </summary>
    IEnumerator CreateTerminationCircle(float startwait)
    {
        yield return new WaitForSeconds(startwait);
        int circleidx = curlevelData.num;
        allcircle[0].UpdateCenter_Termination(circleidx, 0);
        allcircle[0].DoOpen();
        SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
        allcircle[circleidx].CreateNewLevel(circleidx, CircleConfig.GetCircleByIdx(curlevelData, circleidx));
        allcircle[circleidx].DoOpen();
        SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
        SetGamePlay(true);
    }

    /// <summary>
    /// Ring 5 gets its speed and full scale before the wait. GetCircleNum caps the ring count at 4,
    /// so the rings built below stay at indices 4 and lower, apart from slot 5.
    /// </summary>
    IEnumerator CreateRoundCircle(float startwait)
    {
        allcircle[5].SetRoundPlayerSpeed(CircleConfig.GetCircleByIdx(curlevelData, 5).speed);
        allcircle[5].transform.localScale = Vector3.one;
        yield return new WaitForSeconds(startwait);
        int circleidx = GetCircleNum();
        if (IsExpand())
        {
            allcircle[circleidx].CreateNewLevel(curExpandNum, CircleConfig.GetCircleByIdx(curlevelData, circleidx));
            allcircle[circleidx].DoOpen();
            SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
        }
        else
        {
            for (int i = circleidx; i > 0; i--)
            {
                allcircle[i].CreateNewLevel(i, CircleConfig.GetCircleByIdx(curlevelData, i));
                allcircle[i].DoOpen();
                SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
                yield return new WaitForSeconds(nextcircleTime);
            }
        }
        SetGamePlay(true);
    }


    /// <summary>
    /// 刷新下一环
    /// </summary>
    public bool ShowNextCircle()
    {
        // Returns false once every ring is open, except in TERMINATION, which still runs its
        // closing step. Otherwise it sets isChangeCircle to block input, clears used balls, starts
        // the mode's transition and returns true.
        int circleidx = GetCircleNum();
        //查看是否还有下一个环
        if (curExpandNum == circleidx)
        {
            if (gametype != GameType.TERMINATION)
            {
                //完成
                return false;
            }
        }
        //更新状态
        isChangeCircle = true;
        //重置所有球的状态
        PlayerControl.Instance.ClearAllUsedBall();
        switch (gametype)
        {
            case GameType.CLASSIC:
                // Classic opens no new ring here and only releases the input block at once.
                isChangeCircle = false;
                break;
            case GameType.TERMINATION:
                StartCoroutine(NextCircle_Termination(circleidx));
                break;
            case GameType.EXPANSION:
                StartCoroutine(NextCircle_Expansion(circleidx));
                break;
            case GameType.ROUND:
                StartCoroutine(NextCircle_Round(circleidx));
                break;
        }
        return true;
    }

    IEnumerator NextCircle_Termination(int circleidx)
    {
        // lastidx is the ring shown now. With num 3 and curExpandNum 1 it is 3; after the
        // increment curidx is 2, so termination levels step inward from num toward 1.
        int lastidx = circleidx - curExpandNum + 1;
        // Last step: hide the hint, close the centre and the final ring, and remove its arcs after
        // the 0.2 s close tween.
        if (curExpandNum == circleidx)
        {
            UpdateCircleNum();
            allcircle[0].DoClose();
            text_circlenum.text = string.Empty;
            obj_rotate.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            allcircle[lastidx].DoClose();
            yield return new WaitForSeconds(0.2f);
            allcircle[lastidx].ClearAllArc();
        }
        else
        {
            curExpandNum++;
            UpdateCircleNum();
            int curidx = circleidx - curExpandNum + 1;
            allcircle[curidx].CreateNewLevel(curidx, CircleConfig.GetCircleByIdx(curlevelData, curidx));
            allcircle[curidx].DoOpen();
            SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
            yield return new WaitForSeconds(0.2f);
            SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
            float time = 0.5f;
            // The centre disc shrinks to fit inside the newly opened ring over 0.5 s while the old
            // ring closes.
            allcircle[0].UpdateCenter_Termination(curidx, time);
            allcircle[lastidx].DoClose();
            yield return new WaitForSeconds(0.2f);
            allcircle[lastidx].ClearAllArc();
        }
        isChangeCircle = false;
    }
    IEnumerator NextCircle_Expansion(int circleidx)
    {
        // Grows the open count, then tweens ring circleidx - i to radius slot curExpandNum - i
        // over 0.5 s. Example: num 4 going from 1 to 2 open moves ring 4 to slot 2. After the
        // tween, ring 3 is created at slot 1. The change sound plays once per open ring.
        curExpandNum++;
        float time = 0.5f;
        //播放环缩小声音
        for (int i = 0; i < curExpandNum; i++)
        {
            SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
        }
        for (int i = 0; i < curExpandNum; i++)
        {
            allcircle[circleidx - i].UpdateRadius(curExpandNum - i, time);
        }
        yield return new WaitForSeconds(time);
        UpdateCircleNum();
        int newidx = circleidx - curExpandNum + 1;
        allcircle[newidx].CreateNewLevel(1, CircleConfig.GetCircleByIdx(curlevelData, newidx));
        allcircle[newidx].DoOpen();
        SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
        isChangeCircle = false;
    }
    IEnumerator NextCircle_Round(int circleidx)
    {
        // Same transition as NextCircle_Expansion; circleidx has already been capped at 4 by
        // GetCircleNum.
        curExpandNum++;
        float time = 0.5f;
        //播放环缩小声音
        for (int i = 0; i < curExpandNum; i++)
        {
            SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
        }
        for (int i = 0; i < curExpandNum; i++)
        {
            allcircle[circleidx - i].UpdateRadius(curExpandNum - i, time);
        }
        yield return new WaitForSeconds(time);
        UpdateCircleNum();
        int newidx = circleidx - curExpandNum + 1;
        allcircle[newidx].CreateNewLevel(1, CircleConfig.GetCircleByIdx(curlevelData, newidx));
        allcircle[newidx].DoOpen();
        SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_change.toSoundPath(), MASound.Sfx);
        isChangeCircle = false;
    }

    //游戏是否开始
    private bool isGamePlay = false;
    /// <summary>
    /// Shows the speed-up button only during play and drops any active speed-up when play stops.
    /// The panel timer starts only when NoviceGuide.GuideState() is false.
    /// </summary>
    public void SetGamePlay(bool state)
    {
        isGamePlay = state;
        obj_Expedite.SetActive(isGamePlay);
        if (!isGamePlay)
        {
            ResetExpedite();
        }
        if (isGamePlay && !SingletonMono<NoviceGuide>.instance.GuideState())
        {
            GamePanel.instance.StartTiming();
        }
    }

    public bool IsGamePlay()
    {
        return isGamePlay;
    }

    //刷新环数量显示
    void UpdateCircleNum()
    {
        // Shows the number of rings left (GetCircleNum minus curExpandNum) only for expand or
        // termination levels with num above 1. Example: num 4 with 1 open shows 3; 0 or less
        // clears the text.
        if (curlevelData != null)
        {
            if (curlevelData.expand || gametype == GameType.TERMINATION)
            {
                if (curlevelData.num > 1)
                {
                    int num = GetCircleNum() - curExpandNum;
                    if (num > 0)
                    {
                        text_circlenum.text = num.ToString();
                    }
                    else
                    {
                        text_circlenum.text = string.Empty;
                    }
                    return;
                }
            }
        }
        text_circlenum.text = string.Empty;
    }

    void UpdateRotate()
    {
        obj_rotate.SetActive(curlevelData.veer);
    }

    //刷新中心颜色
    void UpdateCenterColor()
    {
        img_center.color = SingletonMono<ColorData>.instance.GetCenterColorByLevelId(int.Parse(curlevelData.id));
    }

    //关卡开始时 清除提示框
    public void ClearCenterShow()
    {
        text_circlenum.text = string.Empty;
        obj_rotate.SetActive(false);
    }

    /// <summary>
    /// 根据圆环下标获取颜色 0 内圈;1 内圈mask;2,3,4,5 圆弧;
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public Color GetColorByIdx(int idx)
    {
        // Indices 0 and 1 are white; any other index takes the level colour.
        if (idx <= 1)
        {
            return Color.white;
        }
        return SingletonMono<ColorData>.instance.GetCenterColorByLevelId(int.Parse(curlevelData.id));
    }

    /// <summary>
    /// 根据id刷新颜色
    /// </summary>
    /// <returns></returns>
    public Color GetCenterColor()
    {
        return SingletonMono<ColorData>.instance.GetCenterColorByLevelId(int.Parse(curlevelData.id));
    }

    public int GetColorIdx()
    {
        return SingletonMono<ColorData>.instance.GetColorIdx(int.Parse(curlevelData.id));
    }
    /// <summary>
    /// 根据需求击打下标获得对应精灵
    /// </summary>
    /// <param name="hitnum"></param>
    public ColorValue GetSpriteByCircleIdx(int hitnum)
    {
        // The level id is parsed from its string on every call; hitnum selects the sprite set in
        // ColorData.GetSprite.
        return SingletonMono<ColorData>.instance.GetSprite(int.Parse(curlevelData.id), hitnum);
    }

    /// <summary>
    /// 获取圆环半径
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public RadiusValue GetRadiusByIdx(int idx)
    {
        // Looks up a RadiusData component on this object if the field is unassigned. An index past
        // the table returns null, which callers log as an invalid ring number.
        if (radiusdata == null)
        {
            radiusdata = GetComponent<RadiusData>();
        }
        if (radiusdata.radiusData.Length > idx)
        {
            return radiusdata.radiusData[idx];
        }
        return null;
    }
    /// <summary>
    /// 是否有旋转提示
    /// </summary>
    /// <returns></returns>
    public bool IsChangeDirection()
    {
        return curlevelData.veer;
    }
    /// <summary>
    /// 是否是扩展模式
    /// </summary>
    /// <returns></returns>
    public bool IsExpand()
    {
        return curlevelData.expand;
    }

    public GameType GetGameType()
    {
        return gametype;
    }

    int GetCircleNum()
    {
        // ROUND levels use at most 4 rings, so num 6 gives 4; other modes use num unchanged.
        if (gametype == GameType.ROUND && curlevelData.num > 4)
        {
            return 4;
        }
        return curlevelData.num;
    }

    public bool IsExpandOver()
    {
        if (GetCircleNum() == curExpandNum)
        {
            return true;
        }
        return false;
    }

    //===============碰撞系统
    //更换下一个球的状态
    public bool isChangeBall = false;
    /// <summary>
    /// While isChangeBall or isChangeCircle is true, OnPointerDown ignores presses.
    /// </summary>
    public bool isChangeCircle = false;
    [SerializeField]
    private string sound_change = "change";

    [SerializeField]
    private float nextcircleTime = 0.1f;
    [SerializeField]
    Transform[] allBoundryPanel;
    public void OnPointerDown(PointerEventData eventData)
    {
        // Plays the enter sound, then fires through the ROUND-specific path in that mode.
        if (!isGamePlay) { return; }
        if (isChangeBall || isChangeCircle) { return; }
        SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_ball.toSoundPath(), MASound.Sfx);
        //发射球
        if (gametype != GameType.ROUND)
        {
            PlayerControl.Instance.FireBall();
        }
        else
        {
            PlayerControl.Instance.FireBall_Round();
        }

    }


    /// <summary>
    /// Editor context-menu action that fires two normal balls back to back, skipping the play-state
    /// and change checks.
    /// </summary>
    [ContextMenu("PlayTwoBall")]
    public void PlayTwoBall()
    {
        PlayerControl.Instance.FireBall();
        PlayerControl.Instance.FireBall();
    }


    public void GameOver()
    {
        SetGamePlay(false);
    }

    private string sound_ball = "ball_enter";

    public float expediteValue = 1.5f;


    public SectorData GetSectorDataByCircleIdx_Center(int circleidx)
    {
        RadiusValue rvalue = GetRadiusByIdx(circleidx);
        if (rvalue == null)
        {
            Debug.LogError("错误的环数：" + circleidx);
            return null;
        }
        SectorData newData = new SectorData();
        // The centre disc radius is the ring's inner radius minus half its width. Example: Radius
        // 100 and innerRadius 80 give 70. innerRadius 0 with 360 degrees is what
        // CircleItem.CreateArc treats as a termination centre.
        newData.Radius = rvalue.innerRadius - (rvalue.Radius - rvalue.innerRadius) / 2;
        newData.innerRadius = 0;
        newData.angleDegree = 360;
        return newData;
    }

    public SectorData GetSectorDataByCircleIdx_Arc(int idx)
    {
        RadiusValue rvalue = GetRadiusByIdx(idx);
        if (rvalue == null)
        {
            Debug.LogError("错误的环数：" + idx);
            return null;
        }
        SectorData newData = new SectorData();
        newData.Radius = rvalue.Radius;
        newData.innerRadius = rvalue.innerRadius;
        // The angle is left at 0; CircleItem.UpdateRadius overwrites it with the per-arc angle.
        newData.angleDegree = 0;
        return newData;
    }

    public Transform[] GetBoundryPanel()
    {
        return allBoundryPanel;
    }

    public float GetPitch()
    {
        // Returns 1 before any level is loaded, so ring speed is unscaled.
        if (curlevelData != null)
        {
            return curlevelData.pitch;
        }
        else
        {
            return 1;
        }
    }
}
