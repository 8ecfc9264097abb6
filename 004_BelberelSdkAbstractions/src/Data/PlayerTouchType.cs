namespace Belberel.Sdk.Abstractions.Data
{
    public enum PlayerTouchType
    {
        Click,
        SwipeRight,
        SwipeLeft,
        SwipeDown,
        SwipeUp,
        SwipeHorizontal,
        SwipeVertical,
        None
    }
}
