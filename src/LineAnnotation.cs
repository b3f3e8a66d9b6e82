/*
 * Reads a line annotation's start and end points, the line-ending style at each end, and the paint
 * for those endings from PdfToolboxAPI. Points come back through managed Point objects that the
 * native call fills. The styles are returned directly as AnnotationLineEnding values, and the fill
 * is a pointer wrapped as a Paint.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvoDor.Pdf
{
    public class LineAnnotation : DrawingAnnotation
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfLineAnnotationGetStart(IntPtr handle, [In, Out] Point start);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfLineAnnotationGetEnd(IntPtr handle, [In, Out] Point end);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern AnnotationLineEnding PdfLineAnnotationGetStartStyle(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern AnnotationLineEnding PdfLineAnnotationGetEndStyle(IntPtr handle);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr PdfLineAnnotationGetLineEndingFill(IntPtr handle);

        internal LineAnnotation(IntPtr handle)
            : base(handle)
        {
        }

        internal static LineAnnotation CreateDynamicObject(IntPtr handle)
        {
            return new LineAnnotation(handle);
        }

        public Point Start
        {
            get
            {
                var ret = new Point();
                var success = PdfLineAnnotationGetStart(this.Handle, ret);                
                // If ThrowLastError returns, null is returned instead of the Point that the failed
                // call may have only partly filled.
                if (!success) { Internal.NativeBase.ThrowLastError(); return null; };
                return ret;
            }
        }

        public Point End
        {
            get
            {
                var ret = new Point();
                var success = PdfLineAnnotationGetEnd(this.Handle, ret);
                if (!success) { Internal.NativeBase.ThrowLastError(); return null; };
                return ret;
            }
        }

        public AnnotationLineEnding StartStyle
        {
            get
            {
                // Unlike the other getters, the style getters perform no error check; whatever
                // enum value the native call returns is passed on unchanged.
                return PdfLineAnnotationGetStartStyle(Handle);
            }
        }

        public AnnotationLineEnding EndStyle
        {
            get
            {
                return PdfLineAnnotationGetEndStyle(Handle);
            }
        }

        public Paint LineEndingFill
        {
            get
            {
                // A zero pointer is routed to ThrowLastError and gives null; otherwise a new Paint
                // wrapper is built on each read.
                var ptr = PdfLineAnnotationGetLineEndingFill(this.Handle);
                if (ptr == IntPtr.Zero) Internal.NativeBase.ThrowLastError();
                return ptr != IntPtr.Zero ? Paint.CreateDynamicObject(ptr) : null;
            }
        }
    }
}
