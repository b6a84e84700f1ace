/*
 * Holds one source object and a list of bindings, and keeps every binding bound to the current
 * source. Setting Source to a value rebinds all of them, and setting it to null unbinds them.
 * Bindings added or removed while a source is set are bound or unbound at once. A second component
 * finds the IDataContext on the same GameObject in Awake and registers it with BindingManager
 * under requiredSource. Each time it is enabled, it shows or hides buttons and panels according to
 * the GameObject's name and flags read from ADInstance, and its "setPanel" listener toggles
 * HoleMask.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gravity.DataBinding
{
    /// <summary>
    /// データコンテキスト
    /// </summary>
    public class DataContext : MonoBehaviour, IDataContext
    {
        /// <summary>
        /// Bindings in the order they were added. The Contains checks keep each binding here at
        /// most once, so a repeat add or an unknown remove only logs a warning and leaves the list
        /// unchanged.
        /// </summary>
        private List<IBinding> bindingList = new List<IBinding>();
        /// <summary>
        /// The current source. Null means unbound, and IsBound reads only this field.
        /// </summary>
        private object source;
        
        public object Source
        {
            get{return source;}
            // Assigning the same non-null object again still runs BindSource, which unbinds every
            // binding and then binds it again.
            set
            {
                if(value != null)
                {
                    BindSource(value);
                }
                else
                {
                    UnbindSource();
                }
            }
        }

        public bool IsBound{get{return source != null;}}

        public List<IBinding> BindingList{get{return bindingList;}}

        public override string ToString()
        {
            // Formats the hash code as eight upper-case hex digits; for example, hash 255 gives
            // "DataContext (000000FF)".
            return string.Format("DataContext ({0:X8})", GetHashCode());
        }

        /// <summary>
        /// バインディングの追加
        /// </summary>
        /// <param name="binding"></param>
        public void AddBinding(IBinding binding)
        {
            if(binding == null){return;}
            if(bindingList.Contains(binding))
            {
                Debug.LogWarningFormat("Binding {0} is already added.", binding);
            }
            else
            {
                bindingList.Add(binding);
                // A binding added after a source is set is bound straight away, so it matches the
                // ones bound by BindSource. Otherwise it waits for the next source.
                if(IsBound)
                {
                    binding.Bind(source);
                }
            }
        }

        /// <summary>
        /// バインディングの追加
        /// </summary>
        /// <param name="bindings"></param>
        public void AddBinding(IEnumerable<IBinding> bindings)
        {
            if(bindings == null){return;}

            foreach(var binding in bindings)
            {
                // Each item goes through the single-binding overload, so null items are skipped
                // and duplicates only log a warning.
                this.AddBinding(binding);
            }
        }

        /// <summary>
        /// バインディングの削除
        /// </summary>
        /// <param name="binding"></param>
        public void RemoveBinding(IBinding binding)
        {
            if(binding == null){return;}

            if(!bindingList.Contains(binding))
            {
                Debug.LogWarningFormat("Unknown binding {0}.", binding);
            }
            else
            {
                bindingList.Remove(binding);
                // Unbind is called only while bound, which pairs it with the Bind this binding
                // received either in AddBinding or in BindSource.
                if(IsBound)
                {
                    binding.Unbind();
                }
            }
        }

        /// <summary>
        /// バインディングの削除
        /// </summary>
        /// <param name="bindings"></param>
        public void RemoveBinding(IEnumerable<IBinding> bindings)
        {
            if(bindings == null){return;}

            foreach(var binding in bindings)
            {
                // Each item is removed through the single-binding overload, so null or unknown
                // items are skipped with at most a warning.
                RemoveBinding(binding);
            }
        }

        private void BindSource(object source)
        {
            // Unbinding first gives every binding an Unbind call for the old source before Bind is
            // called with the new one.
            if(IsBound)
            {
                UnbindSource();
            }
            // The field is set before the loop, so a binding that reads Source or IsBound during
            // Bind already sees the new value.
            this.source = source;
            
            foreach(var binding in bindingList)
            {
                binding.Bind(source);
            }
        }

        private void UnbindSource()
        {
            // Returning early means a second null assignment, for example Source = null twice,
            // sends no extra Unbind calls.
            if(!IsBound){return;}
            
            // The field is cleared before the Unbind calls, so IsBound is already false while each
            // binding unbinds.
            this.source = null;
            foreach(var binding in bindingList)
            {
                binding.Unbind();
            }
        }
    }

    /// <summary>
    /// 绑定界面
    /// </summary>
    public class DataContextRegister : MonoBehaviour
    {
        /// <summary>
        /// 数据
        /// </summary>
        public string requiredSource;

        /// <summary>
        /// 绑定界面
        /// </summary>
        private IDataContext dataContext;

        /// <summary>
        /// These references are filled by transform.Find in OnEnable, only for the menus whose name
        /// needs them; on other objects they stay null.
        /// </summary>
        GameObject Skip;
        GameObject ViewAdsButton;
        GameObject CanBuyAvatar;
        GameObject CanBuyAvatarForViewAds;
        /// <summary>
        /// Shengli and Shibai are set in the inspector. OnDisable hides both sets, and on
        /// SettlementMenu exactly one set is shown according to ADInstance.Instance.Isaccomplish.
        /// </summary>
        public GameObject[] Shengli;
        public GameObject[] Shibai;
        GameObject WinButtonPanel;
        GameObject LoseButtonPanel;
        GameObject DoubleRewardButton;
        GameObject PurchaseAvatarButton;
        GameObject Container;
        GameObject PurchaseAvatarButton1;
        GameObject HoleMask;

        /// <summary>
        /// Created in OnEnable only on MainMenu when the saved SceneIndex is not 1; OnDisable calls
        /// dispose on it when it is present.
        /// </summary>
        ReturnHome home;


        private void Awake()
        {
            // GetComponent with an interface type returns any component on this GameObject that
            // implements IDataContext, such as DataContext.
            dataContext = GetComponent<IDataContext>();
            if(dataContext == null)
            {
                Debug.LogError("No data context", this);
                // Returning here also skips the event listener, so SetPanel is never registered
                // when no data context exists.
                return;
            }
            
            BindingManager.Instance.AddDataContext(dataContext, requiredSource);
            EventManager.GetInstance.AddEventListener("setPanel", SetPanel);

        }

        private void SetPanel(object Is)
        {
            // HoleMask stays null until OnEnable runs on MainMenu or LevelChooseMenu, so on other
            // menus the event does nothing.
            if (HoleMask)
            {
                // The argument is compared by its string form: the string "1" or the int 1 hides
                // HoleMask, and any other value shows it.
                if (Is.ToString() == "1")
                {
                    Debug.Log("setPanel+1111111111111111111111");

                    HoleMask.SetActive(false);
                }
                else {
                    Debug.Log("setPanel+22222222222222222222222");

                    HoleMask.SetActive(true);
                }
            }
        }

        private void OnDestroy()
        {
            Debug.Log("移除事件");
            BindingManager.Instance.RemoveDataContext(dataContext);
            EventManager.GetInstance.RemoveEventListener("setPanel", SetPanel);
        }

        public void OnDisable()
        {
            // Hides every entry of both sets, so the next enable starts with neither set shown
            // until OnEnable picks one.
            for (int i = 0; i < Shibai.Length; i++)
            {
                Shibai[i].SetActive(false);
            }
            for (int i = 0; i < Shengli.Length; i++)
            {
                Shengli[i].SetActive(false);
            }
            if (home != null) {
                home.dispose();
            }

        }
        private void OnEnable()
        {
            // PlayerPrefs.GetInt returns 0 when SceneIndex was never saved, so in that case a
            // ReturnHome is created.
            if (this.gameObject.name == "MainMenu"&& PlayerPrefs.GetInt("SceneIndex")!=1)
            {
                home = new ReturnHome();
            }
            Debug.Log("nnnnnnnnnnnnnnnn" + ADInstance.Instance.Isaccomplish.ToString());
            // Isaccomplish chooses the set to show: false shows every Shibai entry and hides every
            // Shengli entry, and true does the reverse.
            if (this.gameObject.name == "SettlementMenu")
            {
                if (!ADInstance.Instance.Isaccomplish)
                {
                    for (int i = 0; i < Shibai.Length; i++)
                    {
                        Shibai[i].SetActive(true);
                    }
                    for (int i = 0; i < Shengli.Length; i++)
                    {
                        Shengli[i].SetActive(false);
                    }
                }
                else
                {
                    for (int i = 0; i < Shibai.Length; i++)
                    {
                        Shibai[i].SetActive(false);
                    }
                    for (int i = 0; i < Shengli.Length; i++)
                    {
                        Shengli[i].SetActive(true);
                    }
                }
            }
            if (this.gameObject.name == "ExitingToMainMenu") {
                ADManager.Instance.OpenAd("pause");

            }
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>DataContextRegister" + this.gameObject.name);

            if (this.gameObject.name == "InGameMenu")
            {
                // The child path must exist under this transform. Find returns null otherwise, and
                // reading .gameObject would then throw.
                Skip = transform.Find("Content/ButtonContent/Container/Skip1").gameObject;
                // The button is hidden first and then shown only when IsPass_mfzs is true, so each
                // enable reflects the current flag.
                Skip.SetActive(false);
                Debug.Log("关闭关卡跳过按钮");

                if (ADInstance.Instance.IsPass_mfzs)
                {
                    Skip.SetActive(true);
                }

            }
            if (this.gameObject.name == "AvatarMessageBox")
            {
                ViewAdsButton = transform.Find("Content/Bg/Button/ViewAdsButton").gameObject;
                CanBuyAvatar = transform.Find("Content/Bg/Button/CanBuyAvatar").gameObject;
                CanBuyAvatarForViewAds = transform.Find("Content/Bg/Button/CanBuyAvatarForViewAds").gameObject;
                // These are the defaults when IsSkin is false, with only CanBuyAvatarForViewAds
                // shown. When IsSkin is true, ViewAdsButton and CanBuyAvatar are shown instead.
                ViewAdsButton.SetActive(false);
                CanBuyAvatar.SetActive(false);
                CanBuyAvatarForViewAds.SetActive(true);
                if (ADInstance.Instance.IsSkin)
                {
                    ViewAdsButton.SetActive(true);
                    CanBuyAvatar.SetActive(true);
                    CanBuyAvatarForViewAds.SetActive(false);
                }
                Debug.Log("获得跳过按钮");

            }
            // SettlementMenu runs both this block and the Shengli/Shibai block above, so both
            // parts are refreshed on every enable.
            if (this.gameObject.name == "SettlementMenu") {

                WinButtonPanel = transform.Find("Content/NormalTimeSettlement/WinButtonPanel").gameObject;
                DoubleRewardButton = transform.Find("Content/NormalTimeSettlement/WinButtonPanel/DoubleRewardButton").gameObject;
                PurchaseAvatarButton = transform.Find("Content/NormalTimeSettlement/WinButtonPanel/PurchaseAvatarButton").gameObject;

                LoseButtonPanel = transform.Find("Content/NormalTimeSettlement/LoseButtonPanel").gameObject;

                Container = transform.Find("Content/NormalTimeSettlement/LoseButtonPanel/Container").gameObject;
                PurchaseAvatarButton1 = transform.Find("Content/NormalTimeSettlement/LoseButtonPanel/PurchaseAvatarButton").gameObject;

                // Everything is hidden first, so what stays visible depends only on the current
                // flags and not on an earlier enable.
                WinButtonPanel.SetActive(false);
                LoseButtonPanel.SetActive(false);

                DoubleRewardButton.SetActive(false);
                PurchaseAvatarButton.SetActive(false);

                Container.SetActive(false);
                PurchaseAvatarButton1.SetActive(false);

                Debug.Log(ADInstance.Instance.IsWin + "状态");
                // Example: IsWin true, IsDouble_fail false and IsSkin true show WinButtonPanel
                // with only PurchaseAvatarButton. IsWin false, IsSkin false and IsPass_mfzs true
                // show LoseButtonPanel with only Container.
                if (ADInstance.Instance.IsWin)
                {
                    Debug.Log("显示双倍按钮");

                    WinButtonPanel.SetActive(true);
                    if (ADInstance.Instance.IsDouble_fail)
                    {
                        DoubleRewardButton.SetActive(true);
                    }
                    if (ADInstance.Instance.IsSkin)
                    {
                        PurchaseAvatarButton.SetActive(true);
                    }
                }
                else
                {
                    Debug.Log("显示跳过关卡");

                    LoseButtonPanel.SetActive(true);

                    if (ADInstance.Instance.IsSkin)
                    {
                        PurchaseAvatarButton1.SetActive(true);
                    }
                    if (ADInstance.Instance.IsPass_mfzs)
                    {
                        Container.SetActive(true);
                    }
                }
            }
            // HoleMask is looked up only for these two menus, and it is the object that the
            // "setPanel" event toggles.
            if (this.gameObject.name == "MainMenu") {
                HoleMask = transform.Find("Panel").gameObject;
            }
            if (this.gameObject.name == "LevelChooseMenu")
            {
                HoleMask = transform.Find("Panel").gameObject;
            }
        }

        private void Start()
        {
        }
    }
}
