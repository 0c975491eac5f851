using System.Windows;

namespace Cydevex.Extensions.Windows;

public static class WindowSizeUtility
{
    /// <summary>
    /// Shrinks the window to the virtual screen (all monitors) and moves it inside it.
    /// </summary>
    public static (double Width, double Height, double Left, double Top) FixWindowSize(double width, double height, double left, double top)
    {
        var w = Math.Min(width, SystemParameters.VirtualScreenWidth);
        var h = Math.Min(height, SystemParameters.VirtualScreenHeight);
        var l = Math.Clamp(left, SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - w);
        var t = Math.Clamp(top, SystemParameters.VirtualScreenTop, SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - h);
        return (w, h, l, t);
    }
}
