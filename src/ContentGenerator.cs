/*
 * Writes drawing operations into a Content object through a native generator that the public
 * constructor creates, passing the prepend flag through. Save and Restore bracket changes to the
 * graphics state, and Transform alters the coordinate system used for later painting. Each Paint
 * method, and AppendContentElement, adds one item. Every method converts its wrapper arguments to
 * native handles or marshalled parameter objects, substitutes IntPtr.Zero or null for missing
 * ones, and hands a false result to NativeBase.ThrowLastError. Dispose releases the native
 * generator and clears the handle.
 */
using System.Text;
using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A ContentGenerator is an object that synthesizes content information coming from multiple vector paintings into a resulting PDF Content object.
    /// </summary>
    public class ContentGenerator : NativeObject, System.IDisposable
    {
        #region native methods

        /// <summary>
        /// Every export here that returns bool reports failure with false. The wrappers below use
        /// that flag alone to decide whether to report an error.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentGeneratorSave(System.IntPtr handle);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentGeneratorRestore(System.IntPtr handle);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentGeneratorTransform(System.IntPtr handle, System.IntPtr transformation);
        /// <summary>
        /// The target rectangle has no In/Out attributes, so its fields are marshalled into native
        /// code only. This differs from the bounding box read in ContentElement.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentGeneratorPaintImage(System.IntPtr handle, System.IntPtr image, Rectangle targetRect);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentGeneratorPaintImageMask(System.IntPtr handle, System.IntPtr imageMask, Rectangle targetRect, System.IntPtr paint);
        /// <summary>
        /// The stroke arrives as the StrokeParamsNative object taken from StrokeParams.Native. A
        /// null StrokeParams sends null here, while the fill is sent as a handle or IntPtr.Zero.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentGeneratorPaintPath(System.IntPtr handle, System.IntPtr path, System.IntPtr fill, StrokeParamsNative stroke, bool intersectClipping);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentGeneratorPaintText(System.IntPtr handle, System.IntPtr text);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentGeneratorPaintGroup(System.IntPtr handle, System.IntPtr group, Rectangle targetRect, TransparencyParamsNative transparency);
        /// <summary>
        /// Three UTF-16 buffers carry the type, parameters and data strings. Here they are only
        /// inputs; nothing is read back from them.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentGeneratorPaintCodeW(System.IntPtr handle, System.Text.StringBuilder typeBuffer, System.Text.StringBuilder parametersBuffer, System.Text.StringBuilder dataBuffer, System.IntPtr paint);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentGeneratorAppendContentElement(System.IntPtr handle, System.IntPtr contentElement);
        /// <summary>
        /// The content handle is IntPtr.Zero when the caller passes null Content, and prepend is
        /// forwarded unchanged.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr PdfNewContentGenerator(System.IntPtr content, bool prepend);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfClose(System.IntPtr handle);
        #endregion

        /// <summary>
        /// Constructor used by native handle initialization process.
        /// </summary>
        internal ContentGenerator(System.IntPtr handle) : base(handle) { }

        /// <summary>
        /// Factory method for dynamic object creation.
        /// </summary>
        internal static ContentGenerator CreateDynamicObject(System.IntPtr handle)
        {
            return new ContentGenerator(handle);
        }

        /// <summary>
        /// Saves a copy of the current graphics state.
        /// </summary>
        public void Save()
        {
            // Restore takes back the most recently saved state, so Save and Restore calls nest
            // like a stack. Each Save should be matched by a later Restore on the same generator.
            bool result = PdfContentGeneratorSave(base.Handle);
            if (!result)
                NativeBase.ThrowLastError();

        }

        /// <summary>
        /// Restores the most recently saved graphics state.
        /// </summary>
        public void Restore()
        {
            bool result = PdfContentGeneratorRestore(base.Handle);
            if (!result)
                NativeBase.ThrowLastError();

        }

        /// <summary>
        /// Applies a coordinate transformation.
        /// </summary>
        public void Transform(Transformation transformation)
        {
            // The transformation changes the current graphics state. Calling this between Save and
            // Restore therefore limits it to the operations painted in between.
            bool result = PdfContentGeneratorTransform(base.Handle, ((transformation != null) ? transformation.Handle : System.IntPtr.Zero));
            if (!result)
                NativeBase.ThrowLastError();

        }

        /// <summary>
        /// Paints an image within the target rectangle.
        /// </summary>
        public void PaintImage(Image image, Rectangle targetRect)
        {
            bool result = PdfContentGeneratorPaintImage(base.Handle, ((image != null) ? image.Handle : System.IntPtr.Zero), targetRect);
            if (!result)
                NativeBase.ThrowLastError();

        }

        /// <summary>
        /// Paints an image mask within the target rectangle.
        /// </summary>
        public void PaintImageMask(ImageMask imageMask, Rectangle targetRect, Paint paint)
        {
            // The Paint supplies the colour applied through the mask. Null image masks and paints
            // are both sent as IntPtr.Zero, and any rejection comes back as a false result.
            bool result = PdfContentGeneratorPaintImageMask(base.Handle, ((imageMask != null) ? imageMask.Handle : System.IntPtr.Zero), targetRect, ((paint != null) ? paint.Handle : System.IntPtr.Zero));
            if (!result)
                NativeBase.ThrowLastError();

        }

        /// <summary>
        /// Paints a vector path.
        /// </summary>
        public void PaintPath(Path path, Paint fill, StrokeParams stroke, bool intersectClipping)
        {
            // Fill and stroke are converted separately, so either can be null. intersectClipping
            // is forwarded unchanged.
            bool result = PdfContentGeneratorPaintPath(base.Handle, ((path != null) ? path.Handle : System.IntPtr.Zero), ((fill != null) ? fill.Handle : System.IntPtr.Zero), ((stroke != null) ? stroke.Native : null), intersectClipping);
            if (!result)
                NativeBase.ThrowLastError();

        }

        /// <summary>
        /// Paints a text composition.
        /// </summary>
        public void PaintText(Text text)
        {
            bool result = PdfContentGeneratorPaintText(base.Handle, ((text != null) ? text.Handle : System.IntPtr.Zero));
            if (!result)
                NativeBase.ThrowLastError();

        }

        /// <summary>
        /// Paints a transparency group within the target rectangle.
        /// </summary>
        public void PaintGroup(Group group, Rectangle targetRect, TransparencyParams transparency)
        {
            // Transparency settings are passed as TransparencyParams.Native, or as null when no
            // TransparencyParams is given, together with the rectangle that positions the group.
            bool result = PdfContentGeneratorPaintGroup(base.Handle, ((group != null) ? group.Handle : System.IntPtr.Zero), targetRect, ((transparency != null) ? transparency.Native : null));
            if (!result)
                NativeBase.ThrowLastError();

        }

        /// <summary>
        /// Paints content objects based on an extension.
        /// </summary>
        public void PaintCode(string type, string parameters, string data, Paint paint)
        {
            // Each string is wrapped in a new StringBuilder for the W export. A null string gives
            // an empty builder, so it reaches native code as empty text rather than failing here.
            bool result = PdfContentGeneratorPaintCodeW(base.Handle, new System.Text.StringBuilder(type), new System.Text.StringBuilder(parameters), new System.Text.StringBuilder(data), ((paint != null) ? paint.Handle : System.IntPtr.Zero));
            if (!result)
                NativeBase.ThrowLastError();

        }

        /// <summary>
        /// Appends a ContentElement.
        /// </summary>
        /// <remarks>This method is intended to be used for supporting further content element types in the future.</remarks>
        public void AppendContentElement(ContentElement contentElement)
        {
            // A null element is sent as IntPtr.Zero, and the native call decides whether that is
            // accepted.
            bool result = PdfContentGeneratorAppendContentElement(base.Handle, ((contentElement != null) ? contentElement.Handle : System.IntPtr.Zero));
            if (!result)
                NativeBase.ThrowLastError();

        }

        /// <summary>
        /// Creates a new ContentGenerator.
        /// </summary>
        public ContentGenerator(Content content, bool prepend) : base(TalvoDor.Pdf.Internal.NativeObject.CheckReturnHandleErrorCode(PdfNewContentGenerator(((content != null) ? content.Handle : System.IntPtr.Zero), prepend))) { }

        /// <summary>
        /// Finalizes an instance of the TalvoDor.Pdf.ContentGenerator class.
        /// </summary>
        public void Dispose()
        {
            try
            {
                bool result = PdfClose(base.Handle);
                if (!result)
                    NativeBase.ThrowLastError();
            }
            finally
            {
                // This runs even if PdfClose failed, so finalization is skipped and Handle is
                // zeroed in every case. Later calls on this object then pass IntPtr.Zero.
                System.GC.SuppressFinalize(this);
                base.Handle = System.IntPtr.Zero;
            }
        }
    }
}
