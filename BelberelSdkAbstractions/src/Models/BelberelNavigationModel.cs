/*
 * Extends NavigationModel with an IsPinHandled flag that notifies on change. Equality is
 * inherited, so it still compares by Id only, and a BelberelNavigationModel equals a plain
 * NavigationModel with the same Id regardless of IsPinHandled.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public class BelberelNavigationModel : NavigationModel
    {
        private bool _isPinHandled;

        public BelberelNavigationModel(string id)
            : base(id)
        {
        }

        public BelberelNavigationModel(string id, bool autoPlay)
            : base(id, autoPlay)
        {
        }

        public bool IsPinHandled
        {
            get { return _isPinHandled; }
            set
            {
                if (_isPinHandled == value)
                {
                    return;
                }

                _isPinHandled = value;
                OnPropertyChanged(nameof(IsPinHandled));
            }
        }
    }
}
