using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// Content element that carries text.
    /// </summary>
    public class TextElement : ContentElement
    {
        internal TextElement(IntPtr handle)
            : base(handle)
        {
        }
    }
}
