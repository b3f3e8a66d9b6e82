/*
 * Gives access to the image of an image content element by wrapping the pointer from
 * PdfImageElementGetImage in an Image.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvoDor.Pdf
{
    public class ImageElement : ContentElement
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr PdfImageElementGetImage(IntPtr handle);

        internal ImageElement(IntPtr handle)
            : base(handle)
        {
        }

        internal static ImageElement CreateDynamicObject(IntPtr handle)
        {
            return new ImageElement(handle);
        }

        public Image Image
        {
            get
            {
                // A zero pointer is sent to ThrowLastError and null is returned; any other pointer
                // gets a new Image wrapper on each read.
                var ptr = PdfImageElementGetImage(this.Handle);
                if (ptr == IntPtr.Zero) Internal.NativeBase.ThrowLastError();
                return ptr != IntPtr.Zero ? Image.CreateDynamicObject(ptr) : null;
            }
        }
    }
}
