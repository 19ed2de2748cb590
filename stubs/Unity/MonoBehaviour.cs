// Stand-in for UnityEngine.MonoBehaviour: lifecycle state, coroutines and calls by method name.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool isOn;
        internal bool started;

        /// <summary>Runs the routine to its first yield now, then on the frame loop; refused on an inactive object, as in Unity.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            PlayerLoop.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.coroutines.Where(c => c.owner == this && c.routine == routine).ToList().ForEach(c => c.done = true);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.coroutines.Where(c => c.owner == this).ToList().ForEach(c => c.done = true);
        }

        /// <summary>Calls the instance method of that name, public or not, that takes the given arguments; an exception is logged, as Unity does.</summary>
        internal void Call(string methodName, params object[] args)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(this, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    return;
                }
            }
        }
    }
}
