/*
 * Caches one panel per PanelName. OpenPanel reuses the cached panel or builds one from the prefab
 * at UI/<name> through AppConst.CreateObject. It then activates the panel, moves it to the end of
 * its siblings so it draws above them, and passes the arguments to OnOpenPanel. GetPanel gives
 * null for a panel never opened or since destroyed, so OpenPanel then builds a new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanelManager : SingletonMono<UIPanelManager>
{
    private Dictionary<PanelName, BasePanel> panels = new Dictionary<PanelName, BasePanel>();

    public BasePanel OpenPanel(PanelName name, params object[] args)
    {
        BasePanel panel = GetPanel(name);
        if (panel == null)
        {
            panel = AppConst.CreateObject(transform, Resources.Load<GameObject>("UI/" + name)).GetComponent<BasePanel>();
            panels[name] = panel;
        }
        panel.gameObject.SetActive(true);
        panel.transform.SetAsLastSibling();
        panel.OnOpenPanel(args);
        return panel;
    }

    public bool PanelIsOpen(PanelName name)
    {
        BasePanel panel = GetPanel(name);
        return panel != null && panel.gameObject.activeSelf;
    }

    public BasePanel GetPanel(PanelName name)
    {
        BasePanel panel;
        if (panels.TryGetValue(name, out panel) && panel != null)
            return panel;
        return null;
    }

    public void OpenTipPanel(UITips.TipsType type, Action<UITips.TipsBtnType> callback, string content, string title = "")
    {
        UITips tips = (UITips)OpenPanel(PanelName.UITips);
        tips.OnOpenTipsPanel(type, callback, content, title);
    }
}
