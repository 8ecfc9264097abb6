// Stand-in for Xamarin.Forms.Platform.Android: renderers, effects, Platform and extensions. A renderer is a plain
// Android view group that follows its element, with the renderers of the element's children inside it; no native
// drawing happens.
using System;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using AButton = Android.Widget.Button;
using AColor = Android.Graphics.Color;
using AProgressBar = Android.Widget.ProgressBar;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using SeekBar = Android.Widget.SeekBar;
using TextView = Android.Widget.TextView;

[assembly: ExportRenderer(typeof(Button), typeof(Xamarin.Forms.Platform.Android.ButtonRenderer))]
[assembly: ExportRenderer(typeof(Label), typeof(Xamarin.Forms.Platform.Android.LabelRenderer))]
[assembly: ExportRenderer(typeof(ProgressBar), typeof(Xamarin.Forms.Platform.Android.ProgressBarRenderer))]
[assembly: ExportRenderer(typeof(Slider), typeof(Xamarin.Forms.Platform.Android.SliderRenderer))]
[assembly: ExportRenderer(typeof(NavigationPage), typeof(Xamarin.Forms.Platform.Android.AppCompat.NavigationPageRenderer))]

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            this.OldElement = oldElement;
            this.NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }

        AView View { get; }

        AViewGroup ViewGroup { get; }

        void SetElement(VisualElement element);

        void UpdateLayout();
    }

    public class FormsViewGroup : AViewGroup
    {
        public FormsViewGroup(Context context) : base(context)
        {
        }
    }

    public abstract class PlatformEffect : PlatformEffect<AViewGroup, AView>
    {
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer, IEffectControlProvider where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        [Obsolete("Use the constructor with a Context.")]
        protected VisualElementRenderer() : this(Forms.Context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => this.Element;

        AView IVisualElementRenderer.View => this;

        AViewGroup IVisualElementRenderer.ViewGroup => this;

        public void SetElement(VisualElement element)
        {
            var oldElement = this.Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= this.OnElementPropertyChanged;
                oldElement.ChildAdded -= this.OnChildAdded;
                oldElement.ChildRemoved -= this.OnChildRemoved;
                this.DisposeChildren(oldElement);
            }

            this.Element = (TElement)element;
            if (this.Element != null)
            {
                this.Element.PropertyChanged += this.OnElementPropertyChanged;
                this.Element.ChildAdded += this.OnChildAdded;
                this.Element.ChildRemoved += this.OnChildRemoved;
            }

            this.OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, this.Element));
            EffectUtilities.RegisterEffectControlProvider(this, oldElement, this.Element);
            foreach (var child in ((IElementController)element)?.LogicalChildren ?? Enumerable.Empty<Element>())
            {
                Platform.AddRenderer(child as VisualElement, this);
            }
        }

        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect platformEffect)
            {
                platformEffect.SetContainer(this);
                platformEffect.SetControl(this.EffectControl);
            }
        }

        internal virtual AView EffectControl => this;

        // The element's children get their renderers inside this one as they come and go, as the platform's packager does.
        void OnChildAdded(object sender, ElementEventArgs e) => Platform.AddRenderer(e.Element as VisualElement, this);

        void OnChildRemoved(object sender, ElementEventArgs e) => Platform.DisposeRenderer(e.Element as VisualElement);

        void DisposeChildren(VisualElement element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Platform.DisposeRenderer(child as VisualElement);
            }
        }

        public void UpdateLayout()
        {
        }

        public virtual SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint) => new SizeRequest(new Size(Math.Max(0, widthConstraint), 0));

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.Element != null)
            {
                this.Element.PropertyChanged -= this.OnElementPropertyChanged;
                this.Element.ChildAdded -= this.OnChildAdded;
                this.Element.ChildRemoved -= this.OnChildRemoved;
                this.DisposeChildren(this.Element);
            }

            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        [Obsolete("Use the constructor with a Context.")]
        protected ViewRenderer()
        {
        }

        public TNativeView Control { get; private set; }

        internal override AView EffectControl => this.Control;

        protected virtual TNativeView CreateNativeControl() => default(TNativeView);

        protected void SetNativeControl(TNativeView control)
        {
            if (this.Control != null)
            {
                this.RemoveView(this.Control);
            }

            this.Control = control;
            if (control != null)
            {
                this.AddView(control);
            }
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, AButton>
    {
        [Obsolete("Use the constructor with a Context.")]
        public ButtonRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && this.Control == null)
            {
                this.SetNativeControl(new AButton(this.Context));
            }
        }
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        public LabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                if (this.Control == null)
                {
                    this.SetNativeControl(new TextView(this.Context));
                }

                this.Control.Text = e.NewElement.Text;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                this.Control.Text = this.Element.Text;
            }
        }
    }

    public class ProgressBarRenderer : ViewRenderer<ProgressBar, AProgressBar>
    {
        [Obsolete("Use the constructor with a Context.")]
        public ProgressBarRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && this.Control == null)
            {
                this.SetNativeControl(new AProgressBar(this.Context) { Max = 10000 });
            }
        }
    }

    public class SliderRenderer : ViewRenderer<Slider, SeekBar>, SeekBar.IOnSeekBarChangeListener
    {
        public SliderRenderer(Context context) : base(context)
        {
        }

        void SeekBar.IOnSeekBarChangeListener.OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
        {
            if (fromUser)
            {
                this.Element.Value = progress;
            }
        }

        void SeekBar.IOnSeekBarChangeListener.OnStartTrackingTouch(SeekBar seekBar)
        {
        }

        void SeekBar.IOnSeekBarChangeListener.OnStopTrackingTouch(SeekBar seekBar)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && this.Control == null)
            {
                var seekBar = new SeekBar(this.Context);
                seekBar.SetOnSeekBarChangeListener(this);
                this.SetNativeControl(seekBar);
            }
        }
    }

    public static class Platform
    {
        // An element with a renderer is enabled on the platform, which Forms needs to lay it out.
        static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null,
            propertyChanged: (bindable, oldValue, newValue) => ((VisualElement)bindable).IsPlatformEnabled = newValue != null);

        public static IVisualElementRenderer GetRenderer(VisualElement bindable) => (IVisualElementRenderer)bindable.GetValue(RendererProperty);

        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value) => bindable.SetValue(RendererProperty, value);

        [Obsolete("Use CreateRendererWithContext.")]
        public static IVisualElementRenderer CreateRenderer(VisualElement element) => CreateRendererWithContext(element, Forms.Context);

        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context) ?? new DefaultRenderer(context);
            renderer.SetElement(element);
            return renderer;
        }

        // Gives the element its renderer, in the parent view, unless it has one.
        internal static void AddRenderer(VisualElement element, AViewGroup parent)
        {
            if (element != null && GetRenderer(element) == null)
            {
                var renderer = CreateRendererWithContext(element, parent.Context);
                SetRenderer(element, renderer);
                parent.AddView(renderer.View);
            }
        }

        // Takes the element's renderer out of its parent view and disposes it, with those of the element's children.
        internal static void DisposeRenderer(VisualElement element)
        {
            var renderer = element == null ? null : GetRenderer(element);
            if (renderer != null)
            {
                SetRenderer(element, null);
                renderer.View.RemoveFromParent();
                renderer.Dispose();
            }
        }

        sealed class DefaultRenderer : VisualElementRenderer<VisualElement>
        {
            public DefaultRenderer(Context context) : base(context)
            {
            }
        }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) => self.IsDefault
            ? AColor.Transparent
            : AColor.Argb((int)(self.A * 255), (int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255));
    }

    public static class ViewExtensions
    {
        public static void RemoveFromParent(this AView view) => (view.Parent as AViewGroup)?.RemoveView(view);
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public abstract class ViewRenderer<TView, TControl> : Xamarin.Forms.Platform.Android.ViewRenderer<TView, TControl> where TView : View where TControl : AView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        [Obsolete("Use the constructor with a Context.")]
        protected ViewRenderer()
        {
        }
    }

    public class NavigationPageRenderer : VisualElementRenderer<NavigationPage>
    {
        public NavigationPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && this.ChildCount == 0)
            {
                this.AddView(new global::Android.Support.V7.Widget.Toolbar(this.Context));
            }
        }

        // The toolbar's menu is the current page's: it is cleared as the current page changes.
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == NavigationPage.CurrentPageProperty.PropertyName)
            {
                ((global::Android.Support.V7.Widget.Toolbar)this.GetChildAt(0)).Menu.Clear();
            }
        }
    }
}
