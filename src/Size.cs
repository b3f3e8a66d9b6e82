/*
 * Width and height pair with sequential layout, marshalled by reference.
 */
using System.Runtime.InteropServices;

namespace TalvoDor
{
    [StructLayout(LayoutKind.Sequential)]
    public class Size
    {
        public double Width;
        public double Height;
    }
}
