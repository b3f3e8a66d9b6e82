using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{


    /// <summary>
    /// A destination defines a view to be displayed within the target document or an application window when performing goto actions or can be used as the target for a link.
    /// </summary>
    public class Destination : NativeObject, System.IDisposable
    {
        #region native methods

        /// <summary>
        /// A named destination is resolved through the document catalog, so the result can be a
        /// different object.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr PdfDestinationGetTarget(System.IntPtr handle);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int PdfDestinationGetType(System.IntPtr handle);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfClose(System.IntPtr handle);
        #endregion

        /// <summary>
        /// Constructor used by native handle initialization process.
        /// </summary>
        internal Destination(System.IntPtr handle) : base(handle) { }

        /// <summary>
        /// Factory method for dynamic object creation.
        /// </summary>
        internal static Destination CreateDynamicObject(System.IntPtr handle)
        {
            // These type codes belong to the general destination family. DirectDestination uses
            // its own separate numbering.
            switch (PdfDestinationGetType(handle))
            {
                case 0: return new Destination(handle);
                case 1: return new NamedDestination(handle);
                case 2: return new DirectDestination(handle);
                case 3: return new LocationZoomDestination(handle);
                case 4: return new FitPageDestination(handle);
                case 5: return new FitWidthDestination(handle);
                case 6: return new FitHeightDestination(handle);
                case 7: return new FitRectangleDestination(handle);
            }

            // An unknown type code gives null instead of an exception.
            return null;
        }

        /// <summary>
        /// Indicates the DirectDestination object this destination is pointing to.
        /// </summary>
        /// <remarks>If this destination points to a named destination in the target Pdf document's catalog, this property resolves the named destination and returns the target destination.</remarks>
        public DirectDestination Target
        {
            get
            {
                // A zero result is treated as an error. Null is returned only when the error
                // helper does not throw.
                System.IntPtr result = PdfDestinationGetTarget(base.Handle);
                if (result == System.IntPtr.Zero)
                    NativeBase.ThrowLastError();

                if (result == System.IntPtr.Zero)
                    return null;

                // The returned handle goes through the DirectDestination factory, so it uses that
                // class's type codes.
                return DirectDestination.CreateDynamicObject(result);
            }
        }

        /// <summary>
        /// Finalizes an instance of the TalvoDor.Pdf.Destination class.
        /// </summary>
        /// <remarks>Deprecated in Version 6.0.</remarks>
        [System.Obsolete("Deprecated in Version 6.0.")]
        public void Dispose()
        {
            try
            {
                // If the close fails, the error is still raised after the handle has been cleared.
                bool result = PdfClose(base.Handle);
                if (!result)
                    NativeBase.ThrowLastError();
            }
            finally
            {
                System.GC.SuppressFinalize(this);
                base.Handle = System.IntPtr.Zero;
            }
        }
    }
}
