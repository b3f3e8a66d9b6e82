/*
 * Adds to ChoiceField a read-write multi-select flag and the list of chosen items, both served by
 * PdfToolboxAPI calls on the inherited Handle. The chosen items come back as a native list pointer
 * that ChoiceItemList.CreateDynamicObject wraps.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvoDor.Pdf
{
    public class ListBoxField  : ChoiceField
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfListBoxFieldGetAllowMultiSelect(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfListBoxFieldSetAllowMultiSelect(IntPtr handle, bool allowMultiSelect);                
                
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr PdfListBoxFieldGetChosenItems(IntPtr handle);

        internal ListBoxField(IntPtr handle)
            : base(handle)
        {
        }

        internal static ListBoxField CreateDynamicObject(IntPtr handle)
        {
            return new ListBoxField(handle);
        }

        public bool AllowMultiSelect
        {
            get
            {
                // The getter's bool is both the flag and the success check, so false is passed to
                // ThrowLastError before it is returned.
                var ret = PdfListBoxFieldGetAllowMultiSelect(this.Handle);
                if (!ret) Internal.NativeBase.ThrowLastError();
                return ret;
            }
            set
            {
                var ret = PdfListBoxFieldSetAllowMultiSelect(this.Handle, value);
                if (!ret) Internal.NativeBase.ThrowLastError();
            }
        }

        public ChoiceItemList ChosenItems
        {
            get
            {
                // A new ChoiceItemList wrapper is built on each read; a zero pointer goes to
                // ThrowLastError and yields null.
                var ptr = PdfListBoxFieldGetChosenItems(Handle);
                if (ptr == IntPtr.Zero) Internal.NativeBase.ThrowLastError();
                return ptr != IntPtr.Zero ? ChoiceItemList.CreateDynamicObject(ptr) : null;
            }
        }
    }
}
