/*
 * Rectangle given by its edges, marshalled in Left, Bottom, Right, Top order.
 */
using System.Runtime.InteropServices;

namespace TalvoDor
{
    [StructLayout(LayoutKind.Sequential)]
    public class Rectangle
    {
        public double Left;
        public double Bottom;
        public double Right;
        public double Top;
    }
}
