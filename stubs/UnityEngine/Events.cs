// Stand-in for UnityEngine.Events: UnityEvent with runtime listeners and the inspector's persistent
// calls (a target object, a public method by name and an optional static argument), which
// Instantiate copies and points at the copy. Plain, not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        private readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>Host feed: the wiring the inspector would hold. Without an argument the event's own
        /// value, if any, is passed.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        internal void CopyPersistent(UnityEventBase from, Func<Object, Object> remap)
        {
            foreach (PersistentCall call in from.persistentCalls)
                persistentCalls.Add(new PersistentCall { target = remap(call.target), methodName = call.methodName, argument = call.argument });
        }

        protected void InvokePersistent(object[] dynamicArguments)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (!call.target) continue;
                // A persistent call with no static argument on UnityEvent<T0> can only match a
                // method taking one parameter, so a parameterless method wired this way makes
                // First throw; Unity also lets such events call parameterless methods.
                object[] arguments = call.argument != null ? new[] { call.argument } : dynamicArguments;
                MethodInfo method = call.target.GetType().GetMethods()
                    .First(m => m.Name == call.methodName && m.GetParameters().Length == arguments.Length);
                try { method.Invoke(call.target, arguments.Select((a, i) => Convert.ChangeType(a, method.GetParameters()[i].ParameterType)).ToArray()); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        private sealed class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}
