/*
 * Wraps a native group object and exposes its size, its content and two read-write flags, isolated
 * and knockout, through PdfToolboxAPI calls on the inherited Handle. Size is read into a managed
 * object filled by the native call, while Content wraps a returned pointer with
 * Content.CreateDynamicObject. Dispose closes the native handle through PdfClose, after which
 * Handle is IntPtr.Zero.
 */
using System;
using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    public class Group : NativeObject, IDisposable
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfGroupGetSize(IntPtr handle, [In, Out] Size size);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr PdfGroupGetContent(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfGroupGetIsolated(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfGroupSetIsolated(IntPtr handle, bool isolated);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfGroupGetKnockout(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfGroupSetKnockout(IntPtr handle, bool knockout);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfClose(IntPtr handle);

        internal Group(IntPtr handle)
            : base(handle)
        {
        }

        internal static Group CreateDynamicObject(IntPtr handle)
        {
            return new Group(handle);
        }

        public Size Size
        {
            get
            {
                // A fresh Size is allocated on every read, so separate reads never share one
                // returned instance.
                var ret = new Size();
                var success = PdfGroupGetSize(this.Handle, ret);                
                // On failure, null is returned if ThrowLastError returns instead of throwing.
                if (!success) { Internal.NativeBase.ThrowLastError(); return null; };
                return ret;
            }
        }

        public Content Content
        {
            get
            {
                var ptr = PdfGroupGetContent(this.Handle);
                // A zero pointer marks failure, and the check below keeps null from being wrapped
                // if ThrowLastError returns.
                if (ptr == IntPtr.Zero) Internal.NativeBase.ThrowLastError();
                return ptr != IntPtr.Zero ? Content.CreateDynamicObject(ptr) : null;
            }
        }

        public bool Isolated
        {
            get
            {
                var ret = PdfGroupGetIsolated(this.Handle);
                if (!ret) Internal.NativeBase.ThrowLastError();
                return ret;
            }
            set
            {
                var ret = PdfGroupSetIsolated(this.Handle, value);               
                if (!ret) Internal.NativeBase.ThrowLastError();
            }
        }

        public bool Knockout
        {
            get
            {
                var ret = PdfGroupGetKnockout(this.Handle);
                if (!ret) Internal.NativeBase.ThrowLastError();                
                return ret;
            }
            set
            {
                var ret = PdfGroupSetKnockout(this.Handle, value);
                if (!ret) Internal.NativeBase.ThrowLastError();                
            }
        }

        /// <summary>
        /// Marked obsolete with error set to false, so callers get a compiler warning rather than
        /// an error.
        /// </summary>
        [Obsolete("Deprecated in Version 6.0.", false)]
        public void Dispose()
        {
            // The finally block runs even when PdfClose fails and ThrowLastError throws, so
            // finalization is suppressed and Handle is cleared in every case.
            try
            {
                var success = PdfClose(this.Handle);
                if (!success) { Internal.NativeBase.ThrowLastError();};                
            }
            finally
            {
                GC.SuppressFinalize(this);
                // Once Handle is cleared, later property calls pass IntPtr.Zero to the native
                // library instead of the closed handle.
                this.Handle = IntPtr.Zero;
            }
        }
    }
}
