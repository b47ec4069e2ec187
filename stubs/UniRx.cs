// Stand-in for UniRx: Unit, Subject, Subscribe, ThrottleFirst timed in the engine's game time, and Button.OnClickAsObservable.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UniRx
{
	public struct Unit
	{
		public static readonly Unit Default = new Unit();
	}

	public class Subject<T> : IObservable<T>, IObserver<T>
	{
		readonly List<IObserver<T>> observers = new List<IObserver<T>>();

		public IDisposable Subscribe(IObserver<T> observer)
		{
			observers.Add(observer);
			return new Disposable(() => observers.Remove(observer));
		}

		public void OnNext(T value)
		{
			foreach (IObserver<T> o in observers.ToArray()) o.OnNext(value);
		}
		public void OnError(Exception error) { }
		public void OnCompleted() { }
	}

	class Disposable : IDisposable
	{
		readonly Action dispose;
		public Disposable(Action dispose) { this.dispose = dispose; }
		public void Dispose() => dispose();
	}

	class Observer<T> : IObserver<T>
	{
		readonly Action<T> next;
		public Observer(Action<T> next) { this.next = next; }
		public void OnNext(T value) => next(value);
		public void OnError(Exception error) { }
		public void OnCompleted() { }
	}

	class Observable<T> : IObservable<T>
	{
		readonly Func<IObserver<T>, IDisposable> subscribe;
		public Observable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
		public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
	}

	public static class ObservableExtensions
	{
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext));

		/// <summary>Passes a value on, then drops the ones that follow within the span of game time.</summary>
		public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan span) => new Observable<T>(o =>
		{
			float next = float.MinValue;
			return source.Subscribe(x =>
			{
				if (Time.time < next) return;
				next = Time.time + (float)span.TotalSeconds;
				o.OnNext(x);
			});
		});

		public static IObservable<Unit> OnClickAsObservable(this Button button) => new Observable<Unit>(o =>
		{
			button.onClick.AddListener(() => o.OnNext(Unit.Default));
			return new Disposable(() => { });
		});
	}
}
