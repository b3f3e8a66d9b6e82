/*
 * Tests for document-level parts: XMP metadata, the output intent, viewer settings, embedded and
 * associated files, and copied pages. Tests that check the written PDF pass their own MemoryStream
 * to the target document and inspect its bytes with DocumentTests.PdfInfo only after the using
 * block ends. Cross-document cases make a part in one document and copy it into the other before
 * assigning it.
 */
using System;
using System.IO;
using System.Text;
using TalvoDor.Pdf;
using Xunit;

namespace TalvoDor.Pdf.Tests
{
    public class DocumentPartsTests
    {
        /// <summary>
        /// A minimal XMP packet; the written metadata is searched for this exact text.
        /// </summary>
        const string Xmp = "<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"><test>parts</test></x:xmpmeta>";

        static MemoryStream Data(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

        /// <summary>
        /// A null stream argument falls back to a fresh MemoryStream.
        /// </summary>
        static Document NewDocument(Stream stream = null) => Document.Create(stream ?? new MemoryStream(), Conformance.Pdf17, null);

        [Fact]
        public void MetadataIsSetCopiedAndWritten()
        {
            var stream = new MemoryStream();
            using (var source = NewDocument())
            using (var document = NewDocument(stream))
            {
                Assert.Null(document.Metadata);
                var metadata = source.CreateMetadata(Data(Xmp));
                source.Metadata = metadata;
                Assert.Equal(metadata, source.Metadata);

                // Metadata from another document is copied first, because DocumentPartErrors shows
                // that assigning the foreign object throws.
                document.Metadata = document.CopyMetadata(metadata);
                document.CreatePage(new Size { Width = 100, Height = 100 });
            }
            // The -meta option makes the external command print the metadata stream, which must
            // contain the XMP text unchanged.
            Assert.Contains(Xmp, DocumentTests.PdfInfo(stream.ToArray(), "-meta"));
        }

        [Fact]
        public void OutputIntentIsAnIccColorSpace()
        {
            using (var document = NewDocument())
            {
                Assert.Null(document.OutputIntent);
                var icc = document.CreateICCColorSpace(ContentTests.Icc("RGB "));
                // An ICC color space is accepted as output intent; DocumentPartErrors shows that a
                // device color space is rejected.
                document.OutputIntent = icc;
                Assert.Equal(icc, document.OutputIntent);
            }
        }

        [Fact]
        public void ViewerSettingsAreCopiedFromAnotherDocument()
        {
            using (var source = NewDocument())
            using (var document = NewDocument())
            {
                var settings = document.CopyViewerSettings(source.ViewerSettings);
                // The copy is a new object that differs from the document's current settings until
                // it is assigned.
                Assert.NotEqual(settings, document.ViewerSettings);
                document.ViewerSettings = settings;
                Assert.Equal(settings, document.ViewerSettings);
            }
        }

        [Fact]
        public void FilesAndTheirLists()
        {
            using (var document = NewDocument())
            {
                var date = new DateTimeOffset(2026, 12, 13, 10, 30, 0, TimeSpan.FromHours(-5));
                Assert.NotNull(document.CreateFileReference(Data("a,b\n1,2\n"), "data.csv", "text/csv", "Numbers", date));
                // Repeated reads of one list compare equal, while EmbeddedFiles and
                // AssociatedFiles are distinct.
                Assert.Equal(document.EmbeddedFiles, document.EmbeddedFiles);
                Assert.NotEqual(document.EmbeddedFiles, document.AssociatedFiles);
                Assert.NotNull(document.SignatureFields);
            }
        }

        [Fact]
        public void CopiedPageIsWrittenWithItsSize()
        {
            var stream = new MemoryStream();
            using (var source = NewDocument())
            using (var document = NewDocument(stream))
            {
                document.CreatePage(new Size { Width = 100, Height = 200 });
                var page = source.CreatePage(new Size { Width = 300, Height = 400 });
                // The copied page is a new page in the target, not equal to the original.
                Assert.NotEqual(page, document.CopyPage(page, CopyOption.CopyAnnotations));
                Assert.Equal(document.Pages, document.Pages);
            }
            string info = DocumentTests.PdfInfo(stream.ToArray());
            // The target holds its own page plus the copy, so page 2 carries the copied 300 x 400
            // size.
            Assert.Matches(@"Pages:\s+2", info);
            Assert.Matches(@"Page\s+2 size:\s+300 x 400 pts", info);
        }

        [Fact]
        public void DocumentPartErrors()
        {
            using (var document = NewDocument())
            {
                var e = Assert.Throws<PdfToolboxException>(() => document.CreateMetadata(Data("plain text")));
                Assert.Equal(ErrorCode.Corrupt, e.ErrorCode);

                // A device color space is rejected as output intent.
                e = Assert.Throws<PdfToolboxException>(() => document.OutputIntent = document.CreateDeviceColorSpace(DeviceColorSpaceType.RGB));
                Assert.Equal(ErrorCode.IllegalArgument, e.ErrorCode);

                // An empty file name is rejected.
                e = Assert.Throws<PdfToolboxException>(() => document.CreateFileReference(Data("x"), "", "text/plain", "", DateTimeOffset.Now));
                Assert.Equal(ErrorCode.IllegalArgument, e.ErrorCode);

                using (var other = NewDocument())
                {
                    var foreign = other.CreateMetadata(Data(Xmp));
                    e = Assert.Throws<PdfToolboxException>(() => document.Metadata = foreign);
                    Assert.Equal(ErrorCode.IllegalArgument, e.ErrorCode);
                    // The failed assignment leaves Metadata unset.
                    Assert.Null(document.Metadata);
                }
            }
        }
    }
}
