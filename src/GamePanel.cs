/*
 * The play panel. It opens with mode, set and level number, resets the circle controller, its
 * effects and the fail and success views, then loads the level data and applies level colours.
 * While enabled it listens for the arc and centre game-over events, recording a pass on success.
 * The timer runs only after StartTiming and while the controller reports play. Tapping the centre
 * after a win starts the next level while more remain.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GamePanel : BasePanel
{
    public static GamePanel instance;
    public GameTitle gameTitle;
    public BoundaryCollision[] allBoundary;
    public GameBoundaryLine boundaryLine;
    public GameFail gameFail;
    public GameSuccessful gameSuccessful;
    public Text text_time;

    GameType gametype;
    LevelConfigType leveltype;
    int level;
    bool issuccess;
    bool istiming;
    float playtime;

    private void Awake()
    {
        // Sets the static instance, which holds the last GamePanel to wake.
        instance = this;
    }

    private void OnEnable()
    {
        // Events are handled only while the panel is enabled, and OnDisable unsubscribes them.
        ArcItem.eventGameOver += OnGameFail;
        CenterItem.eventGameOver += OnGameSuccess;
    }

    private void OnDisable()
    {
        ArcItem.eventGameOver -= OnGameFail;
        CenterItem.eventGameOver -= OnGameSuccess;
    }

    private void Update()
    {
        if (istiming && CircleControl.Instance.IsGamePlay())
        {
            playtime += Time.deltaTime;
            // Whole seconds split into minutes and seconds. For example, 125.7 shows 02:05.
            text_time.text = string.Format("{0:D2}:{1:D2}", (int)playtime / 60, (int)playtime % 60);
        }
    }

    public override void OnOpenPanel(params object[] obj)
    {
        base.OnOpenPanel(obj);
        gametype = (GameType)obj[0];
        leveltype = (LevelConfigType)obj[1];
        StartLevel((int)obj[2]);
    }

    void StartLevel(int lv)
    {
        level = lv;
        issuccess = false;
        playtime = 0;
        text_time.text = "00:00";
        // Level numbers start at 1, so level lv reads entry lv - 1.
        CircleData data = CircleConfig.GetLevels(gametype, leveltype)[lv - 1];
        // Ends any running round and kills tweens on the controller before the new level is
        // loaded.
        CircleControl.Instance.GameOver();
        CircleControl.Instance.transform.DOKill();
        gameFail.CloseFail(true);
        gameFail.gameObject.SetActive(false);
        gameSuccessful.gameObject.SetActive(false);
        CircleControl.Instance.IniLevel(gametype, data);
        gameTitle.ShowLevel("Level " + lv);
        Sprite spr = SingletonMono<ColorData>.instance.GetBoundayLightByLevelId(int.Parse(data.id));
        foreach (BoundaryCollision item in allBoundary)
        {
            item.SetSprite(spr);
        }
        boundaryLine.SetValue(CircleControl.Instance.GetCenterColor());
        StartCoroutine(OpenGuide());
    }

    // a frame later, so that NoviceGuide.Start (which closes the guide) has run
    IEnumerator OpenGuide()
    {
        yield return null;
        // Stops the timer on each new level until StartTiming is called again.
        istiming = false;
        SingletonMono<NoviceGuide>.instance.OpenGuide(gametype);
    }

    void OnGameFail()
    {
        CircleControl.Instance.GameOver();
        gameFail.gameObject.SetActive(true);
        gameFail.OpenFail();
    }

    void OnGameSuccess()
    {
        // Only a round still in play counts, so a repeated event cannot record the pass twice.
        if (!CircleControl.Instance.IsGamePlay())
        {
            return;
        }
        CircleControl.Instance.GameOver();
        ConfigControl.instance.SetPassNum(gametype, leveltype, level);
        ConfigControl.instance.AddLevelFinish();
        gameSuccessful.gameObject.SetActive(true);
        gameSuccessful.Open();
        issuccess = true;
    }

    public void StartTiming()
    {
        istiming = true;
    }

    public void OnClickedFailContinue()
    {
        gameFail.CloseFail();
        gameFail.CloseOver();
        gameFail.gameObject.SetActive(false);
        CircleControl.Instance.SetGamePlay(true);
    }

    public void PlayFailAd()
    {
        GameADManager.instance.ShowInterstitial(InterstitialAdType.overgame.ToString());
    }

    public void OnClickedRestart()
    {
        StartLevel(level);
    }

    public void OnClickedHome()
    {
        ClosePanel();
        UIPanelManager.instance.OpenPanel(PanelName.HomePanel, true);
    }

    public void OnClickedCenter()
    {
        // Works only once per win, because the flag is cleared before moving on.
        if (!issuccess)
        {
            return;
        }
        issuccess = false;
        CircleControl.Instance.PlayNext();
        // On the last level, PlayNext still runs, but no new level starts.
        if (level < CircleConfig.GetLevels(gametype, leveltype).Length)
        {
            StartLevel(level + 1);
        }
    }

    public void OnClickedGuide()
    {
        SingletonMono<NoviceGuide>.instance.FinishGuide();
        SingletonMono<NoviceGuide>.instance.CloseGuide();
    }
}
