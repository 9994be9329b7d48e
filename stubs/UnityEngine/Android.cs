// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI): it keeps
// java.lang.String and java.util.HashMap objects and writes every other static call as one console line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct jvalue
	{
		public IntPtr l;
	}

	public class AndroidJavaObject : IDisposable
	{
		static readonly List<object> handles = new List<object> { null };

		readonly string className;
		readonly object value;
		readonly IntPtr handle;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (className == "java.lang.String") {
				value = args[0];
			} else if (className == "java.util.HashMap") {
				value = new Dictionary<string, string>();
			}
			handle = Handle(this);
		}

		internal static IntPtr Handle(object o)
		{
			handles.Add(o);
			return new IntPtr(handles.Count - 1);
		}

		internal static object Target(IntPtr handle) { return handles[handle.ToInt32()]; }

		public IntPtr GetRawObject() { return handle; }
		public IntPtr GetRawClass() { return Handle(className); }

		public T GetStatic<T>(string fieldName)
		{
			return (T)(object)new AndroidJavaObject(className + "." + fieldName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Console.WriteLine(string.Format("{0}.{1}({2})", className, methodName, string.Join(", ", args.Select(Show))));
		}

		/// <summary>AndroidJNI's put on a HashMap.</summary>
		internal void Put(AndroidJavaObject key, AndroidJavaObject v)
		{
			((Dictionary<string, string>)value)[(string)key.value] = (string)v.value;
		}

		static string Show(object arg)
		{
			AndroidJavaObject o = arg as AndroidJavaObject;
			if (o == null) {
				return arg is string ? "\"" + arg + "\"" : Convert.ToString(arg);
			}
			Dictionary<string, string> map = o.value as Dictionary<string, string>;
			if (map != null) {
				return "{" + string.Join(", ", map.Select(p => p.Key + "=" + p.Value)) + "}";
			}
			return o.value != null ? "\"" + o.value + "\"" : o.className;
		}

		/// <summary>
		/// Empty in this stub; Unity's Dispose releases the reference to the Java object.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			// Ignores the class and the signature and never fails; Unity looks the method up
			// through JNI.
			return AndroidJavaObject.Handle(methodName);
		}

		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			return args.Select(a => new jvalue { l = ((AndroidJavaObject)a).GetRawObject() }).ToArray();
		}
	}

	public static class AndroidJNI
	{
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			AndroidJavaObject target = (AndroidJavaObject)AndroidJavaObject.Target(obj);
			if ((string)AndroidJavaObject.Target(methodID) == "put") {
				target.Put((AndroidJavaObject)AndroidJavaObject.Target(args[0].l), (AndroidJavaObject)AndroidJavaObject.Target(args[1].l));
			}
			// Always zero here, while Unity's call returns a reference to the Java method's
			// result.
			return IntPtr.Zero;
		}
	}
}
