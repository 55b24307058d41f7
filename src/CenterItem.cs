/*
 * Handles a ball entering the centre; each ball is processed only once, and the result depends on
 * the game type. CLASSIC and TERMINATION burst the centre particles and raise eventGameOver.
 * EXPANSION and ROUND first try to expand into the next circle and play the centre sound on
 * success, with ROUND also letting play continue with that ball; otherwise they end the game the
 * same way. The burst colors the particle systems with the centre image's color and makes them
 * collide with the boundary planes.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using PathExtension;

public class CenterItem : MonoBehaviour {

    /// <summary>
    /// Game-over signal from the centre; invoked only when something has subscribed.
    /// </summary>
    public static Action eventGameOver;

    public ParticleSystem[] subParsys;
    public ParticleSystem[] allparsys;

    [SerializeField]
    string sound_center = "center";

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.name.Contains("ball")) {
            HitCenter(collision.gameObject);
        }
    }

    void HitCenter(GameObject objball) {

        var ball = objball.GetComponent<Ball>();

        // Skips balls already counted by an arc or the centre.
        if (ball.IsCollision()) {
            return;
        }

        ball.SetCollision();

        switch (CircleControl.Instance.GetGameType()) {
            case GameType.CLASSIC:
                ShowEffCrazing();

                if (CenterItem.eventGameOver != null) {
                    eventGameOver();
                }
                break;
            case GameType.TERMINATION:
                ShowEffCrazing();
                if (CenterItem.eventGameOver != null) {
                    eventGameOver();
                }
                break;
            case GameType.EXPANSION:

                // ShowNextCircle runs only when IsExpand is true, and its result decides between
                // continuing and game over.
                if (CircleControl.Instance.IsExpand() && CircleControl.Instance.ShowNextCircle()) {
                    SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_center.toSoundPath(), MASound.Sfx, false);
                } else {
                    ShowEffCrazing();
                    if (CenterItem.eventGameOver != null) {
                        eventGameOver();
                    }
                }

                break;
            case GameType.ROUND:

                if (CircleControl.Instance.IsExpand() && CircleControl.Instance.ShowNextCircle()) {
                    SingletonMono<SoundManager>.instance.PlayEffectOneShot(sound_center.toSoundPath(), MASound.Sfx, false);
                    PlayerControl.Instance.ContinueGame(objball);
                } else {
                    ShowEffCrazing();

                    if (CenterItem.eventGameOver != null) {
                        eventGameOver();
                    }
                }

                break;
            default:
                break;
        }
    }

    void ShowEffCrazing() {

        Color color = GetComponent<Image>().color;
        var allboundry = CircleControl.Instance.GetBoundryPanel();

        foreach (var item in allparsys) {
            SetEffValue(item, color, allboundry);
        }
    }

    void SetEffValue(ParticleSystem parsys, Color color, Transform[] allboundry) {
        var main = parsys.main;

        main.startColor = color;

        var collision = parsys.collision;

        // Each boundary transform becomes collision plane j, so the burst particles collide with
        // the play area edges.
        for (int j = 0; j < allboundry.Length; j++) {
            collision.SetPlane(j, allboundry[j]);
        }

        // Sub-systems are recolored as well; ShowEffCrazing reaches this once for every system in
        // allparsys.
        UpdateSubParsys(color);
    }


    public void UpdateSubParsys(Color color) {
        foreach (var item in subParsys) {
            if (item != null) {
                var main = item.main;
                main.startColor = color;
            }
        }
    }
}
