// Stand-in for the rest of the DigitalRuby.Tween library: the generic tween, the float tween, the factory that runs tweens each frame, and the scale functions.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.Tween
{
	public interface ITween
	{
		object Key { get; }
		bool Update(float elapsedTime);
		void Stop(TweenStopBehavior stopBehavior);
	}

	public interface ITween<T> : ITween where T : struct
	{
		T CurrentValue { get; }
	}

	public class Tween<T> : ITween<T> where T : struct
	{
		readonly Func<ITween<T>, T, T, float, T> lerp;
		Func<float, float> scale;
		Action<ITween<T>> progress, completion;
		float duration, elapsed;

		public Tween(Func<ITween<T>, T, T, float, T> lerpFunc) { lerp = lerpFunc; }

		public object Key { get; set; }
		public TweenState State { get; private set; }
		public T StartValue { get; private set; }
		public T EndValue { get; private set; }
		public T CurrentValue { get; private set; }

		public void Start(T start, T end, float duration, Func<float, float> scaleFunc, Action<ITween<T>> progress, Action<ITween<T>> completion)
		{
			StartValue = start; EndValue = end; CurrentValue = start;
			this.duration = duration; scale = scaleFunc ?? TweenScaleFunctions.Linear;
			this.progress = progress; this.completion = completion;
			elapsed = 0f;
			State = TweenState.Running;
			Update(0f);
		}

		void Set(float t)
		{
			CurrentValue = lerp(this, StartValue, EndValue, scale(t));
			progress?.Invoke(this);
		}

		public bool Update(float elapsedTime)
		{
			if (State != TweenState.Running) return State == TweenState.Stopped;
			elapsed += elapsedTime;
			if (duration <= 0f || elapsed >= duration)
			{
				Set(1f);
				State = TweenState.Stopped;
				completion?.Invoke(this);
				return true;
			}
			Set(elapsed / duration);
			return false;
		}

		/// <summary>
		/// The stop behavior is ignored: the tween only stops and keeps its current value without
		/// calling completion, whereas the library's Complete behavior sets the end value and calls
		/// completion.
		/// </summary>
		public void Stop(TweenStopBehavior stopBehavior)
		{
			if (State == TweenState.Stopped) return;
			State = TweenState.Stopped;
		}
	}

	public class FloatTween : Tween<float>
	{
		public FloatTween() : base((t, a, b, p) => a + (b - a) * p) { }
	}

	public static class TweenScaleFunctions
	{
		public static readonly Func<float, float> Linear = t => t;
		public static readonly Func<float, float> QuadraticEaseOut = t => -t * (t - 2f);
		public static readonly Func<float, float> CubicEaseIn = t => t * t * t;
		public static readonly Func<float, float> QuinticEaseOut = t => { t -= 1f; return t * t * t * t * t + 1f; };
	}

	/// <summary>Runs the tweens each frame; a new tween with an equal key replaces the old one.</summary>
	public class TweenFactory : MonoBehaviour
	{
		static readonly List<ITween> tweens = new List<ITween>();
		static TweenFactory runner;

		void Update()
		{
			foreach (ITween t in tweens.ToArray())
				if (t.Update(Time.deltaTime)) tweens.Remove(t);
		}

		static T Add<T>(object key, T tween) where T : ITween
		{
			if (!runner)
			{
				tweens.Clear();
				var go = new GameObject("DigitalRuby.Tween");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenFactory>();
			}
			if (key != null)
				foreach (ITween old in tweens.FindAll(t => Equals(t.Key, key))) { tweens.Remove(old); old.Stop(TweenStopBehavior.DoNotModify); }
			tweens.Add(tween);
			return tween;
		}

		static TTween Tween<TTween, T>(object key, T start, T end, float duration, Func<float, float> scaleFunc, Action<ITween<T>> progress, Action<ITween<T>> completion)
			where TTween : Tween<T>, new() where T : struct
		{
			var tween = new TTween { Key = key };
			Add(key, tween);
			tween.Start(start, end, duration, scaleFunc, progress, completion);
			return tween;
		}

		public static FloatTween Tween(object key, float start, float end, float duration, Func<float, float> scaleFunc, Action<ITween<float>> progress, Action<ITween<float>> completion = null)
		{ return Tween<FloatTween, float>(key, start, end, duration, scaleFunc, progress, completion); }
		public static Vector3Tween Tween(object key, Vector3 start, Vector3 end, float duration, Func<float, float> scaleFunc, Action<ITween<Vector3>> progress, Action<ITween<Vector3>> completion = null)
		{ return Tween<Vector3Tween, Vector3>(key, start, end, duration, scaleFunc, progress, completion); }
		public static QuaternionTween Tween(object key, Quaternion start, Quaternion end, float duration, Func<float, float> scaleFunc, Action<ITween<Quaternion>> progress, Action<ITween<Quaternion>> completion = null)
		{ return Tween<QuaternionTween, Quaternion>(key, start, end, duration, scaleFunc, progress, completion); }
	}
}
