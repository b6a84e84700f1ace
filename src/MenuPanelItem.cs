/*
 * Binds the ICommand found at exitCommandPath in the data context reached from contextPoint.
 * OnPhysicExit runs that command only while the binding is live and the command can execute; an
 * empty path turns the whole component off.
 */
using System;
using Gravity.DataBinding;
using UnityEngine;

[Binder]
public class MenuPanelItem : MonoBehaviour {
	public bool supportPhysicExit = false;
	public Transform contextPoint ;
	public string exitCommandPath;

	private Binding binding;
	private IDataContext dataContext;
	private ICommand command;

	public ICommand Command {
		set {
			command = value;
		}
	}
	
	private void Start() {
		CreateBinding();
	}

	private void OnDestroy () {
		if(string.IsNullOrEmpty(exitCommandPath) || binding == null) {
			return;
		}
		
		// Guard so RemoveBinding runs only for a binding that was made.
		binding.RemoveBinding(dataContext);
	}

	private void CreateBinding() {
		if(string.IsNullOrEmpty(exitCommandPath)) {
			return;
		}

		binding = new Binding(exitCommandPath, this, "Command");
        binding.Flags = Binding.ControlFlags.ResetTargetValue;
        
        if(contextPoint == null) {
            contextPoint = this.transform;
        }

        binding.AddBinding(contextPoint, out dataContext);
	}

	public void OnPhysicExit() {
		if(binding == null) {
			return;
		}

		if(binding.IsBound && command!=null && command.CanExecute()) {
			command.Execute();
		}
	}
}
