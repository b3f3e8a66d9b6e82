/*
 * Flags telling a content extractor which groups to flatten into their contents.
 */
namespace TalvoDor.Pdf
{
    [System.Flags]
    public enum UngroupingSet
    {
        None = 0,
        All = 1,
    }
}
