// Stand-in for the Firebase.InstanceId plug-in (push service): each request gives a new random push token.
using System;
using System.Threading.Tasks;

namespace Firebase.InstanceId
{
    public class FirebaseInstanceId
    {
        public static FirebaseInstanceId DefaultInstance { get; } = new FirebaseInstanceId();

        public Task<string> GetTokenAsync()
        {
            return Task.FromResult(Guid.NewGuid().ToString("N"));
        }
    }
}
