/*
 * Wraps a rectangle annotation handle, which Annotation.CreateDynamicObject produces for type code
 * 8 under DrawingAnnotation.
 */
using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A rectangle annotation.
    /// </summary>
    public class SquareAnnotation : DrawingAnnotation
    {
        internal SquareAnnotation(IntPtr handle)
            : base(handle)
        {
        }

        internal static new SquareAnnotation CreateDynamicObject(IntPtr handle)
        {
            return new SquareAnnotation(handle);
        }
    }
}
