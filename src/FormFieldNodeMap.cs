using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using TalvoDor.Pdf.Internal;


namespace TalvoDor.Pdf
{
	///<summary>
	///		Represents a map of the form fields in the <see cref="AcroForm" />.
	///</summary>
	///<remarks>
	///		<para>
	///			The form fields are represented by their identifiers (a string) and the
	///			corresponding <see cref="FormFieldNode" /> as key/value entries.
	///		</para>
	///		<para>
	///			<see cref="FormFieldNodeMap" /> objects should be disposed using <see cref="Dispose" />
	///			after use.
	///		</para>
	///</remarks>
	///<seealso cref="AcroForm.FormFields" />
	public class FormFieldNodeMap : NativeObject, IDictionary<string, FormFieldNode>, IDisposable
	{
		internal FormFieldNodeMap(IntPtr handle) : base(handle)
		{
		}


		internal static FormFieldNodeMap CreateDynamicObject(IntPtr handle)
		{
			return new FormFieldNodeMap(handle);
		}


		///<summary>
		///		Finds the <see cref="FormFieldNode" /> associated with the given form
		///		field identifier.
		///</summary>
		///<param name="identifierPath">
		///		A string containing the form field identifier. This can be a name (i.e.
		///		not containing dot-characters) for top-level form fields and a string
		///		containing the name of the <see cref="SubForm" /> and the <see cref="FormFieldNode" />
		///		separated by a dot-character otherwise.
		///</param>
		///<returns>
		///		The <see cref="FormFieldNode" /> or <see langword="null" /> if the map
		///		does not contain that form field identifier.
		///</returns>
		///<exception cref="PdfToolboxException">may occur while calling.
		///		In this case you can retrieve more information using <see cref="TalvoDor.Error.LogList" />.</exception>
		///<exception cref="System.ArgumentNullException">may occur while calling.</exception>
		///<example>
		///		<code>
		///			public static void TryLookup(Document document, string identifier)
		///			{
		///				FormFieldNode node = document.AcroForm.FormFields.Lookup(identifier);
		///				if (node is TextField)
		///					((TextField)node).Text = "Sample Text";
		///			}
		///		</code>
		///</example>
		public FormFieldNode Lookup(string identifierPath)
		{
			// The identifier path is marshalled as a UTF-16 buffer; a zero handle means no match
			// or an error and results in null if no exception is thrown.
			IntPtr handle = PdfFormFieldNodeMapLookupW(Handle, new StringBuilder(identifierPath));
			if (handle == IntPtr.Zero)
				NativeBase.ThrowLastError();

			return handle == IntPtr.Zero ? null : FormFieldNode.CreateDynamicObject(handle);
		}


		///<summary>
		///		Returns an enumerator for this map.
		///</summary>
		///<returns>
		///		An enumerator of key/value pairs (<see cref="FormFieldNode" />)
		///		that iterates over this map.
		///</returns>
		public IEnumerator<KeyValuePair<string, FormFieldNode>> GetEnumerator()
		{
			return new NativeMapEnumerator(this);
		}


		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		
		public void Add(KeyValuePair<string, FormFieldNode> item)
		{
			Add(item.Key, item.Value);
		}

		public void Clear()
		{
			if (!NativeClear())
				NativeBase.ThrowLastError();
		}

		public bool Contains(KeyValuePair<string, FormFieldNode> item)
		{
			return TryGetValue(item.Key, out FormFieldNode value) && value.Equals(item.Value);
		}

		public void CopyTo(KeyValuePair<string, FormFieldNode>[] array, int arrayIndex)
		{
			if (array == null)
				throw new ArgumentNullException("array");

			if (arrayIndex < 0)
				throw new ArgumentOutOfRangeException("arrayIndex can not be less than zero.");

			// Count is read from the native map, so the bound reflects the current native size.
			if (arrayIndex + Count > array.Length)
				throw new ArgumentException(
					"The number of elements in the list is greater than the number of elements that the array can contain.");

			int index = arrayIndex;
			int it = NativeGetBegin();

			while (it != NativeGetEnd())
			{
				array[index++] = new KeyValuePair<string, FormFieldNode>(NativeGetKey(it), NativeGetValue(it));
				it = NativeGetNext(it);
			}
		}

		public bool Remove(KeyValuePair<string, FormFieldNode> item)
		{
			// Remove by key is only attempted after the value matched.
			return Contains(item) && Remove(item.Key);
		}

		///<summary>
		///		Returns the number of map entries.
		///</summary>
		public int Count
		{
			get { return NativeGetSize(); }
		}

		///<summary>
		///		Returns <c>true</c> if the map is read-only, <c>false</c> otherwise.
		///</summary>
		public bool IsReadOnly { get; set; }


