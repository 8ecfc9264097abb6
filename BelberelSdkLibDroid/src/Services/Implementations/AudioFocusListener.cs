/*
 * Turns Android audio focus changes into a FocusChanged event that carries true on a gain and
 * false on a transient loss.
 */
using System;
using Android.Media;
using Android.Runtime;

namespace Belberel.Sdk.Lib.Droid.Services.Implementations
{
    public class AudioFocusListener : Java.Lang.Object, AudioManager.IOnAudioFocusChangeListener
    {
        public AudioFocusListener()
        {
        }

        public AudioFocusListener(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public event EventHandler<bool> FocusChanged;

        public void OnAudioFocusChange(AudioFocus focusChange)
        {
            // Only a transient loss reports false. A permanent loss, a duckable loss or any other
            // value raises no event.
            if(focusChange == AudioFocus.LossTransient)
            {
                FocusChanged?.Invoke(this, false);
            }
            else if (focusChange == AudioFocus.Gain || focusChange == AudioFocus.GainTransient)
            {
                FocusChanged?.Invoke(this, true);
            }
        }
    }
}
