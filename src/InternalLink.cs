/*
 * Turns an annotation handle into a link whose destination is read through
 * PdfInternalLinkGetDestination.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvoDor.Pdf
{
    public class InternalLink : Annotation
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr PdfInternalLinkGetDestination(IntPtr handle);

        internal InternalLink(IntPtr handle)
            : base(handle)
        {
        }

        internal static InternalLink CreateDynamicObject(IntPtr handle)
        {
            return new InternalLink(handle);
        }

        public Destination Destination
        {
            get
            {
                // A non-zero pointer is passed to Destination.CreateDynamicObject; a zero pointer
                // is routed to ThrowLastError and gives null.
                var ptr = PdfInternalLinkGetDestination(this.Handle);
                if (ptr == IntPtr.Zero) Internal.NativeBase.ThrowLastError();
                return ptr != IntPtr.Zero ? Destination.CreateDynamicObject(ptr) : null;
            }
        }
    }
}
