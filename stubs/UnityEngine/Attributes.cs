// Stand-in for the Unity engine (UnityEngine): the attributes the game's scripts carry.
using System;

namespace UnityEngine
{
    // A private field the scene sets (it also gets a blank placeholder when left null).
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
