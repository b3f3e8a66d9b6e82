using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// An annotation that marks up a page.
    /// </summary>
    public class MarkupAnnotation : Annotation
    {
        internal MarkupAnnotation(IntPtr handle)
            : base(handle)
        {
        }
    }
}
