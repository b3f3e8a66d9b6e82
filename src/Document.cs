/*
 * Wraps a native PDF document handle from the PdfToolboxAPI library as a managed object. The
 * static Open and Create methods obtain the handle; the properties read or replace document-level
 * parts; the Create methods build new objects for the document; and the Copy methods take existing
 * objects into it. Each instance call sends this.Handle plus marshalled arguments to a P/Invoke
 * entry point. Argument wrappers contribute their Handle, or IntPtr.Zero when null, and streams
 * are wrapped in a NativeStreamDescriptor. A zero handle, a false result or a zero conformance
 * value is routed to NativeBase.ThrowLastError. Dispose closes the native document and clears the
 * handle.
 */
using TalvoDor.Pdf.Internal;
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace TalvoDor.Pdf {
    /// <summary>
    /// Derives from NativeObject, whose Handle property carries the native document pointer that
    /// goes first into every instance import below. In this class PdfClose is called from Dispose
    /// alone, so Dispose is where the native document is released.
    /// </summary>
    public class Document : NativeObject, IDisposable {
        /// <summary>
        /// Every import here binds to PdfToolboxAPI with the StdCall convention and
        /// CharSet.Unicode, so each StringBuilder argument is marshalled as a UTF-16 buffer.
        /// Boolean results use the default bool marshalling, a 4-byte value where any non-zero
        /// value means true.
        /// </summary>
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentGetConformance", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern Conformance PdfDocumentGetConformance(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentGetMetadata", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentGetMetadata(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentSetMetadata", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern Boolean PdfDocumentSetMetadata(IntPtr handle, IntPtr metadata);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentGetPages", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentGetPages(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentGetOutputIntent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentGetOutputIntent(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentSetOutputIntent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern Boolean PdfDocumentSetOutputIntent(IntPtr handle, IntPtr outputIntent);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentGetFormFields", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentGetFormFields(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentGetSignatureFields", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentGetSignatureFields(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentGetEmbeddedFiles", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentGetEmbeddedFiles(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentGetAssociatedFiles", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentGetAssociatedFiles(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentGetOutlineItems", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentGetOutlineItems(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentGetOpenDestination", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentGetOpenDestination(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentSetOpenDestination", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern Boolean PdfDocumentSetOpenDestination(IntPtr handle, IntPtr openDestination);
        /// <summary>
        /// Returns success as a Boolean and delivers the value through the ref argument. The
        /// managed getter passes in a default-constructed Permission, so the ref always starts from
        /// a defined value.
        /// </summary>
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentGetPermissions", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern Boolean PdfDocumentGetPermissions(IntPtr handle, ref Permission retNullable);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentGetViewerSettings", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentGetViewerSettings(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentSetViewerSettings", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern Boolean PdfDocumentSetViewerSettings(IntPtr handle, IntPtr viewerSettings);
        /// <summary>
        /// The password goes as a StringBuilder, which the marshaller hands over as a writable
        /// UTF-16 buffer rather than an immutable string.
        /// </summary>
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentOpenW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentOpenW(ref NativeStreamDescriptor stream, StringBuilder passwordBuffer);
        /// <summary>
        /// Encryption settings arrive as an EncryptionParamsNative. Create passes null here when it
        /// receives no EncryptionParams.
        /// </summary>
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateW(ref NativeStreamDescriptor stream, Conformance conformance, EncryptionParamsNative encryption);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreatePage", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreatePage(IntPtr handle, Size size);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateImage", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateImage(IntPtr handle, ref NativeStreamDescriptor stream);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateImageMask", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateImageMask(IntPtr handle, ref NativeStreamDescriptor stream);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateFont", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateFont(IntPtr handle, ref NativeStreamDescriptor stream, Boolean embedded);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateSystemFontW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateSystemFontW(IntPtr handle, StringBuilder familyBuffer, StringBuilder styleBuffer, Boolean embedded);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateGroup", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateGroup(IntPtr handle, Size size);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateDeviceColorSpace", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateDeviceColorSpace(IntPtr handle, DeviceColorSpaceType type);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateICCColorSpace", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateICCColorSpace(IntPtr handle, ref NativeStreamDescriptor profile);
        /// <summary>
        /// Colour components go as a Double array plus an explicit count, because a marshalled
        /// array carries no length of its own. The alpha and blending paint imports below use the
        /// same array-and-count pair.
        /// </summary>
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateSolidPaint", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateSolidPaint(IntPtr handle, IntPtr colorSpace, Double[] color, Int32 colorSize);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateAlphaPaint", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateAlphaPaint(IntPtr handle, IntPtr colorSpace, Double alpha, Double[] color, Int32 colorSize);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateBlendingPaint", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateBlendingPaint(IntPtr handle, IntPtr colorSpace, BlendMode blendMode, Double alpha, Double[] color, Int32 colorSize);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateText", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateText(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateMetadata", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateMetadata(IntPtr handle, ref NativeStreamDescriptor xmp);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateFileReferenceW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateFileReferenceW(IntPtr handle, ref NativeStreamDescriptor data, StringBuilder nameBuffer, StringBuilder mediaTypeBuffer, StringBuilder descriptionBuffer, DateNative modificationDate);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateSubForm", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateSubForm(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateGeneralTextField", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateGeneralTextField(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateCombTextField", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateCombTextField(IntPtr handle, Int32 maxLength);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateCheckBoxField", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateCheckBoxField(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateRadioButtonField", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateRadioButtonField(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateListBoxField", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateListBoxField(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateComboBoxField", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateComboBoxField(IntPtr handle);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateNamedDestinationW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateNamedDestinationW(IntPtr handle, StringBuilder nameBuffer, IntPtr target);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateOutlineItemW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateOutlineItemW(IntPtr handle, StringBuilder titleBuffer, IntPtr destination);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateFileAttachmentAnnotation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateFileAttachmentAnnotation(IntPtr handle, Point location, IntPtr attachedFile, IntPtr paint);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateFreeTextAnnotationW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateFreeTextAnnotationW(IntPtr handle, Rectangle rectangle, StringBuilder contentBuffer, IntPtr paint);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateStickyNoteAnnotationW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateStickyNoteAnnotationW(IntPtr handle, Point location, StringBuilder contentBuffer, IntPtr paint);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateTextStampAnnotationRawW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateTextStampAnnotationRawW(IntPtr handle, Point location, Double[] height, TextStampType textType, StringBuilder textBuffer);
        /// <summary>
        /// Stroke settings go by value as StrokeParamsNative, and the fill goes as a paint handle.
        /// The square, line, polyline and polygon imports use the same stroke type.
        /// </summary>
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateCircleAnnotation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateCircleAnnotation(IntPtr handle, Rectangle rectangle, StrokeParamsNative stroke, IntPtr fill);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateSquareAnnotation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateSquareAnnotation(IntPtr handle, Rectangle rectangle, StrokeParamsNative stroke, IntPtr fill);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateLineAnnotation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateLineAnnotation(IntPtr handle, Point start, Point end, StrokeParamsNative stroke);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreatePolyLineAnnotation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreatePolyLineAnnotation(IntPtr handle, IntPtr path, StrokeParamsNative stroke);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreatePolygonAnnotation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreatePolygonAnnotation(IntPtr handle, IntPtr path, StrokeParamsNative stroke, IntPtr fill);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCreateFreeDrawingAnnotation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCreateFreeDrawingAnnotation(IntPtr handle, IntPtr path, IntPtr paint);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCopyAnnotation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCopyAnnotation(IntPtr handle, IntPtr annotation);
        /// <summary>
        /// CopyOption is forwarded unchanged. Among the copy imports, only the page, page-as-group
        /// and outline-item copies take options.
        /// </summary>
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCopyPage", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCopyPage(IntPtr handle, IntPtr page, CopyOption options);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCopyPageAsGroup", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCopyPageAsGroup(IntPtr handle, IntPtr page, CopyOption options);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCopyColorSpace", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCopyColorSpace(IntPtr handle, IntPtr colorSpace);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCopyMetadata", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCopyMetadata(IntPtr handle, IntPtr metadata);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCopyViewerSettings", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCopyViewerSettings(IntPtr handle, IntPtr viewerSettings);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCopyContentElement", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCopyContentElement(IntPtr handle, IntPtr contentElement);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCopyGroupElementWithoutContent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCopyGroupElementWithoutContent(IntPtr handle, IntPtr groupElement);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCopyFormFieldNode", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCopyFormFieldNode(IntPtr handle, IntPtr formFieldNode);
        [DllImport("PdfToolboxAPI", EntryPoint="PdfDocumentCopyOutlineItem", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr PdfDocumentCopyOutlineItem(IntPtr handle, IntPtr outlineItem, CopyOption options);
        /// <summary>
        /// Releases the native document. In this class it is called only from Dispose.
        /// </summary>
        [DllImport("PdfToolboxAPI", EntryPoint="PdfClose", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern Boolean PdfClose(IntPtr handle);

        /// <summary>
        /// Only stores the handle through the NativeObject base. No native call and no zero check
        /// happen here, so callers such as Open and Create pass a handle they have already tested
        /// as non-zero.
        /// </summary>
        internal Document(IntPtr handle) : base(handle) {}
        /// <summary>
        /// Factory with the same name and shape as the CreateDynamicObject methods this class calls
        /// on other wrapper types; Open and Create use it to wrap a fresh document handle.
        /// </summary>
        internal static Document CreateDynamicObject(IntPtr handle) { return new Document(handle); }

        /// <summary>
        /// The library reports failure as a zero Conformance value.
        /// </summary>
        public Conformance Conformance { get {
            var res = PdfDocumentGetConformance(this.Handle);
            // If ThrowLastError returns instead of throwing, the zero value falls through and is
            // returned as is.
            if(res == 0) {NativeBase.ThrowLastError();}
            return res;
        } }
        /// <summary>
        /// Every read calls the library again; nothing is cached in this wrapper.
        /// </summary>
        public Metadata Metadata {
            get {
                var res = PdfDocumentGetMetadata(this.Handle);
                if(res == IntPtr.Zero) NativeBase.ThrowLastError();
                // The second zero test covers the case where ThrowLastError returns without
                // throwing: the getter then yields null instead of wrapping a zero handle. The
                // other handle-returning members below follow the same two-step pattern.
                return res != IntPtr.Zero ? Metadata.CreateDynamicObject(res) : null;
            }
            set {
                // Assigning null sends IntPtr.Zero to the library. A false result is raised
                // through ThrowLastError, and the assigned wrapper is only read for its Handle.
                if(!PdfDocumentSetMetadata(this.Handle, value != null ? value.Handle : IntPtr.Zero))
                    {NativeBase.ThrowLastError();}
            }
        }
        /// <summary>
        /// Exposes the page list that the library returns. CreatePage and CopyPage only return a
        /// Page, and nothing in this class inserts that page into this list.
        /// </summary>
        public PageList Pages { get {
            var res = PdfDocumentGetPages(this.Handle);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? PageList.CreateDynamicObject(res) : null;
        } }
        /// <summary>
        /// Typed as ColorSpace, so results of CreateDeviceColorSpace, CreateICCColorSpace or
        /// CopyColorSpace can be assigned to the setter.
        /// </summary>
        public ColorSpace OutputIntent {
            get {
                var res = PdfDocumentGetOutputIntent(this.Handle);
                if(res == IntPtr.Zero) NativeBase.ThrowLastError();
                return res != IntPtr.Zero ? ColorSpace.CreateDynamicObject(res) : null;
            }
            set {
                // Null clears by sending IntPtr.Zero; whether a cleared output intent is accepted
                // is up to the library, which signals refusal through a false result.
                if(!PdfDocumentSetOutputIntent(this.Handle, value != null ? value.Handle : IntPtr.Zero))
                    {NativeBase.ThrowLastError();}
            }
        }
        /// <summary>
        /// Returns the document's field map. The field objects made by the CreateXxxField methods
        /// below are returned to the caller and are not placed into this map by this class.
        /// </summary>
        public FormFieldNodeMap FormFields { get {
            var res = PdfDocumentGetFormFields(this.Handle);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? FormFieldNodeMap.CreateDynamicObject(res) : null;
        } }
        /// <summary>
        /// Read-only. This class has no method that creates signature fields, so the list only
        /// reflects what the library reports.
        /// </summary>
        public SignatureFieldList SignatureFields { get {
            var res = PdfDocumentGetSignatureFields(this.Handle);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? SignatureFieldList.CreateDynamicObject(res) : null;
        } }
        /// <summary>
        /// EmbeddedFiles and AssociatedFiles share the FileReferenceList wrapper type but come from
        /// separate native calls, so each one reads its own list.
        /// </summary>
        public FileReferenceList EmbeddedFiles { get {
            var res = PdfDocumentGetEmbeddedFiles(this.Handle);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? FileReferenceList.CreateDynamicObject(res) : null;
        } }
        public FileReferenceList AssociatedFiles { get {
            var res = PdfDocumentGetAssociatedFiles(this.Handle);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? FileReferenceList.CreateDynamicObject(res) : null;
        } }
        /// <summary>
        /// Returns the top-level outline list. CreateOutlineItem and CopyOutlineItem only return
        /// items, and adding them to this list is not done here.
        /// </summary>
        public OutlineItemList OutlineItems { get {
            var res = PdfDocumentGetOutlineItems(this.Handle);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? OutlineItemList.CreateDynamicObject(res) : null;
        } }
        /// <summary>
        /// Typed as the general Destination, so the setter takes any object of that type, and null
        /// sends IntPtr.Zero.
        /// </summary>
        public Destination OpenDestination {
            get {
                var res = PdfDocumentGetOpenDestination(this.Handle);
                if(res == IntPtr.Zero) NativeBase.ThrowLastError();
                return res != IntPtr.Zero ? Destination.CreateDynamicObject(res) : null;
            }
            set {
                if(!PdfDocumentSetOpenDestination(this.Handle, value != null ? value.Handle : IntPtr.Zero))
                    {NativeBase.ThrowLastError();}
            }
        }
        /// <summary>
        /// Unlike the handle-returning getters, failure shows up as a false result. In that case
        /// null is returned if ThrowLastError does not throw; otherwise the filled value is wrapped
        /// into Permission?.
        /// </summary>
        public Permission? Permissions { get {
            Permission res = new Permission();
            if(!PdfDocumentGetPermissions(this.Handle, ref res)) {NativeBase.ThrowLastError(); return null;}
            return res;
        } }
        /// <summary>
        /// Pairs with CopyViewerSettings: a settings object copied from another document can be
        /// assigned here.
        /// </summary>
        public ViewerSettings ViewerSettings {
            get {
                var res = PdfDocumentGetViewerSettings(this.Handle);
                if(res == IntPtr.Zero) NativeBase.ThrowLastError();
                return res != IntPtr.Zero ? ViewerSettings.CreateDynamicObject(res) : null;
            }
            set {
                if(!PdfDocumentSetViewerSettings(this.Handle, value != null ? value.Handle : IntPtr.Zero))
                    {NativeBase.ThrowLastError();}
            }
        }


        /// <summary>
        /// Opens an existing PDF from the stream. This method only wraps the stream and does not
        /// open, close or reposition it.
        /// </summary>
        public static Document Open(System.IO.Stream stream, string password) {
            // Init runs before the first native call because this static entry point has no
            // document handle yet. The instance members never call Init, so they depend on a
            // handle obtained after it.
            NativeBase.Init();
            NativeStreamDescriptor native_stream = new NativeStreamDescriptor(stream);
            // new StringBuilder(password) turns a null password into an empty buffer, so the
            // library receives empty text rather than a null pointer.
            var res = PdfDocumentOpenW(ref native_stream, new StringBuilder(password));
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            // The new Document is wrapped only when the handle is non-zero.
            return res != IntPtr.Zero ? CreateDynamicObject(res) : null;
        }


        /// <summary>
        /// Creates a new native document tied to the stream with the requested conformance. Like
        /// Open, it calls Init first, because no handle exists yet.
        /// </summary>
        public static Document Create(System.IO.Stream stream, Conformance conformance, EncryptionParams encryption) {
            NativeBase.Init();
            NativeStreamDescriptor native_stream = new NativeStreamDescriptor(stream);
            // A null EncryptionParams becomes a null EncryptionParamsNative; otherwise its Native
            // form is passed.
            var res = PdfDocumentCreateW(ref native_stream, conformance, encryption != null ? encryption.Native : null);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// Size goes by value. The returned Page comes from this document's handle, but this method
        /// does not add it to Pages.
        /// </summary>
        public Page CreatePage(Size size) { 
            var res = PdfDocumentCreatePage(this.Handle, size);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Page.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// The stream supplies the image data through the same NativeStreamDescriptor wrapping that
        /// Open uses.
        /// </summary>
        public Image CreateImage(System.IO.Stream stream) {
            NativeStreamDescriptor native_stream = new NativeStreamDescriptor(stream);
            var res = PdfDocumentCreateImage(this.Handle, ref native_stream);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Image.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// Same stream path as CreateImage, but the result is wrapped as an ImageMask.
        /// </summary>
        public ImageMask CreateImageMask(System.IO.Stream stream) {
            NativeStreamDescriptor native_stream = new NativeStreamDescriptor(stream);
            var res = PdfDocumentCreateImageMask(this.Handle, ref native_stream);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? ImageMask.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// The embedded flag is forwarded unchanged along with the font data stream.
        /// </summary>
        public Font CreateFont(System.IO.Stream stream, Boolean embedded) {
            NativeStreamDescriptor native_stream = new NativeStreamDescriptor(stream);
            var res = PdfDocumentCreateFont(this.Handle, ref native_stream, embedded);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Font.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// Family and style become separate UTF-16 buffers, and a null argument arrives as empty
        /// text.
        /// </summary>
        public Font CreateSystemFont(String family, String style, Boolean embedded) { 
            var res = PdfDocumentCreateSystemFontW(this.Handle, new StringBuilder(family), new StringBuilder(style), embedded);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Font.CreateDynamicObject(res) : null;
        }
        public Group CreateGroup(Size size) { 
            var res = PdfDocumentCreateGroup(this.Handle, size);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Group.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// Needs no input data, only the enum. CreateICCColorSpace below takes its colour space
        /// definition from a profile stream instead.
        /// </summary>
        public ColorSpace CreateDeviceColorSpace(DeviceColorSpaceType type) { 
            var res = PdfDocumentCreateDeviceColorSpace(this.Handle, type);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? ColorSpace.CreateDynamicObject(res) : null;
        }
        public ColorSpace CreateICCColorSpace(System.IO.Stream profile) {
            NativeStreamDescriptor native_profile = new NativeStreamDescriptor(profile);
            var res = PdfDocumentCreateICCColorSpace(this.Handle, ref native_profile);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? ColorSpace.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// params collects the components: CreateSolidPaint(cs, 1.0, 0.0, 0.0) builds a 3-element
        /// array, so colorSize is 3. A call with no components sends an empty array and 0. Passing
        /// null explicitly as the array makes color.Length throw NullReferenceException before any
        /// native call.
        /// </summary>
        public Paint CreateSolidPaint(ColorSpace colorSpace, params Double[] color) { 
            // A null colorSpace becomes IntPtr.Zero, and the component count is taken from the
            // array itself, so the two can never disagree.
            var res = PdfDocumentCreateSolidPaint(this.Handle, colorSpace != null ? colorSpace.Handle : IntPtr.Zero, color, color.Length);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Paint.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// Same array-and-count pairing as CreateSolidPaint, with alpha placed before the
        /// components. CreateAlphaPaint(cs, 0.5, 0, 0, 1) sends alpha 0.5, a 3-element array and a
        /// count of 3.
        /// </summary>
        public Paint CreateAlphaPaint(ColorSpace colorSpace, Double alpha, params Double[] color) { 
            var res = PdfDocumentCreateAlphaPaint(this.Handle, colorSpace != null ? colorSpace.Handle : IntPtr.Zero, alpha, color, color.Length);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Paint.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// Because color is a params array at the end, blendMode and alpha must always be written
        /// before any component. For example, (cs, mode, 1.0, 0.2) sends alpha 1.0 and a single
        /// component.
        /// </summary>
        public Paint CreateBlendingPaint(ColorSpace colorSpace, BlendMode blendMode, Double alpha, params Double[] color) { 
            var res = PdfDocumentCreateBlendingPaint(this.Handle, colorSpace != null ? colorSpace.Handle : IntPtr.Zero, blendMode, alpha, color, color.Length);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Paint.CreateDynamicObject(res) : null;
        }        
        /// <summary>
        /// Takes no arguments beyond the document handle; the returned Text object comes from this
        /// document.
        /// </summary>
        public Text CreateText() { 
            var res = PdfDocumentCreateText(this.Handle);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Text.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// Builds metadata from an XMP stream. The result can then be assigned to the Metadata
        /// property.
        /// </summary>
        public Metadata CreateMetadata(System.IO.Stream xmp) {
            NativeStreamDescriptor native_xmp = new NativeStreamDescriptor(xmp);
            var res = PdfDocumentCreateMetadata(this.Handle, ref native_xmp);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Metadata.CreateDynamicObject(res) : null;
        }
        public FileReference CreateFileReference(System.IO.Stream data, String name, String mediaType, String description, DateTimeOffset modificationDate) {
            NativeStreamDescriptor native_data = new NativeStreamDescriptor(data);
            // DateStructMapper converts the DateTimeOffset into the Date wrapper whose Native form
            // the import expects.
            Date date_modificationDate = DateStructMapper.FromManaged(modificationDate);
            // If the mapper yields null, a null DateNative is passed instead of dereferencing it.
            DateNative native_modificationDate = date_modificationDate != null ? date_modificationDate.Native : null;
            // Name, media type and description each become a separate UTF-16 buffer, with null
            // strings sent as empty text. The data stream goes by ref, as in Open.
            var res = PdfDocumentCreateFileReferenceW(this.Handle, ref native_data, new StringBuilder(name), new StringBuilder(mediaType), new StringBuilder(description), native_modificationDate);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? FileReference.CreateDynamicObject(res) : null;
        }
        public SubForm CreateSubForm() { 
            var res = PdfDocumentCreateSubForm(this.Handle);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? SubForm.CreateDynamicObject(res) : null;
        }
        public GeneralTextField CreateGeneralTextField() { 
            var res = PdfDocumentCreateGeneralTextField(this.Handle);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? GeneralTextField.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// maxLength is forwarded without any managed check, so zero or negative values reach the
        /// library unchanged.
        /// </summary>
        public CombTextField CreateCombTextField(Int32 maxLength) { 
            var res = PdfDocumentCreateCombTextField(this.Handle, maxLength);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? CombTextField.CreateDynamicObject(res) : null;
        }
        public CheckBoxField CreateCheckBoxField() { 
            var res = PdfDocumentCreateCheckBoxField(this.Handle);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? CheckBoxField.CreateDynamicObject(res) : null;
        }
        public RadioButtonField CreateRadioButtonField() { 
            var res = PdfDocumentCreateRadioButtonField(this.Handle);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? RadioButtonField.CreateDynamicObject(res) : null;
        }
        public ListBoxField CreateListBoxField() { 
            var res = PdfDocumentCreateListBoxField(this.Handle);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? ListBoxField.CreateDynamicObject(res) : null;
        }
        public ComboBoxField CreateComboBoxField() { 
            var res = PdfDocumentCreateComboBoxField(this.Handle);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? ComboBoxField.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// The target must be a DirectDestination; null becomes IntPtr.Zero, and the library
        /// decides whether to accept it.
        /// </summary>
        public NamedDestination CreateNamedDestination(String name, DirectDestination target) { 
            var res = PdfDocumentCreateNamedDestinationW(this.Handle, new StringBuilder(name), target != null ? target.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? NamedDestination.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// The title goes as a UTF-16 buffer, and any Destination, or IntPtr.Zero for null, is used
        /// as the item's target.
        /// </summary>
        public OutlineItem CreateOutlineItem(String title, Destination destination) { 
            var res = PdfDocumentCreateOutlineItemW(this.Handle, new StringBuilder(title), destination != null ? destination.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? OutlineItem.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// attachedFile takes a FileReference such as one returned by CreateFileReference. Both the
        /// file and the paint fall back to IntPtr.Zero when null.
        /// </summary>
        public FileAttachmentAnnotation CreateFileAttachmentAnnotation(Point location, FileReference attachedFile, Paint paint) {
            var res = PdfDocumentCreateFileAttachmentAnnotation(this.Handle, location, attachedFile != null ? attachedFile.Handle : IntPtr.Zero, paint != null ? paint.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? FileAttachmentAnnotation.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// The rectangle goes by value and the content as a UTF-16 buffer; a null paint becomes
        /// IntPtr.Zero.
        /// </summary>
        public FreeTextAnnotation CreateFreeTextAnnotation(Rectangle rectangle, String content, Paint paint) { 
            var res = PdfDocumentCreateFreeTextAnnotationW(this.Handle, rectangle, new StringBuilder(content), paint != null ? paint.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? FreeTextAnnotation.CreateDynamicObject(res) : null;
        }
        public StickyNoteAnnotation CreateStickyNoteAnnotation(Point location, String content, Paint paint) { 
            var res = PdfDocumentCreateStickyNoteAnnotationW(this.Handle, location, new StringBuilder(content), paint != null ? paint.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? StickyNoteAnnotation.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// The height is marshalled as an array because it is optional: NullableToArray turns
        /// a missing value into an absent array, and the engine then picks the height itself.
        /// </summary>
        public TextStampAnnotation CreateTextStampAnnotationRaw(Point location, Double? height, TextStampType textType, String text) {
            var res = PdfDocumentCreateTextStampAnnotationRawW(this.Handle, location, NullableToArray(height), textType, new StringBuilder(text));
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? TextStampAnnotation.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// A null stroke is sent as a null StrokeParamsNative and a null fill as IntPtr.Zero, so
        /// either can be left out at the managed level. The square and polygon variants below
        /// handle these two arguments the same way.
        /// </summary>
        public CircleAnnotation CreateCircleAnnotation(Rectangle rectangle, StrokeParams stroke, Paint fill) {
            var res = PdfDocumentCreateCircleAnnotation(this.Handle, rectangle, stroke != null ? stroke.Native : null, fill != null ? fill.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? CircleAnnotation.CreateDynamicObject(res) : null;
        }
        public SquareAnnotation CreateSquareAnnotation(Rectangle rectangle, StrokeParams stroke, Paint fill) {
            var res = PdfDocumentCreateSquareAnnotation(this.Handle, rectangle, stroke != null ? stroke.Native : null, fill != null ? fill.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? SquareAnnotation.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// A line has no fill argument, only its two end points and a stroke.
        /// </summary>
        public LineAnnotation CreateLineAnnotation(Point start, Point end, StrokeParams stroke) { 
            var res = PdfDocumentCreateLineAnnotation(this.Handle, start, end, stroke != null ? stroke.Native : null);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? LineAnnotation.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// A polyline takes a stroke but no fill, whereas CreatePolygonAnnotation below adds a fill
        /// paint.
        /// </summary>
        public PolyLineAnnotation CreatePolyLineAnnotation(Path path, StrokeParams stroke) { 
            var res = PdfDocumentCreatePolyLineAnnotation(this.Handle, path != null ? path.Handle : IntPtr.Zero, stroke != null ? stroke.Native : null);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? PolyLineAnnotation.CreateDynamicObject(res) : null;
        }
        public PolygonAnnotation CreatePolygonAnnotation(Path path, StrokeParams stroke, Paint fill) { 
            var res = PdfDocumentCreatePolygonAnnotation(this.Handle, path != null ? path.Handle : IntPtr.Zero, stroke != null ? stroke.Native : null, fill != null ? fill.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? PolygonAnnotation.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// A free drawing takes only a path and a paint, with no StrokeParams.
        /// </summary>
        public FreeDrawingAnnotation CreateFreeDrawingAnnotation(Path path, Paint paint) { 
            var res = PdfDocumentCreateFreeDrawingAnnotation(this.Handle, path != null ? path.Handle : IntPtr.Zero, paint != null ? paint.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? FreeDrawingAnnotation.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// The copy methods pass an existing object's handle to this document's copy call and wrap
        /// the returned handle as a new object. The source wrapper is read only for its Handle.
        /// </summary>
        public Annotation CopyAnnotation(Annotation annotation) {
            var res = PdfDocumentCopyAnnotation(this.Handle, annotation != null ? annotation.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Annotation.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// options are forwarded to the native page copy. The copied Page is returned and, as with
        /// CreatePage, is not added to Pages here.
        /// </summary>
        public Page CopyPage(Page page, CopyOption options) {
            var res = PdfDocumentCopyPage(this.Handle, page != null ? page.Handle : IntPtr.Zero, options);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Page.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// Copies the page but returns it as a Group, the same wrapper type that CreateGroup
        /// produces.
        /// </summary>
        public Group CopyPageAsGroup(Page page, CopyOption options) {
            var res = PdfDocumentCopyPageAsGroup(this.Handle, page != null ? page.Handle : IntPtr.Zero, options);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Group.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// The returned ColorSpace can be assigned to OutputIntent.
        /// </summary>
        public ColorSpace CopyColorSpace(ColorSpace colorSpace) {
            var res = PdfDocumentCopyColorSpace(this.Handle, colorSpace != null ? colorSpace.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? ColorSpace.CreateDynamicObject(res) : null;
        }
        public Metadata CopyMetadata(Metadata metadata) {
            var res = PdfDocumentCopyMetadata(this.Handle, metadata != null ? metadata.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? Metadata.CreateDynamicObject(res) : null;
        }
        public ViewerSettings CopyViewerSettings(ViewerSettings viewerSettings) {
            var res = PdfDocumentCopyViewerSettings(this.Handle, viewerSettings != null ? viewerSettings.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? ViewerSettings.CreateDynamicObject(res) : null;
        }
        public ContentElement CopyContentElement(ContentElement contentElement) {
            var res = PdfDocumentCopyContentElement(this.Handle, contentElement != null ? contentElement.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? ContentElement.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// Only the group element itself is copied, not its content, which is what separates this
        /// from CopyContentElement.
        /// </summary>
        public GroupElement CopyGroupElementWithoutContent(GroupElement groupElement) {
            var res = PdfDocumentCopyGroupElementWithoutContent(this.Handle, groupElement != null ? groupElement.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? GroupElement.CreateDynamicObject(res) : null;
        }
        public FormFieldNode CopyFormFieldNode(FormFieldNode formFieldNode) {
            var res = PdfDocumentCopyFormFieldNode(this.Handle, formFieldNode != null ? formFieldNode.Handle : IntPtr.Zero);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? FormFieldNode.CreateDynamicObject(res) : null;
        }
        /// <summary>
        /// Outline items take CopyOption like pages. The copy is returned and not added to
        /// OutlineItems here.
        /// </summary>
        public OutlineItem CopyOutlineItem(OutlineItem outlineItem, CopyOption options) {
            var res = PdfDocumentCopyOutlineItem(this.Handle, outlineItem != null ? outlineItem.Handle : IntPtr.Zero, options);
            if(res == IntPtr.Zero) NativeBase.ThrowLastError();
            return res != IntPtr.Zero ? OutlineItem.CreateDynamicObject(res) : null;
        }


        /// <summary>
        /// The finally block runs even when PdfClose fails or ThrowLastError throws, so the
        /// finalizer is suppressed and the handle is cleared in every case.
        /// </summary>
        public void Dispose() {
            try {
                if(!PdfClose(this.Handle)) NativeBase.ThrowLastError();
            } finally {
                // Tells the runtime not to run a finalizer for this object once Dispose has run.
                GC.SuppressFinalize(this);
                // After this, later calls on the object pass IntPtr.Zero to the library instead of
                // the closed pointer.
                this.Handle = IntPtr.Zero;
            }
        }
    }




}
