// Plain stand-in for the native PDF engine PdfToolboxAPI (see core.hpp): annotations, destinations
// and outline items, kept with what they were given so the wrapper can read it back.
#include "core.hpp"

enum AnnotationType { MarkupAnnotation = 1, StickyNote, FileAttachment, TextStamp, FreeText, DrawingAnnotation, Line,
                      Square, Circle, PolyDrawingAnnotation, PolyLine, Polygon, FreeDrawing, TextMarkupAnnotation,
                      Highlight, InternalLink };
enum DestinationType { NamedDestination = 1, DirectDestination, LocationZoom };
enum { OutlineItemsKey = 61, TextStampTypes = 14 };

struct Destination : Obj {
    int type = LocationZoom;
    Page* page = nullptr;
    bool has[3] = {};
    double values[3] = {};  // left, top, zoom
    ustr name;
    Destination* target = nullptr;
};

struct Annotation : Obj {
    int type = 0;
    Rect rect{};
    Pt start{}, end{};
    Paint *paint = nullptr, *stroke = nullptr, *fill = nullptr;
    double lineWidth = 0;
    ustr text;
    int textType = 0;
    bool hasHeight = false;
    double height = 0;
    std::vector<Pt> points;
    FileReference* file = nullptr;
    Destination* destination = nullptr;
};

struct OutlineItem : Obj {
    ustr title;
    Destination* destination = nullptr;
};
struct OutlineItemList : Obj {};

static Annotation* newAnnotation(Doc* d, int type) {
    Annotation* a = add(d, new Annotation());
    a->type = type;
    return a;
}

static bool rectangle(const Rect* r) {
    return r && r->left <= r->right && r->bottom <= r->top ? true : fail(IllegalArgument, "The rectangle is inverted.");
}

static bool point(const Pt* p) {
    return p ? true : fail(IllegalArgument, "The point is missing.");
}

// Takes the stroke's paint and width; a stroke is needed where `required`.
static bool stroke(Doc* d, const StrokeParams* s, Annotation* a, bool required) {
    if (!s) return required ? fail(IllegalArgument, "The annotation needs a stroke.") : true;
    a->lineWidth = s->lineWidth;
    return arg(d, s->paint, a->stroke);
}

static Handle made(Annotation* a, bool ok) {
    if (ok) return H(a);
    a->type = -1;  // stays registered until its document closes, but is never handed out
    return 0;
}

API int PdfAnnotationGetType(Handle h) {
    Guard g;
    Annotation* a = get<Annotation>(h);
    return a ? a->type : -1;
}

API Handle PdfDocumentCreateFileAttachmentAnnotation(Handle h, const Pt* location, Handle file, Handle paint) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d || !point(location)) return 0;
    if (!file) return fail(IllegalArgument, "The annotation needs its file."), 0;
    Annotation* a = newAnnotation(d, FileAttachment);
    a->start = *location;
    return made(a, arg(d, file, a->file) && arg(d, paint, a->paint, true));
}

API Handle PdfDocumentCreateFreeTextAnnotationW(Handle h, const Rect* rect, const char16_t* content, Handle paint) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d || !rectangle(rect)) return 0;
    Annotation* a = newAnnotation(d, FreeText);
    a->rect = *rect;
    a->text = fromW(content);
    return made(a, arg(d, paint, a->paint, true));
}

API Handle PdfDocumentCreateStickyNoteAnnotationW(Handle h, const Pt* location, const char16_t* content, Handle paint) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d || !point(location)) return 0;
    Annotation* a = newAnnotation(d, StickyNote);
    a->start = *location;
    a->text = fromW(content);
    return made(a, arg(d, paint, a->paint, true));
}

API Handle PdfDocumentCreateTextStampAnnotationRawW(Handle h, const Pt* location, const double* height, int textType,
                                                    const char16_t* text) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d || !point(location)) return 0;
    if (textType < 0 || textType >= TextStampTypes) return fail(IllegalArgument, "Unknown text stamp type."), 0;
    if (height && !(*height > 0)) return fail(IllegalArgument, "The height must be above zero."), 0;
    Annotation* a = newAnnotation(d, TextStamp);
    a->start = *location;
    a->textType = textType;
    a->text = fromW(text);
    if ((a->hasHeight = height != nullptr)) a->height = *height;
    return H(a);
}

