using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// An annotation that carries an attached file.
    /// </summary>
    public class FileAttachmentAnnotation : MarkupAnnotation
    {
        internal FileAttachmentAnnotation(IntPtr handle)
            : base(handle)
        {
        }

        internal static new FileAttachmentAnnotation CreateDynamicObject(IntPtr handle)
        {
            return new FileAttachmentAnnotation(handle);
        }
    }
}
