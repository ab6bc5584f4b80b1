// Stands in for the Unity engine: UnityEngine.AndroidJavaObject (there is no Java VM off Android, so it cannot be built).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			throw new PlatformNotSupportedException("AndroidJavaObject " + className + " exists only on Android.");
		}

		public void Call(string methodName, params object[] args) { }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
	}
}
