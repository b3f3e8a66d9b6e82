using System;
using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;


namespace TalvoDor.Pdf
{
	///<summary>
	///		Represents a form field.
	///</summary>
	public class FormField : FormFieldNode
	{
		internal FormField(IntPtr handle) : base(handle)
		{
		}


		/// <summary>
		/// The numeric type codes map one to one onto the concrete field classes; an unknown code
		/// yields null rather than a base object, so callers must allow for null.
		/// </summary>
		internal static new FormField CreateDynamicObject(IntPtr handle)
		{
			switch (PdfFormFieldGetType(handle))
			{
				case 0:
					return new FormField(handle);
				case 1:
					return new TextField(handle);
				case 2:
					return new GeneralTextField(handle);
				case 3:
					return new CombTextField(handle);
				case 4:
					return new PushButtonField(handle);
				case 5:
					return new CheckBoxField(handle);
				case 6:
					return new RadioButtonField(handle);
				case 7:
					return new ChoiceField(handle);
				case 8:
					return new ListBoxField(handle);
				case 9:
					return new ComboBoxField(handle);
			}

			return null;
		}

		

		///<summary>
		///		Retrieves the collection of widgets associated with the form field.
		///</summary>
		///<returns>
		///		An <see cref="WidgetList" /> containing the widgets or
		///		<see langword="null" /> if an error occurred. In this case you
		///		can retrieve more information using <see cref="TalvoDor.Error.LogList" />.
		///</returns>
		public WidgetList Widgets
		{
			get
			{
				// A zero handle means failure; the null return covers the case where
				// ThrowLastError does not throw.
				IntPtr handle = PdfFormFieldGetWidgets(Handle);
				if (handle == IntPtr.Zero)
					NativeBase.ThrowLastError();

				return handle == IntPtr.Zero ? null : WidgetList.CreateDynamicObject(handle);
			}
		}
		
		
		///<summary>
		///		Determines whether the user may change the value of this form field.
		///</summary>
		///<exception cref="PdfToolboxException">An error occurs. In this case you
		///		can retrieve more information using <see cref="TalvoDor.Error.LogList" />.</exception>
		public bool ReadOnly
		{
			get
			{
				// False is also the native failure value, so a false flag is checked against the
				// last error before it is returned.
				bool readOnly = PdfFormFieldGetReadOnly(Handle);
				if (!readOnly)
					NativeBase.ThrowLastError();

				return readOnly;
			}
			set
			{
				// The setter reports failure by returning false, which is turned into an
				// exception.
				if (!PdfFormFieldSetReadOnly(Handle, value))
					NativeBase.ThrowLastError();
			}
		}



		///<summary>
		///		Determines whether an input value is required.
		///</summary>
		///<exception cref="PdfToolboxException">An error occurs. In this case you
		///		can retrieve more information using <see cref="TalvoDor.Error.LogList" />.</exception>
		public bool Required
		{
			get
			{
				bool required = PdfFormFieldGetRequired(Handle);
				if (!required)
					NativeBase.ThrowLastError();

				return required;
			}
			set
			{
				if (!PdfFormFieldSetRequired(Handle, value))
					NativeBase.ThrowLastError();
			}
		}


		///<summary>
		///		Indicates whether the form field may be exported.
		///</summary>
		///<exception cref="PdfToolboxException">An error occurs. In this case you
		///		can retrieve more information using <see cref="TalvoDor.Error.LogList" />.</exception>
		public bool DoNotExport
		{
			get
			{
				bool doNotExport = PdfFormFieldGetDoNotExport(Handle);
				if (!doNotExport)
					NativeBase.ThrowLastError();

				return doNotExport;
			}
			set
			{
				if (!PdfFormFieldSetDoNotExport(Handle, value))
					NativeBase.ThrowLastError();
			}
		}

		///<summary>
		///		Adds a new widget to this form field on the specified page.
		///</summary>
		///<param name="rectangle">
		///		The form field's bounding rectangle on the page 
		///		in the default user space.
		///</param>
		///<returns>
		///		The newly created <see cref="Widget" /> or <see langword="null" /> if an error occurs.
		///		In this case you can retrieve more information using
		///		<see cref="TalvoDor.Error.LogList" />.
		///</returns>
		///<remarks>
		///		The coordinates of the lower left corner of the <paramref name="rectangle" />
		///		must be smaller than the coordinates of the upper right corner. All
		///		coordinates are measured in units of 1/72 of an inch.
		///</remarks>
		public Widget AddNewWidget(Rectangle rectangle)
		{
			// The rectangle is passed by value to the native call; its lower left corner must lie
			// below and left of the upper right corner.
			IntPtr handle = PdfFormFieldAddNewWidget(Handle, rectangle);
			if (handle == IntPtr.Zero)
				NativeBase.ThrowLastError();

			return handle == IntPtr.Zero ? null : Widget.CreateDynamicObject(handle);
		}
		
		
		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldGetWidgets",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern IntPtr PdfFormFieldGetWidgets(IntPtr handle);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldGetReadOnly",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern bool PdfFormFieldGetReadOnly(IntPtr handle);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldSetReadOnly",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern bool PdfFormFieldSetReadOnly(IntPtr handle, bool readOnly);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldGetRequired",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern bool PdfFormFieldGetRequired(IntPtr handle);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldSetRequired",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern bool PdfFormFieldSetRequired(IntPtr handle, bool required);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldGetDoNotExport",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern bool PdfFormFieldGetDoNotExport(IntPtr handle);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldSetDoNotExport",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern bool PdfFormFieldSetDoNotExport(IntPtr handle, bool doNotExport);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldAddNewWidget",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern IntPtr PdfFormFieldAddNewWidget(IntPtr handle, Rectangle rectangle);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldGetType",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern int PdfFormFieldGetType(IntPtr handle);
	}
}
