using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// An error reported by the engine, with its code and message.
    /// </summary>
    public class PdfToolboxException : Exception
    {
        public ErrorCode ErrorCode { get; }

        public PdfToolboxException(ErrorCode errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
