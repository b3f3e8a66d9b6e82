using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// An annotation that marks up text.
    /// </summary>
    public class TextMarkupAnnotation : MarkupAnnotation
    {
        internal TextMarkupAnnotation(IntPtr handle)
            : base(handle)
        {
        }
    }
}