static Handle shape(Handle h, int type, const Rect* rect, const StrokeParams* s, Handle fill) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d || !rectangle(rect)) return 0;
    Annotation* a = newAnnotation(d, type);
    a->rect = *rect;
    return made(a, stroke(d, s, a, false) && arg(d, fill, a->fill, true));
}

API Handle PdfDocumentCreateCircleAnnotation(Handle h, const Rect* rect, const StrokeParams* s, Handle fill) {
    return shape(h, Circle, rect, s, fill);
}

API Handle PdfDocumentCreateSquareAnnotation(Handle h, const Rect* rect, const StrokeParams* s, Handle fill) {
    return shape(h, Square, rect, s, fill);
}

API Handle PdfDocumentCreateLineAnnotation(Handle h, const Pt* start, const Pt* end, const StrokeParams* s) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d || !point(start) || !point(end)) return 0;
    Annotation* a = newAnnotation(d, Line);
    a->start = *start;
    a->end = *end;
    return made(a, stroke(d, s, a, true));
}

static Handle poly(Handle h, int type, Handle path, const StrokeParams* s, Handle fill) {
    Guard g;
    Doc* d = get<Doc>(h);
    Path* p = get<Path>(path);
    if (!d || !p) return 0;
    Annotation* a = newAnnotation(d, type);
    a->points = p->points;
    return made(a, stroke(d, s, a, type == PolyLine) && arg(d, fill, a->fill, true));
}

API Handle PdfDocumentCreatePolyLineAnnotation(Handle h, Handle path, const StrokeParams* s) {
    return poly(h, PolyLine, path, s, 0);
}

API Handle PdfDocumentCreatePolygonAnnotation(Handle h, Handle path, const StrokeParams* s, Handle fill) {
    return poly(h, Polygon, path, s, fill);
}

API Handle PdfDocumentCreateFreeDrawingAnnotation(Handle h, Handle path, Handle paint) {
    Guard g;
    Doc* d = get<Doc>(h);
    Path* p = get<Path>(path);
    if (!d || !p) return 0;
    Annotation* a = newAnnotation(d, FreeDrawing);
    a->points = p->points;
    return made(a, arg(d, paint, a->paint));
}

API Handle PdfDocumentCopyAnnotation(Handle h, Handle annotation) {
    Guard g;
    Doc* d = get<Doc>(h);
    Annotation* source = get<Annotation>(annotation);
    if (!d || !source) return 0;
    Annotation* a = add(d, new Annotation(*source));
    a->paint = into(d, source->paint);
    a->stroke = into(d, source->stroke);
    a->fill = into(d, source->fill);
    if (source->file) a->file = add(d, new FileReference(*source->file));
    a->destination = nullptr;  // its page is the other document's
    return H(a);
}

static Annotation* annotation(Handle h, int type) {
    Annotation* a = get<Annotation>(h);
    if (a && a->type != type) return fail(IllegalArgument, "The annotation is of another kind."), nullptr;
    return a;
}

API int PdfLineAnnotationGetStart(Handle h, Pt* start) {
    Guard g;
    Annotation* a = annotation(h, Line);
    return a ? (*start = a->start, 1) : 0;
}

API int PdfLineAnnotationGetEnd(Handle h, Pt* end) {
    Guard g;
    Annotation* a = annotation(h, Line);
    return a ? (*end = a->end, 1) : 0;
}

// Line endings are not set by any creating call, so they are None.
API int PdfLineAnnotationGetStartStyle(Handle h) {
    Guard g;
    annotation(h, Line);
    return 0;
}

API int PdfLineAnnotationGetEndStyle(Handle h) {
    Guard g;
    annotation(h, Line);
    return 0;
}

API Handle PdfLineAnnotationGetLineEndingFill(Handle h) {
    Guard g;
    annotation(h, Line);
    return 0;
}

// No creating call sets an alignment, so it is Left.
API int PdfFreeTextAnnotationGetAlignment(Handle h) {
    Guard g;
    annotation(h, FreeText);
    return 0;
}

API Handle PdfFreeTextAnnotationGetPaint(Handle h) {
    Guard g;
    Annotation* a = annotation(h, FreeText);
    return a ? H(a->paint) : 0;
}

API Handle PdfInternalLinkGetDestination(Handle h) {
    Guard g;
    Annotation* a = annotation(h, InternalLink);
    return a ? H(a->destination) : 0;
}

