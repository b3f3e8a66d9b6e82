using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A form field that holds text.
    /// </summary>
    public class TextField : FormField
    {
        internal TextField(IntPtr handle)
            : base(handle)
        {
        }
    }
}
