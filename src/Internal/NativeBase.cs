using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TalvoDor.Pdf.Internal
{
    /// <summary>
    /// Base of every wrapper: starts the engine and turns the engine's last error into an exception.
    /// </summary>
    public abstract class NativeBase
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfInitialize();

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern ErrorCode PdfGetLastError();

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern UIntPtr PdfGetLastErrorMessageW(StringBuilder messageBuffer, UIntPtr messageSize);

        internal static void Init()
        {
            PdfInitialize();
        }

        /// <summary>
        /// Returns when the last error is Success, otherwise throws it with the engine's message.
        /// </summary>
        internal static void ThrowLastError()
        {
            ErrorCode code = PdfGetLastError();
            if (code == ErrorCode.Success)
                return;

            UIntPtr requiredSize = PdfGetLastErrorMessageW(null, UIntPtr.Zero);
            StringBuilder messageBuffer = new StringBuilder((int)requiredSize.ToUInt32());
            PdfGetLastErrorMessageW(messageBuffer, requiredSize);
            throw new PdfToolboxException(code, messageBuffer.ToString());
        }
    }
}
