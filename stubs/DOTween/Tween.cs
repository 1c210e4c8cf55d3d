// Stand-in for the DOTween tween library (DG.Tweening): tweens, sequences and their settings, run by DOTween.Tick.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, OutQuad, OutQuart }

	public enum LoopType { Restart, Yoyo }

	public enum RotateMode { Fast, LocalAxisAdd }

	public enum LogBehaviour { ErrorsOnly }

	public abstract class Tween
	{
		internal object target;
		internal float delay;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool relative;
		internal TweenCallback onStart, onComplete;
		internal float time;
		internal bool startupDone, started, completed, killed, nested;

		internal virtual float Length { get { return duration; } }

		internal float FullLength { get { return loops < 0 ? float.PositiveInfinity : delay + Length * loops; } }

		// A tween on a destroyed engine object is dropped.
		internal bool Alive()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return ReferenceEquals(o, null) || o != null;
		}

		internal virtual void Startup() { }

		internal abstract void Apply(float k);

		// Moves the tween to time t since it was queued (delay included): start values are read on the first move past
		// the delay, then OnStart, the value at that point, and OnComplete once the last loop ends.
		internal void Goto(float t)
		{
			time = t;
			float p = t - delay;
			if (p < 0 && !startupDone) return;
			if (p < 0) p = 0;
			if (!startupDone) { startupDone = true; Startup(); }
			if (!started)
			{
				started = true;
				if (onStart != null) onStart();
				if (killed) return;
			}
			float len = Length;
			bool end = loops >= 0 && p >= len * loops;
			int loop = 0;
			float f = 1;
			if (end) loop = loops - 1;
			else if (len > 0) { loop = (int)(p / len); f = (p - loop * len) / len; }
			if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
			Apply(Evaluate(ease, f));
			if (!end) completed = false;
			else if (!completed)
			{
				completed = true;
				if (onComplete != null) onComplete();
			}
		}

		internal void Complete()
		{
			if (loops >= 0 && !killed) Goto(FullLength);
		}

		internal static float Evaluate(Ease e, float f)
		{
			switch (e)
			{
				case Ease.OutQuad: return -f * (f - 2);
				case Ease.OutQuart: return 1 - (f - 1) * (f - 1) * (f - 1) * (f - 1);
				default: return f;
			}
		}
	}

	public class Tweener : Tween
	{
		internal Action startup;
		internal Action<float> apply;

		internal override void Startup() { startup(); }

		internal override void Apply(float k) { apply(k); }
	}

	public class Sequence : Tween
	{
		List<Tween> children = new List<Tween>();
		List<float> starts = new List<float>();
		float lastInsert, lastPos;

		internal Sequence() { ease = Ease.Linear; }

		internal override float Length
		{
			get
			{
				float len = 0;
				for (int i = 0; i < children.Count; ++i) len = Math.Max(len, starts[i] + children[i].FullLength);
				return len;
			}
		}

		public Sequence Append(Tween t) { return Insert(Length, t); }

		public Sequence Join(Tween t) { return Insert(lastInsert, t); }

		public Sequence Insert(float at_position, Tween t)
		{
			// DOTween refuses, with an error, a tween that is already inside another Sequence;
			// this stub adds it anyway, only taking it out of the active list and marking it
			// nested.
			DOTween.active.Remove(t);
			t.nested = true;
			int i = 0;
			while (i < starts.Count && starts[i] <= at_position) ++i;
			children.Insert(i, t);
			starts.Insert(i, at_position);
			lastInsert = at_position;
			return this;
		}

		// Children are moved in time order going forward and in reverse going back, so the latest one on a value wins.
		internal override void Apply(float k)
		{
			float pos = k * Length;
			bool forward = pos >= lastPos;
			lastPos = pos;
			for (int n = 0; n < children.Count; ++n)
			{
				int i = forward ? n : children.Count - 1 - n;
				Tween c = children[i];
				float lt = Math.Clamp(pos - starts[i], 0, c.FullLength);
				if (c.killed || !c.Alive() || !c.startupDone && lt <= c.delay || c.startupDone && lt == c.time) continue;
				c.Goto(lt);
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

		public static T SetLoops<T>(this T t, int loops, LoopType loop_type = LoopType.Restart) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loop_type;
			return t;
		}

		public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class TweenExtensions
	{
		public static float Duration(this Tween t)
		{
			return t.loops < 0 ? float.PositiveInfinity : t.Length * t.loops;
		}
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T value);
}
