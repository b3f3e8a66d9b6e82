/*
 * Holds the engine handle for each wrapper, and releases it only from the finalizer through
 * PdfClose, so release timing follows garbage collection. Helpers turn a zero handle into an
 * exception and an optional double into an array of zero or one elements.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvoDor.Pdf.Internal
{
    /// <summary>
    /// Holds a native handle; two wrappers of the same handle are equal.
    /// </summary>
    public abstract class NativeObject : NativeBase
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfClose(IntPtr handle);

        internal IntPtr Handle { get; set; }

        internal NativeObject(IntPtr handle)
        {
            Handle = handle;
        }

        /// <summary>
        /// Zero means failure: ThrowLastError throws the recorded error, or returns when that is
        /// Success, and then zero is passed back.
        /// </summary>
        internal static IntPtr CheckReturnHandleErrorCode(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                ThrowLastError();
            return handle;
        }

        /// <summary>
        /// Example: 2.5 gives a one-element array holding 2.5, and null gives a null array.
        /// </summary>
        internal static double[] NullableToArray(double? value)
        {
            return value.HasValue ? new double[] { value.Value } : null;
        }

        ~NativeObject()
        {
            // A finalizer must not throw, so a failed close is ignored.
            if (Handle != IntPtr.Zero)
                PdfClose(Handle);
        }

        public override bool Equals(object obj)
        {
            NativeObject other = obj as NativeObject;
            return other != null && other.Handle == Handle;
        }

        /// <summary>
        /// Consistent with Equals, the hash depends only on the handle.
        /// </summary>
        public override int GetHashCode()
        {
            return Handle.GetHashCode();
        }
    }
}
