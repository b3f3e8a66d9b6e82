/*
 * Tests for annotations, destinations and outline items made in in-memory documents. Each test
 * opens one or two documents in using blocks so they are disposed at the end; copy tests build an
 * object in a source document and copy it into a second one. The error test runs a list of calls
 * and expects each to throw PdfToolboxException with IllegalArgument.
 */
using System;
using System.IO;
using TalvoDor.Pdf;
using Xunit;

namespace TalvoDor.Pdf.Tests
{
    public class AnnotationTests
    {
        /// <summary>
        /// Creates a PDF 1.7 document that writes to a throwaway MemoryStream, with null for
        /// encryption; nothing reads the stream afterward.
        /// </summary>
        static Document NewDocument() => Document.Create(new MemoryStream(), Conformance.Pdf17, null);

        static Paint Red(Document document) => document.CreateSolidPaint(document.CreateDeviceColorSpace(DeviceColorSpaceType.RGB), 1, 0, 0);

        /// <summary>
        /// A 100 by 50 rectangle whose left and bottom lie below its right and top; as a property
        /// it builds a new value on each read.
        /// </summary>
        static Rectangle Box => new Rectangle { Left = 10, Bottom = 20, Right = 110, Top = 70 };

        static Point At(double x, double y) => new Point { X = x, Y = y };

        [Fact]
        public void EveryKindIsCreatedAndCopiedAsItsClass()
        {
            using (var source = NewDocument())
            using (var document = NewDocument())
            {
                var red = Red(source);
                var stroke = new StrokeParams(red, 2);
                var file = source.CreateFileReference(new MemoryStream(new byte[] { 1, 2 }), "a.bin", "application/octet-stream", "", DateTimeOffset.Now);
                // Covers each creation method, including a text stamp with null for its numeric
                // argument and a square with a null stroke, so optional-argument variants are
                // copied too.
                Annotation[] annotations =
                {
                    source.CreateFreeTextAnnotation(Box, "free", red),
                    source.CreateStickyNoteAnnotation(At(5, 5), "note", red),
                    source.CreateTextStampAnnotationRaw(At(5, 5), 40, TextStampType.Approved, "ok"),
                    source.CreateTextStampAnnotationRaw(At(5, 5), null, TextStampType.Draft, "draft"),
                    source.CreateCircleAnnotation(Box, stroke, red),
                    source.CreateSquareAnnotation(Box, null, red),
                    source.CreateLineAnnotation(At(0, 0), At(50, 60), stroke),
                    source.CreatePolyLineAnnotation(new Path(), stroke),
                    source.CreatePolygonAnnotation(new Path(), stroke, red),
                    source.CreateFreeDrawingAnnotation(new Path(), red),
                    source.CreateFileAttachmentAnnotation(At(5, 5), file, null),
                };
                // CopyAnnotation returns the base Annotation type; IsType with the original's
                // runtime type checks that the copy is rebuilt as the same subclass, not a plain
                // Annotation.
                foreach (var annotation in annotations)
                    Assert.IsType(annotation.GetType(), document.CopyAnnotation(annotation));
            }
        }

        [Fact]
        public void LineAndFreeTextReadBackWhatTheyWereGiven()
        {
            using (var document = NewDocument())
            {
                var red = Red(document);
                var line = document.CreateLineAnnotation(At(1, 2), At(30, 40), new StrokeParams(red, 1));
                // Packing both points into one array compares all four coordinates in one
                // assertion; with only points and stroke given, both endings read back None and
                // the ending fill null.
                Assert.Equal(new[] { 1.0, 2, 30, 40 }, new[] { line.Start.X, line.Start.Y, line.End.X, line.End.Y });
                Assert.Equal(AnnotationLineEnding.None, line.StartStyle);
                Assert.Equal(AnnotationLineEnding.None, line.EndStyle);
                Assert.Null(line.LineEndingFill);

                var text = document.CreateFreeTextAnnotation(Box, "hello", red);
                Assert.Equal(TextAlignment.Left, text.Alignment);
                Assert.Equal(red, text.Paint);
                // A null paint argument reads back as a null Paint.
                Assert.Null(document.CreateFreeTextAnnotation(Box, "plain", null).Paint);
            }
        }

        [Fact]
        public void DestinationsResolveToTheirTargets()
        {
            using (var document = NewDocument())
            {
                var page = document.CreatePage(new Size { Width = 200, Height = 300 });
                // The null third argument reads back as a null Top, so coordinates and zoom may be
                // left unset.
                var location = new LocationZoomDestination(page, 10, null, 1.5);
                Assert.Equal(10.0, location.Left);
                Assert.Null(location.Top);
                Assert.Equal(1.5, location.Zoom);
                Assert.Equal(page, location.Page);
                // A plain destination is its own Target, whereas a named destination resolves to
                // the destination it wraps.
                Assert.Equal(location, location.Target);

                var named = document.CreateNamedDestination("chapter", location);
                Assert.IsType<LocationZoomDestination>(named.Target);
                Assert.Equal(location, named.Target);

                // A new document has no open destination; the property accepts a plain or a named
                // destination and keeps its runtime type.
                Assert.Null(document.OpenDestination);
                document.OpenDestination = location;
                Assert.IsType<LocationZoomDestination>(document.OpenDestination);
                document.OpenDestination = named;
                Assert.IsType<NamedDestination>(document.OpenDestination);
            }
        }

        [Fact]
        public void OutlineItemsAreCreatedAndCopied()
        {
            using (var source = NewDocument())
            using (var document = NewDocument())
            {
                var page = source.CreatePage(new Size { Width = 100, Height = 100 });
                var item = source.CreateOutlineItem("Start", new LocationZoomDestination(page, 0, 100, null));
                // The copy belongs to the target document, so it does not equal the source item.
                Assert.NotEqual(item, document.CopyOutlineItem(item, CopyOption.CopyOutlineItems));
                // Two reads of OutlineItems must compare equal even if each read returns a new
                // wrapper.
                Assert.Equal(document.OutlineItems, document.OutlineItems);
            }
        }

        [Fact]
        public void AnnotationAndDestinationErrors()
        {
            using (var document = NewDocument())
            {
                // Left is greater than right, so this rectangle has a negative width.
                var inverted = new Rectangle { Left = 100, Bottom = 0, Right = 0, Top = 50 };
                Action[] calls =
                {
                    () => document.CreateLineAnnotation(At(0, 0), At(1, 1), null),
                    () => document.CreateStickyNoteAnnotation(null, "note", null),
                    () => document.CreateSquareAnnotation(inverted, null, Red(document)),
                    () => document.CreateFileAttachmentAnnotation(At(0, 0), null, null),
                    () => document.CreateNamedDestination("", new LocationZoomDestination(document.CreatePage(new Size { Width = 9, Height = 9 }), 0, 0, 1)),
                };
                // Each call must throw with IllegalArgument: a null stroke, a null point, an
                // inverted rectangle, a null file, and an empty destination name.
                foreach (var call in calls)
                    Assert.Equal(ErrorCode.IllegalArgument, Assert.Throws<PdfToolboxException>(call).ErrorCode);
            }
        }
    }
}
