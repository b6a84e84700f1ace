/*
 * Maps two keys to a value through nested dictionaries. Reading the indexer with an unknown outer
 * key inserts an empty inner dictionary, while the two-key ContainsKey checks without adding
 * anything.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
	public new Dictionary<T2, T3> this[T1 key]
	{
		get
		{
			if (!base.ContainsKey(key))
				base.Add(key, new Dictionary<T2, T3>());

			Dictionary<T2, T3> ret;
			base.TryGetValue(key, out ret);
			return ret;
		}
	}

	public bool ContainsKey(T1 key1, T2 key2)
	{
		Dictionary<T2, T3> ret;

		base.TryGetValue(key1, out ret);

		if (ret == null)
		{
			return false;
		}

		return ret.ContainsKey(key2);
	}
}
