/*
 * Page arrangement modes, carried in PageDisplayNative.PageLayout.
 */
namespace TalvoDor.Pdf
{
    public enum PageLayout
    {
        OnePage,
        TwoPage,
        TwoPageFirstPageSingle,
    }
}
