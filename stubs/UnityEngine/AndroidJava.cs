// Stand-in for the Unity engine's bridge to Java (AndroidJavaClass/Object/Proxy): calls go by Java class name to the .NET stand-in registered for it; a call to an unregistered class is logged and gives the default value.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

		/// <summary>The stand-in: a Type for a class's statics, or an object.</summary>
		internal readonly object m_Target;
		internal readonly string m_ClassName;

		internal AndroidJavaObject(string className, object target)
		{
			m_ClassName = className;
			m_Target = target;
		}

		public override string ToString()
		{
			return m_Target is AndroidJavaObject || m_Target == null || m_Target is Type ? m_ClassName : m_Target.ToString();
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Convert<T>(Invoke(methodName, args));
		}

		public void Dispose()
		{
		}

		protected object Invoke(string methodName, object[] args)
		{
			if (m_Target == null)
			{
				Debug.Log("AndroidJava: no stand-in is registered for " + m_ClassName + "; " + methodName + " is not called.");
				return null;
			}
			Type type = m_Target as Type ?? m_Target.GetType();
			object instance = m_Target is Type ? null : m_Target;
			args = args ?? new object[0];
			foreach (MethodInfo m in type.GetMethods(Members).Where(m => m.Name == methodName && m.GetParameters().Length == args.Length && (instance != null || m.IsStatic)))
			{
				object[] converted;
				if (TryArguments(m.GetParameters(), args, out converted))
				{
					try
					{
						return m.Invoke(m.IsStatic ? null : instance, converted);
					}
					catch (TargetInvocationException e)
					{
						throw e.InnerException;
					}
				}
			}
			throw new MissingMethodException(m_ClassName, methodName);
		}

		protected object Read(string fieldName)
		{
			if (m_Target == null)
			{
				Debug.Log("AndroidJava: no stand-in is registered for " + m_ClassName + "; " + fieldName + " is not read.");
				return null;
			}
			Type type = m_Target as Type ?? m_Target.GetType();
			object instance = m_Target is Type ? null : m_Target;
			FieldInfo f = type.GetField(fieldName, Members);
			if (f != null)
			{
				return f.GetValue(f.IsStatic ? null : instance);
			}
			PropertyInfo p = type.GetProperty(fieldName, Members);
			if (p != null)
			{
				return p.GetValue(p.GetMethod.IsStatic ? null : instance);
			}
			throw new MissingFieldException(m_ClassName, fieldName);
		}

		/// <summary>Arguments go as they are; a Java object whose stand-in fits the parameter goes as its stand-in.</summary>
		static bool TryArguments(ParameterInfo[] parameters, object[] args, out object[] converted)
		{
			converted = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				Type want = parameters[i].ParameterType;
				object arg = args[i];
				if (arg != null && !want.IsInstanceOfType(arg) && arg is AndroidJavaObject j && want.IsInstanceOfType(j.m_Target))
				{
					arg = j.m_Target;
				}
				if (arg == null ? want.IsValueType : !want.IsInstanceOfType(arg))
				{
					return false;
				}
				converted[i] = arg;
			}
			return true;
		}

		/// <summary>A .NET stand-in asked for as a Java object comes wrapped, so calls on it go to it.</summary>
		protected static T Convert<T>(object value)
		{
			if (value == null)
			{
				return default(T);
			}
			if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(value.GetType().FullName, value);
			}
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		static readonly Dictionary<string, object> s_StandIns = new Dictionary<string, object>();

		/// <summary>Registers the stand-in for a Java class: a Type whose static members answer, or an object whose members answer.</summary>
		public static void Register(string javaClassName, object standIn)
		{
			s_StandIns[javaClassName] = standIn;
		}

		static object StandIn(string className)
		{
			object standIn;
			return s_StandIns.TryGetValue(className, out standIn) ? standIn : null;
		}

		public AndroidJavaClass(string className) : base(className, StandIn(className))
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Convert<T>(Invoke(methodName, args));
		}

		public T GetStatic<T>(string fieldName)
		{
			return Convert<T>(Read(fieldName));
		}
	}

	/// <summary>A .NET object that Java calls back through the interface it names; a stand-in calls its methods directly.</summary>
	public class AndroidJavaProxy
	{
		internal readonly string m_JavaInterface;

		public AndroidJavaProxy(string javaInterface)
		{
			m_JavaInterface = javaInterface;
		}
	}
}
