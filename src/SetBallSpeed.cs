/*
 * Add and Subtract change the PlayerControl ball speed by one in either direction and refresh the
 * text label, which Start also fills. The value is not clamped, so it can reach zero or go
 * negative.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SetBallSpeed : MonoBehaviour
{
    public Text text_speed;
    // Start is called before the first frame update
    void Start()
    {
        UpdateSpeed();
    }
    public void Add()
    {
        float s = PlayerControl.Instance.GetNomalBllSpeed();
        PlayerControl.Instance.SetNomalBallSpeed(s + 1);
        UpdateSpeed();
    }
    public void Subtract()
    {
        float s = PlayerControl.Instance.GetNomalBllSpeed();
        PlayerControl.Instance.SetNomalBallSpeed(s - 1);
        UpdateSpeed();
    }
    public void UpdateSpeed()
    {
        text_speed.text = PlayerControl.Instance.GetNomalBllSpeed().ToString();
    }
}
