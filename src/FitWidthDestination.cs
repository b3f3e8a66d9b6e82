using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A destination that fits its page's width into the window.
    /// </summary>
    public class FitWidthDestination : DirectDestination
    {
        internal FitWidthDestination(IntPtr handle)
            : base(handle)
        {
        }
    }
}
