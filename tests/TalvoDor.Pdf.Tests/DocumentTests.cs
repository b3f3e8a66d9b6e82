/*
 * Tests that write whole documents and read them back. Write builds a document with the given
 * pages into a MemoryStream and returns its bytes after disposal, and PdfInfo runs an external
 * command on those bytes and returns its text for regex checks. Reopening with Document.Open
 * checks conformance and permissions for the user password, the owner password, and unencrypted
 * files.
 */
using System.Diagnostics;
using System.IO;
using TalvoDor.Pdf;
using Xunit;

namespace TalvoDor.Pdf.Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// pageSizes holds width and height pairs, so 200, 300, 612, 792 makes two pages and no
        /// sizes makes an empty document.
        /// </summary>
        internal static byte[] Write(Conformance conformance, EncryptionParams encryption, params double[] pageSizes)
        {
            var stream = new MemoryStream();
            using (var document = Document.Create(stream, conformance, encryption))
            {
                for (int i = 0; i < pageSizes.Length; i += 2)
                    document.CreatePage(new Size { Width = pageSizes[i], Height = pageSizes[i + 1] });
                // The document reports the conformance it was created with.
                Assert.Equal(conformance, document.Conformance);
            }
            // The stream is read only after the using block has disposed the document.
            return stream.ToArray();
        }

        internal static string PdfInfo(byte[] pdf, string options = "")
        {
            // The bytes go to a temporary file whose path is passed to the command; the options
            // come before -f 1 -l 9, which limits per-page output to pages 1 through 9.
            string path = System.IO.Path.GetTempFileName();
            File.WriteAllBytes(path, pdf);
            var info = Process.Start(new ProcessStartInfo("pdfinfo", options + " -f 1 -l 9 " + path) { RedirectStandardOutput = true, RedirectStandardError = true });
            // Reads both output streams to the end before WaitForExit, and returns standard error
            // along with standard output.
            string output = info.StandardOutput.ReadToEnd() + info.StandardError.ReadToEnd();
            info.WaitForExit();
            File.Delete(path);
            // A nonzero exit code fails the test only after the temporary file is deleted.
            Assert.Equal(0, info.ExitCode);
            return output;
        }

        [Fact]
        public void CreatedDocumentIsWrittenAndOpensWithItsPasswords()
        {
            var encryption = new EncryptionParams("user", "owner", Permission.Print | Permission.Copy);
            byte[] pdf = Write(Conformance.Pdf17, encryption, 200, 300, 612, 792);

            string info = PdfInfo(pdf);
            Assert.Matches(@"PDF version:\s+1\.7", info);
            Assert.Matches(@"Pages:\s+2", info);
            Assert.Matches(@"Page\s+1 size:\s+200 x 300 pts", info);
            Assert.Matches(@"Page\s+2 size:\s+612 x 792 pts", info);

            using (var user = Document.Open(new MemoryStream(pdf), "user"))
            {
                Assert.Equal(Conformance.Pdf17, user.Conformance);
                // The user password gets the permissions set at creation, while the owner password
                // gets All.
                Assert.Equal(Permission.Print | Permission.Copy, user.Permissions);
            }
            using (var owner = Document.Open(new MemoryStream(pdf), "owner"))
                Assert.Equal(Permission.All, owner.Permissions);
        }

        [Fact]
        public void EncryptionParamsKeepPasswordsAndPermissions()
        {
            var encryption = new EncryptionParams();
            // A parameterless EncryptionParams starts with an empty user password.
            Assert.Equal("", encryption.UserPassword);
            encryption.UserPassword = "u";
            encryption.OwnerPassword = "o";
            encryption.Permissions = Permission.FillForms;
            byte[] pdf = Write(Conformance.Pdf20, encryption);

            using (var document = Document.Open(new MemoryStream(pdf), "u"))
            {
                Assert.Equal(Conformance.Pdf20, document.Conformance);
                Assert.Equal(Permission.FillForms, document.Permissions);
            }
        }

        [Fact]
        public void DocumentWithoutEncryptionHasNoPermissions()
        {
            byte[] pdf = Write(Conformance.PdfA2B, null, 100, 100);
            // The command reports version 1.7 for the PdfA2B document.
            Assert.Matches(@"PDF version:\s+1\.7", PdfInfo(pdf));
            using (var document = Document.Open(new MemoryStream(pdf), null))
            {
                // Without encryption, Permissions is null rather than All.
                Assert.Null(document.Permissions);
                Assert.Equal(Conformance.PdfA2B, document.Conformance);
            }
        }

        [Fact]
        public void DocumentErrors()
        {
            byte[] pdf = Write(Conformance.Pdf14, new EncryptionParams("user", "owner", Permission.Print));
            var e = Assert.Throws<PdfToolboxException>(() => Document.Open(new MemoryStream(pdf), "guess"));
            Assert.Equal(ErrorCode.Password, e.ErrorCode);

            e = Assert.Throws<PdfToolboxException>(() => Document.Open(new MemoryStream(new byte[] { 1, 2, 3 }), null));
            Assert.Equal(ErrorCode.Corrupt, e.ErrorCode);

            // Casting 99 yields a Conformance outside the defined members.
            e = Assert.Throws<PdfToolboxException>(() => Document.Create(new MemoryStream(), (Conformance)99, null));
            Assert.Equal(ErrorCode.IllegalArgument, e.ErrorCode);

            using (var document = Document.Create(new MemoryStream(), Conformance.Pdf17, null))
            {
                // A zero width is an illegal page size.
                e = Assert.Throws<PdfToolboxException>(() => document.CreatePage(new Size { Width = 0, Height = 10 }));
                Assert.Equal(ErrorCode.IllegalArgument, e.ErrorCode);
            }
        }
    }
}
