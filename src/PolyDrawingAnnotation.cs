using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A drawing annotation made of a path.
    /// </summary>
    public class PolyDrawingAnnotation : DrawingAnnotation
    {
        internal PolyDrawingAnnotation(IntPtr handle)
            : base(handle)
        {
        }
    }
}
