// Stand-in for the Android host (Mono.Android): Android.Widget.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class TextView : View
    {
        string text = string.Empty;

        public TextView(Context context) : base(context)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text
        {
            get => this.text;
            set
            {
                if (this.text != (value ?? string.Empty))
                {
                    this.text = value ?? string.Empty;
                    this.SelectionStart = this.text.Length;
                    this.TextChanged?.Invoke(this, new TextChangedEventArgs(this.text));
                }
            }
        }

        public InputTypes InputType { get; set; }

        public Android.Graphics.PaintFlags PaintFlags { get; set; }

        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }

        public ColorStateList HintTextColors { get; private set; } = ColorStateList.ValueOf(Android.Graphics.Color.Argb(0x61, 0, 0, 0));

        public ColorStateList TextColors { get; private set; } = ColorStateList.ValueOf(Android.Graphics.Color.Argb(0xDE, 0, 0, 0));

        public int SelectionStart { get; private set; }

        public void SetText(string text, BufferType type) => this.Text = text;

        public void SetTextSize(Android.Util.ComplexUnitType unit, float size)
        {
        }

        public void SetTypeface(Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style)
        {
        }

        public void SetTextAppearance(Context context, int resId)
        {
        }

        public void SetTextAppearance(int resId)
        {
        }

        public void SetSingleLine()
        {
        }

        public void SetHintTextColor(ColorStateList colors) => this.HintTextColors = colors;

        public void SetHintTextColor(Android.Graphics.Color color) => this.HintTextColors = ColorStateList.ValueOf(color);

        public void SetTextColor(ColorStateList colors) => this.TextColors = colors;

        public void SetTextColor(Android.Graphics.Color color) => this.TextColors = ColorStateList.ValueOf(color);

        internal void Select(int index) => this.SelectionStart = Math.Max(0, Math.Min(index, this.text.Length));

        public sealed class BufferType : Java.Lang.Object
        {
            public static BufferType Normal { get; } = new BufferType();
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public void SetSelection(int index) => this.Select(index);
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public Drawable ProgressDrawable { get; set; } = new ColorDrawable(Android.Graphics.Color.White);

        public ColorStateList ProgressTintList { get; set; }

        public int Progress { get; set; }

        public int Max { get; set; } = 100;
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context) : base(context)
        {
        }

        public Drawable Thumb { get; private set; } = new ColorDrawable(Android.Graphics.Color.White);

        public void SetThumb(Drawable thumb) => this.Thumb = thumb;
    }

    public class SeekBar : AbsSeekBar
    {
        public SeekBar(Context context) : base(context)
        {
        }

        public interface IOnSeekBarChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);

            void OnStartTrackingTouch(SeekBar seekBar);

            void OnStopTrackingTouch(SeekBar seekBar);
        }

        internal IOnSeekBarChangeListener Listener { get; private set; }

        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) => this.Listener = l;
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            Console.WriteLine("Toast shown: " + this.text);
        }

        public void Cancel()
        {
        }
    }
}
