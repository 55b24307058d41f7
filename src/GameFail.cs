/*
 * Drives the level-failure panel: it shows the player's ball count, chooses between the use-a-ball
 * button, the ad button and the restart view, and spends a ball or requests a restart ad when
 * clicked. OnEnable subscribes to the ball and restart events and refreshes the view, and
 * OnDisable unsubscribes them. OpenFail marks the panel open, refreshes it, then squashes
 * obj_circle and plays the open animation, while CloseFail and CloseOver undo this. The
 * runcontinue flag is set by OpenRestart and cleared on enable or OpenFail, and it keeps the panel
 * in its restart view across refreshes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class GameFail : MonoBehaviour
{
    // animator control
    public GameObject obj_circle;
    public Animator animator_fail;

    // status
    bool isopen = false;

    public GameBtn obj_haveball;
    public GameBtn obj_noball;
    public Text text_ballnum;
    int ballnum;
    public GameObject obj_useball;
    public GameObject obj_restart;

    /// <summary>
    /// Once true, UpdateBall keeps the restart view and hides the use-a-ball button even when balls
    /// remain.
    /// </summary>
    bool runcontinue = false;

    private void Start()
    {
        obj_haveball.OnFalse += OpenRestart;
        obj_noball.OnFalse += OpenRestart;
    }

    private void OnDisable()
    {
        PlayerData.eventUpdateBall -= PlayerData_eventUpdateBall;
        GameADManager.eventRestart -= GameADManager_eventRestart;
    }
    private void OnEnable()
    {
        runcontinue = false;
        PlayerData.eventUpdateBall += PlayerData_eventUpdateBall;
        GameADManager.eventRestart += GameADManager_eventRestart;
        UpdateBall();
    }

    /// <summary>
    /// Restart handler: tells CircleControl to use the restart, then continues the level through
    /// GamePanel.
    /// </summary>
    private void GameADManager_eventRestart()
    {
        CircleControl.Instance.UseRestart();
        GamePanel.instance.OnClickedFailContinue();
    }

    private void PlayerData_eventUpdateBall()
    {
    }

    /// <summary>
    /// Switches to the restart view; the ad button appears only if CanOpenAwardAD holds, and the
    /// fail ad plays only while the panel is open.
    /// </summary>
    private void OpenRestart()
    {
        runcontinue = true;
        obj_haveball.gameObject.SetActive(false);
        obj_noball.gameObject.SetActive(CanOpenAwardAD);
        obj_restart.gameObject.SetActive(true);

        if(isopen)
        {
            GamePanel.instance.PlayFailAd();
        }
    }

    /// <summary>
    /// True only when the level can restart, ads are included and the SDK reports status 3 or 5 for
    /// the restart ad type.
    /// </summary>
    public bool CanOpenAwardAD
    {
        get
        {
            var status =InlandSdkTools.instance.HasAwardVideoAD(AwardAdType.restart.ToString());
            return CircleControl.Instance.CanreStart && GameADManager.instance.IncludeAD && (status == 3 || status == 5);
        }
    }


    /// <summary>
    /// Reads the ball count and colours it white when positive, red at zero or below; with no
    /// balls, or once restart was chosen, it falls through to OpenRestart. Example: ballnum 0 hides
    /// obj_haveball and opens the restart view.
    /// </summary>
    void UpdateBall()
    {
        ballnum = ConfigControl.instance.GetBallNum();
        text_ballnum.text = string.Format("{0}", ballnum);
        if(ballnum >0)
        {
            text_ballnum.color = Color.white;
        }
        else
        {
            text_ballnum.color = Color.red;
        }
        
        obj_noball.gameObject.SetActive(CanOpenAwardAD);
        obj_haveball.gameObject.SetActive(ballnum > 0 && !runcontinue);
        obj_haveball.SetValue(ballnum > 0);
        obj_useball.SetActive(false);

        if (runcontinue || ballnum <= 0)
        {
            OpenRestart();
        }
        else
        {
            obj_restart.gameObject.SetActive(false);
        }
    }

    public void OpenFail()
    {
        isopen = true;
        runcontinue = false;
        UpdateBall();
        obj_circle.transform.DOScaleY(0,0.2f).OnComplete(()=> {
            animator_fail.Play("tip_fail_open");
        });
    }
    public void CloseFail(bool needInilevel = false,float time = 0.2f)
    {
        // With the panel already closed the time is forced to 0, so the idle state and full circle
        // scale are set at once; otherwise the close animation plays and the circle is reset only
        // when needInilevel is set.
        if(!isopen)
        {
            time = 0;
        }
        isopen = false;

        if (time == 0)
        {
            animator_fail.Play("tip_fail_idle");
            obj_circle.transform.localScale = Vector3.one;
        }
        else
        {
            animator_fail.Play("tip_fail_close");

            if (needInilevel)
            {
                obj_circle.transform.localScale = Vector3.one;
            }
        }
    }
   
    public void CloseOver()
    {
        obj_circle.transform.DOScaleY(1, 0.2f).OnComplete(() => {
            PlayerControl.Instance.ResetBallRound();
        });
    }

    //点击广告
    public void OnClickedAwardVideo()
    {
        var status = InlandSdkTools.instance.HasAwardVideoAD(AwardAdType.restart.ToString());
        // Status 5 shows the ad directly; any other status first asks for confirmation, and only
        // the Sure button then shows the ad.
        if (status == 5)
        {
            GameADManager.instance.ShowAwardVideo(AwardAdType.restart.ToString());
        }
        else
        {
            UIPanelManager.instance.OpenTipPanel(UITips.TipsType.CancelSure, (type) =>
            {
                switch (type)
                {
                    case UITips.TipsBtnType.OK:
                        break;
                    case UITips.TipsBtnType.Cancel:
                        break;
                    case UITips.TipsBtnType.Sure:
                        GameADManager.instance.ShowAwardVideo(AwardAdType.restart.ToString()); break;
                    default:
                        break;
                }
            }, "点击广告领取奖励");
        }
    }

    //点击重启
    public void OnClickedContinue()
    {
        // Ignores clicks within one second of the last ball spent, so a double tap cannot consume
        // two balls.
        if(Time.time - lastsubball < 1)
        {
            return;
        }
        if (ballnum > 0)
        {
            lastsubball = Time.time;
            ConfigControl.instance.SubBall();
            GamePanel.instance.OnClickedFailContinue();
            obj_useball.SetActive(true);
        }

    }

    //点击再次尝试
    public void OnClickedFailContinue()
    {
        if (Time.time - lastsubball < 1)
        {
            return;
        }
        // When a restart ad is available this does nothing; a ball is spent only when no ad can be
        // offered and balls remain.
        if (CanOpenAwardAD)
        {
        }
        else if(ballnum > 0)
        {
            lastsubball = Time.time;
            ConfigControl.instance.SubBall();
            GamePanel.instance.OnClickedFailContinue();
            obj_useball.SetActive(true);
        }
    }

    /// <summary>
    /// Time.time of the last ball spent; starting at 0, it blocks clicks only during the first
    /// second of play before any ball is spent.
    /// </summary>
    private float lastsubball =0;
}
