using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{


    /// <summary>
    /// This class represents a consecutive sequence of content objects that set up a page, form, or other graphic object.
    /// </summary>
    public class Content : NativeObject, System.IDisposable
    {
        #region native methods

        /// <summary>
        /// PdfClose is the only native entry point here. It releases the native Content handle.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfClose(System.IntPtr handle);
        #endregion

        /// <summary>
        /// Constructor used by native handle initialization process.
        /// </summary>
        internal Content(System.IntPtr handle) : base(handle) { }

        /// <summary>
        /// Factory method for dynamic object creation.
        /// </summary>
        internal static Content CreateDynamicObject(System.IntPtr handle)
        {
            // The handle is always wrapped as a plain Content, with no type dispatch.
            return new Content(handle);
        }

        /// <summary>
        /// Finalizes an instance of the TalvoDor.Pdf.Content class.
        /// </summary>
        /// <remarks>Deprecated in Version 6.0.</remarks>
        [System.Obsolete("Deprecated in Version 6.0.")]
        public void Dispose()
        {
            try
            {
                // If closing fails, the error is raised, but the finally block still runs.
                bool result = PdfClose(base.Handle);
                if (!result)
                    NativeBase.ThrowLastError();
            }
            finally
            {
                // The handle is cleared even when the close fails, so later calls pass a zero
                // handle to the native side. Suppressing finalization stops a second release of
                // the handle.
                System.GC.SuppressFinalize(this);
                base.Handle = System.IntPtr.Zero;
            }
        }
    }
}
