// Stand-in for the DOTween asset: float tweens advanced each frame by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum LoopType { Restart, Yoyo, Incremental }

	public abstract class Tween
	{
		internal int loops = 1; // -1: forever
		internal LoopType loopType = LoopType.Restart;

		internal bool killed;

		// Advances by deltaTime seconds; returns false once the tween is over.
		internal abstract bool Advance(float deltaTime);
	}

	public class Tweener : Tween
	{
		private readonly UnityEngine.Object _target;
		private readonly Func<float> _getter;
		private readonly Action<float> _setter;
		private readonly float _endValue;
		private readonly float _duration;
		private float _startValue;
		private float _elapsed;
		private bool _started;

		internal Tweener(UnityEngine.Object target, Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			_target = target;
			_getter = getter;
			_setter = setter;
			_endValue = endValue;
			_duration = duration;
			DOTweenRunner.Add(this);
		}

		internal override bool Advance(float deltaTime)
		{
			if (killed || _target == null)
				return false; // killed, or its target was destroyed
			if (!_started)
			{
				_started = true;
				_startValue = _getter(); // the start value is taken when the tween starts playing
			}
			_elapsed += deltaTime;
			int loop = _duration > 0f ? (int)Math.Floor(_elapsed / _duration) : int.MaxValue;
			if (loops >= 0 && loop >= Math.Max(loops, 1))
			{
				int last = Math.Max(loops, 1) - 1;
				_setter(Evaluate(last, 1f));
				return false;
			}
			_setter(Evaluate(loop, (_elapsed - loop * _duration) / _duration));
			return true;
		}

		// The value at position t (0..1) of the given loop, with DOTween's default ease (OutQuad).
		private float Evaluate(int loop, float t)
		{
			float change = _endValue - _startValue;
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
				t = 1f - t;
			float eased = -t * (t - 2f);
			if (loopType == LoopType.Incremental)
				return _startValue + change * (loop + eased);
			return _startValue + change * eased;
		}
	}

	internal class DOTweenRunner : MonoBehaviour
	{
		private static DOTweenRunner _instance;
		private readonly List<Tween> _tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<DOTweenRunner>();
			}
			_instance._tweens.Add(tween);
		}

		private void Update()
		{
			Tween[] tweens = _tweens.ToArray();
			foreach (Tween tween in tweens)
			{
				if (!tween.Advance(Time.deltaTime))
				{
					tween.killed = true;
					_tweens.Remove(tween);
				}
			}
		}
	}
}
