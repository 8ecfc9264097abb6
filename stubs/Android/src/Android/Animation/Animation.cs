// Stand-in for the Android host (Mono.Android): Android.Animation. Animations jump to their end values at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
        public event EventHandler AnimationEnd;

        public virtual void Start()
        {
            this.AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveAllListeners()
        {
            this.AnimationEnd = null;
        }
    }

    public class ValueAnimator : Animator
    {
        readonly List<IAnimatorUpdateListener> updateListeners = new List<IAnimatorUpdateListener>();
        float[] values = { 0f, 1f };

        public interface IAnimatorUpdateListener : Android.Runtime.IJavaObject
        {
            void OnAnimationUpdate(ValueAnimator animation);
        }

        public Java.Lang.Object AnimatedValue { get; private set; }

        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { values = values };

        public ValueAnimator SetDuration(long duration) => this;

        public void AddUpdateListener(IAnimatorUpdateListener listener) => this.updateListeners.Add(listener);

        public void RemoveAllUpdateListeners() => this.updateListeners.Clear();

        public override void Start()
        {
            this.AnimatedValue = this.values.Last();
            foreach (var listener in this.updateListeners.ToArray())
            {
                listener.OnAnimationUpdate(this);
            }

            base.Start();
        }
    }

    public sealed class ObjectAnimator : ValueAnimator
    {
        object target;
        PropertyValuesHolder[] holders;

        public static ObjectAnimator OfPropertyValuesHolder(Java.Lang.Object target, params PropertyValuesHolder[] values) => new ObjectAnimator { target = target, holders = values };

        public new ObjectAnimator SetDuration(long duration) => this;

        public override void Start()
        {
            foreach (var holder in this.holders)
            {
                this.target.GetType().GetProperty(holder.PropertyName)?.SetValue(this.target, holder.Values.Last());
            }

            base.Start();
        }
    }

    public class PropertyValuesHolder : Java.Lang.Object
    {
        internal string PropertyName { get; private set; }

        internal float[] Values { get; private set; }

        public static PropertyValuesHolder OfFloat(string propertyName, params float[] values) => new PropertyValuesHolder { PropertyName = propertyName, Values = values };
    }

    public class StateListAnimator : Java.Lang.Object
    {
    }
}
