/*
 * Wraps a choice field handle and lets callers append items. AddNewItem hands the display name to
 * the engine. If no handle comes back, it throws the engine's last error; otherwise it wraps the
 * handle as a ChoiceItem.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A form field whose value is chosen from its items.
    /// </summary>
    public class ChoiceField : FormField
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr PdfChoiceFieldAddNewItemW(IntPtr handle, StringBuilder displayNameBuffer);

        internal ChoiceField(IntPtr handle)
            : base(handle)
        {
        }

        public ChoiceItem AddNewItem(string displayName)
        {
            var ptr = PdfChoiceFieldAddNewItemW(this.Handle, new StringBuilder(displayName));
            if (ptr == IntPtr.Zero) NativeBase.ThrowLastError();
            // The null branch is reached only when ThrowLastError returns, which it does when the
            // engine's last error is Success.
            return ptr != IntPtr.Zero ? ChoiceItem.CreateDynamicObject(ptr) : null;
        }
    }
}
