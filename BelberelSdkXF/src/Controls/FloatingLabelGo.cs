/*
 * Entry shown with a floating hint label; the renderer calls FocusStarted and FocusEnded as the
 * native field gains and loses focus and tracks the state in IsFocusedOn.
 */
using System;
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Controls
{
    public class FloatingLabelGo : Entry
    {
        public Action FocusStarted { get; set; }

        public Action FocusEnded { get; set; }

        public bool IsFocusedOn { get; set; }
    }
}
