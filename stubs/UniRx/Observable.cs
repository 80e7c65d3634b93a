// Stand-in for UniRx (Reactive Extensions for Unity): the operators the game calls, on
// System.IObservable, driven by the Unity stand-in's Update, FixedUpdate and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UniRx
{
    /// <summary>
    /// Declares no equality members and no == operator, and prints as its type name, whereas
    /// UniRx's Unit defines == and != and prints "()"; two values still compare equal through the
    /// default struct Equals.
    /// </summary>
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public static class Observable
    {
        class AnonymousObservable<T> : IObservable<T>
        {
            readonly Func<IObserver<T>, IDisposable> subscribe;

            public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }

            public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
        }

        internal static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return new AnonymousObservable<T>(subscribe);
        }

        public static IObservable<long> EveryFixedUpdate()
        {
            return Every(() => MainThreadDispatcher.Instance.fixedUpdate);
        }

        public static IObservable<long> EveryUpdate()
        {
            return Every(() => MainThreadDispatcher.Instance.update);
        }

        static IObservable<long> Every(Func<List<Action>> dispatcherTicks)
        {
            return Create<long>(observer =>
            {
                var ticks = dispatcherTicks();
                long count = 0;
                Action tick = () => observer.OnNext(count++);
                ticks.Add(tick);
                return new Subscription(() => ticks.Remove(tick));
            });
        }

        // The coroutine reports through the observer; disposing the subscription stops it.
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine)
        {
            return Create<T>(observer =>
            {
                var subscription = new Subscription(null);
                var guarded = new Observer<T>(
                    x => { if (!subscription.IsDisposed) observer.OnNext(x); },
                    e => { if (!subscription.IsDisposed) observer.OnError(e); },
                    () => { if (!subscription.IsDisposed) observer.OnCompleted(); });
                MainThreadDispatcher.Instance.StartCoroutine(Run(coroutine(guarded), subscription));
                return subscription;
            });
        }

        static IEnumerator Run(IEnumerator body, Subscription subscription)
        {
            while (!subscription.IsDisposed && body.MoveNext())
            {
                yield return body.Current;
            }
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            // A predicate that throws is not caught here, so the exception goes back out through
            // the source's OnNext to whatever raised the value; UniRx catches it, sends it to
            // OnError and disposes the subscription.
            return Create<T>(observer => source.Subscribe(new Observer<T>(x => { if (predicate(x)) observer.OnNext(x); }, observer.OnError, observer.OnCompleted)));
        }

        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return source.Where(predicate).Take(1, true);
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return source.Take(count, false);
        }

        // Passes on the first count values, then completes and drops the source.
        static IObservable<T> Take<T>(this IObservable<T> source, int count, bool mustHaveOne)
        {
            return Create<T>(observer =>
            {
                var upstream = new Subscription(null);
                int left = count;
                if (left <= 0)
                {
                    observer.OnCompleted();
                    return upstream;
                }
                upstream.Set(source.Subscribe(new Observer<T>(
                    x =>
                    {
                        if (left <= 0) return;
                        left--;
                        observer.OnNext(x);
                        if (left == 0)
                        {
                            upstream.Dispose();
                            observer.OnCompleted();
                        }
                    },
                    observer.OnError,
                    () =>
                    {
                        if (mustHaveOne && left > 0) observer.OnError(new InvalidOperationException("sequence is empty"));
                        else observer.OnCompleted();
                    })));
                return upstream;
            });
        }

        // Each value starts an inner sequence; the result completes when the source and every inner
        // sequence have completed.
        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector)
        {
            return Create<TR>(observer =>
            {
                var all = new CompositeDisposable();
                int active = 1;
                Action done = () => { if (--active == 0) observer.OnCompleted(); };
                all.Add(source.Subscribe(new Observer<T>(
                    x =>
                    {
                        active++;
                        // As in Where, a selector that throws escapes through the source's OnNext
                        // here instead of reaching observer.OnError as it does in UniRx, and the
                        // active count has already been raised, so completion will not be
                        // reported.
                        all.Add(selector(x).Subscribe(new Observer<TR>(observer.OnNext, observer.OnError, done)));
                    },
                    observer.OnError,
                    done)));
                return all;
            });
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new Observer<T>(onNext, e => { throw e; }, () => { }));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return source.Subscribe(new Observer<T>(onNext, onError, () => { }));
        }
    }

    public static class UnityEventExtensions
    {
        public static IObservable<Unit> AsObservable(this UnityEvent unityEvent)
        {
            return Observable.Create<Unit>(observer =>
            {
                UnityAction handler = () => observer.OnNext(Unit.Default);
                unityEvent.AddListener(handler);
                return new Subscription(() => unityEvent.RemoveListener(handler));
            });
        }
    }

    public static class DisposableExtensions
    {
        // Disposed when the component's GameObject is destroyed.
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            var trigger = component.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null) trigger = component.gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.disposables.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }

    /// <summary>
    /// UniRx's CompositeDisposable guards its list with a lock; this one takes none, so Add,
    /// Remove, Clear and Dispose have to come from a single thread.
    /// </summary>
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        bool disposed;

        // Once disposed, anything added is disposed at once.
        public void Add(IDisposable item)
        {
            if (disposed) item.Dispose(); else items.Add(item);
        }

        public void Dispose()
        {
            disposed = true;
            Clear();
        }

        public void Clear()
        {
            var current = items.ToArray();
            items.Clear();
            foreach (var item in current) item.Dispose();
        }

        public bool Remove(IDisposable item)
        {
            if (!items.Remove(item)) return false;
            item.Dispose();
            return true;
        }

        public bool Contains(IDisposable item) { return items.Contains(item); }
        public void CopyTo(IDisposable[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }
        public int Count { get { return items.Count; } }
        public bool IsReadOnly { get { return false; } }
        public IEnumerator<IDisposable> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    class Observer<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;
        bool stopped;

        public Observer(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value) { if (!stopped) onNext(value); }
        public void OnError(Exception error) { if (!stopped) { stopped = true; onError(error); } }
        public void OnCompleted() { if (!stopped) { stopped = true; onCompleted(); } }
    }

    // Runs its action once on Dispose; Set disposes what is handed over after that.
    class Subscription : IDisposable
    {
        Action dispose;
        IDisposable inner;

        public Subscription(Action dispose) { this.dispose = dispose; }

        public bool IsDisposed { get; private set; }

        public void Set(IDisposable d)
        {
            if (IsDisposed) d.Dispose(); else inner = d;
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            if (dispose != null) dispose();
            if (inner != null) inner.Dispose();
        }
    }

    public class ObservableDestroyTrigger : MonoBehaviour
    {
        internal readonly CompositeDisposable disposables = new CompositeDisposable();

        void OnDestroy()
        {
            disposables.Dispose();
        }
    }

    public class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;
        internal readonly List<Action> fixedUpdate = new List<Action>();
        internal readonly List<Action> update = new List<Action>();

        internal static MainThreadDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("MainThreadDispatcher");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MainThreadDispatcher>();
                }
                return instance;
            }
        }

        void FixedUpdate()
        {
            Run(fixedUpdate);
        }

        void Update()
        {
            Run(update);
        }

        static void Run(List<Action> ticks)
        {
            foreach (var tick in ticks.ToArray())
            {
                if (ticks.Contains(tick)) tick();
            }
        }
    }
}
