using System;
using System.Runtime.InteropServices;
using System.Text;
using TalvoDor.Pdf.Internal;


namespace TalvoDor.Pdf
{
    ///<summary>
    ///		Provides methods for retrieving information about a font.
    ///</summary>
    ///<remarks>
    ///		<para>
    ///			This class can be used to retrieve additional information about a font
    ///			and to access individual glyphs.
    ///		</para>
    ///		<para>
    ///			<see cref="Font" /> objects should be disposed using <see cref="Dispose" />
    ///			after use.
    ///		</para>
    ///</remarks>
    public class Font : NativeObject, IDisposable
    {
        internal Font(IntPtr handle) : base(handle)
        {
        }


        internal static Font CreateDynamicObject(IntPtr handle)
        {
            return new Font(handle);
        }


        ///<summary>
        ///		Retrieves the PostScript name of this font.
        ///</summary>
        ///<returns>
        ///		The PostScript name or <see langword="null" /> if an error occurs. In this
        ///		case you can retrieve more information using <see cref="TalvoDor.Error.LogList" />.
        ///</returns>
        public string BaseFont
        {
            get
            {
                // The first call passes no buffer and a size of zero, so the native side only
                // reports the buffer length it needs; zero from this call means failure.
                UIntPtr requiredSize = PdfFontGetBaseFontW(Handle, null, UIntPtr.Zero);
                if (requiredSize == UIntPtr.Zero)
                {
                    // ThrowLastError is expected to throw here, so the null return is reached only
                    // if no error was recorded.
                    NativeBase.ThrowLastError();
                    return null;
                }

                // The buffer capacity comes from the length the first call reported, so the second
                // call fills it without truncation.
                StringBuilder baseFontBuffer = new StringBuilder((int)requiredSize.ToUInt32());
                PdfFontGetBaseFontW(Handle, baseFontBuffer, requiredSize);

                return baseFontBuffer.ToString();
            }
        }


        ///<summary>
        ///		Retrieves the italic angle of this font.
        ///</summary>
        ///<returns>
        ///		The italic angle or <c>0.0</c> if an error occurs. In this case you
        ///		can retrieve more information using <see cref="TalvoDor.Error.LogList" />.
        ///</returns>
        public double ItalicAngle
        {
            get
            {
                double italicAngle = PdfFontGetItalicAngle(Handle);
                // Zero is the native failure value, so a font whose real italic angle is zero also
                // reaches ThrowLastError, which then decides from the last recorded error whether
                // to throw.
                if (italicAngle == 0.0)
                    NativeBase.ThrowLastError();
                return italicAngle;
            }
        }


        ///<summary>
        ///		Retrieves the ascent value of this font.
        ///</summary>
        ///<returns>
        ///		The ascent value or <c>0.0</c> if an error occurs. In this case you
        ///		can retrieve more information using <see cref="TalvoDor.Error.LogList" />.
        ///</returns>
        public double Ascent
        {
            get
            {
                double ascent = PdfFontGetAscent(Handle);
                // A result of exactly zero is treated as a possible failure and the last native
                // error decides whether an exception follows.
                if (ascent == 0.0)
                    NativeBase.ThrowLastError();
                return ascent;
            }
        }


        ///<summary>
        ///		Retrieves the descent value of this font.
        ///</summary>
        ///<returns>
        ///		The descent value or <c>0.0</c> if an error occurs. In this case you
        ///		can retrieve more information using <see cref="TalvoDor.Error.LogList" />.
        ///</returns>
        public double Descent
        {
            get
            {
                double descent = PdfFontGetDescent(Handle);
                if (descent == 0.0)
                    NativeBase.ThrowLastError();
                return descent;
            }
        }


        ///<summary>
        ///		Retrieves the cap height value of this font.
        ///</summary>
        ///<returns>
        ///		The cap height value or <c>0.0</c> if an error occurs. In this case you
        ///		can retrieve more information using <see cref="TalvoDor.Error.LogList" />.
        ///</returns>
        public double CapHeight
        {
            get
            {
                double capHeight = PdfFontGetCapHeight(Handle);
                if (capHeight == 0.0)
                    NativeBase.ThrowLastError();
                return capHeight;
            }
        }


        ///<summary>
        ///		Returns the width of the given character in 1/1000 text space units.
        ///</summary>
        ///<param name="character">The unicode value of the character.</param>
        ///<returns>
        ///		The character width or <c>0.0</c> if an error occurs. In this case you
        ///		can retrieve more information using <see cref="TalvoDor.Error.LogList" />.
        ///</returns>
        public double GetCharWidth(int character)
        {
            // Both zero and one are checked against the last native error; any other width is
            // returned without consulting it.
            double charWidth = PdfFontGetCharWidth(Handle, character);
            if (charWidth == 0.0)
                NativeBase.ThrowLastError();
            if (charWidth == 1.0)
                NativeBase.ThrowLastError();

            return charWidth;
        }


        ///<summary>
        ///		Equivalent to <see cref="NativeObject.Close" />
        ///		but allows to handle errors via exceptions.
        ///</summary>
        ///<exception cref="PdfToolboxException">
        ///		Thrown when the native object could not be closed properly. In this case you
        ///		can retrieve more information using <see cref="TalvoDor.Error.LogList" />.
        ///</exception>
        ///<seealso cref="NativeObject.Close" />
        [Obsolete("Deprecated in Version 6.0.")]
        public void Dispose()
        {
            try
            {
                // A failed close throws, but the finally block still runs, so the handle is
                // cleared and finalization suppressed either way and a second close never reaches
                // the native side with the old handle.
                if (!PdfClose(Handle))
                    NativeBase.ThrowLastError();
            }
            finally
            {
                GC.SuppressFinalize(this);
                Handle = IntPtr.Zero;
            }
        }


        /// <summary>
        /// Each entry point takes the handle first and uses stdcall with UTF-16 strings, matching
        /// the W-suffixed native functions.
        /// </summary>
        [DllImport("PdfToolboxAPI",
            EntryPoint = "PdfFontGetBaseFontW",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern UIntPtr PdfFontGetBaseFontW(
            IntPtr handle,
            StringBuilder baseFontBuffer,
            UIntPtr baseFontSize);

        [DllImport("PdfToolboxAPI",
            EntryPoint = "PdfFontGetItalicAngle",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern double PdfFontGetItalicAngle(IntPtr handle);

        [DllImport("PdfToolboxAPI",
            EntryPoint = "PdfFontGetAscent",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern double PdfFontGetAscent(IntPtr handle);

        [DllImport("PdfToolboxAPI",
            EntryPoint = "PdfFontGetDescent",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern double PdfFontGetDescent(IntPtr handle);

        [DllImport("PdfToolboxAPI",
            EntryPoint = "PdfFontGetCapHeight",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern double PdfFontGetCapHeight(IntPtr handle);

        [DllImport("PdfToolboxAPI",
            EntryPoint = "PdfFontGetCharWidth",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern double PdfFontGetCharWidth(IntPtr handle, int character);

        [DllImport("PdfToolboxAPI",
            EntryPoint = "PdfClose",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern bool PdfClose(IntPtr handle);
    }
}
