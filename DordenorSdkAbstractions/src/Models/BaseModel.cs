/*
 * Base of bindable models: raises PropertyChanged for a property by name or with prepared event args.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Dordenor.Sdk.Abstractions.Models
{
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }
}
