/*
 * Wraps an open polygon annotation handle; Annotation.CreateDynamicObject produces it for type
 * code 11, and its own CreateDynamicObject wraps any handle.
 */
using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// An open polygon annotation.
    /// </summary>
    public class PolyLineAnnotation : PolyDrawingAnnotation
    {
        internal PolyLineAnnotation(IntPtr handle)
            : base(handle)
        {
        }

        internal static new PolyLineAnnotation CreateDynamicObject(IntPtr handle)
        {
            return new PolyLineAnnotation(handle);
        }
    }
}
