/*
 * Exposes four boolean flags of a general text field from the PdfToolboxAPI native library as
 * read-write properties. Each accessor passes the Handle inherited through TextField to a matching
 * exported function. A false return is routed to NativeBase.ThrowLastError. Instances come from
 * the internal constructor, which CreateDynamicObject wraps so that other wrappers can turn a
 * returned native pointer into this type.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvoDor.Pdf
{
    public class GeneralTextField : TextField
    {
        /// <summary>
        /// The imports use stdcall with Unicode strings. The getters' single bool result serves the
        /// wrappers both as the flag value and as the success check, while the setters' bool is
        /// used only as a success check.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfGeneralTextFieldGetMultiline(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfGeneralTextFieldSetMultiline(IntPtr handle, bool multiline);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfGeneralTextFieldGetPassword(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfGeneralTextFieldSetPassword(IntPtr handle, bool password);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfGeneralTextFieldGetDoNotSpellCheck(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfGeneralTextFieldSetDoNotSpellCheck(IntPtr handle, bool doNotSpellCheck);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfGeneralTextFieldGetDoNotScroll(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfGeneralTextFieldSetDoNotScroll(IntPtr handle, bool doNotScroll);

        /// <summary>
        /// Passes the native handle unchanged to the TextField base; no native call is made here.
        /// </summary>
        internal GeneralTextField(IntPtr handle)
            : base(handle)
        {
        }

        /// <summary>
        /// Factory that wraps a native pointer as this type without any further validation of the
        /// handle.
        /// </summary>
        internal static GeneralTextField CreateDynamicObject(IntPtr handle)
        {
            return new GeneralTextField(handle);
        }

        public bool Multiline
        {
            get
            {
                // A false result is handed to ThrowLastError, so false reaches the caller only if
                // that call returns.
                var ret = PdfGeneralTextFieldGetMultiline(this.Handle);
                if (!ret) Internal.NativeBase.ThrowLastError();
                return ret;
            }
            set
            {
                // The setter writes the flag and checks the returned bool only for success; the
                // value is not read back afterwards.
                var ret = PdfGeneralTextFieldSetMultiline(this.Handle, value);
                if (!ret) Internal.NativeBase.ThrowLastError();                
            }
        }

        public bool Password
        {
            get
            {
                // Same pattern as Multiline: the one bool is both the password flag and the
                // success signal.
                var ret = PdfGeneralTextFieldGetPassword(this.Handle);
                if (!ret) Internal.NativeBase.ThrowLastError();
                return ret;
            }
            set
            {
                var ret = PdfGeneralTextFieldSetPassword(this.Handle, value);
                if (!ret) Internal.NativeBase.ThrowLastError();
            }
        }

        public bool DoNotSpellCheck
        {
            get
            {
                // Identical check-then-return pattern, applied to the spell-check flag.
                var ret = PdfGeneralTextFieldGetDoNotSpellCheck(this.Handle);
                if (!ret) Internal.NativeBase.ThrowLastError();
                return ret;
            }
            set
            {
                var ret = PdfGeneralTextFieldSetDoNotSpellCheck(this.Handle, value);
                if (!ret) Internal.NativeBase.ThrowLastError();
            }
        }

        public bool DoNotScroll
        {
            get
            {
                // Identical check-then-return pattern, applied to the scroll flag.
                var ret = PdfGeneralTextFieldGetDoNotScroll(this.Handle);
                if (!ret) Internal.NativeBase.ThrowLastError();
                return ret;
            }
            set
            {
                var ret = PdfGeneralTextFieldSetDoNotScroll(this.Handle, value);
                if (!ret) Internal.NativeBase.ThrowLastError();
            }
        }
    }
}
