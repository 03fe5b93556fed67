/*
 * Tests for the shared utilities. EventManager is checked with enum and string keys, typed
 * arguments and return values, destroyed listeners, coroutine listeners and removal. Other tests
 * cover the list and Unity object pools, three-axis animation curves, and the interval timer and
 * real-time wait driven by simulated frames. The last group checks the fixed-size queue, the
 * Singleton lifetime, and the per-type AssetLoader cache. EventManager, the singleton and the
 * loader cache are static, so each test uses its own keys and types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SYDENOR.Utility;
using UnityEngine;
using Xunit;

public class UtilityTests
{
    enum Ev { Count, Typed, Other }

    /// <summary>
    /// Records each call as a string so the order and the arguments can be checked in one list.
    /// </summary>
    class Listener
    {
        public List<string> calls = new List<string>();
        public void Count() { calls.Add("count"); }
        public void One(int a) { calls.Add("one " + a); }
        public void Two(int a, string b) { calls.Add("two " + a + b); }
        public void Three(int a, int b, int c) { calls.Add("three " + (a + b + c)); }
        public void Four(int a, int b, int c, int d) { calls.Add("four " + (a + b + c + d)); }
        public int Answer() { calls.Add("answer"); return 42; }
        public int Twice(int a) { calls.Add("twice " + a * 2); return a * 2; }
    }

    public class Receiver : MonoBehaviour
    {
        public int hits, started, resumed;
        public bool waited;
        public void Hit() { hits++; }
        /// <summary>
        /// started changes before the yield and resumed after it, so their difference shows whether
        /// a frame has run.
        /// </summary>
        IEnumerator Co() { started++; yield return null; resumed++; }
        IEnumerator CoWith(int n) { started += n; yield return null; resumed += n; }
        public IEnumerator WaitReal() { yield return new WaitRealSecond(1); waited = true; }
    }

    [Fact]
    public void EventManagerAddsBroadcastsChecksTypesSkipsDeadListenersStartsCoroutinesAndRemoves()
    {
        var l = new Listener();
        EventManager.AddListener(Ev.Count, l.Count);
        // Adding the same delegate twice still produces a single call on broadcast.
        EventManager.AddListener(Ev.Count, l.Count);
        EventManager.Broadcast(Ev.Count);
        Assert.Equal(new[] { "count" }, l.calls);
        // Once a key has a signature, a listener with a different one is refused.
        Assert.Throws<EventManager.ListenerException>(() => EventManager.AddListener<int>(Ev.Count, l.One));
        Assert.Throws<EventManager.ListenerException>(() => EventManager.AddListener((string)null, l.Count));

        EventManager.AddListener<int>(Ev.Typed, l.One);
        EventManager.AddListener<int, string>("two", l.Two);
        EventManager.AddListener<int, int, int>("three", l.Three);
        EventManager.AddListener<int, int, int, int>("four", l.Four);
        // Func listeners are allowed; their return type is part of the signature the key is bound
        // to.
        EventManager.AddListener<int>("answer", l.Answer);
        EventManager.AddListener<int, int>(Ev.Other, l.Twice);
        EventManager.Broadcast(Ev.Typed, 5);
        EventManager.Broadcast("two", 1, "b");
        EventManager.Broadcast("three", 1, 2, 3);
        EventManager.Broadcast("four", 1, 2, 3, 4);
        EventManager.Broadcast<int>("answer");
        EventManager.Broadcast<int, int>(Ev.Other, 4);
        // Traced: 1+2+3 = 6, 1+2+3+4 = 10, and Twice(4) logs 8.
        Assert.Equal(new[] { "count", "one 5", "two 1b", "three 6", "four 10", "answer", "twice 8" }, l.calls);
        // Broadcasting with fewer arguments than the key's signature throws.
        Assert.Throws<EventManager.BroadcastException>(() => EventManager.Broadcast(Ev.Typed));
        Assert.Throws<EventManager.BroadcastException>(() => EventManager.Broadcast("two", 1));

        // A listener on a destroyed Unity object is skipped; IEnumerator listeners start coroutines.
        var go = new GameObject("receiver");
        Receiver dead = go.AddComponent<Receiver>(), live = new GameObject("live").AddComponent<Receiver>();
        EventManager.AddListener("hit", dead.Hit);
        UnityEngine.Object.DestroyImmediate(dead);
        EventManager.Broadcast("hit");
        Assert.Equal(0, dead.hits);
        // CreateDelegate binds the private coroutine methods on the live component.
        EventManager.AddListener<IEnumerator>("co", (Func<IEnumerator>)Delegate.CreateDelegate(typeof(Func<IEnumerator>), live, "Co"));
        EventManager.AddListener<int, IEnumerator>("coWith", (Func<int, IEnumerator>)Delegate.CreateDelegate(typeof(Func<int, IEnumerator>), live, "CoWith"));
        EventManager.Broadcast<IEnumerator>("co");
        EventManager.Broadcast<int, IEnumerator>("coWith", 10);
        // Both coroutines ran up to their yield: started is 1 + 10 = 11, and nothing has resumed
        // yet.
        Assert.Equal((11, 0), (live.started, live.resumed));
        EngineHost.RunFrame(0.1f);
        Assert.Equal(11, live.resumed);
        UnityEngine.Object.DestroyImmediate(live.gameObject);

        EventManager.RemoveListener(Ev.Count, l.Count);
        // Removing by key alone drops every listener of "four".
        EventManager.RemoveListener("four");
        EventManager.Broadcast(Ev.Count);
        EventManager.Broadcast("four", 1, 1, 1, 1);
        // Neither removed event adds a call, so the count stays at the seven calls already logged.
        Assert.Equal(7, l.calls.Count);
        // Removal is also checked against the key's signature.
        Assert.Throws<EventManager.ListenerException>(() => EventManager.RemoveListener<int>("two", l.One));
    }

    [Fact]
    public void PoolsHandBackClearedListsKeepUnityObjectsByKeyAndCountUses()
    {
        List<int> list = ListPool<int>.Get();
        list.Add(1);
        ListPool<int>.Release(list);
        Assert.Same(list, ListPool<int>.Get());
        // Release cleared the list before Get handed back the same instance.
        Assert.Empty(list);

        var log = new List<string>();
        var pool = new UnityObjectPool<TextAsset>(v => log.Add("pop " + v.name), v => log.Add("push " + v.name));
        TextAsset a = new TextAsset(new byte[0]) { name = "a" }, b = new TextAsset(new byte[0]) { name = "b" }, c = new TextAsset(new byte[0]) { name = "c" };
        TextAsset gone = new TextAsset(new byte[0]) { name = "gone" };
        UnityEngine.Object.DestroyImmediate(gone);
        pool.Push(a);
        pool.Push(null);
        pool.Push(gone);
        pool.Push(b);
        // The null and destroyed pushes are skipped and call no push callback, so only a and b
        // count.
        Assert.Equal(2, pool.Count);
        // Pop takes the most recent push first.
        Assert.Same(b, pool.Pop());
        pool.Push(c);
        UnityEngine.Object.DestroyImmediate(c);
        // c was destroyed while pooled, so the release callback reaches only a.
        pool.Release(v => log.Add("release " + v.name));
        Assert.Equal(new[] { "push a", "push b", "pop b", "push c", "release a" }, log);
        // After Release the pool is empty and Pop throws.
        Assert.Throws<InvalidOperationException>(() => pool.Pop());

        var multi = new MultiUnityObjectPool<string, TextAsset>();
        multi.Push("x", a);
        multi.Push("x", b);
        multi.Push("y", c);
        // c was destroyed earlier, so key y holds nothing and Contains("y") is false, like the
        // unknown z.
        Assert.Equal((2, false, false), (multi.Count("x"), multi.Contains("y"), multi.Contains("z")));
        // An unknown key makes Pop return null rather than throw.
        Assert.Null(multi.Pop("z"));
        Assert.Same(b, multi.Pop("x"));
        Assert.True(multi.TryPopValue("x", out TextAsset got));
        Assert.Same(a, got);

        var released = new List<string>();
        var shared = new UnityInstancePool<string, TextAsset>();
        shared.SetReleaseCallback(v => released.Add(v.name));
        shared.AddPool("a", a);
        shared.AddPool("b", b);
        Assert.Same(a, shared.Use("a"));
        shared.GetCount(out int used, out int unused);
        // Use("a") moved a into the used set, leaving b unused.
        Assert.Equal((1, 1), (used, unused));
        Assert.True(shared.ContainsId(a.GetInstanceID()));
        Assert.Equal("b", shared.FindKey(b));
        // Clear releases only unused entries, so a survives while b is released.
        shared.Clear();
        Assert.Equal(new[] { "b" }, released);
        Assert.True(shared.Contains("a"));
        Assert.False(shared.Contains("b"));
        shared.UnUsed("a");
        // The second UnUsed call adds no extra entry, so the next Clear releases a exactly once.
        shared.UnUsed("a");
        shared.Clear();
        Assert.Equal(new[] { "b", "a" }, released);
    }

    [Fact]
    public void AnimationCurveVector3EvaluatesTheThreeAxisCurves()
    {
        var linear = AnimationCurveVector3.Linear(0, Vector3.zero, 1, new Vector3(2, 4, 6));
        Assert.Equal(new Vector3(1, 2, 3), linear.Evaluate(0.5f));
        // Past the last key the value clamps to the end; before the first key it clamps to the
        // start.
        Assert.Equal(new Vector3(2, 4, 6), linear.Evaluate(3));
        Assert.Equal(Vector3.zero, linear.Evaluate(-1));
        var ease = AnimationCurveVector3.EaseInOut(0, Vector3.zero, 1, new Vector3(2, 4, 6));
        Assert.Equal(new Vector3(1, 2, 3), ease.Evaluate(0.5f));
        // Zero-tangent ease at t = 0.25 gives 3(0.0625) − 2(0.015625) = 0.15625, times (2, 4, 6).
        Assert.Equal(new Vector3(0.3125f, 0.625f, 0.9375f), ease.Evaluate(0.25f));

        var added = new AnimationCurveVector3();
        Assert.Equal(Vector3.zero, added.Evaluate(1));
        // AddKey returns the sorted index; a key at time 0 goes in front of the one at 2, and a
        // repeated time returns −1.
        Assert.Equal(0, added.AddKey(2, Vector3.zero));
        Assert.Equal(0, added.AddKey(new Vector3KeyFrame(0, Vector3.zero, 0, 2)));
        Assert.Equal(1, added.AddKey(new Vector3KeyFrame(1, Vector3.one, 0, 0)));
        Assert.Equal(-1, added.AddKey(1, Vector3.zero));
        Assert.Equal(3, added.length);
        // Hermite from (0, 0, out 2) to (1, 1, in 0) at 0.5: 0.125 * 2 + 0.5 = 0.75.
        Assert.Equal(new Vector3(0.75f, 0.75f, 0.75f), added.Evaluate(0.5f));
        // Moving the first key to time 3 re-sorts it to index 2, behind the keys at 1 and 2.
        Assert.Equal(2, added.MoveKey(0, new Vector3KeyFrame(3, Vector3.one)));
        added.RemoveKey(2);
        // Removing index 2 leaves value one at time 1 and zero at time 2; halfway between them the
        // curve reads 0.5.
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), added.Evaluate(1.5f));
    }

    class Counter : Singleton<Counter>
    {
        public static int inits;
        protected override void Init() { inits++; }
    }

    class LoaderA : AssetLoader { }
    class LoaderB : AssetLoader { }

    [Fact]
    public void TimingQueueSingletonAndLoaderRules()
    {
        var interval = new TimeInterval();
        interval.SetInterval(1);
        // The first check passes at once and restarts the interval, so the immediate second check
        // fails.
        Assert.True(interval.NextTimeReached());
        Assert.False(interval.NextTimeReached());
        // The clock is a float sum of every frame run before: the second frame passes the
        // one-second mark clearly, the first stays short of it.
        EngineHost.RunFrame(0.5f);
        Assert.False(interval.NextTimeReached());
        EngineHost.RunFrame(0.6f);
        Assert.True(interval.NextTimeReached());
        Assert.False(interval.NextTimeReached());

        var waiter = new GameObject("waiter").AddComponent<Receiver>();
        // WaitRealSecond(1) holds the coroutine until the simulated frames add up past one second:
        // 0.5 is short, and 0.5 + 0.6 passes.
        waiter.StartCoroutine(waiter.WaitReal());
        EngineHost.RunFrame(0.5f);
        Assert.False(waiter.waited);
        EngineHost.RunFrame(0.6f);
        Assert.True(waiter.waited);
        UnityEngine.Object.DestroyImmediate(waiter.gameObject);

        var queue = new FixedSizedQueue<int>(3);
        for (int i = 0; i < 5; i++) queue.Enqueue(i);
        // Capacity 3 drops the oldest entries, so enqueuing 0 to 4 leaves 2, 3, 4.
        Assert.Equal(new[] { 2, 3, 4 }, queue);

        Counter first = Counter.Instance;
        Assert.Same(first, Counter.Instance);
        Assert.Equal(1, Counter.inits);
        // Dispose clears the cached instance; the next access builds a new one and runs Init
        // again.
        first.Dispose();
        Assert.NotSame(first, Counter.Instance);
        Assert.Equal(2, Counter.inits);

        // Get caches one instance per subclass type, and LoadAsset on a plain loader returns null.
        Assert.Same(AssetLoader.Get<LoaderA>(), AssetLoader.Get<LoaderA>());
        Assert.NotSame(AssetLoader.Get<LoaderA>(), (AssetLoader)AssetLoader.Get<LoaderB>());
        Assert.Null(AssetLoader.Get<LoaderA>().LoadAsset<TextAsset>("any"));
    }
}
