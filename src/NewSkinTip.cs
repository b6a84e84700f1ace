/*
 * Polls the saved "ItemIsNew" flags for skin indexes 0 to 21 every frame and shows the child
 * "Image" badge while at least one skin is still marked new.
 */
using UnityEngine;

public class NewSkinTip : MonoBehaviour
{
	private int newSkinCount;//新换肤数量
	private GameObject tipImage;//新皮肤显示提示
	/// <summary>
	/// Must match the number of skins, because higher indexes are never checked.
	/// </summary>
	private int skinsCount = 22;//换肤总数

	// Use this for initialization
	void Start ()
	{
		tipImage = gameObject.transform.Find("Image").gameObject;
		tipImage.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		getNewSkinCount();
		if (newSkinCount > 0)
		{//如果存在新的换肤，显示提示
			tipImage.SetActive(true);
		}
		else
		{//没有则关闭
			tipImage.SetActive(false);
		}
	}
	/// <summary>
	/// 获取新的换肤数量
	/// </summary>
	void getNewSkinCount()
	{
		int count = 0;
		for(int i=0;i<skinsCount;i++)
		{
			if(SkinManager_HitBall.GetBool("ItemIsNew"+i))
			{
				count++;
			}
		}
		newSkinCount = count;
	}
}
