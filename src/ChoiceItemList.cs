/*
 * Wraps a native list of choice items; CreateDynamicObject wraps whatever handle it is given.
 */
using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A list of choice items.
    /// </summary>
    public class ChoiceItemList : NativeObject
    {
        internal ChoiceItemList(IntPtr handle)
            : base(handle)
        {
        }

        internal static ChoiceItemList CreateDynamicObject(IntPtr handle)
        {
            return new ChoiceItemList(handle);
        }
    }
}
