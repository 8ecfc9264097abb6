// Stand-in for Xamarin.Forms.Platform.Android: renderers, Platform and extensions. A renderer is a plain Android
// view group that follows its element; no native drawing happens.
using System;
using System.ComponentModel;
using Android.Content;
using Xamarin.Forms.Internals;
using AButton = Android.Widget.Button;
using AColor = Android.Graphics.Color;
using AProgressBar = Android.Widget.ProgressBar;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using SeekBar = Android.Widget.SeekBar;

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

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : VisualElement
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
            }

            this.Element = (TElement)element;
            if (this.Element != null)
            {
                this.Element.PropertyChanged += this.OnElementPropertyChanged;
            }

            this.OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, this.Element));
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
        static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        public static IVisualElementRenderer GetRenderer(VisualElement bindable) => (IVisualElementRenderer)bindable.GetValue(RendererProperty);

        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value) => bindable.SetValue(RendererProperty, value);

        [Obsolete("Use CreateRendererWithContext.")]
        public static IVisualElementRenderer CreateRenderer(VisualElement element)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, Forms.Context) ?? new DefaultRenderer(Forms.Context);
            renderer.SetElement(element);
            return renderer;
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
    }
}
