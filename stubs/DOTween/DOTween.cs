// Stand-in for the DOTween tween library (DG.Tweening): the running tweens, DOTween.To/Sequence and the shortcuts the
// game calls on Transform, SpriteRenderer and UI.Text. Engine.Step calls DOTween.Tick once a frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		internal static List<Tween> active = new List<Tween>();
		/// <summary>
		/// Seeded with 0 here, so every shake follows the same sequence of directions from run to
		/// run; DOTween's own shakes are not tied to one fixed seed.
		/// </summary>
		internal static System.Random shakeRandom = new System.Random(0);

		/// <summary>
		/// The body is empty, so this stub sets up nothing and returns nothing; DOTween's own Init
		/// sets up the tween engine and returns a settings object on which further options can be
		/// chained.
		/// </summary>
		public static void Init(bool? recycle_all_by_default = null, bool? use_safe_mode = null, LogBehaviour? log_behaviour = null)
		{
		}

		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			active.Add(s);
			return s;
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end_value, float duration)
		{
			return Vector(null, () => getter(), v => setter(v), end_value, duration);
		}

		internal static Tweener Add(object target, float duration)
		{
			Tweener t = new Tweener { target = target, duration = duration };
			active.Add(t);
			return t;
		}

		internal static Tweener Float(object target, Func<float> get, Action<float> set, float end_value, float duration)
		{
			Tweener t = Add(target, duration);
			float from = 0, to = 0;
			t.startup = () => { from = get(); to = t.relative ? from + end_value : end_value; };
			t.apply = k => set(from + (to - from) * k);
			return t;
		}

		internal static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end_value, float duration)
		{
			Tweener t = Add(target, duration);
			Vector3 from = Vector3.zero, to = Vector3.zero;
			t.startup = () => { from = get(); to = t.relative ? from + end_value : end_value; };
			t.apply = k => set(from + (to - from) * k);
			return t;
		}

		// Kills (after completing them, if asked) the running tweens of a target; returns how many.
		internal static int Kill(object target, bool complete, bool only_finite)
		{
			int n = 0;
			foreach (Tween t in active.ToArray())
			{
				if (t.killed || !ReferenceEquals(t.target, target) || only_finite && t.loops < 0) continue;
				if (complete && t.Alive()) t.Complete();
				t.killed = true;
				active.Remove(t);
				++n;
			}
			return n;
		}

		internal static void Tick(float dt)
		{
			foreach (Tween t in active.ToArray())
			{
				if (t.killed) continue;
				if (t.Alive()) t.Goto(t.time + dt);
				if (t.killed || t.completed || !t.Alive())
				{
					t.killed = true;
					active.Remove(t);
				}
			}
		}

		internal static void ResetState()
		{
			active.Clear();
			shakeRandom = new System.Random(0);
		}
	}

	public static class ShortcutExtensions
	{
		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete, false); }

		/// <summary>
		/// with_callbacks is ignored in this stub; DOTween uses it to decide whether a Sequence's
		/// inner callbacks fire while it is sent to its end.
		/// </summary>
		public static int DOComplete(this Component target, bool with_callbacks = false) { return DOTween.Kill(target, true, true); }

		public static Tweener DOMove(this Transform target, Vector3 end_value, float duration)
		{
			return DOTween.Vector(target, () => target.position, v => target.position = v, end_value, duration);
		}

		public static Tweener DOMoveX(this Transform target, float end_value, float duration)
		{
			return DOTween.Float(target, () => target.position.x, v => { Vector3 p = target.position; p.x = v; target.position = p; }, end_value, duration);
		}

		public static Tweener DOMoveY(this Transform target, float end_value, float duration)
		{
			return DOTween.Float(target, () => target.position.y, v => { Vector3 p = target.position; p.y = v; target.position = p; }, end_value, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 end_value, float duration)
		{
			return DOTween.Vector(target, () => target.localPosition, v => target.localPosition = v, end_value, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float end_value, float duration)
		{
			return DOTween.Float(target, () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, end_value, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float end_value, float duration)
		{
			return DOTween.Float(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, end_value, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 end_value, float duration)
		{
			return DOTween.Vector(target, () => target.localScale, v => target.localScale = v, end_value, duration);
		}

		public static Tweener DOScale(this Transform target, float end_value, float duration)
		{
			return target.DOScale(new Vector3(end_value, end_value, end_value), duration);
		}

		public static Tweener DOScaleX(this Transform target, float end_value, float duration)
		{
			return DOTween.Float(target, () => target.localScale.x, v => { Vector3 s = target.localScale; s.x = v; target.localScale = s; }, end_value, duration);
		}

		public static Tweener DOScaleY(this Transform target, float end_value, float duration)
		{
			return DOTween.Float(target, () => target.localScale.y, v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; }, end_value, duration);
		}

		public static Tweener DORotate(this Transform target, Vector3 end_value, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, false, end_value, duration, mode);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 end_value, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, true, end_value, duration, mode);
		}

		// Fast: each Euler angle turns the short way to the end value; LocalAxisAdd: turns by end_value about the
		// object's own axes.
		static Tweener Rotate(Transform target, bool local, Vector3 end_value, float duration, RotateMode mode)
		{
			Tweener t = DOTween.Add(target, duration);
			Quaternion q0 = Quaternion.identity;
			Vector3 from = Vector3.zero, change = Vector3.zero;
			t.startup = () =>
			{
				q0 = local ? target.localRotation : target.rotation;
				from = q0.eulerAngles;
				change = end_value;
				if (mode == RotateMode.Fast && !t.relative)
				{
					change = end_value - from;
					change = new Vector3(ShortAngle(change.x), ShortAngle(change.y), ShortAngle(change.z));
				}
			};
			t.apply = k =>
			{
				Quaternion q = mode == RotateMode.LocalAxisAdd ? q0 * Quaternion.Euler(change * k) : Quaternion.Euler(from + change * k);
				if (local) target.localRotation = q;
				else target.rotation = q;
			};
			return t;
		}

		static float ShortAngle(float a)
		{
			a = a % 360;
			if (a > 180) a -= 360;
			if (a < -180) a += 360;
			return a;
		}

		// Moves to end_value while hopping num_jumps times jump_power high (parabolic hops).
		public static Sequence DOLocalJump(this Transform target, Vector3 end_value, float jump_power, int num_jumps, float duration)
		{
			Tweener t = DOTween.Add(target, duration);
			t.ease = Ease.Linear;
			Vector3 from = Vector3.zero;
			t.startup = () => from = target.localPosition;
			t.apply = k =>
			{
				float phase = k * Math.Max(1, num_jumps) % 1;
				target.localPosition = from + (end_value - from) * k + new Vector3(0, jump_power * 4 * phase * (1 - phase), 0);
			};
			Sequence s = DOTween.Sequence();
			s.target = target;
			return s.Append(t);
		}

		// Shakes the local position about its start: about vibrato moves a second, each in a direction turned roughly
		// half a circle from the last, shrinking from strength to nothing, ending where it started.
		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90)
		{
			Tweener t = DOTween.Add(target, duration);
			t.ease = Ease.Linear;
			Vector3 from = Vector3.zero;
			Vector3[] points = null;
			t.startup = () =>
			{
				from = target.localPosition;
				int n = Math.Max(2, (int)(vibrato * duration));
				points = new Vector3[n + 1];
				double angle = DOTween.shakeRandom.NextDouble() * 360;
				for (int i = 1; i < n; ++i)
				{
					angle += 180 + (DOTween.shakeRandom.NextDouble() * 2 - 1) * randomness;
					float r = strength * (1 - (float)i / n);
					double rad = angle * Math.PI / 180;
					points[i] = new Vector3((float)Math.Cos(rad) * r, (float)Math.Sin(rad) * r, 0);
				}
			};
			t.apply = k =>
			{
				float x = k * (points.Length - 1);
				int i = Math.Min((int)x, points.Length - 2);
				target.localPosition = from + points[i] + (points[i + 1] - points[i]) * (x - i);
			};
			return t;
		}

		public static Tweener DOFade(this SpriteRenderer target, float end_value, float duration)
		{
			return DOTween.Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, end_value, duration);
		}

		public static Tweener DOFade(this UnityEngine.UI.Text target, float end_value, float duration)
		{
			return DOTween.Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, end_value, duration);
		}
	}
}
