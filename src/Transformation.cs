/*
 * Wraps a native handle as an affine transformation; the tests read one from a content element and
 * pass it to ContentGenerator.Transform.
 */
using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// An affine coordinate transformation.
    /// </summary>
    public class Transformation : NativeObject
    {
        internal Transformation(IntPtr handle)
            : base(handle)
        {
        }

        internal static Transformation CreateDynamicObject(IntPtr handle)
        {
            return new Transformation(handle);
        }
    }
}
