/*
 * Path fill rules, carried to the engine in FillParamsNative.FillRule.
 */
namespace TalvoDor.Pdf
{
    public enum InsideRule
    {
        NonZeroWindingNumber,
        EvenOdd,
    }
}
