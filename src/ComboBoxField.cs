/*
 * Wraps a native combo box form field. Each property forwards to one PdfToolboxAPI export through
 * the wrapper's Handle and passes a failed call to NativeBase.ThrowLastError. ChosenItem converts
 * between ChoiceItem wrappers and raw handles. EditableItemName reads Unicode text in two calls:
 * the first asks for the length, the second fills a buffer of that size.
 */
using System.Text;
using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;

namespace TalvoDor.Pdf
{
    /// <summary>
    /// This object represents the combo box interactive form field (PDF 32000-1:2008 12.7.4.4).
    /// </summary>
    public class ComboBoxField : ChoiceField
    {
        #region native methods

        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfComboBoxFieldGetCanEdit(System.IntPtr handle);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfComboBoxFieldSetCanEdit(System.IntPtr handle, bool canEdit);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr PdfComboBoxFieldGetChosenItem(System.IntPtr handle);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfComboBoxFieldSetChosenItem(System.IntPtr handle, System.IntPtr chosenItem);
        /// <summary>
        /// EditableItemName calls this twice: once with a null buffer and zero size to learn the
        /// length to allocate, then with a buffer of that length to receive the text.
        /// </summary>
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern System.UIntPtr PdfComboBoxFieldGetEditableItemNameW(System.IntPtr handle, System.Text.StringBuilder editableItemNameBuffer, System.UIntPtr editableItemNameSize);
        [DllImport("PdfToolboxAPI", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool PdfComboBoxFieldSetEditableItemNameW(System.IntPtr handle, System.Text.StringBuilder editableItemNameBuffer);
        #endregion

        /// <summary>
        /// Constructor used by native handle initialization process.
        /// </summary>
        internal ComboBoxField(System.IntPtr handle) : base(handle) { }

        /// <summary>
        /// Factory method for dynamic object creation.
        /// </summary>
        internal static ComboBoxField CreateDynamicObject(System.IntPtr handle)
        {
            return new ComboBoxField(handle);
        }

        /// <summary>
        /// Indicates whether a combo box is editable.
        /// </summary>
        /// <remarks>PDF 32000-1:2008 12.7.4.4</remarks>
        public bool CanEdit
        {
            get
            {
                bool result = PdfComboBoxFieldGetCanEdit(base.Handle);
                if (!result)
                    NativeBase.ThrowLastError();

                return result;
            }
            set
            {
                // A false return means the native call did not store the flag, and the failure
                // goes to NativeBase.ThrowLastError.
                bool result = PdfComboBoxFieldSetCanEdit(base.Handle, value);
                if (!result)
                    NativeBase.ThrowLastError();

            }
        }

        /// <summary>
        /// Indicates the currently chosen item.
        /// </summary>
        public ChoiceItem ChosenItem
        {
            get
            {
                System.IntPtr result = PdfComboBoxFieldGetChosenItem(base.Handle);
                if (result == System.IntPtr.Zero)
                    NativeBase.ThrowLastError();

                // This is reached only if ThrowLastError returns without throwing. The zero handle
                // then yields null rather than a wrapper around IntPtr.Zero.
                if (result == System.IntPtr.Zero)
                    return null;

                return ChoiceItem.CreateDynamicObject(result);
            }
            set
            {
                // A null ChoiceItem is sent as IntPtr.Zero, so the native call decides how a
                // missing item is handled.
                bool result = PdfComboBoxFieldSetChosenItem(base.Handle, ((value != null) ? value.Handle : System.IntPtr.Zero));
                if (!result)
                    NativeBase.ThrowLastError();

            }
        }

        /// <summary>
        /// Provides the value for editable item name in Unicode which represents a text in a combo box that could be entered by a user interactively when the field is editable.
        /// </summary>
        public string EditableItemName
        {
            get
            {
                // This first call only asks for the size. A null buffer and zero capacity make the
                // export return the length, and a length of zero is treated as failure.
                System.UIntPtr length = PdfComboBoxFieldGetEditableItemNameW(base.Handle, null, System.UIntPtr.Zero);
                if (length == System.UIntPtr.Zero)
                {
                    NativeBase.ThrowLastError();
                    return null;
                }
                
                // The builder's capacity is set to the reported length so the second call has room
                // for the whole name. The length returned by that second call is not used, and the
                // result is whatever the buffer holds.
                System.Text.StringBuilder editableItemNameBuffer = new System.Text.StringBuilder((int) length.ToUInt32());
                PdfComboBoxFieldGetEditableItemNameW(base.Handle, editableItemNameBuffer, length);
                return editableItemNameBuffer.ToString();
            }
            set
            {
                // The value is copied into a StringBuilder for the W export. A null value gives an
                // empty builder instead of throwing here.
                var text = new StringBuilder(value);
                bool result = PdfComboBoxFieldSetEditableItemNameW(base.Handle, text);
                if (!result)
                    NativeBase.ThrowLastError();
            }
        }
    }
}
