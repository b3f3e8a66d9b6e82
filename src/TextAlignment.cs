/*
 * Horizontal alignment values; free-text annotations read back Left by default.
 */
namespace TalvoDor.Pdf
{
    public enum TextAlignment
    {
        Left,
        Center,
        Right,
    }
}
