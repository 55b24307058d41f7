/*
 * Runs a timed button. SetValue(true) enables and brightens it and starts a countdown that drains
 * the slider over 5 s; when the slider empties, the button disables itself and invokes OnFalse.
 * SetValue(false) greys the images, hides the light, zeroes the slider and stops any running
 * countdown.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameBtn : MonoBehaviour
{
    public Button btn;
    public Image[] imgs;
    public Color color_false;
    public Slider slider_pro;
    public Image img_light;
    Coroutine coroutine;
    public Color light_color;

    private float waitTime = 5;
    private float light_time = 0.5f;

    public Action OnFalse;

    void Start()
    {
        // The light alpha pulses between its current value and light_color's alpha without end.
        img_light.DOFade(light_color.a, light_time).SetLoops(-1, LoopType.Yoyo);
    }

    public void SetValue(bool state)
    {
        btn.interactable = state;
        img_light.enabled = state;
        for (int i = 0; i < imgs.Length; i++)
        {
            if (imgs[i] != null)
            {
                if (state)
                {
                    imgs[i].color = Color.white;
                }
                else
                {
                    imgs[i].color = color_false;
                }
            }
        }
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }

        if (state)
        {
            // A coroutine cannot start on an inactive object, so there the button turns on without
            // a countdown.
            if (gameObject.activeInHierarchy)
            {
                coroutine = StartCoroutine(UpdateSlider());
            }
        }
        else
        {
            slider_pro.value = 0;
        }
    }

    IEnumerator UpdateSlider()
    {
        float curtime = waitTime;
        // Stops once less than one frame's time remains, then forces the slider to 0.
        while (curtime > Time.deltaTime)
        {
            curtime -= Time.deltaTime;
            slider_pro.value = curtime / waitTime;
            yield return null;
        }
        slider_pro.value = 0;
        //禁用按键
        SetValue(false);
        OnFalse?.Invoke();
        // Cleared so a later SetValue finds no countdown to stop.
        coroutine = null;
    }
}
