/*
 * Loading overlay that closes itself after 30 s, or after the number of seconds in its first open
 * argument. Closing it early cancels the pending close.
 */
using UnityEngine;
using UnityEngine.UI;
public class UILoadingPanel : BasePanel
{
    private float closetime=30f;
    private void Start()
    {
        Canvas canvas = GetComponent<Canvas>();
        // overrideSorting makes this panel's own canvas sort order apply.
        canvas.overrideSorting = true;
    }

    public override void OnOpenPanel(params object[] obj)
    {
        base.OnOpenPanel(obj);
        float timeControl = closetime;
        // A first argument that does not parse falls back to 30 s; for example, "5" closes the
        // panel after 5 s.
        if (obj != null && obj.Length > 0 && !float.TryParse(obj[0].ToString(), out timeControl))
            timeControl = closetime;
        Invoke("ClosePanel", timeControl);
    }
    public override void OnClosePanel(params object[] obj)
    {
        base.OnClosePanel(obj);
        CancelInvoke("ClosePanel");
    }
}
