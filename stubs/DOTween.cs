// Stand-in for DOTween: scale and move tweens that interpolate over the frames that the engine
// stand-in plays.
using UnityEngine;

namespace DG.Tweening
{
	public enum LoopType { Restart, Yoyo }
	public delegate void TweenCallback();

	public class Tweener
	{
		Transform target;
		bool scale, begun;
		Vector3 from, to;
		float duration, elapsed;
		int loops = 1;
		LoopType loopType;
		TweenCallback onComplete;

		internal Tweener(Transform target, bool scale, Vector3 to, float duration)
		{
			this.target = target;
			this.scale = scale;
			this.to = to;
			this.duration = duration;
			Engine.frame += Step;
		}

		/// <summary>
		/// A loops value of -1 finishes the tween on its first frame here, at the end value, unlike
		/// DOTween, where -1 loops without end.
		/// </summary>
		public Tweener SetLoops(int loops, LoopType loopType)
		{
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}

		public Tweener OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		void Step()
		{
			if (target.gameObject.destroyed) { Engine.frame -= Step; return; }
			if (!begun) { from = scale ? target.localScale : target.position; begun = true; }
			elapsed += Time.deltaTime;
			bool done = elapsed >= duration * loops - 0.001f;
			int loop = done ? loops - 1 : (int)(elapsed / duration);
			float t = done ? 1 : elapsed / duration - loop;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
			Vector3 value = from + (to - from) * t;
			if (scale) target.localScale = value; else target.position = value;
			if (!done) return;
			Engine.frame -= Step;
			if (onComplete != null) onComplete();
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, true, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, false, endValue, duration);
		}
	}
}
