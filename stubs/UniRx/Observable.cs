// Stand-in for UniRx (neuecc): the every-frame stream, subscriptions and their disposal.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public static class Observable
	{
		/// <summary>Emits the frame count once each frame, from the frame after subscribing.</summary>
		public static IObservable<long> EveryUpdate()
		{
			return new EveryUpdateObservable();
		}

		class EveryUpdateObservable : IObservable<long>
		{
			public IDisposable Subscribe(IObserver<long> observer)
			{
				return FrameDriver.Add(observer);
			}
		}
	}

	public static class ObservableExtensions
	{
		/// <summary>Emits the selected value at the first frame and then each frame it has changed.</summary>
		public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> selector)
		{
			return new ValueChangedObservable<TSource, TProperty>(source, selector);
		}

		class ValueChangedObservable<TSource, TProperty> : IObservable<TProperty>
		{
			readonly TSource source;
			readonly Func<TSource, TProperty> selector;
			public ValueChangedObservable(TSource source, Func<TSource, TProperty> selector) { this.source = source; this.selector = selector; }

			public IDisposable Subscribe(IObserver<TProperty> observer)
			{
				bool first = true;
				TProperty last = default(TProperty);
				return Observable.EveryUpdate().Subscribe(frame =>
				{
					// The selector runs every frame for as long as the subscription lives, even
					// after a Unity object source is destroyed; UniRx completes the stream when
					// that happens.
					TProperty value = selector(source);
					if (first || !EqualityComparer<TProperty>.Default.Equals(value, last))
					{
						first = false;
						last = value;
						observer.OnNext(value);
					}
				});
			}
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new ActionObserver<T>(onNext));
		}

		class ActionObserver<T> : IObserver<T>
		{
			readonly Action<T> onNext;
			public ActionObserver(Action<T> onNext) { this.onNext = onNext; }
			public void OnNext(T value) { onNext(value); }
			public void OnError(Exception error) { throw error; }
			public void OnCompleted() { }
		}
	}

	public static class DisposableExtensions
	{
		public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
		{
			container.Add(disposable);
			return disposable;
		}

		/// <summary>Disposes the subscription when the object is destroyed.</summary>
		public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
		{
			// Disposal waits for the first FrameDriver update after the object is gone, and a null
			// gameObject is disposed then too. UniRx disposes at once for null, and otherwise from
			// the object's OnDestroy.
			FrameDriver.DisposeWith(disposable, gameObject);
			return disposable;
		}
	}

	public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
	{
		readonly List<IDisposable> disposables = new List<IDisposable>();
		public bool IsDisposed { get; private set; }

		public int Count { get { return disposables.Count; } }
		public bool IsReadOnly { get { return false; } }

		public void Add(IDisposable item)
		{
			if (IsDisposed)
				item.Dispose();
			else
				disposables.Add(item);
		}

		public bool Remove(IDisposable item)
		{
			bool removed = disposables.Remove(item);
			if (removed)
				item.Dispose();
			return removed;
		}

		/// <summary>Disposes and drops every item; the container stays usable.</summary>
		public void Clear()
		{
			var items = disposables.ToArray();
			disposables.Clear();
			foreach (var d in items)
				d.Dispose();
		}

		public void Dispose()
		{
			IsDisposed = true;
			Clear();
		}

		public bool Contains(IDisposable item) { return disposables.Contains(item); }
		public void CopyTo(IDisposable[] array, int arrayIndex) { disposables.CopyTo(array, arrayIndex); }
		public IEnumerator<IDisposable> GetEnumerator() { return disposables.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>The hidden object whose Update feeds the every-frame streams.</summary>
	public class FrameDriver : MonoBehaviour
	{
		static FrameDriver instance;
		readonly List<Subscription> subscriptions = new List<Subscription>();
		readonly List<KeyValuePair<IDisposable, GameObject>> owned = new List<KeyValuePair<IDisposable, GameObject>>();

		static FrameDriver Instance
		{
			get
			{
				if (instance == null)
				{
					var go = new GameObject("UniRx FrameDriver");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<FrameDriver>();
				}
				return instance;
			}
		}

		class Subscription : IDisposable
		{
			public IObserver<long> observer;
			public bool disposed;
			public void Dispose() { disposed = true; }
		}

		internal static IDisposable Add(IObserver<long> observer)
		{
			var s = new Subscription { observer = observer };
			Instance.subscriptions.Add(s);
			return s;
		}

		internal static void DisposeWith(IDisposable disposable, GameObject gameObject)
		{
			Instance.owned.Add(new KeyValuePair<IDisposable, GameObject>(disposable, gameObject));
		}

		void Update()
		{
			for (int i = owned.Count - 1; i >= 0; i--)
			{
				if (owned[i].Value == null)
				{
					var d = owned[i].Key;
					owned.RemoveAt(i);
					d.Dispose();
				}
			}
			foreach (var s in subscriptions.ToArray())
			{
				if (!s.disposed)
					s.observer.OnNext(Time.frameCount);
			}
			subscriptions.RemoveAll(s => s.disposed);
		}
	}
}
