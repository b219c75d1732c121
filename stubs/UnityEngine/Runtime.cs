// Stand-in for the engine's script runtime that converted scripts call: UnityScript.Lang's Array.
// Only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	// The script runtime's dynamic array.
	public class Array : IEnumerable
	{
		List<object> items = new List<object>();

		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }

		public void push(object value) { items.Add(value); }
		public void Push(object value) { items.Add(value); }
		public void Add(object value) { items.Add(value); }

		public object pop()
		{
			object last = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return last;
		}

		public void Sort() { items.Sort((a, b) => string.CompareOrdinal(Convert.ToString(a), Convert.ToString(b))); }

		public IEnumerator GetEnumerator() { return new List<object>(items).GetEnumerator(); }
	}
}
