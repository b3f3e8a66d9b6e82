/*
 * Bit flags, one power of two per kind of copied content, combinable.
 */
namespace TalvoDor.Pdf
{
    [System.Flags]
    public enum CopyOption
    {
        CopyLinks = 1,
        CopyAnnotations = 2,
        CopyFormFields = 4,
        CopyOutlineItems = 8,
        CopyLogicalStructure = 16,
    }
}
