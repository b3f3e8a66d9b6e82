using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// How a viewer shows a document when it opens it.
    /// </summary>
    public class ViewerSettings : NativeObject
    {
        internal ViewerSettings(IntPtr handle)
            : base(handle)
        {
        }

        internal static ViewerSettings CreateDynamicObject(IntPtr handle)
        {
            return new ViewerSettings(handle);
        }
    }
}