		///<summary>
		///		Returns <c>true</c> if the given key is part of the map, <c>false</c> otherwise.
		///</summary>
		///<param name="key">The key can be a <see cref="string" />.</param>
		///<returns><c>true</c> if the key is part of the map, <c>false</c> otherwise.</returns>
		public bool ContainsKey(string key)
		{
			if (key == null)
				throw new ArgumentNullException("key");

			// Minus one is the not-found result; NativeGet only throws for other errors.
			return NativeGet(key) != -1;
		}


		///<summary>
		///		Adds the given key/value pair to the map.
		///</summary>
		///<param name="key">The key can be a <see cref="string" />.</param>
		///<param name="value">The value is a <see cref="FormFieldNode" />.</param>
		public void Add(string key, FormFieldNode value)
		{
			if (key == null)
				throw new ArgumentNullException("key");

			// Duplicate keys are rejected here, whereas the indexer setter overwrites through
			// NativeSet.
			if (ContainsKey(key))
				throw new ArgumentException(string.Format("The key {0} already exists.", key), "key");

			if (!NativeSet(key, value))
				NativeBase.ThrowLastError();
		}


		///<summary>
		///		Removes the entry with the given key from the map.
		///</summary>
		///<param name="key">The key can be a <see cref="string" />.</param>
		///<returns><c>true</c> if the entry was part of the map and has been removed, <c>false</c> otherwise.</returns>
		///<exception cref="PdfToolboxException">An error occurs.
		///		In this case you can retrieve more information using <see cref="TalvoDor.Error.LogList" />.</exception>
		///<exception cref="ArgumentNullException"><paramref name="key" /> is <see langword="null" />.</exception>
		public bool Remove(string key)
		{
			if (key == null)
				throw new ArgumentNullException("key");

			// NativeRemove always throws NotSupportedException, so removal never changes the map.
			bool found = NativeRemove(NativeGet(key));
			if (!found)
				NativeBase.ThrowLastError();
			return found;
		}


		///<summary>
		///		Trys to get the <see cref="FormFieldNode" /> that has been associated with the specified key.
		///</summary>
		///<param name="key">The key can be a <see cref="string" />.</param>
		///<param name="value">
		///		When this method returns, contains the <see cref="FormFieldNode" />, if the specified key is part of
		///		this map, <see langword="null" />, otherwise.
		///</param>
		///<returns>
		///		<c>true</c> if this map contains the specified key, <c>false</c> otherwise.
		///</returns>
		///<exception cref="PdfToolboxException">An error occurs. In this case you
		///		can retrieve more information using <see cref="TalvoDor.Error.LogList" />.</exception>
		///<exception cref="ArgumentNullException"><paramref name="key" /> is <see langword="null" />.</exception>
		public bool TryGetValue(string key, out FormFieldNode value)
		{
			if (key == null)
				throw new ArgumentNullException("key");

			int it = NativeGet(key);

			if (it == -1)
			{
				value = null;
				return false;
			}

			value = NativeGetValue(it);
			return true;
		}


		///<summary>
		///		Gets or sets the element with the given key.
		///</summary>
		///<param name="key">
		///		The key to use to locate the element to get or set.
		///</param>
		///<returns>
		///		A <see cref="FormFieldNode" /> value that is represented by the key parameter.
		///</returns>
		///<exception cref="PdfToolboxException">
		///		may occur while calling. In this case you can retrieve more
		///		information using <see cref="TalvoDor.Error.LogList" />.
		///</exception>
		///<exception cref="System.ArgumentNullException">may occur while calling.</exception>
		public FormFieldNode this[string key]
		{
			get
			{
				int it = NativeGet(key);
				if (it == -1)
					throw new KeyNotFoundException();

				return NativeGetValue(it);
			}
			set
			{
				if (!NativeSet(key, value))
					NativeBase.ThrowLastError();
			}
		}


		///<summary>
		///		Returns a collection containing the keys in this map.
		///</summary>
		public ICollection<string> Keys
		{
			get
			{
				int it = NativeGetBegin();
				List<string> keys = new List<string>();
				while (it != NativeGetEnd())
				{
					keys.Add(NativeGetKey(it));
					it = NativeGetNext(it);
				}

				return keys;
			}
		}

		///<summary>
		///		Returns a collection containing the <see cref="FormFieldNode" /> values in this map.
		///</summary>
		public ICollection<FormFieldNode> Values
		{
			get
			{
				int it = NativeGetBegin();
				List<FormFieldNode> values = new List<FormFieldNode>();
				while (it != NativeGetEnd())
				{
					values.Add(NativeGetValue(it));
					it = NativeGetNext(it);
				}

				return values;
			}
		}

		
		int NativeGetSize()
		{
			int size = PdfFormFieldNodeMapGetSize(Handle);
			// A negative size is the native failure value.
			if (size < 0)
				NativeBase.ThrowLastError();
			return size;
		}

		int NativeGetBegin()
		{
			int it = PdfFormFieldNodeMapGetBegin(Handle);
			if (it == -1)
				NativeBase.ThrowLastError();
			return it;
		}

