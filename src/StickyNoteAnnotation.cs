/*
 * Wraps a sticky note annotation handle; Annotation.CreateDynamicObject produces it for type code
 * 2, directly under MarkupAnnotation.
 */
using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A sticky note annotation.
    /// </summary>
    public class StickyNoteAnnotation : MarkupAnnotation
    {
        internal StickyNoteAnnotation(IntPtr handle)
            : base(handle)
        {
        }

        internal static new StickyNoteAnnotation CreateDynamicObject(IntPtr handle)
        {
            return new StickyNoteAnnotation(handle);
        }
    }
}
