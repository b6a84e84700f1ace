/*
 * Registers and unregisters data-binding sources with BindingManager.Instance, doing nothing when
 * the source or the manager is null. AddSource also skips a name that already has a source, so the
 * first registration wins.
 */
using UnityEngine;

using Gravity.DataBinding;

public class BindUtility
{
	public static void AddSource(object source, string name)
	{
		if (source == null)
			return;

		BindingManager manager = BindingManager.Instance;
		if (manager == null)
			return;

		if (manager.GetSource(name) != null)
			return;

		manager.AddSource(source, name);
	}

	public static void RemoveSource(object source)
	{
		if (source == null)
			return;

		BindingManager manager = BindingManager.Instance;
		if (manager == null)
			return;

		manager.RemoveSource(source);
	}
}
