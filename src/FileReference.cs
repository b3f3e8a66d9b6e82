using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A file carried in a document, with its name, media type and description.
    /// </summary>
    public class FileReference : NativeObject
    {
        internal FileReference(IntPtr handle)
            : base(handle)
        {
        }

        internal static FileReference CreateDynamicObject(IntPtr handle)
        {
            return new FileReference(handle);
        }
    }
}
