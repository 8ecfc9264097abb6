/*
 * Behavior that keeps the element it is attached to.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.Abstractions.Helpers
{
    public class BehaviorBase<T> : Behavior<T> where T : BindableObject
    {
        public T AssociatedObject { get; private set; }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            this.AssociatedObject = bindable;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);
            this.AssociatedObject = null;
        }
    }
}
