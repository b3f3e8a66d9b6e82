/*
 * Represents a destination given by left and top coordinates and a zoom factor, each typed as
 * nullable. Values are read through PdfToolboxAPI, and new instances are created with
 * PdfNewLocationZoomDestination. Each getter passes a zero-initialised double by reference. When
 * the native call reports failure, the getter hands that failure to NativeBase.ThrowLastError and
 * returns null if that call returns.
 */
using System;
using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    public class LocationZoomDestination : DirectDestination
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfLocationZoomDestinationGetLeft(IntPtr handle, ref Double retNullable);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfLocationZoomDestinationGetTop(IntPtr handle, ref Double retNullable);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfLocationZoomDestinationGetZoom(IntPtr handle, ref Double retNullable);

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr PdfNewLocationZoomDestination(IntPtr page, Double[] left, Double[] top, Double[] zoom);

        internal LocationZoomDestination(IntPtr handle)
            : base(handle)
        {
        }

        internal static LocationZoomDestination CreateDynamicObject(IntPtr handle)
        {
            return new LocationZoomDestination(handle);
        }

        public double? Left
        {
            get
            {
                // Starting at 0 gives the ref argument a defined value; it reaches the caller only
                // when the native call succeeds.
                var ret = 0d;
                var success = PdfLocationZoomDestinationGetLeft(this.Handle, ref ret);                
                if (!success) { Internal.NativeBase.ThrowLastError(); return null; };
                return ret;
            }
        }

        public double? Top
        {
            get
            {
                var ret = 0d;
                var success = PdfLocationZoomDestinationGetTop(this.Handle, ref ret);
                if (!success) { Internal.NativeBase.ThrowLastError(); return null; };
                return ret;
            }
        }

        public double? Zoom
        {
            get
            {
                var ret = 0d;
                var success = PdfLocationZoomDestinationGetZoom(this.Handle, ref ret);
                if (!success) { Internal.NativeBase.ThrowLastError(); return null; };
                return ret;
            }
        }

        /// <summary>
        /// A null page is passed as IntPtr.Zero, and NullableToArray turns each nullable coordinate
        /// into the Double array the native function takes. The returned handle goes through
        /// CheckReturnHandleErrorCode before reaching the base constructor.
        /// </summary>
        public LocationZoomDestination(Page page, Double? left, Double? top, Double? zoom) : base(CheckReturnHandleErrorCode(PdfNewLocationZoomDestination(page != null ? page.Handle : IntPtr.Zero, NullableToArray(left), NullableToArray(top), NullableToArray(zoom))))
        {
        }
    }
}
