// Stand-in for the Unity engine's MonoBehaviour: the script life cycle (Awake, OnEnable, Start, Update, ...),
// Invoke/InvokeRepeating and coroutines with WaitForSeconds, WaitForSecondsRealtime and nested enumerators.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public partial class MonoBehaviour : Behaviour {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Engine.Invocation> invokes = new List<Engine.Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine) {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        public void StopCoroutine(Coroutine co) { if (co != null) co.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (var co in coroutines.Where(c => c.Runs(routine)).ToList()) co.Stop(); }
        public void StopCoroutine(string methodName) { foreach (var co in coroutines.Where(c => c.method == methodName).ToList()) co.Stop(); }
        public void StopAllCoroutines() { foreach (var co in coroutines.ToList()) co.Stop(); }

        public void Invoke(string methodName, float time) => invokes.Add(new Engine.Invocation(methodName, Time.time + time, -1f));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add(new Engine.Invocation(methodName, Time.time + time, repeatRate));
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);
        public bool IsInvoking(string methodName) => invokes.Any(i => i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForSecondsRealtime : CustomYieldInstruction {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < until;
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> p; public WaitUntil(Func<bool> p) { this.p = p; } public override bool keepWaiting => !p(); }
    public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> p; public WaitWhile(Func<bool> p) { this.p = p; } public override bool keepWaiting => p(); }

    public sealed class Coroutine : YieldInstruction {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string method;
        internal bool done;
        float waitUntil = float.MinValue;
        object waitingOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            stack.Push(routine);
            method = routine?.GetType().Name is string n && n.StartsWith("<") ? n.Substring(1, n.IndexOf('>') - 1) : null;
        }
        internal bool Runs(IEnumerator routine) => stack.Contains(routine);
        internal void Stop() { done = true; owner.coroutines.Remove(this); }

        bool Waiting() {
            if (Time.time < waitUntil) return true;
            switch (waitingOn) {
                case Coroutine c: return !c.done;
                case CustomYieldInstruction cy: return cy.keepWaiting;
                case AsyncOperation op: return !op.isDone;
            }
            return false;
        }

        // Runs the routine up to its next yield; called at once by StartCoroutine, then once a frame.
        internal void Advance() {
            if (done || Waiting()) return;
            waitingOn = null; waitUntil = float.MinValue;
            while (!done && stack.Count > 0) {
                var top = stack.Peek();
                bool more;
                try { more = top != null && top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                var y = top.Current;
                switch (y) {
                    case WaitForSeconds w: waitUntil = Time.time + w.seconds; return;
                    case CustomYieldInstruction cy: waitingOn = cy; return;
                    case IEnumerator nested: stack.Push(nested); continue;
                    case Coroutine c: waitingOn = c; return;
                    case AsyncOperation op: waitingOn = op; return;
                    // A null yield, WaitForEndOfFrame and WaitForFixedUpdate all land here and
                    // resume at the next Advance, a frame later, whereas Unity resumes
                    // WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate after
                    // the next physics step.
                    default: return;
                }
            }
            if (stack.Count == 0) Stop();
        }
    }
}
