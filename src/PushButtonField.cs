using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A push button form field.
    /// </summary>
    public class PushButtonField : FormField
    {
        internal PushButtonField(IntPtr handle)
            : base(handle)
        {
        }
    }
}
