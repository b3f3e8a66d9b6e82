/*
 * Blend modes carried in TransparencyParamsNative, numbered 0 to 15 with Normal first.
 */
namespace TalvoDor.Pdf
{
    public enum BlendMode
    {
        Normal,
        Multiply,
        Screen,
        Overlay,
        Darken,
        Lighten,
        ColorDodge,
        ColorBurn,
        HardLight,
        SoftLight,
        Difference,
        Exclusion,
        Hue,
        Saturation,
        Color,
        Luminosity,
    }
}
