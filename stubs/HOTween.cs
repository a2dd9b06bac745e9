// Stand-in for the tween library: each frame, by the engine's scaled time, a tween moves a public
// field or property of its target (float, Vector3, Color, or a string revealed a character at a
// time) from its start value to its end, sets the end value exactly at the end, then calls
// OnComplete. The tweens are driven by a hidden object's Update, as the library does.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

namespace Holoville.HOTween
{
    /// <summary>
    /// Only Prop and OnComplete are offered here; the library's TweenParms also sets easing, delay,
    /// loops and further callbacks.
    /// </summary>
    public class TweenParms
    {
        internal List<KeyValuePair<string, KeyValuePair<object, bool>>> props = new List<KeyValuePair<string, KeyValuePair<object, bool>>>();
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string propName, object endValue) { return Prop(propName, endValue, false); }
        public TweenParms Prop(string propName, object endValue, bool isRelative)
        {
            props.Add(new KeyValuePair<string, KeyValuePair<object, bool>>(propName, new KeyValuePair<object, bool>(endValue, isRelative)));
            return this;
        }
        public TweenParms OnComplete(TweenDelegate.TweenCallback function)
        {
            onComplete = function;
            return this;
        }
    }

    /// <summary>
    /// Holds state only: unlike the library's Tweener, it has no public members to play, pause,
    /// kill or query the tween.
    /// </summary>
    public class Tweener
    {
        internal object target;
        internal float duration, elapsed;
        internal List<MemberInfo> members = new List<MemberInfo>();
        internal List<object> starts = new List<object>(), ends = new List<object>();
        internal TweenDelegate.TweenCallback onComplete;
    }

    public static class HOTween
    {
        static List<Tweener> tweens = new List<Tweener>();
        static GameObject driver;

        public static Tweener To(object target, float duration, string propName, object endValue)
        {
            return To(target, duration, new TweenParms().Prop(propName, endValue));
        }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            if (!driver)
            {
                tweens.Clear();
                driver = new GameObject("HOTween", typeof(Driver));
                UnityEngine.Object.DontDestroyOnLoad(driver);
            }
            Tweener t = new Tweener { target = target, duration = duration, onComplete = parms.onComplete };
            foreach (var p in parms.props)
            {
                MemberInfo m = (MemberInfo)target.GetType().GetProperty(p.Key) ?? target.GetType().GetField(p.Key);
                object start = Get(m, target);
                t.members.Add(m);
                t.starts.Add(start);
                t.ends.Add(p.Value.Value ? Add(start, p.Value.Key) : p.Value.Key);
            }
            tweens.Add(t);
            return t;
        }

        static object Get(MemberInfo m, object target)
        {
            return m is PropertyInfo ? ((PropertyInfo)m).GetValue(target) : ((FieldInfo)m).GetValue(target);
        }

        static void Set(MemberInfo m, object target, object value)
        {
            if (m is PropertyInfo) ((PropertyInfo)m).SetValue(target, value);
            else ((FieldInfo)m).SetValue(target, value);
        }

        static object Add(object a, object b)
        {
            if (a is float) return (float)a + Convert.ToSingle(b);
            if (a is Vector3) return (Vector3)a + (Vector3)b;
            if (a is Color) return (Color)a + (Color)b;
            return (string)a + (string)b;
        }

        /// <summary>
        /// Interpolates linearly on elapsed over duration, without the easing the library applies
        /// by default; a value that is not a float, Vector3 or Color is cast to string and throws,
        /// where the library handles more types.
        /// </summary>
        static object Lerp(object a, object b, float t)
        {
            if (a is float) return Mathf.Lerp((float)a, Convert.ToSingle(b), t);
            if (a is Vector3) return Vector3.Lerp((Vector3)a, (Vector3)b, t);
            if (a is Color) return Color.Lerp((Color)a, (Color)b, t);
            string end = (string)b;
            return end.Substring(0, (int)(end.Length * t));
        }

        class Driver : MonoBehaviour
        {
            void Update()
            {
                foreach (Tweener t in tweens.ToArray())
                {
                    t.elapsed += Time.deltaTime;
                    bool done = t.elapsed >= t.duration;
                    UnityEngine.Object o = t.target as UnityEngine.Object;
                    if (!ReferenceEquals(o, null) && !o)
                    {
                        tweens.Remove(t);
                        continue;
                    }
                    for (int i = 0; i < t.members.Count; i++)
                        Set(t.members[i], t.target, done ? t.ends[i] : Lerp(t.starts[i], t.ends[i], t.elapsed / t.duration));
                    if (!done) continue;
                    tweens.Remove(t);
                    if (t.onComplete != null) t.onComplete();
                }
            }
        }
    }
}
