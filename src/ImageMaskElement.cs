/*
 * Exposes the image mask and the paint of an image-mask content element as separately wrapped
 * objects read from PdfToolboxAPI. Both getters follow the same pattern: a zero pointer goes to
 * NativeBase.ThrowLastError and yields null, and any other pointer is wrapped anew on each read.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvoDor.Pdf
{
    public class ImageMaskElement : ContentElement
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr PdfImageMaskElementGetImageMask(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr PdfImageMaskElementGetPaint(IntPtr handle);

        internal ImageMaskElement(IntPtr handle)
            : base(handle)
        {
        }

        internal static ImageMaskElement CreateDynamicObject(IntPtr handle)
        {
            return new ImageMaskElement(handle);
        }

        public ImageMask ImageMask
        {
            get
            {
                var ptr = PdfImageMaskElementGetImageMask(this.Handle);
                if (ptr == IntPtr.Zero) Internal.NativeBase.ThrowLastError();
                return ptr != IntPtr.Zero ? ImageMask.CreateDynamicObject(ptr) : null;
            }
        }

        public Paint Paint
        {
            get
            {
                // The paint comes from its own native call; nothing here links it to the mask
                // object returned by ImageMask.
                var ptr = PdfImageMaskElementGetPaint(this.Handle);
                if (ptr == IntPtr.Zero) Internal.NativeBase.ThrowLastError();
                return ptr != IntPtr.Zero ? Paint.CreateDynamicObject(ptr) : null;
            }
        }
    }
}
