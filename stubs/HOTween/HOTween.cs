// Stand-in for HOTween: tweens a Vector3 property of an object every frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween {
	/// <summary>
	/// Only two of HOTween's ease types exist here, and Advance eases every type but EaseInBack as
	/// EaseInOutQuad.
	/// </summary>
	public enum EaseType { EaseInOutQuad, EaseInBack }

	public enum LoopType { Restart, Yoyo }

	public class TweenParms {
		internal string property;
		internal Vector3 value;
		internal bool relative;
		internal EaseType ease = EaseType.EaseInOutQuad;
		internal int loops = 1;
		internal LoopType loopType;
		internal Action onStepComplete;

		public TweenParms Prop(string propertyName, Vector3 endValue, bool isRelative) {
			property = propertyName;
			value = endValue;
			relative = isRelative;
			return this;
		}

		public TweenParms Ease(EaseType easeType) {
			ease = easeType;
			return this;
		}

		public TweenParms Loops(int count, LoopType type) {
			loops = count;
			loopType = type;
			return this;
		}

		public TweenParms OnStepComplete(Action function) {
			onStepComplete = function;
			return this;
		}
	}

	public static class HOTween {
		class Tween {
			public object target;
			public PropertyInfo property;
			public Vector3 from, to;
			public float duration, elapsed;
			public int steps;
			public TweenParms parms;
		}

		class Updater : MonoBehaviour {
			void Update() {
				foreach (var tween in tweens.ToArray()) Advance(tween);
			}
		}

		static readonly List<Tween> tweens = new List<Tween>();

		/// <summary>Creates the object that advances the tweens, kept across scene loads.</summary>
		public static void Init(bool permanentInstance, bool renameInstance, bool allowOverwriteManager) {
			tweens.Clear();
			UnityEngine.Object.DontDestroyOnLoad(new GameObject("HOTween").AddComponent<Updater>());
		}

		public static void To(object target, float duration, TweenParms parms) {
			// Only a Vector3 property is tweened here; HOTween also tweens fields and other value
			// types.
			var property = target.GetType().GetProperty(parms.property);
			var from = (Vector3)property.GetValue(target);
			tweens.Add(new Tween {
				target = target, property = property, from = from, duration = duration, parms = parms,
				to = parms.relative ? from + parms.value : parms.value
			});
		}

		static void Advance(Tween tween) {
			tween.elapsed += Time.deltaTime;
			float t = Math.Min(tween.elapsed / tween.duration, 1f);
			float eased = tween.parms.ease == EaseType.EaseInBack
				? 2.70158f * t * t * t - 1.70158f * t * t
				: t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			tween.property.SetValue(tween.target, tween.from + (tween.to - tween.from) * eased);
			if (t < 1f) return;
			tween.steps++;
			tween.elapsed = 0f;
			if (tween.parms.loopType == LoopType.Yoyo) (tween.from, tween.to) = (tween.to, tween.from);
			if (tween.parms.loops != -1 && tween.steps >= tween.parms.loops) tweens.Remove(tween);
			tween.parms.onStepComplete?.Invoke();
		}
	}
}
