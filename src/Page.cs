/*
 * Wraps a native page handle; CreateDynamicObject builds a Page from any handle it is given.
 */
using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A page of a document.
    /// </summary>
    public class Page : NativeObject
    {
        internal Page(IntPtr handle)
            : base(handle)
        {
        }

        internal static Page CreateDynamicObject(IntPtr handle)
        {
            return new Page(handle);
        }
    }
}
