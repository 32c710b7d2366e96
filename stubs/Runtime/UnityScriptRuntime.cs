// Stand-in for the UnityScript runtime that the game's scripts were converted from: UnityScript's
// dynamic Array and UnityRuntimeServices, with the members the scripts call, done with plain
// reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static object GetProperty(object target, string name)
        {
            var type = target.GetType();
            var field = type.GetField(name, Members);
            return field != null ? field.GetValue(target) : type.GetProperty(name, Members).GetValue(target);
        }

        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            // The method is chosen as the first with this name and argument count, and
            // scriptBaseType is ignored. The UnityScript runtime instead resolves the call
            // dynamically from the arguments' types.
            var method = target.GetType().GetMethods(Members)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length);
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
    }
}
