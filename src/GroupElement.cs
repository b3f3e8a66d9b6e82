/*
 * Exposes the group held by a group content element by wrapping the pointer returned from
 * PdfGroupElementGetGroup in a Group.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvoDor.Pdf
{
    public class GroupElement : ContentElement
    {
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr PdfGroupElementGetGroup(IntPtr handle);

        internal GroupElement(IntPtr handle)
            : base(handle)
        {
        }

        internal static GroupElement CreateDynamicObject(IntPtr handle)
        {
            return new GroupElement(handle);
        }

        public Group Group
        {
            get
            {
                // Each read creates a new Group wrapper around the returned pointer. A zero
                // pointer goes to ThrowLastError and yields null.
                var ptr = PdfGroupElementGetGroup(this.Handle);
                if (ptr == IntPtr.Zero) Internal.NativeBase.ThrowLastError();
                return ptr != IntPtr.Zero ? Group.CreateDynamicObject(ptr) : null;
            }
        }
    }
}
