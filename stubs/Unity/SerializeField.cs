// Stand-in for UnityEngine.SerializeField: a non-public field the serializer keeps.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
