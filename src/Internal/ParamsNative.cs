/*
 * Classes with sequential layout and Unicode marshalling that mirror the parameter structs the
 * engine reads: encryption, fill, stroke, transparency, page display and dates. As classes, they
 * are marshalled by reference, and their field order is their binary layout.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvoDor.Pdf.Internal
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class EncryptionParamsNative
    {
        public string UserPassword;
        public IntPtr sizeOfUserPassword;
        public string OwnerPassword;
        public IntPtr sizeOfOwnerPassword;
        /// <summary>
        /// Combined permission bits; for example Print | FillForms is 4 + 256 = 260.
        /// </summary>
        public Permission Permissions;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class FillParamsNative
    {
        /// <summary>
        /// An engine handle, not a managed object; IntPtr.Zero stands for no paint, as StrokeParams
        /// sets it for null.
        /// </summary>
        public IntPtr Paint;
        public InsideRule FillRule;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class StrokeParamsNative
    {
        public IntPtr Paint;
        public double LineWidth;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class TransparencyParamsNative
    {
        public double Alpha;
        public BlendMode BlendMode;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class PageDisplayNative
    {
        public PageLayout PageLayout;
        /// <summary>
        /// By default a bool field marshals as a 4-byte value.
        /// </summary>
        public bool Continuous;
    }

    /// <summary>
    /// A date with its offset from UTC: TZSign is -1, 0 or 1 and TZHour, TZMinute the amount.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class DateNative
    {
        public int Year;
        public int Month;
        public int Day;
        public int Hour;
        public int Minute;
        public int Second;
        public int TZSign;
        public int TZHour;
        public int TZMinute;
    }
}
