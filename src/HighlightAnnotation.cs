/*
 * Adds nothing to TextMarkupAnnotation beyond a handle constructor and the CreateDynamicObject
 * factory that wraps a native pointer.
 */
using System;

namespace TalvoDor.Pdf
{
    public class HighlightAnnotation : TextMarkupAnnotation
    {
        internal HighlightAnnotation(IntPtr handle)
            : base(handle)
        {
        }

        internal static HighlightAnnotation CreateDynamicObject(IntPtr handle)
        {
            return new HighlightAnnotation(handle);
        }
    }
}
