// Stand-in for UnityScript.Lang.Array, the script runtime's list that the game still uses.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		List<object> items = new List<object>();

		public void Add(object item) { items.Add(item); }

		// Copies the items into a typed array, e.g. ProblemEvent[].
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) result.SetValue(items[i], i);
			return result;
		}
	}
}
