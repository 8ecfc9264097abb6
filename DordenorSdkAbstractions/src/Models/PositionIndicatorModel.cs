/*
 * One dot of a grid position indicator: its item index and whether that item is the selected one.
 */
namespace Dordenor.Sdk.Abstractions.Models
{
    public class PositionIndicatorModel : BaseModel
    {
        private bool isSelected;

        public int Index { get; set; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                {
                    return;
                }

                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }
}
