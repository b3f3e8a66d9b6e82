using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{


    /// <summary>
    /// A direct destination is a destination defined by its location in the target document.
    /// </summary>
    public class DirectDestination : Destination
    {
        #region native methods

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr PdfDirectDestinationGetPage(System.IntPtr handle);
        /// <summary>
        /// The numbering differs from Destination's: here 1 is LocationZoom, whereas Destination
        /// uses 3 for it.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int PdfDirectDestinationGetType(System.IntPtr handle);
        #endregion

        /// <summary>
        /// Constructor used by native handle initialization process.
        /// </summary>
        internal DirectDestination(System.IntPtr handle) : base(handle) { }

        /// <summary>
        /// Factory method for dynamic object creation.
        /// </summary>
        internal static DirectDestination CreateDynamicObject(System.IntPtr handle)
        {
            // Only direct kinds are listed here, so NamedDestination can never be produced by this
            // factory.
            switch (PdfDirectDestinationGetType(handle))
            {
                case 0: return new DirectDestination(handle);
                case 1: return new LocationZoomDestination(handle);
                case 2: return new FitPageDestination(handle);
                case 3: return new FitWidthDestination(handle);
                case 4: return new FitHeightDestination(handle);
                case 5: return new FitRectangleDestination(handle);
            }

            return null;
        }

        /// <summary>
        /// Indicates the target page of this destination.
        /// </summary>
        public Page Page
        {
            get
            {
                // A zero page handle goes through the error path. Null is returned only if the
                // error helper returns.
                System.IntPtr result = PdfDirectDestinationGetPage(base.Handle);
                if (result == System.IntPtr.Zero)
                    NativeBase.ThrowLastError();

                if (result == System.IntPtr.Zero)
                    return null;

                // The name is fully qualified because the Page property hides the Page type inside
                // this class.
                return TalvoDor.Pdf.Page.CreateDynamicObject(result);
            }
        }
    }
}
