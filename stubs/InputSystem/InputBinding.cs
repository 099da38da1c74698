// Stand-in for UnityEngine.InputSystem.InputBinding (Input System package): a plain working replacement.
// A binding names a control by path; an override path (null = none, "" = bound to nothing) replaces it.
using System;

namespace UnityEngine.InputSystem
{
    public struct InputBinding
    {
        [Flags]
        public enum DisplayStringOptions
        {
            DontIncludeInteractions = 1 << 0
        }

        public Guid id { get; set; }
        public string name { get; set; }
        public string path { get; set; }
        public string overridePath { get; set; }
        public string interactions { get; set; }
        public string groups { get; set; }
        // The name of the action the binding belongs to.
        public string action { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }

        public string effectivePath => overridePath ?? path;

        public override string ToString()
        {
            return (action ?? "") + ":" + effectivePath;
        }
    }
}
