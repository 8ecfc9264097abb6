/*
 * Holds the state a cast-playback screen binds to: player state, casting and button flags, slider
 * texts, duration and progress, plus a nested PlayerModel. Setters store only changed values and
 * call OnPropertyChanged. IsProgressKnown is the only derived value. It has no field and is
 * recomputed from VideoProgress, so the VideoProgress setter is where it gets announced. The
 * constructor sets up the nested model and a one-second duration before any caller assigns values.
 */
using Dordenor.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Data;
using System;
using System.Collections.Generic;

namespace Belberel.Sdk.Abstractions.Models
{
    public class ChromecastModel : BaseModel
    {
        private bool _canSeek;
        public bool CanSeek
        {
            get { return _canSeek; }
            set
            {
                if (_canSeek == value)
                {
                    return;
                }

                _canSeek = value;
                OnPropertyChanged(nameof(CanSeek));
            }
        }

        private CastPlayerState _castPlayerState;
        public CastPlayerState CastPlayerState
        {
            get { return _castPlayerState; }
            set
            {
                if (_castPlayerState == value)
                {
                    return;
                }

                _castPlayerState = value;
                OnPropertyChanged(nameof(CastPlayerState));
            }
        }

        private bool _isCasting;
        public bool IsCasting
        {
            get { return _isCasting; }
            set
            {
                if (_isCasting == value)
                {
                    return;
                }

                _isCasting = value;
                OnPropertyChanged(nameof(IsCasting));
            }
        }

        private bool _isPlayButtonVisible;
        public bool IsPlayButtonVisible
        {
            get { return _isPlayButtonVisible; }
            set
            {
                if (_isPlayButtonVisible == value)
                {
                    return;
                }

                _isPlayButtonVisible = value;
                OnPropertyChanged(nameof(IsPlayButtonVisible));
            }
        }

        /// <summary>
        /// Derived, not stored: true only for strictly positive progress, so zero or a negative
        /// TimeSpan reads as unknown.
        /// </summary>
        public bool IsProgressKnown
        {
            get { return VideoProgress.TotalSeconds > 0; }
        }

        private bool _isSliderTouched;
        public bool IsSliderTouched
        {
            get { return _isSliderTouched; }
            set
            {
                if (_isSliderTouched == value)
                {
                    return;
                }

                _isSliderTouched = value;
                OnPropertyChanged(nameof(IsSliderTouched));
            }
        }

        private PlayerModel _playerModel;
        public PlayerModel PlayerModel
        {
            get { return _playerModel; }
            set
            {
                // object.Equals defers to PlayerModel's own Equals, so an instance it deems equal
                // replaces nothing and raises nothing.
                if (Equals(_playerModel, value))
                {
                    return;
                }

                _playerModel = value;
                OnPropertyChanged(nameof(PlayerModel));
            }
        }

        private string _sliderLeftText;
        public string SliderLeftText
        {
            get { return _sliderLeftText; }
            set
            {
                // Ordinal comparison matches exact characters, so only a real change of text
                // notifies.
                if (string.Equals(_sliderLeftText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _sliderLeftText = value;
                OnPropertyChanged(nameof(SliderLeftText));
            }
        }

        private string _sliderRightText;
        public string SliderRightText
        {
            get { return _sliderRightText; }
            set
            {
                if (string.Equals(_sliderRightText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _sliderRightText = value;
                OnPropertyChanged(nameof(SliderRightText));
            }
        }

        private TimeSpan _videoDuration;
        public TimeSpan VideoDuration
        {
            get { return _videoDuration; }
            set
            {
                if (EqualityComparer<TimeSpan>.Default.Equals(_videoDuration, value))
                {
                    return;
                }

                _videoDuration = value;
                OnPropertyChanged(nameof(VideoDuration));
            }
        }

        private TimeSpan _videoProgress;
        public TimeSpan VideoProgress
        {
            get { return _videoProgress; }
            set
            {
                if (EqualityComparer<TimeSpan>.Default.Equals(_videoProgress, value))
                {
                    return;
                }

                _videoProgress = value;
                // IsProgressKnown is announced on every progress change, even when its value stays
                // the same. Going from 0 to 5 seconds flips it to true, while going from 5 to 10
                // seconds raises it again with the value still true.
                OnPropertyChanged(nameof(IsProgressKnown));
                OnPropertyChanged(nameof(VideoProgress));
            }
        }

        public ChromecastModel()
        {
            PlayerModel = new PlayerModel();

            // Duration starts at one second rather than zero. This differs from the field default,
            // so the setter stores it and notifies.
            VideoDuration = new TimeSpan(0, 0, 1);
            // The field already holds zero, so this assignment returns early and raises nothing,
            // leaving IsProgressKnown false.
            VideoProgress = TimeSpan.Zero;
        }
    }
}
