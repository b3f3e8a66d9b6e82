/*
 * Wraps a native annotation handle and picks the most specific managed subclass for it.
 * CreateDynamicObject asks the engine for the handle's integer type code and builds one of
 * seventeen wrapper classes for codes 0 to 16. Any other code gives null.
 */
using System;
using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// An annotation of a document.
    /// </summary>
    public class Annotation : NativeObject
    {
        /// <summary>
        /// Returns the engine's type code for the handle; the switch in CreateDynamicObject is the
        /// only place here that reads it.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int PdfAnnotationGetType(IntPtr handle);

        /// <summary>
        /// NativeObject stores the handle, and its finalizer closes it when the wrapper is
        /// collected.
        /// </summary>
        internal Annotation(IntPtr handle)
            : base(handle)
        {
        }

        /// <summary>
        /// The native type code picks the subclass; an unknown code gives null.
        /// </summary>
        internal static Annotation CreateDynamicObject(IntPtr handle)
        {
            switch (PdfAnnotationGetType(handle))
            {
                // Code 0 gives the plain base class rather than a subclass.
                case 0: return new Annotation(handle);
                case 1: return new MarkupAnnotation(handle);
                case 2: return new StickyNoteAnnotation(handle);
                case 3: return new FileAttachmentAnnotation(handle);
                case 4: return new TextStampAnnotation(handle);
                case 5: return new FreeTextAnnotation(handle);
                case 6: return new DrawingAnnotation(handle);
                case 7: return new LineAnnotation(handle);
                case 8: return new SquareAnnotation(handle);
                case 9: return new CircleAnnotation(handle);
                case 10: return new PolyDrawingAnnotation(handle);
                case 11: return new PolyLineAnnotation(handle);
                case 12: return new PolygonAnnotation(handle);
                case 13: return new FreeDrawingAnnotation(handle);
                case 14: return new TextMarkupAnnotation(handle);
                case 15: return new HighlightAnnotation(handle);
                case 16: return new InternalLink(handle);
            }

            return null;
        }
    }
}
