/*
 * Wraps a radio button field handle; CreateDynamicObject builds a RadioButtonField for any handle
 * without checking its type.
 */
using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A radio button form field.
    /// </summary>
    public class RadioButtonField : FormField
    {
        internal RadioButtonField(IntPtr handle)
            : base(handle)
        {
        }

        internal static new RadioButtonField CreateDynamicObject(IntPtr handle)
        {
            return new RadioButtonField(handle);
        }
    }
}
