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

        internal Path(IntPtr handle)
            : base(handle)
        {
        }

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
