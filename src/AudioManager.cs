/*
 * Keeps the background and effect sources at one shared volume: both sources and the slider start
 * at 0.1, and both sources follow the slider afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {
    public AudioSource audio;//背景音乐
    public AudioSource audio1;//效果声音
    public Slider slider;
    float volume = 0.1f;
    void Start()
    {
        audio1.volume = volume;//默认
        audio.volume = volume;
        slider.value = volume;
    }
    // Update is called once per frame
    void Update () {
	
	}
    public void OpenAudio()
    {
        audio.Play();
    }
    /// <summary>
    /// Both sources take the slider's value, so their volumes never differ.
    /// </summary>
    public void AdjustVoice(Slider ggg)
    {
        Debug.Log("gggggggggggggggg"+ggg.value);
        volume = ggg.value;
        audio1.volume = volume;
        audio.volume = volume;
    }
}
