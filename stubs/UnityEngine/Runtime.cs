// Stand-in for the engine's script runtime that converted scripts call: Boo.Lang.Runtime's
// RuntimeServices and UnityScript.Lang's Array, UnityRuntimeServices and UnityBuiltins. Only what
// the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		static bool IsNumber(object o) { return o is int || o is float || o is double || o is long || o is short || o is byte; }

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is UnityEngine.Object) return (UnityEngine.Object)value;
			if (IsNumber(value)) return Convert.ToDouble(value) != 0;
			if (value is string) return ((string)value).Length > 0;
			return true;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (IsNumber(value) && toType.IsPrimitive) return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot convert " + value.GetType() + " to " + toType);
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object) return (lhs as UnityEngine.Object) == (rhs as UnityEngine.Object);
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		public static object GetProperty(object target, string name)
		{
			PropertyInfo p = target.GetType().GetProperty(name);
			if (p != null) return p.GetValue(target, null);
			FieldInfo f = target.GetType().GetField(name);
			if (f != null) return f.GetValue(target);
			throw new MissingMemberException(target.GetType().Name, name);
		}

		// Numbers are converted to the member's type.
		public static object SetProperty(object target, string name, object value)
		{
			PropertyInfo p = target.GetType().GetProperty(name);
			FieldInfo f = p == null ? target.GetType().GetField(name) : null;
			if (p == null && f == null) throw new MissingMemberException(target.GetType().Name, name);
			Type type = p != null ? p.PropertyType : f.FieldType;
			object converted = Coerce(value, type);
			if (p != null) p.SetValue(target, converted, null);
			else f.SetValue(target, converted);
			return value;
		}

		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }

		// A negative index counts from the end.
		public static int NormalizeArrayIndex(Array array, int index) { return index < 0 ? index + array.Length : index; }

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			foreach (Type t in new Type[] { lhs.GetType(), rhs.GetType() })
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name == operatorName && ps.Length == 2 && ps[0].ParameterType.IsInstanceOfType(lhs) && ps[1].ParameterType.IsInstanceOfType(rhs))
						return m.Invoke(null, new object[] { lhs, rhs });
				}
			throw new MissingMethodException(lhs.GetType().Name, operatorName);
		}
	}
}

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

	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(float value) { return (int)value; }
	}
}
