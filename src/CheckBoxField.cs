/*
 * Wraps a check box field handle; CreateDynamicObject builds a CheckBoxField for any handle
 * without asking the engine its type.
 */
using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A check box form field.
    /// </summary>
    public class CheckBoxField : FormField
    {
        internal CheckBoxField(IntPtr handle)
            : base(handle)
        {
        }

        internal static new CheckBoxField CreateDynamicObject(IntPtr handle)
        {
            return new CheckBoxField(handle);
        }
    }
}
