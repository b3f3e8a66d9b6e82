using System;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// A destination that refers to a direct destination by name.
    /// </summary>
    public class NamedDestination : Destination
    {
        internal NamedDestination(IntPtr handle)
            : base(handle)
        {
        }

        internal static new NamedDestination CreateDynamicObject(IntPtr handle)
        {
            return new NamedDestination(handle);
        }
    }
}
