/*
 * Shows a one-time tutorial overlay whose text is chosen by game type, until FinishGuide writes a
 * PlayerPrefs key. Closing the overlay starts the game panel's timer if that panel is open.
 */
using UnityEngine;
using UnityEngine.UI;
public class NoviceGuide : SingletonMono<NoviceGuide>
{
    public GameObject obj_guide;
    
    public Text text_content;
    /// <summary>
    /// Indexed by (int)GameType; there are four entries, so the game type must be 0 to 3.
    /// </summary>
    string[] contents = { "点击屏幕任意位置，发射一个球击碎发亮的屏障以及中心圈圈，注意不要撞击到灰色的屏障。",
        "点击屏幕任意位置，发射一个球击碎发亮的屏障以及中心圈圈，注意不要撞击到灰色的屏障。",
        "点击屏幕任意位置，发射一个球击碎发亮的屏障以及中心圈圈，注意不要撞击到灰色的屏障。",
        "点击屏幕任意位置，让星体撞碎发亮的屏障以及中心圈圈，注意不要撞击到灰色的屏障。"
    };
    private bool guidestate;
    private string key_guide = "key_guide";
    protected override void Start()
    {
        base.Start();
        // Hides the overlay at start; because CloseGuide starts timing, this can already start the
        // game timer.
        CloseGuide();
    }
    public void OpenGuide(GameType gametype)
    {
        if (!PlayerPrefs.HasKey(key_guide))
        {
            text_content.text = contents[(int)gametype];
            obj_guide.SetActive(true);
            guidestate = true;
        }
    }
    public void FinishGuide()
    {
        // OpenGuide checks only whether this key exists, not its value.
        PlayerPrefs.SetInt(key_guide, 1);
    }
    public void CloseGuide()
    {
        obj_guide.SetActive(false);
        guidestate = false;
        if (UIPanelManager.instance.PanelIsOpen(PanelName.GamePanel))
            GamePanel.instance.StartTiming();
    }
    public bool GuideState()
    {
        return guidestate;
    }
}
