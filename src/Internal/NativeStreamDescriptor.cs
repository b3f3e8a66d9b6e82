/*
 * Lets the native engine do I/O on a managed Stream through five Cdecl function pointers and a
 * GCHandle to the stream. The struct has sequential layout, so it can be handed to the engine as
 * is. The delegates are static and made once, so every descriptor carries the same five pointers
 * and only the stream field differs. Each callback recovers the Stream from the GCHandle and
 * performs one operation. Failure maps to a sentinel: UIntPtr.MaxValue for read and write, false
 * for seek, -1 for tell and length.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace TalvoDor.Pdf.Internal
{
    /// <summary>
    /// The callbacks through which the engine reads and writes a managed Stream. The engine may
    /// call them long after construction, so the delegates live as long as the process, and no
    /// exception ever leaves a callback: failure is reported by the return value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct NativeStreamDescriptor
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate UIntPtr ReadCallback(IntPtr stream, IntPtr buffer, UIntPtr size);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate UIntPtr WriteCallback(IntPtr stream, IntPtr buffer, UIntPtr size);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate bool SeekCallback(IntPtr stream, long position);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate long TellCallback(IntPtr stream);

        /// <summary>
        /// Holding each delegate in a static field keeps it from being collected; a pointer from
        /// GetFunctionPointerForDelegate does not by itself keep its delegate alive.
        /// </summary>
        private static readonly ReadCallback read = Read;
        private static readonly WriteCallback write = Write;
        private static readonly SeekCallback seek = Seek;
        private static readonly TellCallback tell = Tell;
        /// <summary>
        /// Length reuses the TellCallback signature, since both take the stream handle and return a
        /// long.
        /// </summary>
        private static readonly TellCallback length = Length;

        /// <summary>
        /// With sequential layout, this field order is the layout the engine receives, so it must
        /// not be rearranged.
        /// </summary>
        private IntPtr readFunction;
        private IntPtr writeFunction;
        private IntPtr seekFunction;
        private IntPtr tellFunction;
        private IntPtr lengthFunction;
        private IntPtr stream;

        public NativeStreamDescriptor(Stream stream)
        {
            readFunction = Marshal.GetFunctionPointerForDelegate(read);
            writeFunction = Marshal.GetFunctionPointerForDelegate(write);
            seekFunction = Marshal.GetFunctionPointerForDelegate(seek);
            tellFunction = Marshal.GetFunctionPointerForDelegate(tell);
            lengthFunction = Marshal.GetFunctionPointerForDelegate(length);
            // A normal GCHandle keeps the Stream reachable and yields an IntPtr that stays valid
            // across garbage collection moves; Target turns it back into the Stream.
            this.stream = GCHandle.ToIntPtr(GCHandle.Alloc(stream));
        }

        private static Stream Target(IntPtr stream)
        {
            return (Stream)GCHandle.FromIntPtr(stream).Target;
        }

        private static UIntPtr Read(IntPtr stream, IntPtr buffer, UIntPtr size)
        {
            try
            {
                // Reads at most size bytes. With size 4096, a stream that returns 1000 copies and
                // reports 1000, and 0 means end of stream. A size that does not fit an int makes
                // the allocation throw, which is reported as failure.
                byte[] data = new byte[(int)size.ToUInt32()];
                int count = Target(stream).Read(data, 0, data.Length);
                Marshal.Copy(data, 0, buffer, count);
                return (UIntPtr)count;
            }
            catch
            {
                // UIntPtr.MaxValue cannot be a real byte count, so it marks failure.
                return UIntPtr.MaxValue;
            }
        }

        private static UIntPtr Write(IntPtr stream, IntPtr buffer, UIntPtr size)
        {
            try
            {
                byte[] data = new byte[(int)size.ToUInt32()];
                Marshal.Copy(buffer, data, 0, data.Length);
                Target(stream).Write(data, 0, data.Length);
                Target(stream).Flush();
                // The full size is reported because Stream.Write either writes every byte or
                // throws.
                return size;
            }
            catch
            {
                return UIntPtr.MaxValue;
            }
        }

        private static bool Seek(IntPtr stream, long position)
        {
            try
            {
                // Setting Position throws on a stream that cannot seek, which becomes false.
                Target(stream).Position = position;
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static long Tell(IntPtr stream)
        {
            try
            {
                return Target(stream).Position;
            }
            catch
            {
                return -1;
            }
        }

        private static long Length(IntPtr stream)
        {
            try
            {
                // Length throws on a stream that cannot seek, giving -1.
                return Target(stream).Length;
            }
            catch
            {
                return -1;
            }
        }
    }
}
