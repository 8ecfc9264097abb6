/*
 * Touch gestures numbered Undefined 0 through SwipeVertical 7, followed by aliases.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum PlayerTouchType
    {
        Undefined,
        Click,
        SwipeRight,
        SwipeLeft,
        SwipeDown,
        SwipeUp,
        SwipeHorizontal,
        SwipeVertical,
        /// <summary>
        /// None shares Click's value 1 rather than 0, and default(PlayerTouchType) is Undefined;
        /// Top, Window and Swipe all equal SwipeVertical.
        /// </summary>
        None = Click,
        Horizontally = SwipeHorizontal,
        Vertically = SwipeVertical,
        HorizontallyDown = SwipeRight,
        HorizontallyUp = SwipeLeft,
        VerticallyDown = SwipeDown,
        VerticallyUp = SwipeUp,
        Left = SwipeHorizontal,
        Right = SwipeRight,
        Top = SwipeVertical,
        Window = SwipeVertical,
        Swipe = SwipeVertical
    }
}
