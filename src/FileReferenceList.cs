/*
 * Wraps a native list of file references; CreateDynamicObject wraps any handle it receives, and
 * the finalizer later closes it.
 */
using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A list of file references.
    /// </summary>
    public class FileReferenceList : NativeObject
    {
        internal FileReferenceList(IntPtr handle)
            : base(handle)
        {
        }

        internal static FileReferenceList CreateDynamicObject(IntPtr handle)
        {
            return new FileReferenceList(handle);
        }
    }
}
