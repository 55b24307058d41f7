/*
 * Plays audio through up to five AudioSources on this object, one per layer index from 0 to 4,
 * each added on first use. PlayMusic loops a clip from Sound/ on layer 0. Effects take a full
 * Resources path and either loop as the layer's clip or play one-shot alongside it. Every
 * GetSource call reapplies the layer's volume times ConfigControl.instance.GetVolume(), which is
 * how SetVolumeByLayer takes effect at once.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using PathExtension;

public class SoundManager : SingletonMono<SoundManager>
{
    private AudioSource[] sources = new AudioSource[5];
    private float[] volumes = { 1, 1, 1, 1, 1 };

    private AudioSource GetSource(int layer)
    {
        if (sources[layer] == null)
            sources[layer] = gameObject.AddComponent<AudioSource>();
        sources[layer].volume = volumes[layer] * ConfigControl.instance.GetVolume();
        return sources[layer];
    }

    public void PlayMusic(string name)
    {
        AudioSource source = GetSource(0);
        source.clip = Resources.Load<AudioClip>(name.toSoundPath());
        source.loop = true;
        source.Play();
    }

    public void PlayEffectOneShot(string path, int layer, bool loop = false)
    {
        AudioSource source = GetSource(layer);
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (loop)
        {
            source.clip = clip;
            source.loop = true;
            source.Play();
        }
        else
        {
            source.PlayOneShot(clip);
        }
    }

    public void PlayEffectOneShot(string path, MASound layer, bool loop = false)
    {
        PlayEffectOneShot(path, (int)layer, loop);
    }

    public void SetVolumeByLayer(int layer, float volume)
    {
        volumes[layer] = volume;
        GetSource(layer);
    }

    public void SetPitchByLayer(int layer, float pitch)
    {
        GetSource(layer).pitch = pitch;
    }
}
