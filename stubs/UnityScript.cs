// Stand-in for the UnityScript and Boo runtime that the decompiled scripts call:
// UnityScript.Lang.Array, UnityScript.Lang.UnityRuntimeServices and Boo.Lang.Runtime.RuntimeServices.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		List<object> items = new List<object>();
		public int length { get { return items.Count; } }
		public object this[int index]
		{
			get { return items[index]; }
			set { if (index == items.Count) items.Add(value); else items[index] = value; }
		}
		public void Push(object value) { items.Add(value); }
		public void Add(object value) { items.Add(value); }
		public void Remove(object obj) { items.Remove(obj); }
		public IEnumerator GetEnumerator() { return items.ToArray().GetEnumerator(); }
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }
		/// <summary>Writes an item back into a collection of values; the items here are references, so nothing to write.</summary>
		public static void Update(IEnumerator e, object newValue) { }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>
		/// Returns the value unconverted here, unlike Boo's runtime, which converts it to toType.
		/// </summary>
		public static object Coerce(object value, Type toType) { return value; }
	}
}
