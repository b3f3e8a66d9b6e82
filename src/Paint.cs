using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A colour in a colour space, with its alpha and blend mode.
    /// </summary>
    public class Paint : NativeObject
    {
        internal Paint(IntPtr handle)
            : base(handle)
        {
        }

        internal static Paint CreateDynamicObject(IntPtr handle)
        {
            return new Paint(handle);
        }
    }
}
