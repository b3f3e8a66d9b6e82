using System;
using System.Runtime.InteropServices;
using System.Text;
using TalvoDor.Pdf.Internal;


namespace TalvoDor.Pdf
{
    ///<summary>
    ///		Represents a node in the <see cref="Document" />'s <see cref="AcroForm" />.
    ///</summary>
    ///<remarks>
    ///		<para>
    ///			A <see cref="FormFieldNode" /> can be a <see cref="SubForm" /> or a <see cref="FormField" />.
    ///		</para>
    ///		<para>
    ///			<see cref="FormFieldNode" /> objects should be disposed using <see cref="Dispose" />
    ///			after use.
    ///		</para>
    ///</remarks>
    public class FormFieldNode : NativeObject, IDisposable
    {
        ///<summary>
        ///		Constructs a new form field instance.
        ///</summary>
        ///<param name="handle">The native handle.</param>
        internal FormFieldNode(IntPtr handle) : base(handle)
        {
        }


        /// <summary>
        /// Unlike FormField.CreateDynamicObject, this covers sub forms and maps the Unknown type to
        /// a plain FormFieldNode; any other code still yields null.
        /// </summary>
        internal static FormFieldNode CreateDynamicObject(IntPtr handle)
        {
            switch (PdfFormFieldNodeGetType(handle))
            {
                case (int) FormFieldNodeType.Unknown:
                    return new FormFieldNode(handle);
                case (int) FormFieldNodeType.SubForm:
                    return new SubForm(handle);
                case (int) FormFieldNodeType.FormField:
                    return new FormField(handle);
                case (int) FormFieldNodeType.TextField:
                    return new TextField(handle);
                case (int) FormFieldNodeType.GeneralTextField:
                    return new GeneralTextField(handle);
                case (int) FormFieldNodeType.CombTextField:
                    return new CombTextField(handle);
                case (int) FormFieldNodeType.PushButtonField:
                    return new PushButtonField(handle);
                case (int) FormFieldNodeType.CheckBoxField:
                    return new CheckBoxField(handle);
                case (int) FormFieldNodeType.RadioButtonField:
                    return new RadioButtonField(handle);
                case (int) FormFieldNodeType.ChoiceField:
                    return new ChoiceField(handle);
                case (int) FormFieldNodeType.ListBoxField:
                    return new ListBoxField(handle);
                case (int) FormFieldNodeType.ComboBoxField:
                    return new ComboBoxField(handle);
            }

            return null;
        }


        ///<summary>
        ///		Returns text to be used by the form fields viewer.
        ///</summary>
        public string DisplayName
        {
            get
            {
                // Two-call pattern: first query the required length with no buffer, then fetch
                // into a buffer of that capacity.
                UIntPtr requiredSize = PdfFormFieldNodeGetDisplayNameW(Handle, null, UIntPtr.Zero);
                if (requiredSize == UIntPtr.Zero)
                {
                    NativeBase.ThrowLastError();
                    return null;
                }

                StringBuilder displayNameBuffer = new StringBuilder((int)requiredSize.ToUInt32());
                PdfFormFieldNodeGetDisplayNameW(Handle, displayNameBuffer, requiredSize);

                return displayNameBuffer.ToString();
            }
            set
            {
                // The value is wrapped in a StringBuilder so it is marshalled as a UTF-16 buffer.
                if (!PdfFormFieldNodeSetDisplayNameW(Handle, new StringBuilder(value)))
                    NativeBase.ThrowLastError();
            }
        }


        ///<summary>
        ///		Retrieves the fully qualified field name of this form field node.
        ///</summary>
        ///<returns>
        ///		The fully qualified field name or <see langword="null" /> if an error occurs.
        ///		In this case you can retrieve more information using
        ///		<see cref="TalvoDor.Error.LogList" />.
        ///</returns>
        public string ExportName
        {
            get
            {
                UIntPtr requiredSize = PdfFormFieldNodeGetExportNameW(Handle, null, UIntPtr.Zero);
                if (requiredSize == UIntPtr.Zero)
                {
                    NativeBase.ThrowLastError();
                    return null;
                }

                StringBuilder exportNameBuffer = new StringBuilder((int)requiredSize.ToUInt32());
                PdfFormFieldNodeGetExportNameW(Handle, exportNameBuffer, requiredSize);

                return exportNameBuffer.ToString();
            }
            set
            {
                if (!PdfFormFieldNodeSetExportNameW(Handle, new StringBuilder(value)))
                    NativeBase.ThrowLastError();
            }
        }


        ///<summary>
        ///		Equivalent to <see cref="NativeObject.Close" />
        ///		but allows to handle errors via exceptions.
        ///</summary>
        ///<exception cref="PdfToolboxException">
        ///		Thrown when the native object could not be closed properly. In this case you
        ///		can retrieve more information using <see cref="TalvoDor.Error.LogList" />.
        ///</exception>
        ///<seealso cref="NativeObject.Close" />
        [Obsolete("Deprecated in Version 6.0.")]
        public void Dispose()
        {
            try
            {
                if (!PdfClose(Handle))
                    NativeBase.ThrowLastError();
            }
            finally
            {
                GC.SuppressFinalize(this);
                Handle = IntPtr.Zero;
            }
        }


        [DllImport("PdfToolboxAPI",
            EntryPoint = "PdfFormFieldNodeGetDisplayNameW",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern UIntPtr PdfFormFieldNodeGetDisplayNameW(
            IntPtr handle,
            StringBuilder displayNameBuffer,
            UIntPtr displayNameSize);

        [DllImport("PdfToolboxAPI",
            EntryPoint = "PdfFormFieldNodeSetDisplayNameW",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern bool PdfFormFieldNodeSetDisplayNameW(IntPtr handle, StringBuilder displayNameBuffer);

        [DllImport("PdfToolboxAPI",
            EntryPoint = "PdfFormFieldNodeGetExportNameW",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern UIntPtr PdfFormFieldNodeGetExportNameW(
            IntPtr handle,
            StringBuilder exportNameBuffer,
            UIntPtr exportNameSize);

        [DllImport("PdfToolboxAPI",
            EntryPoint = "PdfFormFieldNodeSetExportNameW",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern bool PdfFormFieldNodeSetExportNameW(IntPtr handle, StringBuilder exportNameBuffer);

        [DllImport("PdfToolboxAPI",
            EntryPoint = "PdfFormFieldNodeGetType",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern int PdfFormFieldNodeGetType(IntPtr handle);

        [DllImport("PdfToolboxAPI",
            EntryPoint = "PdfClose",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern bool PdfClose(IntPtr handle);
    }
}
