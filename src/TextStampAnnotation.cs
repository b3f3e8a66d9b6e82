/*
 * Wraps a native handle as a markup annotation for text stamps; the static CreateDynamicObject
 * hides the base factory and returns this subclass.
 */
using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A text stamp annotation.
    /// </summary>
    public class TextStampAnnotation : MarkupAnnotation
    {
        internal TextStampAnnotation(IntPtr handle)
            : base(handle)
        {
        }

        internal static new TextStampAnnotation CreateDynamicObject(IntPtr handle)
        {
            return new TextStampAnnotation(handle);
        }
    }
}
