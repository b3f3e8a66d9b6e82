/*
 * Tests that fonts loaded from a file, or found by family and style, report their base font name
 * and metrics, and that bad data or an unknown family throws. AssertMetrics applies the shared
 * rules: positive ascent, negative descent, a cap height between 1 and the ascent, and 'W' wider
 * than 'i'.
 */
using System.IO;
using TalvoDor.Pdf;
using Xunit;

namespace TalvoDor.Pdf.Tests
{
    public class FontTests
    {
        /// <summary>
        /// Absolute path to a TrueType file; the tests need a font installed at this location.
        /// </summary>
        const string DejaVuSans = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

        static void AssertMetrics(Font font, string baseFont)
        {
            Assert.Equal(baseFont, font.BaseFont);
            Assert.True(font.Ascent > 0 && 0 > font.Descent);
            Assert.InRange(font.CapHeight, 1, font.Ascent);
            Assert.True(font.GetCharWidth('W') > font.GetCharWidth('i'));
        }

        [Fact]
        public void FontFromFileHasItsMetrics()
        {
            using (var document = Document.Create(new MemoryStream(), Conformance.Pdf17, null))
            using (var file = File.OpenRead(DejaVuSans))
            {
                Font font = document.CreateFont(file, true);
                AssertMetrics(font, "DejaVuSans");
                Assert.Equal(0.0, font.ItalicAngle);
            }
        }

        [Fact]
        public void SystemFontIsFoundByFamilyAndStyle()
        {
            using (var document = Document.Create(new MemoryStream(), Conformance.Pdf17, null))
            {
                // Family and style are passed separately, and the expected base font name joins
                // them without spaces; oblique gives a negative italic angle.
                Font font = document.CreateSystemFont("DejaVu Sans", "Bold Oblique", false);
                AssertMetrics(font, "DejaVuSans-BoldOblique");
                Assert.True(font.ItalicAngle < 0);
            }
        }

        [Fact]
        public void FontErrors()
        {
            using (var document = Document.Create(new MemoryStream(), Conformance.Pdf17, null))
            {
                var e = Assert.Throws<PdfToolboxException>(() => document.CreateFont(new MemoryStream(new byte[] { 1, 2, 3, 4 }), false));
                Assert.Equal(ErrorCode.Corrupt, e.ErrorCode);

                // An unknown family throws NotFound, unlike unreadable font data, which throws
                // Corrupt.
                e = Assert.Throws<PdfToolboxException>(() => document.CreateSystemFont("No Such Family", "", false));
                Assert.Equal(ErrorCode.NotFound, e.ErrorCode);
            }
        }
    }
}
