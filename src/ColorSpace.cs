using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A device or ICC colour space.
    /// </summary>
    public class ColorSpace : NativeObject
    {
        internal ColorSpace(IntPtr handle)
            : base(handle)
        {
        }

        internal static ColorSpace CreateDynamicObject(IntPtr handle)
        {
            return new ColorSpace(handle);
        }
    }
}
