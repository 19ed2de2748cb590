// Stand-in for the Facebook.Unity plug-in (a sign-in service): Init answers at once, a login answers with a fresh access token.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            callback(new LoginResult(new AccessToken(Guid.NewGuid().ToString("N"))));
        }
    }
}
