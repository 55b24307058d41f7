/*
 * Settings panel that, on each open, shows the about entry according to the SDK "kefu" state and
 * resets to the main settings view with the cdkey and about content hidden.
 */
using UnityEngine;
using UnityEngine.UI;
public class SettingPanel : BasePanel
{
    public GameObject obj_cdkey;
    public GameObject obj_aboutcontent;
    public GameObject obj_setting;
    public override void OnOpenPanel(params object[] obj)
    {
        base.OnOpenPanel(obj);
        UpdateUI();
    }
    public GameObject obj_about;
    private void UpdateUI()
    {
        obj_about.SetActive(InlandSdkTools.instance.ShowState("kefu"));
        obj_cdkey.SetActive(false);
        obj_aboutcontent.SetActive(false);
        obj_setting.SetActive(true);
    }
    
}
