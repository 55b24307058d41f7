/*
 * Lights up a boundary line when particles hit it. The highlight image fades in, and a coroutine
 * fades it out one second later; each new collision restarts that coroutine. A collision sound
 * with a random index from 1 to 6 plays at most once per time_eff window. SetSprite applies a line
 * sprite and recolors the particle systems and highlight with the centre color, and disabling
 * stops the pending fade and clears the highlight.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using PathExtension;

public class BoundaryCollision : MonoBehaviour {

    public Image[] img_linebg;
    public ParticleSystem parsys_light;
    public ParticleSystem[] subParsys;

    public GameObject obj_collision;
    public Image img_light;
    static float lasttime = 0;
    /// <summary>
    /// Time of the last collision sound, used for throttling.
    /// </summary>
    float time_eff_last = 0;

    string soundname = "break_collision";

    Color curcolor;

    private void OnDisable() {
        if (coro_closehl != null) {
            StopCoroutine(coro_closehl);
            coro_closehl = null;
        }

        img_light.DOKill();
        img_light.color = Color.clear;
    }


    [SerializeField]
    float closetime = 0.5f;

    void OnParticleCollision(GameObject other) {

        img_light.DOFade(1, 0.1f);

        // Restarting the coroutine pushes the fade-out back, so steady hits keep the line lit.
        if (coro_closehl != null) {
            StopCoroutine(coro_closehl);
            coro_closehl = null;
        }

        if (coro_closehl == null) {
            coro_closehl = StartCoroutine(CloseHightLight());
        }

        // Sound plays only when time_eff has passed since the last one and a light particle system
        // is assigned; a sound at time 1.0 blocks others until 1.5.
        if (time_eff + time_eff_last <= Time.time && parsys_light != null) {

            var index = UnityEngine.Random.Range(1, 7);
            var str = index.ToString();

            if (SingletonMono<ConfigControl>.instance.GetVolume() > 0) {
                SingletonMono<SoundManager>.instance.SetVolumeByLayer(4, 0.2f);//temp
            }

            SingletonMono<SoundManager>.instance.PlayEffectOneShot(str.toSoundPath(), MASound.Collision, false);
            time_eff_last = Time.time;
        }
    }

    [SerializeField]
    bool iswidth = true;
    [SerializeField]
    int sizeWidth_start = 55;
    [SerializeField]
    int sizeWidth_end = 45;

    float time_eff = 0.5f;
    public float enda = 200 / 255.0f;

    public void SetColor(Color color) {
    }

    public void SetSprite(Sprite spr) {

        for (int i = 0; i < img_linebg.Length; i++) {
            img_linebg[i].sprite = spr;
        }

        var colorc = CircleControl.Instance.GetCenterColor();

        if (parsys_light != null) {
            var main = parsys_light.main;
            main.startColor = colorc;
        }

        foreach (var item in subParsys) {
            if (item != null) {
                var main = item.main;
                main.startColor = colorc;
            }
        }

        // Keeps the current highlight alpha, so recoloring neither shows nor hides the highlight.
        colorc.a = img_light.color.a;
        img_light.color = colorc;
    }

    Coroutine coro_closehl;

    IEnumerator CloseHightLight() {
        yield return new WaitForSeconds(1);
        img_light.DOFade(0, 0.5f);
        coro_closehl = null;
    }
}
