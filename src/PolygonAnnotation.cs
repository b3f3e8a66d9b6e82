/*
 * Wraps a closed polygon annotation handle; Annotation.CreateDynamicObject produces it for type
 * code 12, and its own CreateDynamicObject wraps any handle.
 */
using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A closed polygon annotation.
    /// </summary>
    public class PolygonAnnotation : PolyDrawingAnnotation
    {
        internal PolygonAnnotation(IntPtr handle)
            : base(handle)
        {
        }

        internal static new PolygonAnnotation CreateDynamicObject(IntPtr handle)
        {
            return new PolygonAnnotation(handle);
        }
    }
}
