// Stand-in for DOTween (DG.Tweening): a small working replacement with the tweens that the game
// calls. A tween moves its value from where it is when it starts to its end value over its
// duration on the engine's scaled time, ends exactly on the end value, then calls OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public delegate void TweenCallback();

    public enum AxisConstraint { None, X, Y }

    public class Tween {
        internal static readonly List<Tween> running = new List<Tween>();

        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;
        TweenCallback onComplete;

        /// <param name="begin">Reads the start value when the tween starts and gives the setter for
        /// a progress from 0 to 1.</param>
        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin) {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            running.Add(this);
        }

        public Tween OnComplete(TweenCallback action) {
            onComplete = action;
            return this;
        }

        internal static void UpdateAll(float dt) {
            foreach (Tween tween in running.ToArray()) {
                if (!running.Contains(tween)) continue;
                if (!tween.target) {
                    running.Remove(tween);
                    continue;
                }
                if (tween.apply == null) tween.apply = tween.begin();
                tween.elapsed += dt;
                float progress = tween.duration <= 0 ? 1 : MathF.Min(1, tween.elapsed / tween.duration);
                tween.apply(progress);
                if (progress < 1) continue;
                running.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }

        internal static int Kill(UnityEngine.Object target) {
            return running.RemoveAll(tween => ReferenceEquals(tween.target, target));
        }
    }

    public static class ShortcutExtensions {
        static float lerp(float from, float to, float progress) {
            return progress >= 1 ? to : from + (to - from) * progress;
        }

        static Vector3 lerp(Vector3 from, Vector3 to, float progress) {
            return new Vector3(lerp(from.x, to.x, progress), lerp(from.y, to.y, progress), lerp(from.z, to.z, progress));
        }

        public static Tween DOMoveZ(this Transform transform, float endValue, float duration) {
            return new Tween(transform, duration, () => {
                float from = transform.position.z;
                return progress => {
                    Vector3 position = transform.position;
                    position.z = lerp(from, endValue, progress);
                    transform.position = position;
                };
            });
        }

        public static Tween DOMove(this Transform transform, Vector3 endValue, float duration, bool snapping = false) {
            return new Tween(transform, duration, () => {
                Vector3 from = transform.position;
                return progress => {
                    Vector3 position = lerp(from, endValue, progress);
                    transform.position = snapping ? new Vector3(MathF.Round(position.x), MathF.Round(position.y), MathF.Round(position.z)) : position;
                };
            });
        }

        /// <summary>
        /// Turns toward the point; a constraint turns about that axis alone.
        /// </summary>
        public static Tween DOLookAt(this Transform transform, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None) {
            return new Tween(transform, duration, () => {
                Vector3 from = transform.eulerAngles;
                Vector3 d = towards - transform.position;
                float degrees = 180 / MathF.PI;
                float pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * degrees;
                float yaw = MathF.Atan2(d.x, d.z) * degrees;
                Vector3 to = new Vector3(axisConstraint == AxisConstraint.Y ? from.x : pitch, axisConstraint == AxisConstraint.X ? from.y : yaw, from.z);
                return progress => transform.eulerAngles = lerp(from, to, progress);
            });
        }

        /// <summary>
        /// Shakes the scale vibrato times, dying down, and gives it back as it was; the shake keeps
        /// to the scale's own axes, so randomness has nothing to turn.
        /// </summary>
        public static Tween DOShakeScale(this Transform transform, float duration, float strength, int vibrato, float randomness) {
            return new Tween(transform, duration, () => {
                Vector3 from = transform.localScale;
                return progress => transform.localScale = progress >= 1 ? from
                    : from * (1 + strength * (1 - progress) * MathF.Sin(progress * vibrato * 2 * MathF.PI));
            });
        }

        public static Tween DOFillAmount(this Image image, float endValue, float duration) {
            return new Tween(image, duration, () => {
                float from = image.fillAmount;
                return progress => image.fillAmount = lerp(from, endValue, progress);
            });
        }

        /// <summary>
        /// Stops the target's tweens without completing them.
        /// </summary>
        public static int DOKill(this Component target) {
            return Tween.Kill(target);
        }
    }
}
