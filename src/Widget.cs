using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A widget: where a form field shows on a page.
    /// </summary>
    public class Widget : NativeObject
    {
        internal Widget(IntPtr handle)
            : base(handle)
        {
        }

        internal static Widget CreateDynamicObject(IntPtr handle)
        {
            return new Widget(handle);
        }
    }
}
