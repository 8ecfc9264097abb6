namespace Belberel.Sdk.Abstractions.Data
{
    public enum SliderChangedEventType
    {
        Started,
        Stopped,
        ValueChanged
    }
}
