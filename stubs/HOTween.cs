// Stand-in for the HOTween tweening plug-in: a working replacement. HOTween.To tweens the named
// public property or field (float, Vector2, Vector3, Color; PlugVector3X: x only) of its target from
// its value when the tween starts to the end value, with the ease named, advanced every engine frame
// in scaled time (or real time for TimeScaleIndependentUpdate), after an optional delay. A Sequence
// plays its inserted tweens at their times once played.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween {

	public enum EaseType {
		Linear,
		EaseOutQuad,
		EaseOutBack
	}

	public enum UpdateType {
		Update,
		TimeScaleIndependentUpdate
	}

	public interface IHOTweenComponent {
		void Restart();
		void Play();
	}

	public static class HOTween {
		internal static readonly List<Tween> running = new List<Tween>();

		public static UpdateType defUpdateType = UpdateType.Update;

		public static Tweener To(object target, float duration, TweenParms parms) {
			Tweener t = new Tweener(target, duration, parms);
			t.Play();
			return t;
		}

		public static Tweener To(object target, float duration, string propName, object endVal) {
			return To(target, duration, new TweenParms().Prop(propName, endVal));
		}

		/// <summary>Only absolute tweens are asked for, so isRelative is not read.</summary>
		public static Tweener To(object target, float duration, string propName, object endVal, bool isRelative, EaseType easeType, float delay) {
			return To(target, duration, new TweenParms().Prop(propName, endVal).Ease(easeType).Delay(delay));
		}

		/// <summary>The running tweens that the scene's tween components gave this id.</summary>
		public static List<IHOTweenComponent> GetTweensById(string id, bool includeNestedTweens) {
			return running.Where(t => t.id == id).Cast<IHOTweenComponent>().ToList();
		}

		internal static void Step(float scaled, float unscaled) {
			foreach (Tween t in running.ToArray()) {
				t.Advance(t.updateType == UpdateType.TimeScaleIndependentUpdate ? unscaled : scaled);
				if (t.complete && t.id == null) running.Remove(t);
			}
		}

		internal static void Reset() {
			running.Clear();
			defUpdateType = UpdateType.Update;
		}
	}

	public class TweenParms {
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal Holoville.HOTween.UpdateType? updateType;
		internal EaseType ease = EaseType.EaseOutQuad;
		internal float delay;

		public TweenParms Prop(string propName, object endVal) {
			props.Add(new KeyValuePair<string, object>(propName, endVal));
			return this;
		}

		public TweenParms UpdateType(UpdateType updateType) {
			this.updateType = updateType;
			return this;
		}

		public TweenParms Ease(EaseType easeType) {
			ease = easeType;
			return this;
		}

		internal TweenParms Delay(float seconds) {
			delay = seconds;
			return this;
		}
	}

	/// <summary>What tweens and sequences share: an id, play state and time.</summary>
	public abstract class Tween : IHOTweenComponent {
		public string id;
		internal UpdateType updateType = HOTween.defUpdateType;
		internal float elapsed;
		internal bool playing, complete;

		public virtual void Restart() {
			elapsed = 0f;
			complete = false;
			Play();
			Advance(0f);
		}

		public void Play() {
			playing = true;
			if (!HOTween.running.Contains(this)) HOTween.running.Add(this);
		}

		internal void Advance(float seconds) {
			if (!playing || complete) return;
			elapsed += seconds;
			complete = Apply(elapsed);
		}

		/// <summary>Sets the values for the time since the start; true once finished.</summary>
		internal abstract bool Apply(float time);
	}

	public class Tweener : Tween {
		readonly object target;
		readonly float duration, delay;
		readonly EaseType ease;
		readonly List<Member> members = new List<Member>();
		readonly List<object> ends = new List<object>();
		List<object> starts;

		internal Tweener(object target, float duration, TweenParms parms) {
			this.target = target;
			this.duration = duration;
			delay = parms.delay;
			ease = parms.ease;
			if (parms.updateType.HasValue) updateType = parms.updateType.Value;
			foreach (KeyValuePair<string, object> prop in parms.props) {
				Member m = Member.Find(target, prop.Key);
				if (m == null) {
					Debug.Log("HOTween: " + target + " has no property " + prop.Key);
					continue;
				}
				members.Add(m);
				ends.Add(prop.Value);
			}
		}

		public override void Restart() {
			if (starts != null) {
				for (int i = 0; i < members.Count; i++) members[i].Set(target, starts[i]);
			}
			base.Restart();
		}

		internal override bool Apply(float time) {
			if (time < delay) return false;
			if (starts == null) starts = members.Select(m => m.Get(target)).ToList();
			float t = duration <= 0f ? 1f : Math.Min(1f, (time - delay) / duration);
			for (int i = 0; i < members.Count; i++) {
				members[i].Set(target, Member.Lerp(starts[i], ends[i], t, ease));
			}
			return t >= 1f;
		}
	}

	public class SequenceParms {
		internal UpdateType updateType = HOTween.defUpdateType;

		public SequenceParms UpdateType(UpdateType updateType) {
			this.updateType = updateType;
			return this;
		}
	}

	public class Sequence : Tween {
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

		public Sequence(SequenceParms parms) {
			updateType = parms.updateType;
		}

		/// <summary>The tween leaves the running list: the sequence plays it from the given time.</summary>
		public void Insert(float time, IHOTweenComponent tween) {
			Tween t = (Tween)tween;
			HOTween.running.Remove(t);
			t.playing = true;
			items.Add(new KeyValuePair<float, Tween>(time, t));
		}

		internal override bool Apply(float time) {
			bool done = true;
			foreach (KeyValuePair<float, Tween> item in items) {
				if (time >= item.Key) item.Value.complete = item.Value.Apply(time - item.Key);
				done &= item.Value.complete;
			}
			return done;
		}
	}
}

