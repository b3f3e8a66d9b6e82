/*
 * Tests for the form API: each test makes a document over a memory stream, creates fields through
 * the document's factory methods and files them into `FormFields`, which acts as an `IDictionary`
 * keyed by name. The checks cover the concrete class each field comes back as, default and
 * round-tripped names and flags, widgets and choice items, dictionary behaviour including
 * insertion order, copying a field into a second document, and the error codes raised on bad
 * input. Failures from the library are matched through `Fails`, while dictionary misuse raises the
 * usual .NET exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalvoDor.Pdf;
using Xunit;

namespace TalvoDor.Pdf.Tests
{
    public class FormTests
    {
        /// <summary>
        /// Gives every test a fresh in-memory PDF 1.7 document; callers wrap it in `using` so its
        /// objects are released when the test ends.
        /// </summary>
        static Document Create()
        {
            return Document.Create(new MemoryStream(), Conformance.Pdf17, null);
        }

        static Rectangle Rect(double left, double bottom, double right, double top)
        {
            return new Rectangle { Left = left, Bottom = bottom, Right = right, Top = top };
        }

        /// <summary>
        /// `Assert.Throws` demands exactly `PdfToolboxException`, not a subclass, and the returned
        /// exception's `ErrorCode` must then match the expected code.
        /// </summary>
        static void Fails(ErrorCode code, Action action)
        {
            Assert.Equal(code, Assert.Throws<PdfToolboxException>(action).ErrorCode);
        }

        [Fact]
        public void FieldsOfEveryKindComeBackAsTheirClasses()
        {
            using (var document = Create())
            {
                var form = document.FormFields;
                form.Add("sub", document.CreateSubForm());
                form.Add("text", document.CreateGeneralTextField());
                form.Add("comb", document.CreateCombTextField(4));
                form.Add("check", document.CreateCheckBoxField());
                form.Add("radio", document.CreateRadioButtonField());
                form.Add("list", document.CreateListBoxField());
                form.Add("combo", document.CreateComboBoxField());

                // Values come back in the order they were added, and each node reports its
                // concrete class rather than the base `FormFieldNode` type.
                Assert.Equal(new[] { typeof(SubForm), typeof(GeneralTextField), typeof(CombTextField), typeof(CheckBoxField),
                                     typeof(RadioButtonField), typeof(ListBoxField), typeof(ComboBoxField) },
                             form.Values.Select(node => node.GetType()));
                Assert.IsType<CombTextField>(form.Lookup("comb"));
            }
        }

        [Fact]
        public void NamesAndFlagsReadBack()
        {
            using (var document = Create())
            {
                var field = document.CreateGeneralTextField();
                // A new field's display name reads as an empty string, not null.
                Assert.Equal("", field.DisplayName);
                field.DisplayName = "Straße €";
                field.ExportName = "street";
                Assert.Equal("Straße €", field.DisplayName);
                Assert.Equal("street", field.ExportName);
                // Clearing the export name reads back as an empty string, not null.
                field.ExportName = "";
                Assert.Equal("", field.ExportName);

                // Pairing each getter with its setter lets the loops below treat all seven flags
                // the same way.
                var flags = new (Func<bool> Get, Action<bool> Set)[]
                {
                    (() => field.ReadOnly, v => field.ReadOnly = v),
                    (() => field.Required, v => field.Required = v),
                    (() => field.DoNotExport, v => field.DoNotExport = v),
                    (() => field.Multiline, v => field.Multiline = v),
                    (() => field.Password, v => field.Password = v),
                    (() => field.DoNotSpellCheck, v => field.DoNotSpellCheck = v),
                    (() => field.DoNotScroll, v => field.DoNotScroll = v),
                };
                // Every flag starts out false on a new text field.
                Assert.All(flags, flag => Assert.False(flag.Get()));
                // Each flag gets its own pattern over three rounds, so no two can be mixed up.
                for (int round = 0; round < 3; round++)
                {
                    for (int i = 0; i < flags.Length; i++)
                        flags[i].Set(((i + 1) >> round & 1) == 1);
                    // All flags are set before any is read, so a setter that changes another
                    // flag's value would be caught.
                    for (int i = 0; i < flags.Length; i++)
                        Assert.Equal(((i + 1) >> round & 1) == 1, flags[i].Get());
                }
            }
        }

        [Fact]
        public void WidgetsAreAddedToTheirField()
        {
            using (var document = Create())
            {
                var check = document.CreateCheckBoxField();
                var radio = document.CreateRadioButtonField();
                // The rectangles are given as left, bottom, right, top; both have a positive width
                // and height.
                var first = check.AddNewWidget(Rect(10, 10, 30, 30));
                var second = check.AddNewWidget(Rect(40, 10, 60, 30));
                Assert.NotNull(first);
                Assert.NotEqual(first, second);
                Assert.NotNull(check.Widgets);
                // Two reads of one field's `Widgets` compare equal, while a different field's do
                // not.
                Assert.Equal(check.Widgets, check.Widgets);
                Assert.NotEqual(check.Widgets, radio.Widgets);
            }
        }

        [Fact]
        public void ChoiceFieldsKeepTheirItemsAndChoice()
        {
            using (var document = Create())
            {
                var combo = document.CreateComboBoxField();
                var apple = combo.AddNewItem("Apple");
                var pear = combo.AddNewItem("Pear");
                Assert.NotEqual(apple, pear);
                // A combo box has no choice until one is set, and assigning null clears it again.
                Assert.Null(combo.ChosenItem);
                combo.ChosenItem = pear;
                Assert.Equal(pear, combo.ChosenItem);
                combo.ChosenItem = null;
                Assert.Null(combo.ChosenItem);

                // Editing is off by default, and the editable item name starts out empty.
                Assert.False(combo.CanEdit);
                combo.CanEdit = true;
                Assert.True(combo.CanEdit);
                Assert.Equal("", combo.EditableItemName);
                combo.EditableItemName = "Quince";
                Assert.Equal("Quince", combo.EditableItemName);

                var list = document.CreateListBoxField();
                Assert.NotNull(list.AddNewItem("Plum"));
                Assert.False(list.AllowMultiSelect);
                list.AllowMultiSelect = true;
                Assert.True(list.AllowMultiSelect);
                // `ChosenItems` is non-null even when nothing is chosen.
                Assert.NotNull(list.ChosenItems);
                Assert.Equal(list.ChosenItems, list.ChosenItems);
            }
        }

        [Fact]
        public void FormIsADictionary()
        {
            using (var document = Create())
            {
                IDictionary<string, FormFieldNode> form = document.FormFields;
                var a = document.CreateGeneralTextField();
                var b = document.CreateCheckBoxField();
                var c = document.CreateComboBoxField();
                form.Add("a", a);
                form.Add(new KeyValuePair<string, FormFieldNode>("b", b));
                // The indexer adds a new key, while on an existing key it replaces the value in
                // place.
                form["c"] = c;
                form["a"] = c;
                form["b"] = a;

                // After the replacements the keys keep their first order, a, b, c, and the values
                // are c, a, c. This shows that one node may sit under two keys.
                Assert.Equal(3, form.Count);
                Assert.Equal(new[] { "a", "b", "c" }, form.Keys);
                Assert.Equal(new FormFieldNode[] { c, a, c }, form.Values);
                Assert.IsType<ComboBoxField>(form["a"]);
                Assert.Equal(a, document.FormFields.Lookup("b"));
                Assert.True(form.ContainsKey("c"));
                Assert.True(form.TryGetValue("b", out FormFieldNode found));
                Assert.Equal(a, found);
                // `Contains` checks the value as well as the key: ("c", `c`) is found, but ("c",
                // `a`) is not.
                Assert.True(form.Contains(new KeyValuePair<string, FormFieldNode>("c", c)));
                Assert.False(form.Contains(new KeyValuePair<string, FormFieldNode>("c", a)));

                var seen = new List<KeyValuePair<string, FormFieldNode>>();
                foreach (var entry in form)
                    seen.Add(entry);
                // With four slots and a start index of 1, the three entries fill slots 1 to 3 in
                // enumeration order, and slot 0 is left untouched.
                var copied = new KeyValuePair<string, FormFieldNode>[4];
                form.CopyTo(copied, 1);
                Assert.Equal(seen, copied.Skip(1));
                Assert.Equal(new[] { "a", "b", "c" }, seen.Select(entry => entry.Key));
            }
        }

        [Fact]
        public void CopyFormFieldNodeBringsNamesFlagsAndItems()
        {
            using (var source = Create())
            using (var target = Create())
            {
                var combo = source.CreateComboBoxField();
                combo.DisplayName = "Fruit";
                combo.ExportName = "fruit";
                combo.Required = true;
                combo.CanEdit = true;
                combo.EditableItemName = "Other";
                combo.AddNewItem("Apple");
                combo.ChosenItem = combo.AddNewItem("Pear");

                // The copy belongs to the target document and keeps its concrete class, so it can
                // be added to that document's form.
                var copy = Assert.IsType<ComboBoxField>(target.CopyFormFieldNode(combo));
                target.FormFields.Add("fruit", copy);
                Assert.Equal("Fruit", copy.DisplayName);
                Assert.Equal("fruit", copy.ExportName);
                Assert.True(copy.Required);
                Assert.False(copy.ReadOnly);
                Assert.True(copy.CanEdit);
                Assert.Equal("Other", copy.EditableItemName);
                Assert.NotNull(copy.ChosenItem);
                // The chosen item is carried over as a new object of the target, not the source's
                // item.
                Assert.NotEqual(combo.ChosenItem, copy.ChosenItem);

                var text = source.CreateGeneralTextField();
                text.Password = true;
                // The same copy path carries text-field flags such as `Password`.
                Assert.True(((GeneralTextField)target.CopyFormFieldNode(text)).Password);
            }
        }

        [Fact]
        public void EmptyFormGivesNothing()
        {
            using (var document = Create())
            {
                IDictionary<string, FormFieldNode> form = document.FormFields;
                Assert.Empty(form.Keys);
                Assert.Empty(form.Values);
                Assert.Empty(form);
                // On an empty form, copying to an index equal to the array length is allowed, so
                // slot 0 keeps its default entry with a null key.
                var array = new KeyValuePair<string, FormFieldNode>[1];
                form.CopyTo(array, 1);
                Assert.Null(array[0].Key);
                Assert.False(form.Contains(new KeyValuePair<string, FormFieldNode>("none", document.CreateSubForm())));
            }
        }

        [Fact]
        public void FormErrors()
        {
            using (var other = Create())
            using (var document = Create())
            {
                // A comb field made with a count of zero is rejected.
                Fails(ErrorCode.IllegalArgument, () => document.CreateCombTextField(0));

                var field = document.CreateCheckBoxField();
                // A zero-width rectangle (left equals right) is rejected, and so is one whose top
                // lies below its bottom.
                Fails(ErrorCode.IllegalArgument, () => field.AddNewWidget(Rect(10, 10, 10, 30)));
                Fails(ErrorCode.IllegalArgument, () => field.AddNewWidget(Rect(10, 30, 20, 10)));

                var combo = document.CreateComboBoxField();
                // The item belongs to another combo box of the same document, so choosing it here
                // is refused.
                var foreign = document.CreateComboBoxField().AddNewItem("Elsewhere");
                Fails(ErrorCode.IllegalArgument, () => combo.ChosenItem = foreign);

                var form = document.FormFields;
                form.Add("field", field);
                // A duplicate key throws like a regular dictionary. A missing key throws from the
                // indexer, while `Lookup` gives null and `TryGetValue` gives false.
                Assert.Throws<ArgumentException>(() => form.Add("field", combo));
                Assert.Throws<KeyNotFoundException>(() => form["missing"]);
                Assert.Null(form.Lookup("missing"));
                Assert.False(form.TryGetValue("missing", out _));
                // A node created by a different document cannot be filed into this form.
                Fails(ErrorCode.IllegalArgument, () => form["other"] = other.CreateSubForm());
                // The form can grow or have values replaced, but it cannot shrink.
                Assert.Throws<NotSupportedException>(() => form.Remove("field"));
                Assert.Throws<NotSupportedException>(() => form.Clear());

                // Objects of a closed document are gone: their handles give an error, not a crash.
                var closed = Create();
                // This document is made outside a `using` block so it can be disposed while its
                // field is still held.
                var stale = closed.CreateGeneralTextField();
                closed.Dispose();
                // The discard assignment forces the getter to run inside the lambda. A disposed
                // owner is reported as `IllegalState`, unlike the argument errors above.
                Fails(ErrorCode.IllegalState, () => _ = stale.Multiline);
            }
        }
    }
}
