/*
 * Wraps the native list of a document's signature fields; CreateDynamicObject wraps whatever
 * handle it receives.
 */
using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// The signature fields of a document.
    /// </summary>
    public class SignatureFieldList : NativeObject
    {
        internal SignatureFieldList(IntPtr handle)
            : base(handle)
        {
        }

        internal static SignatureFieldList CreateDynamicObject(IntPtr handle)
        {
            return new SignatureFieldList(handle);
        }
    }
}
