// Stand-in for the UnityScript runtime that the game's scripts were converted from: Boo's
// RuntimeServices, UnityScript's dynamic Array and UnityRuntimeServices, with the members the scripts
// call, done with plain reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void SetProperty(object target, string name, object value)
        {
            var type = target.GetType();
            var field = type.GetField(name, Members);
            if (field != null) field.SetValue(target, Coerce(value, field.FieldType));
            else type.GetProperty(name, Members).SetValue(target, Coerce(value, type.GetProperty(name, Members).PropertyType));
        }

        public static object GetProperty(object target, string name)
        {
            var type = target.GetType();
            var field = type.GetField(name, Members);
            return field != null ? field.GetValue(target) : type.GetProperty(name, Members).GetValue(target);
        }

        public static string op_Addition(string a, string b) => a + b;

        public static bool EqualityOperator(object a, object b)
        {
            if (a is UnityEngine.Object || b is UnityEngine.Object) return (a as UnityEngine.Object) == (b as UnityEngine.Object);
            return Equals(a, b);
        }

        public static object Coerce(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.ToObject(type, value);
            return Convert.ChangeType(value, type);
        }

        public static int UnboxInt32(object value) => Convert.ToInt32(value);
    }
}

namespace UnityScript.Lang
{
    /// <summary>UnityScript's growable, untyped array.</summary>
    public class Array : IEnumerable
    {
        readonly List<object> items;
        public Array() { items = new List<object>(); }
        public Array(int length) { items = new List<object>(new object[length]); }
        public Array(params object[] values) { items = new List<object>(values); }

        public int length => items.Count;
        public object this[int index] { get => items[index]; set => items[index] = value; }
        public void Add(object value) => items.Add(value);
        public void RemoveAt(int index) => items.RemoveAt(index);
        public void Sort() => items.Sort(Comparer<object>.Default);
        public string Join(string separator) => string.Join(separator, items);
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();
    }

    public static class UnityRuntimeServices
    {
        public static object GetProperty(object target, string name) => Boo.Lang.Runtime.RuntimeServices.GetProperty(target, name);

        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length);
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static IEnumerator GetEnumerator(object value) => ((IEnumerable)value).GetEnumerator();
    }
}