namespace Holoville.HOTween.Plugins {

	/// <summary>Tweens only the x of a Vector3.</summary>
	public class PlugVector3X {
		internal readonly float x;
		internal readonly EaseType ease;

		public PlugVector3X(float endVal, EaseType easeType, bool isRelative) {
			x = endVal;
			ease = easeType;
		}
	}
}

namespace Holoville.HOTween.Plugins.Core {

	/// <summary>A public property or field of a tween's target.</summary>
	internal sealed class Member {
		PropertyInfo property;
		FieldInfo field;

		internal static Member Find(object target, string name) {
			Type type = target.GetType();
			Member m = new Member { property = type.GetProperty(name), field = type.GetField(name) };
			return m.property != null || m.field != null ? m : null;
		}

		internal object Get(object target) {
			return property != null ? property.GetValue(target) : field.GetValue(target);
		}

		internal void Set(object target, object value) {
			if (property != null) property.SetValue(target, value);
			else field.SetValue(target, value);
		}

		/// <summary>The value at time t (0 to 1) under the ease; a plug-in's own ease comes first.</summary>
		internal static object Lerp(object from, object to, float t, EaseType ease) {
			PlugVector3X plug = to as PlugVector3X;
			t = Easing.Evaluate(plug != null ? plug.ease : ease, t);
			if (plug != null) {
				Vector3 v = (Vector3)from;
				v.x += (plug.x - v.x) * t;
				return v;
			}
			if (from is float) return (float)from + ((float)to - (float)from) * t;
			if (from is Vector2) {
				Vector2 a = (Vector2)from, b = (Vector2)to;
				return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
			}
			if (from is Vector3) {
				Vector3 a = (Vector3)from;
				return a + ((Vector3)to - a) * t;
			}
			Color c = (Color)from, d = (Color)to;
			return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t);
		}
	}
}

namespace Holoville.HOTween.Core {

	internal static class Easing {
		internal static float Evaluate(EaseType ease, float t) {
			switch (ease) {
			case EaseType.Linear:
				return t;
			case EaseType.EaseOutBack:
				const float s = 1.70158f;
				float u = t - 1f;
				return u * u * ((s + 1f) * u + s) + 1f;
			default:
				return -t * (t - 2f);
			}
		}
	}
}
