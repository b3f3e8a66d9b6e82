using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A destination that fits a rectangle of its page into the window.
    /// </summary>
    public class FitRectangleDestination : DirectDestination
    {
        internal FitRectangleDestination(IntPtr handle)
            : base(handle)
        {
        }
    }
}
