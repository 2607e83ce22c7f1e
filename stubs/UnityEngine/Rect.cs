// Stand-in for the Unity engine (UnityEngine): a rectangle (x, y, width, height).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Public fields here; in Unity x, y, width and height are properties.
    /// </summary>
    public struct Rect : IEquatable<Rect>
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// == goes through Equals, which uses float.Equals, so two rectangles with NaN in the same
        /// field compare equal here, unlike Unity, whose == compares each field with float ==.
        /// </summary>
        public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
        public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }

        public bool Equals(Rect other) { return x.Equals(other.x) && y.Equals(other.y) && width.Equals(other.width) && height.Equals(other.height); }
        public override bool Equals(object other) { return other is Rect && Equals((Rect)other); }
        public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }
    }
}
