/*
 * Exposes native iOS functions to C# through P/Invoke. Each static extern binds through
 * "__Internal" to the symbol of the same name linked into the app binary, so the calls work only
 * in a build that contains those symbols. The component holds no state and no managed logic, and
 * callers use the static methods directly.
 */
using AOT;
using UIWidgets;
using UnityEngine;
using DW;
using AudioSystem;
using System.Runtime.InteropServices;

public class IOSManager : MonoBehaviour
{
	[DllImport ("__Internal", EntryPoint = "OpenAd")]
	public static extern void OpenAd(string adName);
	
	[DllImport ("__Internal", EntryPoint = "CloseAd")]
	public static extern void CloseAd(string adName);
	
	/// <summary>
	/// Declared void, so any readiness result has to come back by some route other than a return
	/// value.
	/// </summary>
	[DllImport ("__Internal", EntryPoint = "IsAdReady")]
	public static extern void IsAdReady(string adName);
	
	[DllImport ("__Internal", EntryPoint = "ShockPhone")]
	public static extern void ShockPhone();
	
	[DllImport ("__Internal", EntryPoint = "TJCustomEvent")]
	public static extern void TJCustomEvent(string eventId);
	
	[DllImport ("__Internal", EntryPoint = "TJCustomEvent2")]
	public static extern void TJCustomEvent2(string eventId, string label);
	
	[DllImport ("__Internal", EntryPoint = "TJStartLevel")]
	public static extern void TJStartLevel(string level);
	
	[DllImport ("__Internal", EntryPoint = "TJFinishLevel")]
	public static extern void TJFinishLevel(string level);
	
	/// <summary>
	/// The three pay variants use distinct entry names because plain C exports cannot share a name
	/// across different signatures.
	/// </summary>
	[DllImport ("__Internal", EntryPoint = "OrderPay")]
	public static extern void OrderPay(int payId);
	
	[DllImport ("__Internal", EntryPoint = "OrderPay2")]
	public static extern void OrderPay2(int payId, string userData);
	
	[DllImport ("__Internal", EntryPoint = "OrderPay3")]
	public static extern void OrderPay3(int payId, int price, string userData);
	
	[DllImport ("__Internal", EntryPoint = "UseCDKey")]
	public static extern void UseCDKey(string dhm);
	
	/// <summary>
	/// The only binding that returns a value: an int for the given gift id.
	/// </summary>
	[DllImport ("__Internal", EntryPoint = "GetGiftCtrlFlagUse")]
	public static extern int GetGiftCtrlFlagUse(int giftId);
	
	[DllImport ("__Internal", EntryPoint = "OpenActivityPage")]
	public static extern void OpenActivityPage();
	
	[DllImport ("__Internal", EntryPoint = "OpenActivityNotice")]
	public static extern void OpenActivityNotice();
	
	[DllImport ("__Internal", EntryPoint = "OpenRank")]
	public static extern void OpenRank();
	
	[DllImport ("__Internal", EntryPoint = "OpenUserAgreement")]
	public static extern void OpenUserAgreement();
	
	[DllImport ("__Internal", EntryPoint = "OpenFeedback")]
	public static extern void OpenFeedback();
	
	[DllImport ("__Internal", EntryPoint = "getProjectid")]
	public static extern void getProjectid();
	
	[DllImport ("__Internal", EntryPoint = "SetGameName")]
	public static extern void SetGameName(string name);
}
