using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// Content element that carries a path.
    /// </summary>
    public class PathElement : ContentElement
    {
        internal PathElement(IntPtr handle)
            : base(handle)
        {
        }
    }
}
