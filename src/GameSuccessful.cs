/*
 * Scales the success panel vertically: Open flattens it and grows it back after a two-second
 * delay, and Close cancels any running tween and flattens it again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class GameSuccessful : MonoBehaviour
{
    
    private Vector3 size_open = Vector3.one;
    private Vector3 size_close = new Vector3(1,0,1);
    public void Open(float time = 0.2f)
    {
        RectTransform rec = transform as RectTransform;

        rec.localScale = size_close;
        rec.DOScale(size_open, time).SetDelay(2);
    }
    public void Close(float time = 0.2f)
    {
        RectTransform rec = transform as RectTransform;
        rec.DOKill();
        rec.DOScale(size_close, time);
    }

}
