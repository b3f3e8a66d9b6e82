/*
 * Tests for color spaces, paints, images, groups, and the content generator and extractor. Helpers
 * build tiny image and ICC streams in memory, a group nested in another, and shorthand for
 * rectangles, bounding boxes and expected errors. Content is written by wrapping a group's Content
 * in a ContentGenerator inside a using block, then read back by enumerating a ContentExtractor
 * over the same Content; the extractor sees nothing until the generator is disposed.
 * Cross-document tests make objects in one document and use or copy them in another.
 */
using System;
using System.IO;
using System.Linq;
using TalvoDor.Pdf;
using Xunit;

namespace TalvoDor.Pdf.Tests
{
    public class ContentTests
    {
        // A PNG signature and IHDR chunk (the stand-in reads no further), a JPEG up to its frame
        // header, and an ICC profile header.
        static MemoryStream Png(int width, int height, byte bits, byte colorType)
        {
            // Width and height are each cast to one byte in the last position of a four-byte
            // field, so only 0 to 255 fit; bits and colorType follow directly. Png(3, 2, 8, 2)
            // reads back as a 3 by 2 image with 8 bits per component.
            return new MemoryStream(new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82,
                0, 0, 0, (byte)width, 0, 0, 0, (byte)height, bits, colorType, 0, 0, 0, 0, 0, 0, 0 });
        }

