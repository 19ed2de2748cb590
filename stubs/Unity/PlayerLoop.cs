// Stand-in for Unity's player loop: the host runs one frame at a time and can clear the scene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;

        /// <summary>True while a web request is on its way or a tween plays.</summary>
        public static bool Busy => Networking.UnityWebRequest.inFlight > 0 || LeanTween.Playing;

        /// <summary>One frame: Start for new behaviours, Update, the coroutines whose wait is over, the tweens.</summary>
        public static void RunFrame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.isOn && !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.isOn))
            {
                behaviour.Call("Update");
            }
            foreach (Coroutine coroutine in coroutines.ToList().Where(c => c.Ready))
            {
                coroutine.Step();
            }
            coroutines.RemoveAll(c => c.done);
            LeanTween.Step(deltaTime);
        }

        /// <summary>Destroys every object and forgets what the old scene left behind, so the next scene starts fresh.</summary>
        public static void DestroyAll()
        {
            objects.Where(o => o.transform.parent == null).ToList().ForEach(o => o.DestroyTree());
            objects.Clear();
            coroutines.Clear();
            LeanTween.Clear();
            RemoteSettings.Reset();
            Time.time = 0;
        }
    }
}
