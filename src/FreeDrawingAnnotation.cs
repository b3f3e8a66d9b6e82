using System;


namespace TalvoDor.Pdf
{
	///<summary>
	///		Represents a free drawing annotation.
	///</summary>
	public class FreeDrawingAnnotation : PolyDrawingAnnotation
	{
		internal FreeDrawingAnnotation(IntPtr handle) : base(handle)
		{
		}


		/// <summary>
		/// Adds nothing to PolyDrawingAnnotation beyond the concrete type.
		/// </summary>
		internal static new FreeDrawingAnnotation CreateDynamicObject(IntPtr handle)
		{
			return new FreeDrawingAnnotation(handle);
		}
	}
}