		int NativeGetEnd()
		{
			int it = PdfFormFieldNodeMapGetEnd(Handle);
			if (it == -1)
				NativeBase.ThrowLastError();
			return it;
		}

		int NativeGetNext(int it)
		{
			int next = PdfFormFieldNodeMapGetNext(Handle, it);
			if (next == -1)
				NativeBase.ThrowLastError();
			return next;
		}

		int NativeGet(string key)
		{
			int index = PdfFormFieldNodeMapGet(Handle, key);
			// Minus one alone is ambiguous; it is treated as "key absent" only when the last error
			// is NoMatchingElement, otherwise it throws.
			if (index == -1 && NativeBase.PdfGetLastError() != ErrorCode.NoMatchingElement)
				NativeBase.ThrowLastError();
			return index;
		}

		string NativeGetKey(int it)
		{
			// First call only asks for the key length; zero means failure.
			UIntPtr requiredSize = PdfFormFieldNodeMapGetKey(Handle, it, null, UIntPtr.Zero);
			if (requiredSize == UIntPtr.Zero)
			{
				NativeBase.ThrowLastError();
				return null;
			}

			StringBuilder buffer = new StringBuilder((int)requiredSize.ToUInt32());
			PdfFormFieldNodeMapGetKey(Handle, it, buffer, requiredSize);

			return buffer.ToString();
		}

		FormFieldNode NativeGetValue(int it)
		{
			IntPtr handle = PdfFormFieldNodeMapGetValue(Handle, it);
			if (handle == IntPtr.Zero)
				NativeBase.ThrowLastError();

			return FormFieldNode.CreateDynamicObject(handle);
		}

		bool NativeSet(string key, FormFieldNode value)
		{
			// The native map stores the value's handle; a null value throws NullReferenceException
			// here.
			return PdfFormFieldNodeMapSet(Handle, key, value.Handle);
		}

		bool NativeClear()
		{
			throw new NotSupportedException("Clear is not implemented for this map.");
		}

		bool NativeRemove(int it)
		{
			throw new NotSupportedException("Remove is not implemented for this map.");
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


		class NativeMapEnumerator : IEnumerator<KeyValuePair<string, FormFieldNode>>
		{
			readonly FormFieldNodeMap map;
			int it;
			int end;

			public NativeMapEnumerator(FormFieldNodeMap map)
			{
				this.map = map;
				// Minus one marks "before the first element", so the first MoveNext fetches the
				// begin position.
				it = -1;
				// The end position is captured once; changes to the map during enumeration are not
				// seen.
				end = map.NativeGetEnd();
			}


			public void Dispose()
			{
			}


			public bool MoveNext()
			{
				// Once the end is reached MoveNext keeps returning false until Reset.
				if (it == end)
					return false;

				if (it == -1)
					it = map.NativeGetBegin();
				else
					it = map.NativeGetNext(it);

				return it != end;
			}


			public void Reset()
			{
				it = -1;
			}


			public KeyValuePair<string, FormFieldNode> Current
			{
				// Key and value are fetched from the native map on every read, so each access
				// creates a new wrapper object.
				get { return new KeyValuePair<string, FormFieldNode>(map.NativeGetKey(it), map.NativeGetValue(it)); }
			}

			object System.Collections.IEnumerator.Current
			{
				get { return Current; }
			}
		}

		
		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldNodeMapLookupW",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern IntPtr PdfFormFieldNodeMapLookupW(IntPtr handle, StringBuilder identifierPathBuffer);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldNodeMapGetSize",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern int PdfFormFieldNodeMapGetSize(IntPtr handle);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldNodeMapGetBegin",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern int PdfFormFieldNodeMapGetBegin(IntPtr handle);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldNodeMapGetEnd",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern int PdfFormFieldNodeMapGetEnd(IntPtr handle);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldNodeMapGetNext",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern int PdfFormFieldNodeMapGetNext(
			IntPtr handle,
			int it);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldNodeMapGet",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern int PdfFormFieldNodeMapGet(
			IntPtr handle,
			[MarshalAs(UnmanagedType.LPWStr)] string key);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldNodeMapGetKey",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern UIntPtr PdfFormFieldNodeMapGetKey(
			IntPtr handle,
			int it,
			StringBuilder buffer,
			UIntPtr size);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldNodeMapGetValue",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern IntPtr PdfFormFieldNodeMapGetValue(
			IntPtr handle,
			int it);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfFormFieldNodeMapSet",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern bool PdfFormFieldNodeMapSet(
			IntPtr handle,
			[MarshalAs(UnmanagedType.LPWStr)] string key,
			IntPtr obj);

		[DllImport("PdfToolboxAPI",
			EntryPoint = "PdfClose",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern bool PdfClose(IntPtr handle);
	}
}
