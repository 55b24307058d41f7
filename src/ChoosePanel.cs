/*
 * The level chooser, with two views: a mode list and a level grid. Picking a mode builds or
 * refreshes the Normal and Hard grids from the level tables and saved progress, then switches to
 * the grid and moves the home animator. A level button opens the game panel with the mode, set and
 * level, then closes this panel. Back steps from the grid to the mode list, or from the mode list
 * out to the home view.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoosePanel : BasePanel
{
    public GameObject obj_mode;
    public GameObject obj_level;
    public GameObject levelitem;
    public Transform trans_normal;
    public Transform trans_hard;
    public Text text_type;

    GameType gametype;

    public override void OnOpenPanel(params object[] obj)
    {
        base.OnOpenPanel(obj);
        ShowMode(true);
    }

    void ShowMode(bool state)
    {
        obj_mode.SetActive(state);
        obj_level.SetActive(!state);
    }

    HomePanel GetHome()
    {
        return (HomePanel)UIPanelManager.instance.GetPanel(PanelName.HomePanel);
    }

    /// <summary>
    /// type comes from the mode button's stored argument, the GameType index 0 to 3.
    /// </summary>
    public void OnClickedMode(int type)
    {
        gametype = (GameType)type;
        text_type.text = gametype.ToString();
        UpdateLevels(LevelConfigType.Normal, trans_normal);
        UpdateLevels(LevelConfigType.Hard, trans_hard);
        ShowMode(false);
        GetHome().PlayAnimator(PanelType.Level);
    }

    void UpdateLevels(LevelConfigType set, Transform parent)
    {
        int passnum = ConfigControl.instance.GetPassNum(gametype, set);
        int count = CircleConfig.GetLevels(gametype, set).Length;
        // Loops to whichever is larger, the level count or the existing children. Children past
        // the level count are reused but hidden.
        for (int i = 0; i < count || i < parent.childCount; i++)
        {
            int lv = i + 1;
            // A child is created only when the loop reaches the current child count, so the grid
            // grows one clone per missing level. Its listener is added once, at creation, and
            // captures that iteration's own set and lv.
            if (i == parent.childCount)
            {
                GameObject obj = AppConst.CreateObject(parent, levelitem);
                obj.name = "level" + lv;
                obj.GetComponent<Button>().onClick.AddListener(() => OnClickedLevel(set, lv));
            }
            Transform item = parent.GetChild(i);
            item.gameObject.SetActive(i < count);
            item.Find("text_level").GetComponent<Text>().text = lv.ToString();
            // With passnum 2, levels 1 and 2 show passed, level 3 is open with no lock, and level
            // 4 and up are locked and not interactable.
            item.Find("obj_pass").gameObject.SetActive(lv <= passnum);
            item.Find("obj_lock").gameObject.SetActive(lv > passnum + 1);
            item.GetComponent<Button>().interactable = lv <= passnum + 1;
        }
    }

    void OnClickedLevel(LevelConfigType set, int lv)
    {
        UIPanelManager.instance.OpenPanel(PanelName.GamePanel, gametype, set, lv);
        ClosePanel();
    }

    public void OnClickedBack()
    {
        if (obj_level.activeSelf)
        {
            ShowMode(true);
            GetHome().PlayAnimator(PanelType.GameModel);
        }
        else
        {
            ClosePanel();
            GetHome().PlayAnimator(PanelType.Home);
        }
    }
}
