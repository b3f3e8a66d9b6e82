using System.Collections.Generic;
using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// This object is an iterator that extracts content elements from a Content object.
    /// </summary>
    /// <remarks> The content extractor is an iterator. It does content extraction at a high-level.
    /// </remarks>
    public class ContentExtractor : NativeObject, IEnumerable<ContentElement>, System.IDisposable
    {
        #region native methods

        /// <summary>
        /// The getter does not check for errors; it returns whatever flags the native side reports.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern UngroupingSet PdfContentExtractorGetUngrouping(System.IntPtr handle);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentExtractorSetUngrouping(System.IntPtr handle, UngroupingSet ungrouping);
        /// <summary>
        /// A null Content is passed as a zero handle. The constructor relies on
        /// CheckReturnHandleErrorCode to reject a zero result.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr PdfNewContentExtractor(System.IntPtr content);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr PdfContentExtractorGetIterator(System.IntPtr handle);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr PdfContentExtractorIteratorGetValue(System.IntPtr handle);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfContentExtractorIteratorMoveNext(System.IntPtr handle);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfClose(System.IntPtr handle);
        #endregion

        /// <summary>
        /// Constructor used by native handle initialization process.
        /// </summary>
        internal ContentExtractor(System.IntPtr handle) : base(handle) { }

        /// <summary>
        /// Factory method for dynamic object creation.
        /// </summary>
        internal static ContentExtractor CreateDynamicObject(System.IntPtr handle)
        {
            return new ContentExtractor(handle);
        }

        /// <summary>
        /// Indicates the flags for ungrouping.
        /// </summary>
        /// <remarks>It is suggested that the flags are defined once only at construction time.</remarks>
        public UngroupingSet Ungrouping
        {
            get
            {
                return PdfContentExtractorGetUngrouping(base.Handle);
            }
            set
            {
                // Changing the flags after iteration has started may not affect elements already
                // produced. The remarks advise setting them once, at construction.
                bool result = PdfContentExtractorSetUngrouping(base.Handle, value);
                if (!result)
                    NativeBase.ThrowLastError();

            }
        }

        /// <summary>
        /// Creates a new ContentExtractor.
        /// </summary>
        public ContentExtractor(Content content) : base(TalvoDor.Pdf.Internal.NativeObject.CheckReturnHandleErrorCode(PdfNewContentExtractor(((content != null) ? content.Handle : System.IntPtr.Zero)))) { }

        /// <summary>
        /// Returns an enumerator that iterates through the ContentElements.
        /// </summary>
        public IEnumerator<ContentElement> GetEnumerator()
        {
            // Each call to GetEnumerator creates a new native iterator, so separate foreach loops
            // run independently.
            System.IntPtr result = NativeGetIterator();
            if (result == System.IntPtr.Zero)
                NativeBase.ThrowLastError();

            if (result == System.IntPtr.Zero)
                return null;

            // The iterator keeps a reference to this extractor, so the extractor stays reachable
            // while the iterator is in use.
            return new Iterator(result, this);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Creates an iterator.
        /// </summary>
        private System.IntPtr NativeGetIterator()
        {
            return PdfContentExtractorGetIterator(base.Handle);
        }

        /// <summary>
        /// Gets the current ContentElement.
        /// </summary>
        private ContentElement NativeGetValue(System.IntPtr iteratorHandle)
        {
            // A zero value handle is mapped to null without raising an error.
            System.IntPtr result = PdfContentExtractorIteratorGetValue(iteratorHandle);
            if (result == System.IntPtr.Zero)
                return null;

            // The element's native type code decides which ContentElement subclass is created.
            return ContentElement.CreateDynamicObject(result);
        }

        /// <summary>
        /// Moves to the next ContentElement.
        /// </summary>
        private bool NativeMoveNext(System.IntPtr iteratorHandle)
        {
            // The native result is passed through as is; false ends the enumeration.
            return PdfContentExtractorIteratorMoveNext(iteratorHandle);
        }

        /// <summary>
        /// Finalizes an instance of the TalvoDor.Pdf.ContentExtractor class.
        /// </summary>
        /// <remarks>Deprecated in Version 6.0.</remarks>
        [System.Obsolete("Deprecated in Version 6.0.")]
        public void Dispose()
        {
            try
            {
                // The extractor handle is closed here. Iterators it created hold their own
                // handles.
                bool result = PdfClose(base.Handle);
                if (!result)
                    NativeBase.ThrowLastError();
            }
            finally
            {
                System.GC.SuppressFinalize(this);
                base.Handle = System.IntPtr.Zero;
            }
        }

        /// <summary>
        /// Helper class to encapsulate native code enumerator.
        /// </summary>
        private class Iterator : NativeObject, IEnumerator<ContentElement>
        {
            /// <summary>
            /// The outer extractor provides the native calls, and its Handle is used when the
            /// iterator is recreated.
            /// </summary>
            private readonly ContentExtractor iterable;

            public Iterator(System.IntPtr handle, ContentExtractor iterable) : base(handle)
            {
                this.iterable = iterable;
            }

            /// <summary>
            /// Following the IEnumerator contract, MoveNext must be called before Current is first
            /// read.
            /// </summary>
            public bool MoveNext()
            {
                return this.iterable.NativeMoveNext(base.Handle);
            }

            public void Reset()
            {
                // The old native iterator is closed before a new one is requested, so only one
                // handle is held at a time.
                CloseHandle(base.Handle);
                // The new handle is not checked for zero. A failed request leaves Handle at zero.
                base.Handle = this.iterable.NativeGetIterator();
            }

            public ContentElement Current
            {
                // Each read builds a new wrapper for the current native element.
                get { return this.iterable.NativeGetValue(base.Handle); }
            }

            object System.Collections.IEnumerator.Current
            {
                get { return this.iterable.NativeGetValue(base.Handle); }
            }

            /// <summary>
            /// Dispose does not close the native iterator handle; only Reset closes one.
            /// </summary>
            public void Dispose()
            {
                // nothing more to do
            }

            private void CloseHandle(System.IntPtr handle)
            {
                // A close failure is raised as an exception, which stops Reset before the new
                // handle is assigned.
                bool result = ContentExtractor.PdfClose(handle);
                if (!result)
                    NativeBase.ThrowLastError();
            }
        }
    }
}
