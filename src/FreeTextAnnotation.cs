using System;
using System.Runtime.InteropServices;
using TalvoDor.Pdf.Internal;


namespace TalvoDor.Pdf
{
	///<summary>
	///		Represents a free text annotation.
	///</summary>
	public class FreeTextAnnotation : MarkupAnnotation
	{
		internal FreeTextAnnotation(IntPtr handle) : base(handle)
		{
		}


		internal static new FreeTextAnnotation CreateDynamicObject(IntPtr handle)
		{
			return new FreeTextAnnotation(handle);
		}


		///<summary>
		///		Returns the <see cref="TextAlignment" /> at the time the annotation
		///		was created.
		///</summary>
		public TextAlignment Alignment
		{
			// The alignment is returned as the native enum value with no error check.
			get { return PdfFreeTextAnnotationGetAlignment(Handle); }
		}


		///<summary>
		///		Returns the <see cref="Paint" /> which controls how to draw this annotation.
		///</summary>
		public Paint Paint
		{
			get
			{
				// A zero handle means failure; null is returned if ThrowLastError does not throw.
				IntPtr handle = PdfFreeTextAnnotationGetPaint(Handle);
				if (handle == IntPtr.Zero)
					NativeBase.ThrowLastError();

				return handle == IntPtr.Zero ? null : Paint.CreateDynamicObject(handle);
			}
		}


		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFreeTextAnnotationGetAlignment",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern TextAlignment PdfFreeTextAnnotationGetAlignment(IntPtr handle);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFreeTextAnnotationGetPaint",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern IntPtr PdfFreeTextAnnotationGetPaint(IntPtr handle);
	}
}
