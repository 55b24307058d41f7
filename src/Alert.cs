/*
 * A panel that shows the text in its first open argument and closes itself two seconds later.
 */
using UnityEngine.UI;

public class Alert : BasePanel
{
    public Text text_content;

    public override void OnOpenPanel(params object[] obj)
    {
        base.OnOpenPanel(obj);
        text_content.text = (string)obj[0];
        // Cancelling first restarts the two-second timer when the alert is reopened while showing.
        CancelInvoke("ClosePanel");
        Invoke("ClosePanel", 2);
    }
}
