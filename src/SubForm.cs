using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A form field node that groups other nodes.
    /// </summary>
    public class SubForm : FormFieldNode
    {
        internal SubForm(IntPtr handle)
            : base(handle)
        {
        }

        internal static new SubForm CreateDynamicObject(IntPtr handle)
        {
            return new SubForm(handle);
        }
    }
}
