// Stand-in for UnityEngine.SerializeField: a marker attribute (the game also puts it on a class).
using System;

namespace UnityEngine {
    public sealed class SerializeField : Attribute {
    }
}
