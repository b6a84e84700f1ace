/*
 * Shows progress by activating the first part of a serialized sprite list and hiding the rest;
 * Start resets it so none are shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingImagesBar : MonoBehaviour
{
    [SerializeField]
    private List<UISprite> listImages;  // 存储图片的列表
    private float currentProgress;      // 当前进度（0-1）

    // 设置进度
    public void SetProgress(float p)
    {
        currentProgress = Mathf.Clamp01(p); // 确保进度在0~1之间
        UpdateProgressBar();
    }

    // 更新进度条，显示相应数量的图片
    private void UpdateProgressBar()
    {
        // Rounds down: with 10 images, 0.25 shows 2 and only 1.0 shows all 10.
        int n = Mathf.FloorToInt(currentProgress * listImages.Count);  // 根据进度计算显示的图片数量
        for (int i = 0; i < n; i++)
        {
            listImages[i].gameObject.SetActive(true);  // 激活前n张图片
        }
        for (int i = n; i < listImages.Count; i++)
        {
            listImages[i].gameObject.SetActive(false);  // 隐藏剩余的图片
        }
    }

    // 初始化进度条
    private void Start()
    {
        SetProgress(0.0f);  // 起始进度为0
    }
}