        static MemoryStream Jpeg(int width, int height, byte components)
        {
            // The frame header's length byte is 8 plus three per component, 20 for four
            // components; height comes before width, each cast to one byte.
            var jpeg = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 4, 0, 0, 0xFF, 0xC0, 0, (byte)(8 + 3 * components), 8, 0, (byte)height, 0, (byte)width, components };
            // Appends three zero bytes per component so the stream holds as many bytes as that
            // length promises; four components add 12.
            return new MemoryStream(jpeg.Concat(new byte[3 * components]).ToArray());
        }

        internal static MemoryStream Icc(string colorSpace)
        {
            // An ICC header is 128 bytes, with the four-character color-space signature at offset
            // 16 and the acsp file signature at offset 36; all other bytes stay zero, and a
            // three-letter space needs a trailing space, as with "RGB ".
            var icc = new byte[128];
            System.Text.Encoding.ASCII.GetBytes(colorSpace).CopyTo(icc, 16);
            System.Text.Encoding.ASCII.GetBytes("acsp").CopyTo(icc, 36);
            return new MemoryStream(icc);
        }

        static Document New() => Document.Create(new MemoryStream(), Conformance.Pdf17, null);
        static Rectangle R(double l, double b, double r, double t) => new Rectangle { Left = l, Bottom = b, Right = r, Top = t };
        /// <summary>
        /// Flattens a bounding box into left, bottom, right and top so assertions can compare
        /// arrays.
        /// </summary>
        static double[] Box(ContentElement e) { var r = e.BoundingBox; return new[] { r.Left, r.Bottom, r.Right, r.Top }; }
        static double[] Dimensions(Size s) => new[] { s.Width, s.Height };
        static Group NewGroup(Document d, double side) => d.CreateGroup(new Size { Width = side, Height = side });
        /// <summary>
        /// Asserts that the action throws PdfToolboxException with exactly this code.
        /// </summary>
        static void Fails(ErrorCode code, Action action) => Assert.Equal(code, Assert.Throws<PdfToolboxException>(action).ErrorCode);

        // A group holding a 50 x 40 knockout group placed at (10, 10, 60, 50), which holds an image at (0, 0, 5, 5).
        static Group Nested(Document document)
        {
            var inner = document.CreateGroup(new Size { Width = 50, Height = 40 });
            // CopiesFromAnotherDocument checks that this flag survives a copy made without
            // content.
            inner.Knockout = true;
            using (var generator = new ContentGenerator(inner.Content, false))
                generator.PaintImage(document.CreateImage(Png(3, 2, 8, 2)), R(0, 0, 5, 5));
            var outer = NewGroup(document, 100);
            using (var generator = new ContentGenerator(outer.Content, false))
                generator.PaintGroup(inner, R(10, 10, 60, 50), null);
            return outer;
        }

        [Fact]
        public void ColorSpacesAndPaints()
        {
            using (var document = New())
            using (var other = New())
            {
                document.CreateSolidPaint(document.CreateDeviceColorSpace(DeviceColorSpaceType.RGB), 1, 0, 0);
                document.CreateAlphaPaint(document.CreateDeviceColorSpace(DeviceColorSpaceType.Gray), 0.5, 0.2);
                document.CreateBlendingPaint(document.CreateDeviceColorSpace(DeviceColorSpaceType.CMYK), BlendMode.Multiply, 1, 0, 0, 0, 1);
                var icc = document.CreateICCColorSpace(Icc("GRAY"));
                Assert.NotNull(document.CreateSolidPaint(icc, 0.5));
                Assert.NotNull(other.CreateSolidPaint(other.CopyColorSpace(icc), 0.5));
            }
        }

        [Fact]
        public void ImagesAndImageMasks()
        {
            using (var document = New())
            {
                var png = document.CreateImage(Png(3, 2, 8, 2));
                Assert.Equal(new[] { 3, 2, 8 }, new[] { png.Width, png.Height, png.BitsPerComponent });
                var jpeg = document.CreateImage(Jpeg(5, 4, 4));
                // The 8 written after the JPEG length byte reads back as BitsPerComponent,
                // whatever the component count.
                Assert.Equal(new[] { 5, 4, 8 }, new[] { jpeg.Width, jpeg.Height, jpeg.BitsPerComponent });
                // Four components give a four-component color space, so a paint with four values
                // is accepted.
                document.CreateSolidPaint(jpeg.ColorSpace, 0, 0, 0, 1);
                var mask = document.CreateImageMask(Png(7, 6, 1, 0));
                Assert.Equal(new[] { 7, 6 }, new[] { mask.Width, mask.Height });

                var bad = new MemoryStream(new byte[] { 1, 2, 3 });
                // Three arbitrary bytes match no image format; the assertion accepts either
                // Corrupt or UnsupportedFeature.
                Assert.Contains(Assert.Throws<PdfToolboxException>(() => document.CreateImage(bad)).ErrorCode, new[] { ErrorCode.Corrupt, ErrorCode.UnsupportedFeature });
            }
        }

        [Fact]
        public void Groups()
        {
            using (var document = New())
            {
                var group = document.CreateGroup(new Size { Width = 40, Height = 30 });
                Assert.Equal(new[] { 40.0, 30.0 }, Dimensions(group.Size));
                Assert.NotNull(group.Content);
                Assert.False(group.Isolated || group.Knockout);
                // The chained assignment sets both flags to true.
                group.Isolated = group.Knockout = true;
                Assert.True(group.Isolated && group.Knockout);
            }
        }

        [Fact]
        public void ContentGeneratorPaintsEveryKindOfElement()
        {
            using (var document = New())
            {
                var image = document.CreateImage(Png(3, 2, 8, 0));
                var mask = document.CreateImageMask(Png(7, 6, 1, 0));
                var paint = document.CreateSolidPaint(document.CreateDeviceColorSpace(DeviceColorSpaceType.Gray), 0);
                var inner = NewGroup(document, 10);
                var group = NewGroup(document, 100);
                using (var generator = new ContentGenerator(group.Content, false))
                {
                    generator.PaintImage(image, R(0, 0, 10, 10));
                    generator.PaintImageMask(mask, R(0, 0, 10, 10), paint);
                    generator.PaintPath(new Path(), paint, new StrokeParams(paint, 1), false);
                    generator.PaintText(document.CreateText());
                    generator.PaintGroup(inner, R(0, 0, 20, 20), null);
                    // Paints the same inner group again with transparency parameters, which still
                    // yields a GroupElement.
                    generator.PaintGroup(inner, R(0, 0, 20, 20), new TransparencyParams(0.5, BlendMode.Screen));
                    // A non-empty extension name is accepted with empty strings and null for the
                    // rest; ResourceRules shows that an empty name is rejected.
                    generator.PaintCode("Extension", "", "", null);
                    // Inside the using block the extractor still finds no elements.
                    Assert.Empty(new ContentExtractor(group.Content));
                }
                var elements = new ContentExtractor(group.Content).ToList();
                // Elements return in painting order with one subclass per painting call; the code
                // extension comes back as the base ContentElement.
                Assert.Equal(new[] { typeof(ImageElement), typeof(ImageMaskElement), typeof(PathElement), typeof(TextElement),
                    typeof(GroupElement), typeof(GroupElement), typeof(ContentElement) }, elements.Select(e => e.GetType()));
                Assert.Equal(image, ((ImageElement)elements[0]).Image);
                Assert.Equal(mask, ((ImageMaskElement)elements[1]).ImageMask);
                Assert.Equal(paint, ((ImageMaskElement)elements[1]).Paint);
                Assert.Equal(inner, ((GroupElement)elements[4]).Group);
            }
        }

        [Fact]
        public void ContentExtractorPlacesElements()
        {
            using (var document = New())
            {
                var image = document.CreateImage(Png(3, 2, 8, 0));
                var group = NewGroup(document, 100);
                using (var generator = new ContentGenerator(group.Content, false))
                    generator.PaintImage(image, R(10, 20, 40, 60));
                // Single fails unless exactly one element was written.
                var placed = new ContentExtractor(group.Content).Single();
                var box = new[] { 10.0, 20, 40, 60 };
                Assert.Equal(box, Box(placed));

                using (var generator = new ContentGenerator(group.Content, false))
                {
                    generator.Save();
                    // Applying the placed image's transform and then painting into the unit
                    // rectangle gives the new image the same box (10, 20, 40, 60).
                    generator.Transform(placed.Transform);
                    generator.PaintImage(image, R(0, 0, 1, 1));
                    // Restore undoes that transform, so the next image keeps the box (0, 0, 1, 1).
                    generator.Restore();
                    generator.PaintImage(image, R(0, 0, 1, 1));
                    // Appending an extracted element writes it again with its own placement; it
                    // reads back as an ImageElement with the original box.
                    generator.AppendContentElement(placed);
                }
                var extractor = new ContentExtractor(group.Content);
                var elements = extractor.ToList();
                // Index 0 is the image from the first generator, because prepend was false and the
                // new content went after it.
                Assert.Equal(box, Box(elements[1]));
                Assert.Equal(new[] { 0.0, 0, 1, 1 }, Box(elements[2]));
                Assert.Equal(box, Box(Assert.IsType<ImageElement>(elements[3])));
                // Enumerating the same extractor a second time yields equal elements.
                Assert.Equal(elements, extractor.ToList());

                var enumerator = extractor.GetEnumerator();
                while (enumerator.MoveNext()) { }
                // Reset after reaching the end restarts the enumeration at the first element.
                enumerator.Reset();
                Assert.True(enumerator.MoveNext());
                Assert.Equal(elements[0], enumerator.Current);
            }
        }

        [Fact]
        public void CopiesFromAnotherDocument()
        {
            using (var source = New())
            using (var target = New())
            {
                // The outer group from Nested holds only the knockout group, so its single element
                // is a GroupElement.
                var element = (GroupElement)new ContentExtractor(Nested(source).Content).Single();

                var copy = (GroupElement)target.CopyContentElement(element);
                Assert.Equal(Box(element), Box(copy));
                // The copy brings the inner content along: its image still has width 3.
                Assert.Equal(3, ((ImageElement)new ContentExtractor(copy.Group.Content).Single()).Image.Width);

                // Copying without content keeps the group's size and Knockout flag but leaves its
                // content empty.
                var bare = target.CopyGroupElementWithoutContent(element).Group;
                Assert.Equal(new[] { 50.0, 40.0 }, Dimensions(bare.Size));
                Assert.True(bare.Knockout);
                Assert.Empty(new ContentExtractor(bare.Content));

                var page = source.CreatePage(new Size { Width = 200, Height = 300 });
                // A page copied as a group takes the page size; default(CopyOption) is the enum's
                // zero value.
                Assert.Equal(new[] { 200.0, 300.0 }, Dimensions(target.CopyPageAsGroup(page, default(CopyOption)).Size));
            }
        }

        [Fact]
        public void ResourceRules()
        {
            using (var document = New())
            using (var other = New())
            {
                var rgb = document.CreateDeviceColorSpace(DeviceColorSpaceType.RGB);
                // RGB takes three components, so two values are rejected; the next line passes
                // three values to an ICC CMYK space, which takes four.
                Fails(ErrorCode.IllegalArgument, () => document.CreateSolidPaint(rgb, 1, 0));
                Fails(ErrorCode.IllegalArgument, () => document.CreateSolidPaint(document.CreateICCColorSpace(Icc("CMYK")), 0, 0, 1));
                Fails(ErrorCode.IllegalArgument, () => document.CreateAlphaPaint(rgb, 1.5, 1, 0, 0));
                // A color space from one document is rejected when used in another.
                Fails(ErrorCode.IllegalArgument, () => other.CreateSolidPaint(rgb, 1, 0, 0));
                // An image mask takes 1 bit per component, so an 8-bit PNG is rejected.
                Fails(ErrorCode.IllegalArgument, () => document.CreateImageMask(Png(7, 6, 8, 0)));

                using (var generator = new ContentGenerator(NewGroup(document, 10).Content, false))
                {
                    // An image from another document is rejected unless it is copied first.
                    Fails(ErrorCode.IllegalArgument, () => generator.PaintImage(other.CreateImage(Png(3, 2, 8, 2)), R(0, 0, 1, 1)));
                    Fails(ErrorCode.IllegalArgument, () => generator.PaintCode("", "", "", null));
                    // Restore without a matching Save is an illegal state, not an illegal
                    // argument.
                    Fails(ErrorCode.IllegalState, () => generator.Restore());
                }
            }
        }

        [Fact]
        public void PrependUngroupingAndTransformRules()
        {
            using (var document = New())
            {
                var outer = Nested(document);
                // true prepends, so the new image goes before the existing group element.
                using (var generator = new ContentGenerator(outer.Content, true))
                    generator.PaintImage(document.CreateImage(Png(3, 2, 8, 0)), R(1, 2, 3, 4));

                var extractor = new ContentExtractor(outer.Content);
                var elements = extractor.ToList();
                Assert.IsType<ImageElement>(elements[0]);
                Assert.IsType<GroupElement>(elements[1]);

                // With All, the extractor flattens groups and lists the knockout group's image in
                // its place; the image's box composes the inner placement with the outer one,
                // giving (10, 10, 15, 15).
                extractor.Ungrouping = UngroupingSet.All;
                var flat = extractor.ToList();
                Assert.IsType<ImageElement>(flat[1]);
                Assert.Equal(new[] { 10.0, 10, 15, 15 }, Box(flat[1]));

                // Giving the first image the group's transform maps its unit square to (10, 10,
                // 11, 11), a translation by 10 at scale 1.
                elements[0].Transform = elements[1].Transform;
                Assert.Equal(new[] { 10.0, 10, 11, 11 }, Box(elements[0]));
            }
        }
    }
}
