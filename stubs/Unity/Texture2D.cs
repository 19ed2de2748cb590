// Stand-in for UnityEngine.Texture2D: nothing is drawn here, LoadImage reads a PNG's size.
using System;
using System.Buffers.Binary;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; private set; }

        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Takes PNG bytes; false, and the size kept, for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(signature))
            {
                return false;
            }
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }
}
