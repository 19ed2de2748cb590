// Stand-in for UnityEngine.SystemInfo: a device id that stays the same on one machine.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; } = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id") : Environment.MachineName))).ToLowerInvariant();
    }
}
