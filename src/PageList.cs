/*
 * Wraps the native list of a document's pages; CreateDynamicObject wraps any handle it is given.
 */
using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// The pages of a document.
    /// </summary>
    public class PageList : NativeObject
    {
        internal PageList(IntPtr handle)
            : base(handle)
        {
        }

        internal static PageList CreateDynamicObject(IntPtr handle)
        {
            return new PageList(handle);
        }
    }
}
