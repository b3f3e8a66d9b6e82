using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// Content element that carries a shading.
    /// </summary>
    public class ShadingElement : ContentElement
    {
        internal ShadingElement(IntPtr handle)
            : base(handle)
        {
        }
    }
}
