/*
 * Wraps a native image and reads its width, height, bits per component and color space from
 * PdfToolboxAPI; the deprecated Dispose closes the handle. The integer getters use zero as the
 * failure signal and pass it to NativeBase.ThrowLastError. ColorSpace treats a zero pointer the
 * same way and otherwise wraps the result with ColorSpace.CreateDynamicObject.
 */
using System;
using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    public class Image : NativeObject, IDisposable
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int PdfImageGetWidth(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int PdfImageGetHeight(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int PdfImageGetBitsPerComponent(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr PdfImageGetColorSpace(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfClose(IntPtr handle);

        internal Image(IntPtr handle)
            : base(handle)
        {
        }

        internal static Image CreateDynamicObject(IntPtr handle)
        {
            return new Image(handle);
        }

        public Int32 Width
        {
            get
            {
                // A zero result is treated as failure, so a width of 0 reaches the caller only if
                // ThrowLastError returns.
                var ret = PdfImageGetWidth(this.Handle);
                if (ret == 0) { NativeBase.ThrowLastError(); };
                return ret;
            }
        }

        public Int32 Height
        {
            get
            {
                var ret = PdfImageGetHeight(this.Handle);
                if (ret == 0) { NativeBase.ThrowLastError(); };
                return ret;
            }
        }

        public Int32 BitsPerComponent
        {
            get
            {
                // Same zero-means-failure rule as Width and Height, so 0 bits per component is
                // never passed on as an ordinary value.
                var ret = PdfImageGetBitsPerComponent(this.Handle);
                if (ret == 0) { NativeBase.ThrowLastError(); };
                return ret;
            }
        }

        public ColorSpace ColorSpace
        {
            get
            {
                // Each read queries the native side again and builds a new ColorSpace wrapper, so
                // two reads give two distinct managed objects.
                var ptr = PdfImageGetColorSpace(this.Handle);                
                if (ptr == IntPtr.Zero) { NativeBase.ThrowLastError();};
                return ptr != IntPtr.Zero ? ColorSpace.CreateDynamicObject(ptr) : null;
            }
        }

        [Obsolete("Deprecated in Version 6.0.", false)]
        public void Dispose()
        {
            // Handle is zeroed in finally even if closing fails, so later getters pass IntPtr.Zero
            // to the native calls.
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
