/*
 * Connects a UI Button to an ICommand found at path through the binding system. Start binds path
 * to the write-only Command property and hooks the click. Each frame, Update keeps the button's
 * interactable flag equal to CanExecute and fires interactableEvent when it changes. A click runs
 * the command only if it can execute at that moment, and OnDestroy unhooks the click and removes
 * the binding.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Gravity.DataBinding
{
    [Binder]
    [RequireComponent(typeof(Button))]
    [AddComponentMenu("Gravity/DataBinding/Binder/UI/Button Binder")]
    public class ButtonBinder : MonoBehaviour
    {
        public string path;

        [SerializeField]
        ButtonInteractableEvent interactableEvent = new ButtonInteractableEvent();

        private Button button;

        private Binding binding;
        private IDataContext dataContext;

        private ICommand command;

        public ICommand Command
        {
            set
            {
                command = value;
            }
        }

        void Start()
        {
            button = GetComponent<Button>();
            if (button == null)
            {
                Debug.LogError("Require Button Component", gameObject);
                return;
            }
            CreateBinding();
            button.onClick.AddListener(OnButtonClick);
        }

        void OnDestroy()
        {
            if (button != null)
            {
                button.onClick.RemoveListener(OnButtonClick);
            }
            BindingUtility.RemoveBinding(binding, dataContext);
        }

        void Update()
        {
            // Nothing changes until the binding is bound and a command has arrived, so until then
            // the button keeps the interactable state it already has.
            if (binding.IsBound && command != null)
            {
                bool hasInteractable = button.interactable;
                bool canExecute = command.CanExecute();
                // interactableEvent fires only on a change, not every frame, for example once when
                // CanExecute goes from true to false.
                if (hasInteractable != canExecute)
                {
                    button.interactable = canExecute;
                    interactableEvent.Invoke();
                }
            }
        }

        void OnButtonClick()
        {
            Debug.Log("点击到了按钮" + path);
            // Certain exact path strings update ADInstance fields before the command check, so
            // these side effects happen even when the command can't execute.
            if (path== "OnClickCurrentLevel")
            {
                Debug.Log("开始游戏");
                ADInstance.Instance.IsExit = true;

                ADInstance.Instance.TimeNum = "";
            }
            else if (path == "OnClickConfirmInGameBox")
            {
                Debug.Log("返回开始主界面");
                ADInstance.Instance.IsExit = false;
            }
            else if (path == "OnClickNextLevel")
            {
                ADInstance.Instance.TimeNum = "";
            }
            else if (path== "LevelChooseButton")
            {
                Debug.Log("\\\\\\\\");
                ADInstance.Instance.IsExit = false;
            }

            // CanExecute is checked again at click time, since it may have changed since the last
            // Update.
            if (binding.IsBound && command != null)
            {
                if (command.CanExecute())
                {
                    command.Execute();
                }
            }
        }

        private void CreateBinding()
        {
            binding = new Binding(path, this, "Command");
            binding.Flags = Binding.ControlFlags.ResetTargetValue;
            BindingUtility.AddBinding(binding, transform, out dataContext);
        }

        [Serializable]
        public class ButtonInteractableEvent : UnityEvent
        {
        }
    }
}
