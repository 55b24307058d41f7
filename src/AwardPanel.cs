/*
 * A reward panel that reads its title, content and award type from open arguments 1 to 3 and
 * grants three balls for a login-interval award.
 */
using UnityEngine.UI;

public class AwardPanel : BasePanel
{
    public Text text_title;
    public Text text_content;
    private AwardType awardtype;

    public override void OnOpenPanel(params object[] obj)
    {
        base.OnOpenPanel(obj);
        text_title.text = (string)obj[1];
        text_content.text = (string)obj[2];
        awardtype = (AwardType)obj[3];
    }

    public void OnClickedGet()
    {
        if (awardtype == AwardType.LoginInterval)
            ConfigControl.instance.AddBall(3);
        ClosePanel();
    }
}
