/*
 * PDF versions and PDF/A levels a document can claim; numbering starts at 1, so Pdf10 is 1.
 */
namespace TalvoDor.Pdf
{
    public enum Conformance
    {
        Pdf10 = 1,
        Pdf11,
        Pdf12,
        Pdf13,
        Pdf14,
        Pdf15,
        Pdf16,
        Pdf17,
        Pdf20,
        PdfA1B,
        PdfA1A,
        PdfA2B,
        PdfA2U,
        PdfA2A,
        PdfA3B,
        PdfA3U,
        PdfA3A,
    }
}
