/*
 * Permission bit flags; None is 0, and All ORs the eight rights into 4 + 8 + 16 + 32 + 256 + 512 +
 * 1024 + 2048 = 3900.
 */
namespace TalvoDor.Pdf
{
    [System.Flags]
    public enum Permission
    {
        None = 0,
        Print = 4,
        Modify = 8,
        Copy = 16,
        Annotate = 32,
        FillForms = 256,
        SupportDisabilities = 512,
        Assemble = 1024,
        DigitalPrint = 2048,
        All = Print | Modify | Copy | Annotate | FillForms | SupportDisabilities | Assemble | DigitalPrint,
    }
}
