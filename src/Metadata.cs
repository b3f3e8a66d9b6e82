using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// The XMP metadata of a document.
    /// </summary>
    public class Metadata : NativeObject
    {
        internal Metadata(IntPtr handle)
            : base(handle)
        {
        }

        internal static Metadata CreateDynamicObject(IntPtr handle)
        {
            return new Metadata(handle);
        }
    }
}
