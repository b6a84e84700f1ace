/*
 * Sound player reached through a static Instance. Awake keeps the host object across scene loads
 * and binds five AudioSource children, found by name, into static fields, so the Play methods work
 * from anywhere. The sprint and smash sounds also query three ads for readiness and log the time
 * elapsed since CurStartTime.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class SaveBallAudio : MonoBehaviour
{
    private bool isAudio = false;
    private static SaveBallAudio _instance;

    public static SaveBallAudio Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SaveBallAudio();
            }
            return _instance;
        }
    }

    private static AudioSource AudioSpeed, AudioColor, AudioBut, AudioSmash, AudioDiamond;
    public static DateTime CurStartTime;
    public static DateTime LastEndTime;
    public static TimeSpan delaTime;
    private Dictionary<string, string> Attributes;
    void Awake()
    {
        if (!isAudio)
        {
            DontDestroyOnLoad(this.gameObject);
            isAudio = true;
        }
        // Each child must be named exactly as given; transform.Find returns null for a missing
        // one, and the GetComponent call on it then throws.
        AudioSpeed = transform.Find("AudioSpeed").GetComponent<AudioSource>();
        AudioColor = transform.Find("AudioColor").GetComponent<AudioSource>();
        AudioBut = transform.Find("AudioBut").GetComponent<AudioSource>();
        AudioSmash = transform.Find("AudioSmash").GetComponent<AudioSource>();
        AudioDiamond = transform.Find("AudioDiamond").GetComponent<AudioSource>();

    }
    public void PlayAudioSpeed()
    {
        ADManager.Instance.IsAdReady("level_fail_mfzs");
        ADManager.Instance.IsAdReady("skin");
        ADManager.Instance.IsAdReady("dj_mfzs");
        Debug.Log("冲刺音效");
        AudioSpeed.Play();
        LastEndTime = System.DateTime.Now;
        // delaTime = now - CurStartTime, e.g. a start 5 s into a run and a call at 35 s gives 30
        // s.
        delaTime = LastEndTime - CurStartTime;
        Debug.Log("_____________________成功用时" + delaTime);
    }
    public void PlayAudioColor()
    {
        Debug.Log("变色音效");
        if (AudioColor)
        {
            AudioColor.Play();
        }
    }
    public void PlayAudioBut()
    {
        Debug.Log("按钮音效");
        if (AudioBut)
        {
            AudioBut.Play();
        }
    }

    public void PlayAudioSmash()
    {
        Debug.Log("死亡碎裂音效");
        ADManager.Instance.IsAdReady("level_fail_mfzs");
        ADManager.Instance.IsAdReady("skin");
        ADManager.Instance.IsAdReady("dj_mfzs");
        if (AudioSmash)
        {
            AudioSmash.Play();
        }
        // Same elapsed-time calculation as the sprint sound, logged as the failure time.
        LastEndTime = System.DateTime.Now;
        delaTime = LastEndTime - CurStartTime;
        Debug.Log("_____________________失败用时" + delaTime);
    }
    public void PlayAudioDiamond()
    {
        Debug.Log("吸取星星音效");
        if (AudioDiamond)
        {
            AudioDiamond.Play();
        }
    }
}
