using System;
using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A vector path to paint or to draw an annotation with.
    /// </summary>
    public class Path : NativeObject
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr PdfNewPath();

        public Path()
            : base(InitAndCreate())
        {
        }

        private static IntPtr InitAndCreate()
        {
            Init();
            return CheckReturnHandleErrorCode(PdfNewPath());
        }
    }
}
