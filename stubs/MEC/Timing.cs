// Small replacement for More Effective Coroutines (MEC, namespace MovementEffects): runs
// IEnumerator<float> coroutines on the host's frames (UnityEngine.Engine.Tick).
// A yielded value is the local time to wait until, as in MEC: 0 or anything not ahead of
// LocalTime continues on the next frame; WaitForSeconds gives LocalTime + seconds (scaled time).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public struct CoroutineHandle : IEquatable<CoroutineHandle>
    {
        internal readonly int Id;

        internal CoroutineHandle(int id)
        {
            Id = id;
        }

        public bool IsValid { get { return Id != 0; } }

        public bool Equals(CoroutineHandle other) { return Id == other.Id; }
        public override bool Equals(object other) { return other is CoroutineHandle && Equals((CoroutineHandle)other); }
        public override int GetHashCode() { return Id; }
        public static bool operator ==(CoroutineHandle a, CoroutineHandle b) { return a.Id == b.Id; }
        public static bool operator !=(CoroutineHandle a, CoroutineHandle b) { return a.Id != b.Id; }
    }

    /// <summary>
    /// Unlike MEC, whose Timing is a MonoBehaviour that steps coroutines from its own Update, this
    /// runner is a static class. It advances only when Engine.Tick fires, and it hooks that event
    /// on the first successful RunCoroutine.
    /// </summary>
    public static class Timing
    {
        private class Running
        {
            public CoroutineHandle Handle;
            public IEnumerator<float> Routine;
            public string Tag;
            public float WaitUntil;
            public int StartedOnFrame;
            public bool Killed;
        }

        private static readonly List<Running> _running = new List<Running>();
        private static int _nextId;
        private static bool _hooked;

        /// <summary>Scaled seconds counted by this runner; WaitForSeconds is measured against it.</summary>
        public static float LocalTime { get; private set; }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            return RunCoroutine(coroutine, null);
        }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, string tag)
        {
            if (coroutine == null)
                return new CoroutineHandle();

            Hook();
            var running = new Running {
                Handle = new CoroutineHandle(++_nextId),
                Routine = coroutine,
                Tag = tag,
                StartedOnFrame = Time.frameCount
            };
            _running.Add(running);
            // MEC runs the first step at once, up to the first yield.
            Step(running);
            return running.Handle;
        }

        public static float WaitForSeconds(float waitTime)
        {
            if (float.IsNaN(waitTime))
                waitTime = 0f;
            return LocalTime + waitTime;
        }

        public static int KillCoroutines()
        {
            int count = 0;
            foreach (var running in _running) {
                if (!running.Killed) {
                    running.Killed = true;
                    count++;
                }
            }
            _running.RemoveAll(r => r.Killed);
            return count;
        }

        public static int KillCoroutines(CoroutineHandle handle)
        {
            if (!handle.IsValid)
                return 0;
            int count = 0;
            foreach (var running in _running) {
                if (running.Handle == handle && !running.Killed) {
                    running.Killed = true;
                    count++;
                }
            }
            return count;
        }

        public static int KillCoroutines(string tag)
        {
            if (tag == null)
                return 0;
            int count = 0;
            foreach (var running in _running) {
                if (running.Tag == tag && !running.Killed) {
                    running.Killed = true;
                    count++;
                }
            }
            return count;
        }

        private static void Hook()
        {
            if (_hooked)
                return;
            _hooked = true;
            Engine.Tick += OnTick;
        }

        private static void OnTick()
        {
            LocalTime += Time.deltaTime;

            // Coroutines started during this frame (or this pass) wait for the next frame.
            var snapshot = _running.ToArray();
            foreach (var running in snapshot) {
                if (running.Killed || running.StartedOnFrame == Time.frameCount)
                    continue;
                if (running.WaitUntil > LocalTime)
                    continue;
                Step(running);
            }

            _running.RemoveAll(r => r.Killed);
        }

        private static void Step(Running running)
        {
            bool more;
            try {
                more = running.Routine.MoveNext();
            } catch (Exception e) {
                // MEC logs the exception and ends the coroutine.
                Debug.LogException(e);
                more = false;
            }

            if (!more) {
                running.Killed = true;
                return;
            }

            float value = running.Routine.Current;
            running.WaitUntil = float.IsNaN(value) ? 0f : value;
        }
    }
}
