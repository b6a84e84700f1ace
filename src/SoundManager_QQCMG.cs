/*
 * Sound of the QQCMG game: plays a clip by its name ("Bgm" loops as the music, any other name once
 * as an effect). The first instance is kept across the level scenes; later copies remove
 * themselves.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager_QQCMG : MonoBehaviour {
    public static SoundManager_QQCMG _soundManager;
    public AudioClip[] audioClips;
    public AudioSource bgmSource;
    public AudioSource effectSource;
    private Dictionary<string, AudioClip> clipDic = new Dictionary<string, AudioClip>();

    void Awake() {
        if (_soundManager != null && _soundManager != this) {
            Destroy(gameObject);
            return;
        }
        _soundManager = this;
        DontDestroyOnLoad(gameObject);
        if (audioClips != null) {
            foreach (AudioClip clip in audioClips) {
                if (clip != null) {
                    clipDic[clip.name] = clip;
                }
            }
        }
    }

    public void play(string clipName) {
        AudioClip clip;
        if (!clipDic.TryGetValue(clipName, out clip)) {
            return;
        }
        if (clipName == "Bgm") {
            bgmSource.clip = clip;
            bgmSource.loop = true;
            bgmSource.Play();
        } else {
            effectSource.PlayOneShot(clip);
        }
    }

    public static void PlayBtn() {
        _soundManager.play("Btn");
    }
}
