/*
 * Home screen panel that plays animator transitions between the home, game-mode and level views.
 * On open it resets music pitch and refreshes the banner state. It also shows either a rate button
 * or a share button, depending on a config market flag, and does this again whenever the config
 * raises its rate event. Escape exits through the SDK, but only while the home view is current.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class HomePanel : BasePanel
{
    public Animator animator_home;
    private int OnQuitCount = 0;
    public GameObject obj_share;
    public GameObject obj_rate;
    /// <summary>
    /// The last view passed to PlayAnimator; Update reads it so Escape exits only from the home
    /// view.
    /// </summary>
    private PanelType curtype;
    private void OnEnable()
    {
        ConfigControl.eventUpdateRate += UpdateRate;
    }

    private void OnDisable()
    {
        ConfigControl.eventUpdateRate -= UpdateRate;
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && curtype == PanelType.Home)
        {
            InlandSdkTools.instance.ExitSDK();
        }
    }

    public override void OnOpenPanel(params object[] obj)
    {
        base.OnOpenPanel(obj);
        SoundManager.instance.SetPitchByLayer(0, 1);
        // The home animation plays only when open arguments are passed; their values are not read.
        if (obj.Length > 0)
            PlayAnimator(PanelType.Home);
        GameADManager.instance.UpdateBannerState();
        UpdateRate();
    }

    private void UpdateRate()
    {
        // Rate and share never show together: with the market flag set, rate shows; otherwise
        // share follows the SDK "share" state.
        if (ConfigControl.instance.GetGotoMarket())
        {
            obj_rate.SetActive(true);
            obj_share.SetActive(false);
        }
        else
        {
            obj_rate.SetActive(false);
            obj_share.SetActive(InlandSdkTools.instance.ShowState("share"));
        }
    }

    public void OnClickedPlay()
    {
        UIPanelManager.instance.OpenPanel(PanelName.ChoosePanel);
        PlayAnimator(PanelType.GameModel);
    }

    public void PlayAnimator(PanelType type)
    {
        curtype = type;
        // Any other type still becomes curtype but leaves the animator alone.
        switch (type)
        {
            case PanelType.Home:
                animator_home.Play("to_home");
                break;
            case PanelType.GameModel:
                animator_home.Play("to_gamemode");
                break;
            case PanelType.Level:
                animator_home.Play("to_level");
                break;
            default:
                break;
        }
    }
}
