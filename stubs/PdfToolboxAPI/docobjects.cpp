// Plain stand-in for the native PDF engine PdfToolboxAPI (see core.hpp): a document's own objects,
// its metadata, output intent, viewer settings, files and lists, and page copies.
#include "core.hpp"
#include <cctype>
#include <cstring>

struct ViewerSettings : Obj {};
struct PageList : Obj {};
struct FileReferenceList : Obj {};
struct SignatureFieldList : Obj {};
enum { EmbeddedFilesKey = 71, AssociatedFilesKey = 72, SignatureFieldsKey = 73, PagesKey = 74 };

struct DateNative { int year, month, day, hour, minute, second, tzSign, tzHour, tzMinute; };

static bool isXml(const std::string& data) {
    size_t begin = data.compare(0, 3, "\xEF\xBB\xBF") == 0 ? 3 : 0, end = data.size();
    while (begin < end && isspace((unsigned char)data[begin])) begin++;
    while (end > begin && isspace((unsigned char)data[end - 1])) end--;
    return end - begin >= 2 && data[begin] == '<' && data[end - 1] == '>';
}

static Metadata* newMetadata(Doc* d, const std::string& xmp) {
    Metadata* m = add(d, new Metadata());
    m->xmp = xmp;
    return m;
}

API Handle PdfDocumentCreateMetadata(Handle h, const StreamDescriptor* xmp) {
    Guard g;
    Doc* d = get<Doc>(h);
    std::string data;
    if (!d || !readAll(xmp, data)) return 0;
    if (!isXml(data)) return fail(Corrupt, "The metadata is not XML."), 0;
    return H(newMetadata(d, data));
}

API Handle PdfDocumentGetMetadata(Handle h) {
    Guard g;
    Doc* d = get<Doc>(h);
    return d ? H(d->metadata) : 0;
}

API int PdfDocumentSetMetadata(Handle h, Handle metadata) {
    Guard g;
    Doc* d = get<Doc>(h);
    Metadata* m;
    if (!d || !arg(d, metadata, m, true)) return 0;
    d->metadata = m;
    return 1;
}

API Handle PdfDocumentCopyMetadata(Handle h, Handle metadata) {
    Guard g;
    Doc* d = get<Doc>(h);
    Metadata* m = get<Metadata>(metadata);
    return d && m ? H(newMetadata(d, m->xmp)) : 0;
}

API Handle PdfDocumentGetOutputIntent(Handle h) {
    Guard g;
    Doc* d = get<Doc>(h);
    return d ? H(d->outputIntent) : 0;
}

API int PdfDocumentSetOutputIntent(Handle h, Handle colorSpace) {
    Guard g;
    Doc* d = get<Doc>(h);
    ColorSpace* c;
    if (!d || !arg(d, colorSpace, c, true)) return 0;
    if (c && c->device >= 0) return fail(IllegalArgument, "The output intent must be an ICC colour space.");
    d->outputIntent = c;
    return 1;
}

API Handle PdfDocumentGetViewerSettings(Handle h) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d) return 0;
    if (!d->viewerSettings) d->viewerSettings = add(d, new ViewerSettings());
    return H(d->viewerSettings);
}

API int PdfDocumentSetViewerSettings(Handle h, Handle viewerSettings) {
    Guard g;
    Doc* d = get<Doc>(h);
    ViewerSettings* v;
    if (!d || !arg(d, viewerSettings, v)) return 0;
    d->viewerSettings = v;
    return 1;
}

API Handle PdfDocumentCopyViewerSettings(Handle h, Handle viewerSettings) {
    Guard g;
    Doc* d = get<Doc>(h);
    return d && get<ViewerSettings>(viewerSettings) ? H(add(d, new ViewerSettings())) : 0;
}

API Handle PdfDocumentCreateFileReferenceW(Handle h, const StreamDescriptor* data, const char16_t* name,
                                           const char16_t* mediaType, const char16_t* description, const DateNative* date) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d) return 0;
    if (fromW(name).empty()) return fail(IllegalArgument, "The file needs a name."), 0;
    FileReference* f = new FileReference();
    if (!readAll(data, f->data)) return delete f, 0;
    f->name = fromW(name);
    f->mediaType = fromW(mediaType);
    f->description = fromW(description);
    if ((f->hasDate = date != nullptr)) memcpy(f->date, date, sizeof f->date);
    return H(add(d, f));
}

API Handle PdfDocumentGetEmbeddedFiles(Handle h) {
    Guard g;
    Doc* d = get<Doc>(h);
    return d ? H(single<FileReferenceList>(d, EmbeddedFilesKey)) : 0;
}

API Handle PdfDocumentGetAssociatedFiles(Handle h) {
    Guard g;
    Doc* d = get<Doc>(h);
    return d ? H(single<FileReferenceList>(d, AssociatedFilesKey)) : 0;
}

API Handle PdfDocumentGetSignatureFields(Handle h) {
    Guard g;
    Doc* d = get<Doc>(h);
    return d ? H(single<SignatureFieldList>(d, SignatureFieldsKey)) : 0;
}

API Handle PdfDocumentGetPages(Handle h) {
    Guard g;
    Doc* d = get<Doc>(h);
    return d ? H(single<PageList>(d, PagesKey)) : 0;
}

API Handle PdfDocumentCopyPage(Handle h, Handle page, int options) {
    Guard g;
    Doc* d = get<Doc>(h);
    Page* source = get<Page>(page);
    if (!d || !source) return 0;
    Page* p = add(d, new Page());
    p->size = source->size;
    d->pages.push_back(p);
    return H(p);
}
