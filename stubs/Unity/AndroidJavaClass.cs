// Stand-in for UnityEngine.AndroidJavaClass: there is no Android runtime here, so it throws.
using System;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className)
        {
            throw new PlatformNotSupportedException("No Android runtime: " + className);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            throw new PlatformNotSupportedException(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new PlatformNotSupportedException(methodName);
        }
    }
}
