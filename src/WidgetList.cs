using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// The widgets of a form field.
    /// </summary>
    public class WidgetList : NativeObject
    {
        internal WidgetList(IntPtr handle)
            : base(handle)
        {
        }

        internal static WidgetList CreateDynamicObject(IntPtr handle)
        {
            return new WidgetList(handle);
        }
    }
}
