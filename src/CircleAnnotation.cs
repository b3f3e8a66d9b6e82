/*
 * Wraps an ellipse annotation handle, which Annotation.CreateDynamicObject produces for type code
 * 9, beneath DrawingAnnotation and MarkupAnnotation.
 */
using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// An ellipse annotation.
    /// </summary>
    public class CircleAnnotation : DrawingAnnotation
    {
        internal CircleAnnotation(IntPtr handle)
            : base(handle)
        {
        }

        internal static new CircleAnnotation CreateDynamicObject(IntPtr handle)
        {
            return new CircleAnnotation(handle);
        }
    }
}
