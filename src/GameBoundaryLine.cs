/*
 * Scrolls a UI line upward without end: it moves at constant speed to y 1200, jumps back to y -120
 * and repeats.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class GameBoundaryLine : MonoBehaviour
{
    private RectTransform rTrans;
    [SerializeField]
    Image img_color;

    float OnceTime = 8f;
    Vector3 pos_end = new Vector3(0, 1200, 0);

    void Start()
    {
        rTrans = transform as RectTransform;
        MoveToEnd();
    }

    public void SetValue(Color color)
    {
        img_color.color = color;
    }

    void MoveToEnd()
    {
        // Duration scales with the remaining distance, keeping the speed at 1200 units per 8 s;
        // the 1320-unit trip from -120 takes 8.8 s.
        float distance = Vector3.Distance(pos_end, rTrans.anchoredPosition) / 1200;
        rTrans.DOAnchorPos(pos_end, OnceTime * distance).SetEase(Ease.Linear).OnComplete(() =>
        {
            rTrans.anchoredPosition = new Vector3(0, -120, 0);
            MoveToEnd();
        });
    }
}
