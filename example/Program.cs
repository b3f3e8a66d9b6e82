/*
 * Command-line demo of the TalvoDor PDF wrapper. The first argument names the output file, and an
 * optional second one names an image to place in the painted group. All objects are made through
 * one Document inside a single using block, so the document and then its file stream are disposed
 * before the file is opened again for reading. With no path it prints usage and returns 1;
 * otherwise it returns 0.
 */
using System;
using System.IO;
using TalvoDor;
using TalvoDor.Pdf;

// Creates an encrypted document, paints into a group, adds a text field and a line annotation,
// reads a system font's metrics, writes the PDF, then opens it again with the user password.
if (args.Length < 1)
{
    Console.WriteLine("usage: Example OUTPUT.pdf [IMAGE.png|IMAGE.jpg]");
    return 1;
}

using (var stream = File.Create(args[0]))
using (var document = Document.Create(stream, Conformance.Pdf17, new EncryptionParams("user", "owner", Permission.Print | Permission.FillForms)))
{
    document.CreatePage(new Size { Width = 595, Height = 842 });
    // Components 1, 0, 0 in the RGB space give full red, which serves both as fill and as stroke
    // colour below.
    var red = document.CreateSolidPaint(document.CreateDeviceColorSpace(DeviceColorSpaceType.RGB), 1, 0, 0);
    var group = document.CreateGroup(new Size { Width = 400, Height = 300 });
    var inner = document.CreateGroup(new Size { Width = 100, Height = 50 });
    using (var generator = new ContentGenerator(group.Content, false))
    {
        generator.PaintPath(new TalvoDor.Pdf.Path(), red, new StrokeParams(red, 2), false);
        // The target rectangle is 200 by 100, twice the inner group's 100 by 50 in each direction.
        generator.PaintGroup(inner, new Rectangle { Left = 20, Bottom = 20, Right = 220, Top = 120 }, null);
        if (args.Length > 1)
            using (var image = File.OpenRead(args[1]))
                generator.PaintImage(document.CreateImage(image), new Rectangle { Left = 250, Bottom = 150, Right = 390, Top = 290 });
    }

    var field = document.CreateGeneralTextField();
    field.DisplayName = "Your name";
    field.AddNewWidget(new Rectangle { Left = 50, Bottom = 700, Right = 300, Top = 720 });
    // The key "name" is what FormFields.Keys prints further down.
    document.FormFields.Add("name", field);
    document.CreateLineAnnotation(new Point { X = 50, Y = 650 }, new Point { X = 300, Y = 650 }, new StrokeParams(red, 1));

    var font = document.CreateSystemFont("DejaVu Sans", "", false);
    Console.WriteLine($"font {font.BaseFont}: ascent {font.Ascent}, descent {font.Descent}, cap height {font.CapHeight}, width of W {font.GetCharWidth('W')}");
    Console.WriteLine("form fields: " + string.Join(", ", document.FormFields.Keys));
    foreach (var element in new ContentExtractor(group.Content))
    {
        var box = element.BoundingBox;
        Console.WriteLine($"{element.GetType().Name}: ({box.Left}, {box.Bottom}, {box.Right}, {box.Top})");
    }
}

// The file is reopened only after the writing block has disposed the document, and the user
// password is needed because the file was encrypted with it.
using (var written = File.OpenRead(args[0]))
using (var document = Document.Open(written, "user"))
    Console.WriteLine($"{args[0]}: conformance {document.Conformance}, permissions {document.Permissions}");
return 0;