static void optional(const double* value, bool& has, double& out) {
    if ((has = value != nullptr)) out = *value;
}

API Handle PdfNewLocationZoomDestination(Handle page, const double* left, const double* top, const double* zoom) {
    Guard g;
    Page* p = get<Page>(page);
    if (!p) return 0;
    if (zoom && !(*zoom > 0)) return fail(IllegalArgument, "The zoom must be above zero."), 0;
    Destination* dest = add(p->doc, new Destination());
    dest->page = p;
    optional(left, dest->has[0], dest->values[0]);
    optional(top, dest->has[1], dest->values[1]);
    optional(zoom, dest->has[2], dest->values[2]);
    return H(dest);
}

API Handle PdfDocumentCreateNamedDestinationW(Handle h, const char16_t* name, Handle target) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d) return 0;
    if (fromW(name).empty()) return fail(IllegalArgument, "The destination needs a name."), 0;
    Destination* t;
    if (!arg(d, target, t)) return 0;
    if (t->type < DirectDestination) return fail(IllegalArgument, "The target must be a direct destination."), 0;
    Destination* dest = add(d, new Destination());
    dest->type = NamedDestination;
    dest->name = fromW(name);
    dest->target = t;
    return H(dest);
}

API int PdfDestinationGetType(Handle h) {
    Guard g;
    Destination* dest = get<Destination>(h);
    return dest ? dest->type : -1;
}

API Handle PdfDestinationGetTarget(Handle h) {
    Guard g;
    Destination* dest = get<Destination>(h);
    return dest ? H(dest->target ? dest->target : dest) : 0;
}

static Destination* direct(Handle h) {
    Destination* dest = get<Destination>(h);
    if (dest && dest->type < DirectDestination) return fail(IllegalArgument, "Not a direct destination."), nullptr;
    return dest;
}

API int PdfDirectDestinationGetType(Handle h) {
    Guard g;
    Destination* dest = direct(h);
    return dest ? dest->type - DirectDestination : -1;
}

API Handle PdfDirectDestinationGetPage(Handle h) {
    Guard g;
    Destination* dest = direct(h);
    return dest ? H(dest->page) : 0;
}

// False with Success when the value was not given.
static int locationZoom(Handle h, int index, double* value) {
    Guard g;
    Destination* dest = get<Destination>(h);
    if (!dest) return 0;
    if (dest->type != LocationZoom) return fail(IllegalArgument, "Not a location zoom destination.");
    if (!dest->has[index]) return 0;
    *value = dest->values[index];
    return 1;
}

API int PdfLocationZoomDestinationGetLeft(Handle h, double* value) { return locationZoom(h, 0, value); }
API int PdfLocationZoomDestinationGetTop(Handle h, double* value) { return locationZoom(h, 1, value); }
API int PdfLocationZoomDestinationGetZoom(Handle h, double* value) { return locationZoom(h, 2, value); }

API Handle PdfDocumentGetOpenDestination(Handle h) {
    Guard g;
    Doc* d = get<Doc>(h);
    return d ? H(d->openDestination) : 0;
}

API int PdfDocumentSetOpenDestination(Handle h, Handle destination) {
    Guard g;
    Doc* d = get<Doc>(h);
    Destination* dest;
    if (!d || !arg(d, destination, dest, true)) return 0;
    d->openDestination = dest;
    return 1;
}

API Handle PdfDocumentCreateOutlineItemW(Handle h, const char16_t* title, Handle destination) {
    Guard g;
    Doc* d = get<Doc>(h);
    Destination* dest;
    if (!d || !arg(d, destination, dest, true)) return 0;
    OutlineItem* item = add(d, new OutlineItem());
    item->title = fromW(title);
    item->destination = dest;
    return H(item);
}

// The copy keeps the title; its destination stays behind, since it points into the other document.
API Handle PdfDocumentCopyOutlineItem(Handle h, Handle outlineItem, int options) {
    Guard g;
    Doc* d = get<Doc>(h);
    OutlineItem* source = get<OutlineItem>(outlineItem);
    if (!d || !source) return 0;
    OutlineItem* item = add(d, new OutlineItem());
    item->title = source->title;
    return H(item);
}

API Handle PdfDocumentGetOutlineItems(Handle h) {
    Guard g;
    Doc* d = get<Doc>(h);
    return d ? H(single<OutlineItemList>(d, OutlineItemsKey)) : 0;
}
