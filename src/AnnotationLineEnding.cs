/*
 * Line-end shapes for annotations, numbered from 0 with None first.
 */
namespace TalvoDor.Pdf
{
    public enum AnnotationLineEnding
    {
        None,
        Square,
        Circle,
        Diamond,
        OpenArrow,
        ClosedArrow,
        Butt,
        ROpenArrow,
        RClosedArrow,
        Slash,
    }
}
