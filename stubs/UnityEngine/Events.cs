// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent with runtime listeners and the persistent (inspector) calls a clone keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Listeners are called persistent calls first, then runtime ones in the order added; the list is
	/// taken when Invoke starts, and a listener whose target object is destroyed is skipped, as in Unity.
	/// Runtime listeners are not serialized, so Instantiate gives the clone none; the persistent calls
	/// (what Unity's inspector wires) are serialized and follow the clone.
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		[Serializable]
		internal class PersistentCall
		{
			public Object target;
			public string methodName;
			public object argument;
		}

		[NonSerialized] private List<Delegate> m_listeners = new List<Delegate>();
		[SerializeField] private List<PersistentCall> m_persistentCalls = new List<PersistentCall>();

		private List<Delegate> Listeners { get { return m_listeners ?? (m_listeners = new List<Delegate>()); } }

		/// <summary>
		/// Engine/host hook: a call as Unity's inspector makes it, a public method on target found by name. It gets
		/// argument when one is given, else the event's own argument when the method takes it, else nothing.
		/// </summary>
		internal void AddPersistentListener(Object target, string methodName, object argument = null)
		{
			if (m_persistentCalls == null) m_persistentCalls = new List<PersistentCall>();
			m_persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}

		private protected void AddDelegate(Delegate listener) { Listeners.Add(listener); }
		private protected void RemoveDelegate(Delegate listener) { Listeners.RemoveAll(call => call.Equals(listener)); }

		private protected void InvokeCalls(object[] args, Type[] argTypes, Action<Delegate> invokeListener)
		{
			PersistentCall[] calls = m_persistentCalls != null ? m_persistentCalls.ToArray() : new PersistentCall[0];
			Delegate[] listeners = Listeners.ToArray();
			foreach (PersistentCall call in calls)
			{
				if (!call.target) continue;
				object[] callArgs = call.argument != null ? new[] { call.argument } : args;
				MethodInfo method = FindMethod(call.target.GetType(), call.methodName, call.argument != null ? new[] { call.argument.GetType() } : argTypes);
				if (method == null && call.argument == null)
				{
					callArgs = new object[0];
					method = FindMethod(call.target.GetType(), call.methodName, Type.EmptyTypes);
				}
				if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
				try
				{
					method.Invoke(call.target, callArgs);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			foreach (Delegate listener in listeners)
			{
				if (listener.Target is Object target && !target) continue;
				invokeListener(listener);
			}
		}

		private static MethodInfo FindMethod(Type type, string name, Type[] argTypes)
		{
			return type.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(method => method.Name == name
				&& method.GetParameters().Length == argTypes.Length
				&& method.GetParameters().Select((parameter, i) => parameter.ParameterType.IsAssignableFrom(argTypes[i])).All(match => match));
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddDelegate(call); }
		public void RemoveListener(UnityAction call) { RemoveDelegate(call); }
		public void Invoke() { InvokeCalls(new object[0], Type.EmptyTypes, listener => ((UnityAction)listener)()); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }

		public void Invoke(T0 arg0)
		{
			InvokeCalls(new object[] { arg0 }, new[] { typeof(T0) }, listener => ((UnityAction<T0>)listener)(arg0));
		}
	}
}
