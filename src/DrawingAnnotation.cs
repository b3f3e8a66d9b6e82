using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// An annotation that draws a shape.
    /// </summary>
    public class DrawingAnnotation : MarkupAnnotation
    {
        internal DrawingAnnotation(IntPtr handle)
            : base(handle)
        {
        }
    }
}
