using UnityEngine;

//蛋壳游戏的音效播放；
[RequireComponent(typeof(AudioSource))]
public class AudioManger : MonoBehaviour
{
    private static AudioManger _instance;

    public static AudioManger Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AudioManger();
            }

            return _instance;
        }
    }

    //音效组，按名字播放
    public AudioClip[] m_clips;

    private AudioSource m_audio;

    private void Awake()
    {
        _instance = this;
        m_audio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the clip of that name once at the given volume; a name with no clip plays nothing.
    /// </summary>
    public void OncePlay(string clip, float volume)
    {
        if (m_audio == null || m_clips == null)
        {
            return;
        }
        foreach (AudioClip item in m_clips)
        {
            if (item != null && item.name == clip)
            {
                m_audio.PlayOneShot(item, volume);
                return;
            }
        }
    }
}
