/*
 * The base for every panel: open and close hooks that subclasses override, plus ClosePanel.
 */
using UnityEngine;

public class BasePanel : MonoBehaviour
{
    public virtual void OnOpenPanel(params object[] obj)
    {
    }

    public virtual void OnClosePanel(params object[] obj)
    {
    }

    public void ClosePanel()
    {
        // Deactivates the panel before the close hook runs, and calls the hook with no arguments.
        gameObject.SetActive(false);
        OnClosePanel();
    }
}
