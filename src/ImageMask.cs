/*
 * Wraps a native image mask and reads its width and height from PdfToolboxAPI, treating a returned
 * zero as failure and passing it to NativeBase.ThrowLastError. Dispose closes the handle with
 * PdfClose. In a finally block it then suppresses finalization and sets Handle to IntPtr.Zero,
 * whether or not the close succeeded.
 */
using System;
using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    public class ImageMask : NativeObject, IDisposable
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 PdfImageMaskGetWidth(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 PdfImageMaskGetHeight(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfClose(IntPtr handle);

        internal ImageMask(IntPtr handle)
            : base(handle)
        {
        }

        internal static ImageMask CreateDynamicObject(IntPtr handle)
        {
            return new ImageMask(handle);
        }

        public Int32 Width
        {
            get
            {
                // Zero doubles as the error marker, so a zero width reaches the caller only if
                // ThrowLastError returns.
                var ret = PdfImageMaskGetWidth(this.Handle);
                if (ret == 0) { NativeBase.ThrowLastError(); };
                return ret;
            }
        }

        public Int32 Height
        {
            get
            {
                var ret = PdfImageMaskGetHeight(this.Handle);
                if (ret == 0) { NativeBase.ThrowLastError(); };
                return ret;
            }
        }
        
        /// <summary>
        /// Obsolete with error set to false, so calls still compile but produce a warning.
        /// </summary>
        [Obsolete("Deprecated in Version 6.0.", false)]
        public void Dispose()
        {
            try
            {
                var success = PdfClose(this.Handle);
                if (!success) { NativeBase.ThrowLastError(); };
            }
            finally
            {
                GC.SuppressFinalize(this);
                this.Handle = IntPtr.Zero;
            }
        }
    }
}
