/*
 * Wraps a native content element produced during content extraction and turns raw handles into the
 * matching wrapper subclass. CreateDynamicObject asks the library for the element's kind code and
 * picks a subclass. BoundingBox and Transform read geometry through the handle. Dispose releases
 * the native object and clears the handle.
 */
using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{


    /// <summary>
    /// A content element essentially is a result of position and geometry calculations applied to a content object during content extraction process.
    /// </summary>
    public class ContentElement : NativeObject, System.IDisposable
    {
        #region native methods

        /// <summary>
        /// The In/Out attributes make the marshaller copy the Rectangle's fields to native code and
        /// back, so the export can fill in an existing object.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentElementGetBoundingBox(System.IntPtr handle, [In, Out] TalvoDor.Rectangle boundingBox);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr PdfContentElementGetTransform(System.IntPtr handle);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentElementSetTransform(System.IntPtr handle, System.IntPtr transform);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int PdfContentElementGetType(System.IntPtr handle);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfClose(System.IntPtr handle);
        #endregion

        /// <summary>
        /// Constructor used by native handle initialization process.
        /// </summary>
        internal ContentElement(System.IntPtr handle) : base(handle) { }

        /// <summary>
        /// Factory method for dynamic object creation.
        /// </summary>
        internal static ContentElement CreateDynamicObject(System.IntPtr handle)
        {
            // The kind code picks the subclass over the same handle. For example, a code of 3
            // builds a PathElement, 5 an ImageMaskElement and 0 a plain ContentElement.
            switch (PdfContentElementGetType(handle))
            {
                case 0: return new ContentElement(handle);
                case 1: return new TextElement(handle);
                case 2: return new GroupElement(handle);
                case 3: return new PathElement(handle);
                case 4: return new ImageElement(handle);
                case 5: return new ImageMaskElement(handle);
                case 6: return new ShadingElement(handle);
            }

            // A kind code outside 0 to 6 yields null instead of a wrapper, so callers of the
            // factory must handle a null element.
            return null;
        }

        /// <summary>
        /// Indicates the bounding box of the content element on the page.
        /// </summary>
        public Rectangle BoundingBox
        {
            get
            {
                // A new Rectangle is created on every read and filled by the native call, so each
                // read returns a separate object.
                var result = new Rectangle();
                var success = PdfContentElementGetBoundingBox(base.Handle, result);
                if (!success)
                {
                    NativeBase.ThrowLastError();
                    // Null is returned only if ThrowLastError returns without throwing.
                    return null;
                }

                return result;
            }
        }

        /// <summary>
        /// Indicates the current coordinate transformation.
        /// </summary>
        public Transformation Transform
        {
            get
            {
                System.IntPtr result = PdfContentElementGetTransform(base.Handle);
                if (result == System.IntPtr.Zero)
                    NativeBase.ThrowLastError();

                // This is reached only if ThrowLastError returns. The zero handle then becomes
                // null rather than a Transformation wrapping IntPtr.Zero.
                if (result == System.IntPtr.Zero)
                    return null;

                return Transformation.CreateDynamicObject(result);
            }
            set
            {
                // A null Transformation is sent as IntPtr.Zero, and the boolean result is the only
                // failure signal checked.
                bool result = PdfContentElementSetTransform(base.Handle, ((value != null) ? value.Handle : System.IntPtr.Zero));
                if (!result)
                    NativeBase.ThrowLastError();

            }
        }

        /// <summary>
        /// Finalizes an instance of the TalvoDor.Pdf.ContentElement class.
        /// </summary>
        /// <remarks>Deprecated in Version 6.0.</remarks>
        [System.Obsolete("Deprecated in Version 6.0.")]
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
                // The finally block runs even when PdfClose fails. In every case finalization is
                // suppressed and Handle is zeroed, so later calls pass IntPtr.Zero rather than a
                // closed handle.
                System.GC.SuppressFinalize(this);
                base.Handle = System.IntPtr.Zero;
            }
        }
    }
}
