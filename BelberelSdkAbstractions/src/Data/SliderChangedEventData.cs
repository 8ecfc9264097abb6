/*
 * What a seek-bar reports: the kind of change and the slider value at that moment.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class SliderChangedEventData
    {
        public SliderChangedEventData(SliderChangedEventType sliderEventType, float sliderValue)
        {
            SliderEventType = sliderEventType;
            SliderValue = sliderValue;
        }

        public SliderChangedEventType SliderEventType { get; }

        public float SliderValue { get; }
    }
}
