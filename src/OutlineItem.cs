using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// An outline item: a title and the destination it leads to.
    /// </summary>
    public class OutlineItem : NativeObject
    {
        internal OutlineItem(IntPtr handle)
            : base(handle)
        {
        }

        internal static OutlineItem CreateDynamicObject(IntPtr handle)
        {
            return new OutlineItem(handle);
        }
    }
}
