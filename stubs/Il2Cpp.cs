// Stand-in for the Il2Cpp interop (Unhollower and the Il2CppSystem types it generates). Here
// every object is a managed one, so the wrappers hand on to their .NET counterparts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Il2CppSystem
{
    public class Action<T>
    {
        private readonly System.Action<T> call;
        public Action(System.Action<T> call) { this.call = call; }
        public static implicit operator Action<T>(System.Action<T> call) => new Action<T>(call);
        public void Invoke(T value) => call(value);
    }
}

namespace Il2CppSystem.Collections.Generic
{
    public class List<T> : IEnumerable<T>
    {
        private readonly System.Collections.Generic.List<T> items;
        public List() { items = new System.Collections.Generic.List<T>(); }
        public List(IEnumerable<T> source) { items = source.ToList(); }
        public int Count => items.Count;
        public void Add(T item) => items.Add(item);
        public List<T> FindAll(Func<T, bool> match) => new List<T>(items.Where(match));
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

// Imported by Patch_UnitActionRoleChat.cs; nothing in it is used.
namespace Il2CppSystem.Text
{
    public class StringBuilder { }
}

namespace UnhollowerBaseLib
{
    public class Il2CppObjectBase
    {
        /// <summary>Views the object as the given derived type.</summary>
        public T Cast<T>() where T : Il2CppObjectBase => (T)this;
    }
}

// Imported by Example.cs; nothing in it is used.
namespace UnhollowerBaseLib.Attributes
{
    public class HideFromIl2CppAttribute : Attribute { }
}

// Imported by Example.cs; nothing in it is used.
namespace UnhollowerBaseLib.Runtime
{
    public static class UnityVersionHandler { }
}

namespace UnhollowerRuntimeLib
{
    public static class ClassInjector
    {
        /// <summary>There is no Il2Cpp domain here: a managed type needs no registering.</summary>
        public static void RegisterTypeInIl2Cpp<T>() { }
    }
}
