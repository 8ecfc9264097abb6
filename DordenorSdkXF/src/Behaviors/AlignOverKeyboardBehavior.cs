/*
 * Moves the attached element up by the reported keyboard height whenever the keyboard service
 * raises a height change, and back down when the height returns to zero. The handler is hooked on
 * attach and unhooked on detach.
 */
namespace Dordenor.Sdk.XF.Behaviors
{
    using System;
    using Abstractions.Helpers;
    using Abstractions.Services;
    using Autofac;
    using Portable.Infrastructure;
    using Xamarin.Forms;

    public class AlignOverKeyboardBehavior : BehaviorBase<VisualElement>
    {
        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            this.keyboardService.Value.OnKeyboardHeightChanged += this.OnKeyboardHeightChanged;
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            base.OnDetachingFrom(bindable);
            this.keyboardService.Value.OnKeyboardHeightChanged -= this.OnKeyboardHeightChanged;
        }

        protected virtual async void OnKeyboardHeightChanged(
            object sender, KeyboardHeightChangedEventArgs e)
        {
            this.AssociatedObject.CancelAnimations();
            // A negative Y lifts the element: a height of 300 animates it to Y -300 over 150 ms.
            await this.AssociatedObject.TranslateTo(0, -e.KeyboardHeight, 150, Easing.CubicOut);
        }

        private readonly Lazy<IKeyboardService> keyboardService = new Lazy<IKeyboardService>(() =>
            AppContainer.Container.Resolve<IKeyboardService>());
    }
}
