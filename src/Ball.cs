/*
 * Tracks whether a ball has already been counted by an arc or the centre, tints its image and
 * particles, and returns itself to PlayerControl when it touches a non-ball object. Arcs that
 * cannot be hit are left to ArcItem, which removes the ball itself.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Ball : MonoBehaviour {
    [SerializeField]
    public Image img;
    /// <summary>
    /// Set by the first arc or centre that handles this ball, and cleared on enable so a re-enabled
    /// ball is handled again.
    /// </summary>
    bool iscollision;

    [SerializeField]
    ParticleSystem parsys;

    [SerializeField]
    Collider2D ballCollider;

    public GameObject[] obj_boom_false;
    public GameObject[] obj_boom_true;

    private void OnEnable() {
        ResetCollision();
    }

    public bool IsCollision() {
        return iscollision;
    }

    public void SetCollision() {
        this.iscollision = true;
    }

    public void ResetCollision() {
        this.iscollision = false;
    }

    /// <summary>
    /// Particles take the same hue at a fixed alpha of 180/255, while the image keeps the alpha it
    /// was given.
    /// </summary>
    public void SetColor(Color color) {
        img.color = color;
        if (parsys != null) {
            var main = parsys.main;
            color.a = 180 / 255.0f;
            main.startColor = color;
        }
    }

    void OnCollisionEnter2D(Collision2D collision) {

        if (collision.gameObject.name.Contains("ball")) {
            return;
        }

        // A hittable arc or any other non-ball object removes the ball at once; an unhittable arc
        // leaves removal to ArcItem's delayed timer.
        ArcItem arcItem = collision.gameObject.GetComponent<ArcItem>();
        if (arcItem != null) {
            if (arcItem.CanHit) {
                PlayerControl.Instance.CloseBall(this, collision.gameObject);
            } else {
            }
        } else {
            PlayerControl.Instance.CloseBall(this, collision.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.name.Contains("centeritem")) {
            PlayerControl.Instance.CloseBall(this, collision.gameObject);
        }
    }

    public void IsTrigger(bool state) {
        this.ballCollider.isTrigger = state;
    }

    /// <summary>
    /// Toggles the two object groups in opposite ways. On explosion it loads the effect prefab for
    /// the current color index and makes it a sibling, so it does not follow the ball.
    /// </summary>
    public void PlayBoom(bool isboom) {
        for (int i = 0; i < obj_boom_false.Length; i++) {
            obj_boom_false[i].SetActive(!isboom);
        }

        for (int i = 0; i < obj_boom_true.Length; i++) {
            obj_boom_true[i].SetActive(isboom);
        }

        if (isboom) {
            var asset = Resources.Load<GameObject>(string.Format("Prefab/eff_ball_boom_{0}", CircleControl.Instance.GetColorIdx()));
            var eff = AppConst.CreateObject(transform, asset);
            eff.transform.SetParent(transform.parent);
        }
    }
}
