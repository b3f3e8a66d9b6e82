/*
 * Wraps a PageDisplayNative object and exposes its page layout and continuous flag. Each property
 * reads or writes straight through to that object, so the wrapper keeps no copy of its own.
 */
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    public class PageDisplay
        : NativeBase
    {
        internal PageDisplayNative Native;

        /// <summary>
        /// Adopts an existing native object as it is, without calling Init as the public
        /// constructors do.
        /// </summary>
        internal PageDisplay(PageDisplayNative native)
        {
            Native = native;
        }

        public PageDisplay()
        {
            Init();
            Native = new PageDisplayNative();
        }

        /// <summary>
        /// Init runs before the native object is created, and then both settings are applied to it.
        /// </summary>
        public PageDisplay(PageLayout pageLayout, bool continuous)
        {
            Init();
            Native = new PageDisplayNative();
            Native.PageLayout = pageLayout;
            Native.Continuous = continuous;
        }

        public PageLayout PageLayout
        {
            get
            {
                return Native.PageLayout;
            }
            set
            {
                Native.PageLayout = value;
            }
        }

        public bool Continuous
        {
            get
            {
                return Native.Continuous;
            }
            set
            {
                Native.Continuous = value;
            }
        }

        ~PageDisplay()
        {
        }
    }
}
