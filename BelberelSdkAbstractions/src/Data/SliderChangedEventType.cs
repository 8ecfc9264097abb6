/*
 * Slider events Started 0, Stopped 1 and ValueChanged 2; ProgressChanged and IsDraggingSlider both
 * equal ValueChanged.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum SliderChangedEventType
    {
        Started,
        Stopped,
        ValueChanged,
        StartTracking = Started,
        StopTracking = Stopped,
        ProgressChanged = ValueChanged,
        IsDraggingSlider = ValueChanged
    }
}
