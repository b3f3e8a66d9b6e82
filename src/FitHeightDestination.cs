using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A destination that fits its page's height into the window.
    /// </summary>
    public class FitHeightDestination : DirectDestination
    {
        internal FitHeightDestination(IntPtr handle)
            : base(handle)
        {
        }
    }
}
