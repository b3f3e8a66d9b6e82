using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A destination that fits its page into the window.
    /// </summary>
    public class FitPageDestination : DirectDestination
    {
        internal FitPageDestination(IntPtr handle)
            : base(handle)
        {
        }
    }
}
