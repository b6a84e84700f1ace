/*
 * Declares a field-only attribute that records an AudioUsage, plus a set of string constants that
 * name audio clips. Every constant is tagged with that attribute as Common, so code that reflects
 * over AudioName's fields can find each clip name together with its usage.
 */
using System;
using UnityEngine;
/// <summary>
/// 该类用来运行精仙通过点击来播放音频
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class AudioNameAttribute : PropertyAttribute
{
    /// <summary>
    /// Keeps the enum's default value when the parameterless constructor is used.
    /// </summary>
    public AudioUsage usage;
    public AudioNameAttribute(AudioUsage p_usage)
    {
        usage = p_usage;
    }
    public AudioNameAttribute()
    {
    }
}
/// <summary>
/// 音频名称列表
/// </summary>
public class AudioName
{
    /// <summary>
    /// Music类中的标记声明为AudioName的字符串，会在inspector中生成对应个数的按钮用来在编辑模式下测试音效
    /// </summary>
    [AudioName(AudioUsage.Common)]
    public const string BGM = "bgm";
    /// <summary>
    /// Each constant's value is the clip name string, and some values contain spaces, so lookups
    /// must use the exact text.
    /// </summary>
    [AudioName(AudioUsage.Common)]
    public const string UnLockItem = "new skin";
    [AudioName(AudioUsage.Common)]
    public const string RollingInGame = "rolling";
    [AudioName(AudioUsage.Common)]
    public const string WinLevel = "level_win";
    [AudioName(AudioUsage.Common)]
    public const string CollideWall = "wall";
    [AudioName(AudioUsage.Common)]
    public const string GetPoint = "get point";
    [AudioName(AudioUsage.Common)]
    public const string FallCollide = "fall";
    [AudioName(AudioUsage.Common)]
    public const string CountDown = "count down";
    [AudioName(AudioUsage.Common)]
    public const string OpenPanel = "open";
    [AudioName(AudioUsage.Common)]
    public const string ClosePanel = "close";
    [AudioName(AudioUsage.Common)]
    public const string OnClickInvalidButton = "no use";
    [AudioName(AudioUsage.Common)]
    public const string FailedCollide = "level_lose";
}
