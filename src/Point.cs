/*
 * X and Y pair with sequential layout, marshalled by reference as a class.
 */
using System.Runtime.InteropServices;

namespace TalvoDor
{
    [StructLayout(LayoutKind.Sequential)]
    public class Point
    {
        public double X;
        public double Y;
    }
}
