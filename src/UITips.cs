/*
 * Modal tip dialog. OnOpenTipsPanel picks one of three button layouts, sets the title and text,
 * and stores a callback. Each button handler passes its TipsBtnType to that callback and then
 * closes the panel. Each open replaces the callback, so only the latest caller is told which
 * button was pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class UITips : BasePanel
{
    public enum TipsBtnType
    {
        OK,
        Cancel,
        Sure
    }
    public enum TipsType
    {
        Ok,
        SureCancel,
        CancelSure
    }
    public Text text_title;
    public Text text_tips;
    public Button btn_sure;
    public Button btn_cancle;
    public Button btn_ok;
    public Button btn_sure2;
    public Button btn_cancle2;

    /// <summary>
    /// May be null; the handlers then just close without calling it.
    /// </summary>
    private Action<TipsBtnType> func;

    private void Start()
    {
        Canvas canvas = GetComponentInChildren<Canvas>();
        canvas.overrideSorting = true;
    }

    public void OnOpenTipsPanel(TipsType ttype, Action<TipsBtnType> tfunc, string content, string title ="")
    {
        ShowBtnType(ttype);
        text_title.text = title;
        text_tips.text = content;
        func = tfunc;
    }

    /// <summary>
    /// 取消按钮的方法
    /// </summary>
    public void OnClickedCancel()
    {
        if(func!=null)
            func(TipsBtnType.Cancel);
        // The callback runs before ClosePanel, while the panel is still open.
        ClosePanel();
    }

    /// <summary>
    /// 确认按钮的方法
    /// </summary>
    public void OnClickedSure()
    {
        if (func != null)
            func(TipsBtnType.Sure);
        ClosePanel();
    }
    /// <summary>
    /// ok按钮的方法
    /// </summary>
    public void OnClickedOk()
    {
        if (func != null)
            func(TipsBtnType.OK);
        ClosePanel();
    }
    private void ShowBtnType(TipsType ttype)
    {
        // Each layout turns on only its own buttons and turns off all others: Ok shows one button,
        // SureCancel the first pair and CancelSure the second pair.
        switch (ttype)
        {
            case TipsType.Ok:
                btn_ok.gameObject.SetActive(true);
                btn_cancle.gameObject.SetActive(false);
                btn_sure.gameObject.SetActive(false);
                btn_cancle2.gameObject.SetActive(false);
                btn_sure2.gameObject.SetActive(false);
                break;
            case TipsType.SureCancel:
                btn_ok.gameObject.SetActive(false);
                btn_cancle.gameObject.SetActive(true);
                btn_sure.gameObject.SetActive(true);
                btn_cancle2.gameObject.SetActive(false);
                btn_sure2.gameObject.SetActive(false);
                break;
            case TipsType.CancelSure:
                btn_ok.gameObject.SetActive(false);
                btn_cancle.gameObject.SetActive(false);
                btn_sure.gameObject.SetActive(false);
                btn_cancle2.gameObject.SetActive(true);
                btn_sure2.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
}
