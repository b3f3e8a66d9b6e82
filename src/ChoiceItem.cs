using System;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// An item of a choice field.
    /// </summary>
    public class ChoiceItem : NativeObject
    {
        internal ChoiceItem(IntPtr handle)
            : base(handle)
        {
        }

        internal static ChoiceItem CreateDynamicObject(IntPtr handle)
        {
            return new ChoiceItem(handle);
        }
    }
}
