/*
 * Wraps a native list of outline items; CreateDynamicObject wraps whatever handle it is passed.
 */
using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A list of outline items.
    /// </summary>
    public class OutlineItemList : NativeObject
    {
        internal OutlineItemList(IntPtr handle)
            : base(handle)
        {
        }

        internal static OutlineItemList CreateDynamicObject(IntPtr handle)
        {
            return new OutlineItemList(handle);
        }
    }
}
