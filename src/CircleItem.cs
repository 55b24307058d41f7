/*
 * Drives one ring. It builds or reuses one ArcItem child per hit-count entry, each spanning an
 * equal share of 360 degrees. Every physics step it rotates by its speed times CircleControl's
 * Expedite, and it scales in and out with DOTween. CircleControl calls CreateNewLevel,
 * UpdateRadius and DoOpen/DoClose during setup and transitions. Arcs read the blinking alpha
 * through GetColorA, and IsHitAll closes the ring once no arc needs a hit.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CircleItem : MonoBehaviour
{
    /// <summary>
    /// 圆环参数
    /// </summary>
    //圆环参数封装
    ArcData arcdata;
    int circleidx;

    //预设体
    [SerializeField]
    GameObject obj_arcitem;

    float speed;
    //一个关卡的全部弧线
    List<ArcItem> allarc = new List<ArcItem>();

    float opentime = 0.2f;
    float closetime = 0.2f;

    //方向
    bool isleft = true;

    /// <summary>
    /// Alpha bounds for the blink; CircleColor moves color_a_cur between them, taking 1 s each way.
    /// </summary>
    float color_a_start = 0.7058824f;
    float color_a_end = 0.3529412f;
    float color_a_cur;

    private void Start()
    {
        CircleColor(color_a_start, color_a_end);
    }

    public void DoOpen()
    {
        transform.DOScale(1, opentime);
    }

    public void DoClose()
    {
        transform.DOScale(0, closetime);
    }

    /// <summary>
    /// Uses allarc[0] as the centre disc. On first use it is created with hit count 0, which
    /// CreateArc treats as a termination centre because the sector is 360 degrees. It is then
    /// resized toward ring cidx over time.
    /// </summary>
    public void UpdateCenter_Termination(int cidx, float time)
    {
        SectorData cdata = CircleControl.Instance.GetSectorDataByCircleIdx_Center(cidx);
        if (allarc.Count <= 0)
        {
            allarc.Add(CreateArc(cdata, 0, 0));
            allarc[0].UpdateArc_Termination(cdata, cidx, time);
        }
        else
        {
            allarc[0].UpdateArc_Termination(cdata, cidx, time);
        }
    }

    /// <summary>
    /// 创建新环
    /// </summary>
    /// <param name="data"></param>
    public void CreateNewLevel(int cidx, ArcData data)
    {
        // cidx selects the radius slot, which can differ from the ring's position in
        // CircleControl's array; expansion creates rings at slot 1.
        circleidx = cidx;
        arcdata = data;
        RadiusValue rvalue = CircleControl.Instance.GetRadiusByIdx(circleidx);
        if (rvalue == null)
        {
            Debug.LogError("错误的环数：" + circleidx);
            return;
        }
        //圆弧个数
        float arccount = arcdata.hitnum.Length;
        //单个圆弧的夹角
        float sector_angle = 360f / arccount;
        //创建单个圆弧数据
        SectorData newData = new SectorData();
        // Each arc gets an equal share: 4 entries give 90 degrees each, starting at 0, 90, 180 and
        // 270.
        newData.Radius = rvalue.Radius;
        newData.innerRadius = rvalue.innerRadius;
        newData.angleDegree = sector_angle;

        //创建圆弧
        for (int i = 0; i < arcdata.hitnum.Length; i++)
        {
            // Reused arcs receive only the new sector data; hit counts and start angles are passed
            // only to arcs created here.
            if (allarc.Count <= i)
            {
                allarc.Add(CreateArc(newData, arcdata.hitnum[i], i * sector_angle));
            }
            else
            {
                allarc[i].UpdateArc(newData);
            }
        }
        // Arcs beyond the new count are destroyed immediately and removed in a second pass, so the
        // list does not shrink while the loop indexes it.
        List<ArcItem> deletegroup = new List<ArcItem>();
        for (int i = arcdata.hitnum.Length; i < allarc.Count; i++)
        {
            DestroyImmediate(allarc[i].gameObject);
            deletegroup.Add(allarc[i]);
        }
        for (int i = 0; i < deletegroup.Count; i++)
        {
            allarc.Remove(deletegroup[i]);
        }

        // Speed is recomputed from the new data, keeping the current direction.
        UpdateSpeed();
    }

    public void SetRoundPlayerSpeed(float _speed)
    {
        speed = _speed;
    }

    /// <summary>
    /// 执行升级动画：半径数据变化
    /// </summary>
    public void UpdateRadius(SectorData cdata)
    {
        if (arcdata == null) { return; }
        //单个圆弧的夹角
        cdata.angleDegree = 360f / arcdata.hitnum.Length - 2;
        for (int i = 0; i < allarc.Count; i++)
        {
            allarc[i].UpdateArc(cdata);
        }
    }

    /// <summary>
    /// Takes the radius for slot cidx from CircleControl and tweens every arc to it. Does nothing
    /// before the ring has arc data.
    /// </summary>
    public void UpdateRadius(int cidx, float time)
    {
        if (arcdata == null) { return; }
        //获取最新半径
        SectorData cdata = CircleControl.Instance.GetSectorDataByCircleIdx_Arc(cidx);
        //单个圆弧的夹角
        cdata.angleDegree = 360f / arcdata.hitnum.Length - 2;
        for (int i = 0; i < allarc.Count; i++)
        {
            allarc[i].UpdateArc(cdata, cidx, time);
        }
    }
    /// <summary>
    /// 清楚当前环
    /// </summary>
    public void ClearAllArc()
    {
        for (int i = 0; i < allarc.Count; i++)
        {
            // Destroy removes the objects at the end of the frame, while the list is emptied now.
            Destroy(allarc[i].gameObject);
        }
        allarc.Clear();
    }
    /// <summary>
    /// 重置状态
    /// </summary>
    public void ResetTransform()
    {
        // Resets rotation and direction; speed changes only on the next UpdateSpeed.
        transform.localEulerAngles = Vector3.zero;
        isleft = true;
    }

    /// <summary>
    /// 添加组件
    /// </summary>
    /// <returns></returns>
    ArcItem CreateArc(SectorData cdata, int hitnum, float startangle)
    {
        Vector3 eulerAngles = new Vector3(0, 0, startangle);
        var obj = AppConst.CreateObject(transform, obj_arcitem);
        obj.transform.localEulerAngles = eulerAngles;
        obj.SetActive(true);
        ArcItem arcitem = obj.GetComponent<ArcItem>();
        if (arcitem == null)
        {
            arcitem = obj.AddComponent<ArcItem>();
        }
        arcitem.circleitem = this;
        // Stores the arc's starting rotation inside the ring.
        arcitem.baseEulerAngles = eulerAngles;

        //判断当前环是否为终结环的中心
        if (Mathf.RoundToInt(cdata.angleDegree) == 360 && hitnum == 0)
        {
            arcitem.SetValue_Termination(cdata, hitnum, circleidx);
        }
        else
        {
            arcitem.SetValue(cdata, hitnum, circleidx);
        }

        return arcitem;
    }


    public void ChangeTurnTo()
    {
        isleft = !isleft;
        UpdateSpeed();
    }

    void UpdateSpeed()
    {
        // Speed is the direction sign times the data speed times the level pitch. Example: speed
        // 30, pitch 1.2 and a reversed direction give -36 degrees per second.
        int lefttempspeed = isleft ? 1 : -1;
        speed = lefttempspeed * arcdata.speed * CircleControl.Instance.GetPitch();
    }

    private void FixedUpdate()
    {
        CircleRotate();
    }
    /// <summary>
    /// 执行环旋转动画
    /// </summary>
    void CircleRotate()
    {
        // Runs in FixedUpdate, so each step turns speed × Expedite × fixedDeltaTime degrees; 36 ×
        // 1.5 × 0.02 s gives 1.08 degrees.
        transform.Rotate(Vector3.forward * speed * CircleControl.Instance.Expedite * Time.fixedDeltaTime);
    }

    /// <summary>
    /// 环的可点击状态下闪烁
    /// </summary>
    private void CircleColor(float start, float end)
    {
        color_a_cur = start;
        // On completion the tween restarts with the bounds swapped, so it loops; SetLink ends it
        // with this GameObject.
        DOTween.To(() => color_a_cur, r => color_a_cur = r, end, 1).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() => CircleColor(end, start));
    }

    public float GetColorA()
    {
        // With many arcs left the alpha stays fixed at color_a_start; the blink shows only under
        // CircleControl's threshold.
        if (CircleControl.Instance.OpenHightLight)
        {
            return color_a_cur;
        }
        else
        {
            return color_a_start;
        }
    }

    public bool IsHitAll()
    {
        for (int i = 0; i < allarc.Count; i++)
        {
            if (allarc[i].IsNeedHit())
            {
                return false;
            }
        }
        // Closes the ring as a side effect of a successful check; a ring with no arcs counts as
        // fully hit.
        DoClose();
        return true;
    }
}
