/*
 * Device colour space kinds, numbered 0 for Gray through 2 for CMYK.
 */
namespace TalvoDor.Pdf
{
    public enum DeviceColorSpaceType
    {
        Gray,
        RGB,
        CMYK,
    }
}
