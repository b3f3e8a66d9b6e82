/*
 * Wraps a native handle as a Text object; the static CreateDynamicObject builds that wrapper from
 * a handle.
 */
using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A text composition to paint.
    /// </summary>
    public class Text : NativeObject
    {
        internal Text(IntPtr handle)
            : base(handle)
        {
        }

        internal static Text CreateDynamicObject(IntPtr handle)
        {
            return new Text(handle);
        }
    }
}
