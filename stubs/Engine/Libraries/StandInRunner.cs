// Stand-in support: the hidden object whose Update runs the outside-library stand-ins (tweens, deferred callbacks).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    sealed class StandInRunner : MonoBehaviour
    {
        static StandInRunner current;
        static readonly List<Action> later = new List<Action>();

        internal static void Ensure()
        {
            if (current) return;
            var go = new GameObject("StandInRunner");
            DontDestroyOnLoad(go);
            current = go.AddComponent<StandInRunner>();
        }

        /// <summary>Runs the action in the next frame's Update, as an outside library's callback would come.</summary>
        internal static void Defer(Action action) { Ensure(); later.Add(action); }

        internal static void Clear() { later.Clear(); }

        void Update()
        {
            Action[] now = later.ToArray();
            later.Clear();
            foreach (Action a in now) a();
            LeanTween.Step();
        }
    }
}
