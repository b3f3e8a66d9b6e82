// Plain stand-in for the native PDF engine PdfToolboxAPI (see core.hpp): colour spaces, paints,
// images and image masks read from PNG and JPEG headers, texts, paths, groups, contents, content
// generation and extraction, and copies of these between documents. Nothing is rendered or written.
#include "core.hpp"
#include <algorithm>
#include <set>

struct Transformation : Obj { double m[6] = {1, 0, 0, 1, 0, 0}; };  // a b c d e f, as in PDF
struct Image : Obj { int width = 0, height = 0, bits = 0; ColorSpace* colorSpace = nullptr; };
struct ImageMask : Obj { int width = 0, height = 0; };
struct Text : Obj {};
struct Element;
struct Content : Obj { std::vector<Element*> elements; };
struct Group : Obj {
    Sz size{};
    bool isolated = false, knockout = false;
    Content* content = nullptr;
};
enum { Plain = 0, TextType = 1, GroupType = 2, PathType = 3, ImageType = 4, MaskType = 5 };
// An element keeps its local box; its BoundingBox is the bounds of its Transform applied to it.
struct Element : Obj {
    int type = Plain;
    Rect box{};
    Transformation* transform = nullptr;
    Image* image = nullptr;
    ImageMask* mask = nullptr;
    Paint* paint = nullptr;
    Group* group = nullptr;
};
struct Generator : Obj {
    Content* content = nullptr;
    bool prepend = false;
    std::vector<double> ctm{1, 0, 0, 1, 0, 0};
    std::vector<std::vector<double>> saved;
    std::vector<Element*> painted;
    bool closes() const override { return true; }
    bool close() override {
        auto& e = content->elements;
        e.insert(prepend ? e.begin() : e.end(), painted.begin(), painted.end());
        return true;
    }
};
struct Extractor : Obj {
    Content* content = nullptr;
    int ungrouping = 0;
    bool closes() const override { return true; }
};
struct Iterator : Obj {
    std::vector<Element*> items;
    size_t next = 0;
    bool closes() const override { return true; }
};

// Applies a first, then b.
static std::vector<double> multiply(const double* a, const double* b) {
    return {a[0] * b[0] + a[1] * b[2], a[0] * b[1] + a[1] * b[3], a[2] * b[0] + a[3] * b[2],
            a[2] * b[1] + a[3] * b[3], a[4] * b[0] + a[5] * b[2] + b[4], a[4] * b[1] + a[5] * b[3] + b[5]};
}

static Transformation* transformation(Doc* d, const std::vector<double>& m) {
    Transformation* t = add(d, new Transformation());
    std::copy(m.begin(), m.end(), t->m);
    return t;
}

static Element* element(Doc* d, int type, Rect box, const std::vector<double>& m) {
    Element* e = add(d, new Element());
    e->type = type;
    e->box = box;
    e->transform = transformation(d, m);
    return e;
}

static uint32_t be(const std::string& s, size_t at, int n) {
    uint32_t v = 0;
    for (int i = 0; i < n; i++) v = v << 8 | (uint8_t)s[at + i];
    return v;
}

static ColorSpace* colorSpace(Doc* d, int components, int device, const std::string& profile = "") {
    ColorSpace* c = add(d, new ColorSpace());
    c->components = components;
    c->device = device;
    c->profile = profile;
    return c;
}

// Reads width, height, bits per component and components from a PNG's IHDR or a JPEG's SOFn.
static bool readImage(const std::string& s, int& width, int& height, int& bits, int& components) {
    if (s.compare(0, 8, "\x89PNG\r\n\x1a\n") == 0) {
        if (s.size() < 26 || s.compare(12, 4, "IHDR") != 0) return fail(Corrupt, "The PNG has no header.");
        width = be(s, 16, 4), height = be(s, 20, 4), bits = (uint8_t)s[24];
        int type = (uint8_t)s[25];
        if (type == 3) return fail(UnsupportedFeature, "Palette PNG images are not supported.");
        if (type != 0 && type != 2 && type != 4 && type != 6) return fail(Corrupt, "The PNG colour type is unknown.");
        components = type & 2 ? 3 : 1;
    } else if (s.compare(0, 2, "\xFF\xD8") == 0) {
        size_t at = 2;
        for (;;) {
            if (at + 4 > s.size() || (uint8_t)s[at] != 0xFF) return fail(Corrupt, "The JPEG has no frame header.");
            int marker = (uint8_t)s[at + 1];
            if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC) break;
            at += 2 + be(s, at + 2, 2);
        }
        if (at + 10 > s.size()) return fail(Corrupt, "The JPEG frame header is cut short.");
        bits = (uint8_t)s[at + 4], height = be(s, at + 5, 2), width = be(s, at + 7, 2), components = (uint8_t)s[at + 9];
        if (components != 1 && components != 3 && components != 4) return fail(UnsupportedFeature, "Unsupported JPEG components.");
    } else
        return fail(UnsupportedFeature, "The data is neither PNG nor JPEG.");
    if (width <= 0 || height <= 0 || bits <= 0) return fail(Corrupt, "The image has no size.");
    return true;
}

// Copies of objects of another document; objects of this document are taken as they are.
typedef std::map<Group*, Group*> Copies;  // groups already copied, so a group within itself ends
ColorSpace* into(Doc* d, ColorSpace* c) {
    return !c || c->doc == d ? c : colorSpace(d, c->components, c->device, c->profile);
}
Paint* into(Doc* d, Paint* p) {
    if (!p || p->doc == d) return p;
    Paint* q = add(d, new Paint(*p));
    q->colorSpace = into(d, p->colorSpace);
    return q;
}
static Element* into(Doc* d, Element* e, Copies& copies);
static Group* into(Doc* d, Group* g, Copies& copies) {
    if (!g || g->doc == d) return g;
    if (copies.count(g)) return copies[g];
    Group* c = add(d, new Group(*g));
    copies[g] = c;
    c->content = add(d, new Content());
    for (Element* e : g->content->elements) c->content->elements.push_back(into(d, e, copies));
    return c;
}
// A new element of this document with the same placement and what it paints.
static Element* into(Doc* d, Element* e, Copies& copies) {
    Element* c = element(d, e->type, e->box, std::vector<double>(e->transform->m, e->transform->m + 6));
    c->paint = into(d, e->paint);
    c->group = into(d, e->group, copies);
    c->image = e->image;
    if (e->image && e->image->doc != d) {
        c->image = add(d, new Image(*e->image));
        c->image->colorSpace = into(d, e->image->colorSpace);
    }
    c->mask = e->mask && e->mask->doc != d ? add(d, new ImageMask(*e->mask)) : e->mask;
    return c;
}

// Colour spaces and paints

API Handle PdfDocumentCreateDeviceColorSpace(Handle h, int type) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d) return 0;
    if (type < 0 || type > 2) return fail(IllegalArgument, "Unknown device colour space."), 0;
    return H(colorSpace(d, type == 0 ? 1 : type == 1 ? 3 : 4, type));
}

// The components come from the profile header's colour space signature.
API Handle PdfDocumentCreateICCColorSpace(Handle h, const StreamDescriptor* profile) {
    Guard g;
    Doc* d = get<Doc>(h);
    std::string s;
    if (!d || !readAll(profile, s)) return 0;
    if (s.size() < 128 || s.compare(36, 4, "acsp") != 0) return fail(Corrupt, "The data is not an ICC profile."), 0;
    std::string space = s.substr(16, 4);
    int n = space == "GRAY" ? 1 : space == "RGB " || space == "Lab " ? 3 : space == "CMYK" ? 4 : 0;
    if (!n) return fail(UnsupportedFeature, "Unsupported ICC colour space " + space + "."), 0;
    return H(colorSpace(d, n, -1, s));
}

API Handle PdfDocumentCopyColorSpace(Handle h, Handle colorSpace) {
    Guard g;
    Doc* d = get<Doc>(h);
    ColorSpace* c = d ? get<ColorSpace>(colorSpace) : nullptr;
    return c ? H(into(d, c)) : 0;
}

API Handle PdfDocumentCreateBlendingPaint(Handle h, Handle colorSpace, int blendMode, double alpha, const double* color, int colorSize) {
    Guard g;
    Doc* d = get<Doc>(h);
    ColorSpace* c;
    if (!d || !arg(d, colorSpace, c)) return 0;
    if (colorSize != c->components || (colorSize && !color))
        return fail(IllegalArgument, "The colour has " + std::to_string(colorSize) + " components, the colour space " +
                                         std::to_string(c->components) + "."), 0;
    if (!(alpha >= 0 && alpha <= 1)) return fail(IllegalArgument, "Alpha must be in [0, 1]."), 0;
    if (blendMode < 0 || blendMode > 15) return fail(IllegalArgument, "Unknown blend mode."), 0;
    Paint* p = add(d, new Paint());
    p->colorSpace = c;
    p->color.assign(color, color + colorSize);
    p->alpha = alpha;
    p->blendMode = blendMode;
    return H(p);
}

API Handle PdfDocumentCreateAlphaPaint(Handle h, Handle colorSpace, double alpha, const double* color, int colorSize) {
    return PdfDocumentCreateBlendingPaint(h, colorSpace, 0, alpha, color, colorSize);
}

API Handle PdfDocumentCreateSolidPaint(Handle h, Handle colorSpace, const double* color, int colorSize) {
    return PdfDocumentCreateBlendingPaint(h, colorSpace, 0, 1, color, colorSize);
}

// Images and image masks

API Handle PdfDocumentCreateImage(Handle h, const StreamDescriptor* stream) {
    Guard g;
    Doc* d = get<Doc>(h);
    std::string s;
    int width, height, bits, components;
    if (!d || !readAll(stream, s) || !readImage(s, width, height, bits, components)) return 0;
    Image* i = add(d, new Image());
    i->width = width, i->height = height, i->bits = bits;
    i->colorSpace = colorSpace(d, components, components == 1 ? 0 : components == 3 ? 1 : 2);
    return H(i);
}

API Handle PdfDocumentCreateImageMask(Handle h, const StreamDescriptor* stream) {
    Guard g;
    Doc* d = get<Doc>(h);
    std::string s;
    int width, height, bits, components;
    if (!d || !readAll(stream, s) || !readImage(s, width, height, bits, components)) return 0;
    if (bits != 1 || components != 1) return fail(IllegalArgument, "An image mask needs a 1-bit grey image."), 0;
    ImageMask* m = add(d, new ImageMask());
    m->width = width, m->height = height;
    return H(m);
}

API int PdfImageGetWidth(Handle h) { Guard g; Image* i = get<Image>(h); return i ? i->width : 0; }
API int PdfImageGetHeight(Handle h) { Guard g; Image* i = get<Image>(h); return i ? i->height : 0; }
API int PdfImageGetBitsPerComponent(Handle h) { Guard g; Image* i = get<Image>(h); return i ? i->bits : 0; }
API Handle PdfImageGetColorSpace(Handle h) { Guard g; Image* i = get<Image>(h); return i ? H(i->colorSpace) : 0; }
API int PdfImageMaskGetWidth(Handle h) { Guard g; ImageMask* m = get<ImageMask>(h); return m ? m->width : 0; }
API int PdfImageMaskGetHeight(Handle h) { Guard g; ImageMask* m = get<ImageMask>(h); return m ? m->height : 0; }

// Texts and paths

API Handle PdfDocumentCreateText(Handle h) {
    Guard g;
    Doc* d = get<Doc>(h);
    return d ? H(add(d, new Text())) : 0;
}

API Handle PdfNewPath() {
    Guard g;
    return H(add(nullptr, new Path()));
}

// Groups and contents

static Group* group(Doc* d, Sz size) {
    Group* g = add(d, new Group());
    g->size = size;
    g->content = add(d, new Content());
    return g;
}

API Handle PdfDocumentCreateGroup(Handle h, const Sz* size) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d) return 0;
    if (!size || !(size->width > 0) || !(size->height > 0)) return fail(IllegalArgument, "The group size must be above zero."), 0;
    return H(group(d, *size));
}

API Handle PdfDocumentCopyPageAsGroup(Handle h, Handle page, int options) {
    Guard g;
    Doc* d = get<Doc>(h);
    Page* p = d ? get<Page>(page) : nullptr;
    return p ? H(group(d, p->size)) : 0;
}

API int PdfGroupGetSize(Handle h, Sz* size) {
    Guard g;
    Group* gr = get<Group>(h);
    if (!gr) return 0;
    if (!size) return fail(IllegalArgument, "No size.");
    *size = gr->size;
    return 1;
}

API Handle PdfGroupGetContent(Handle h) { Guard g; Group* gr = get<Group>(h); return gr ? H(gr->content) : 0; }
API int PdfGroupGetIsolated(Handle h) { Guard g; Group* gr = get<Group>(h); return gr && gr->isolated; }
API int PdfGroupGetKnockout(Handle h) { Guard g; Group* gr = get<Group>(h); return gr && gr->knockout; }

API int PdfGroupSetIsolated(Handle h, int isolated) {
    Guard g;
    Group* gr = get<Group>(h);
    if (gr) gr->isolated = isolated;
    return gr != nullptr;
}

API int PdfGroupSetKnockout(Handle h, int knockout) {
    Guard g;
    Group* gr = get<Group>(h);
    if (gr) gr->knockout = knockout;
    return gr != nullptr;
}

// Content elements

static Element* typed(Handle h, int type) {
    Element* e = get<Element>(h);
    if (e && e->type != type) return fail(IllegalArgument, "The element is of another type."), nullptr;
    return e;
}

API int PdfContentElementGetType(Handle h) { Guard g; Element* e = get<Element>(h); return e ? e->type : 0; }
API Handle PdfContentElementGetTransform(Handle h) { Guard g; Element* e = get<Element>(h); return e ? H(e->transform) : 0; }
API Handle PdfImageElementGetImage(Handle h) { Guard g; Element* e = typed(h, ImageType); return e ? H(e->image) : 0; }
API Handle PdfImageMaskElementGetImageMask(Handle h) { Guard g; Element* e = typed(h, MaskType); return e ? H(e->mask) : 0; }
API Handle PdfImageMaskElementGetPaint(Handle h) { Guard g; Element* e = typed(h, MaskType); return e ? H(e->paint) : 0; }
API Handle PdfGroupElementGetGroup(Handle h) { Guard g; Element* e = typed(h, GroupType); return e ? H(e->group) : 0; }

API int PdfContentElementSetTransform(Handle h, Handle transform) {
    Guard g;
    Element* e = get<Element>(h);
    Transformation* t;
    if (!e || !arg(e->doc, transform, t)) return 0;
    e->transform = t;
    return 1;
}

API int PdfContentElementGetBoundingBox(Handle h, Rect* box) {
    Guard g;
    Element* e = get<Element>(h);
    if (!e) return 0;
    if (!box) return fail(IllegalArgument, "No rectangle.");
    const double* m = e->transform->m;
    double xs[2] = {e->box.left, e->box.right}, ys[2] = {e->box.bottom, e->box.top};
    for (int i = 0; i < 4; i++) {
        double x = xs[i & 1], y = ys[i >> 1];
        double u = m[0] * x + m[2] * y + m[4], v = m[1] * x + m[3] * y + m[5];
        if (i == 0) *box = {u, v, u, v};
        box->left = std::min(box->left, u), box->right = std::max(box->right, u);
        box->bottom = std::min(box->bottom, v), box->top = std::max(box->top, v);
    }
    return 1;
}

API Handle PdfDocumentCopyContentElement(Handle h, Handle contentElement) {
    Guard g;
    Doc* d = get<Doc>(h);
    Element* e = d ? get<Element>(contentElement) : nullptr;
    Copies copies;
    return e ? H(into(d, e, copies)) : 0;
}

// The group keeps its size and flags; its content is empty.
API Handle PdfDocumentCopyGroupElementWithoutContent(Handle h, Handle groupElement) {
    Guard g;
    Doc* d = get<Doc>(h);
    Element* e = d ? typed(groupElement, GroupType) : nullptr;
    if (!e) return 0;
    Element* c = element(d, GroupType, e->box, std::vector<double>(e->transform->m, e->transform->m + 6));
    c->group = group(d, e->group->size);
    c->group->isolated = e->group->isolated, c->group->knockout = e->group->knockout;
    return H(c);
}

// Content generation

API Handle PdfNewContentGenerator(Handle content, int prepend) {
    Guard g;
    Content* c = get<Content>(content);
    if (!c) return 0;
    Generator* gen = add(c->doc, new Generator());
    gen->content = c;
    gen->prepend = prepend;
    return H(gen);
}

API int PdfContentGeneratorSave(Handle h) {
    Guard g;
    Generator* gen = get<Generator>(h);
    if (gen) gen->saved.push_back(gen->ctm);
    return gen != nullptr;
}

API int PdfContentGeneratorRestore(Handle h) {
    Guard g;
    Generator* gen = get<Generator>(h);
    if (!gen) return 0;
    if (gen->saved.empty()) return fail(IllegalState, "Restore without a matching Save.");
    gen->ctm = gen->saved.back();
    gen->saved.pop_back();
    return 1;
}

API int PdfContentGeneratorTransform(Handle h, Handle transformation) {
    Guard g;
    Generator* gen = get<Generator>(h);
    Transformation* t;
    if (!gen || !arg(gen->doc, transformation, t)) return 0;
    gen->ctm = multiply(t->m, gen->ctm.data());
    return 1;
}

// Paints an element whose local box is placed by `placement` (then the CTM).
static Element* paint(Generator* gen, int type, Rect box, const std::vector<double>& placement = {1, 0, 0, 1, 0, 0}) {
    Element* e = element(gen->doc, type, box, multiply(placement.data(), gen->ctm.data()));
    gen->painted.push_back(e);
    return e;
}

// The unit square is scaled and moved onto the target rectangle.
static std::vector<double> onto(const Rect& r) { return {r.right - r.left, 0, 0, r.top - r.bottom, r.left, r.bottom}; }

API int PdfContentGeneratorPaintImage(Handle h, Handle image, const Rect* target) {
    Guard g;
    Generator* gen = get<Generator>(h);
    Image* i;
    if (!gen || !arg(gen->doc, image, i)) return 0;
    if (!target) return fail(IllegalArgument, "No target rectangle.");
    paint(gen, ImageType, {0, 0, 1, 1}, onto(*target))->image = i;
    return 1;
}

API int PdfContentGeneratorPaintImageMask(Handle h, Handle mask, const Rect* target, Handle paintHandle) {
    Guard g;
    Generator* gen = get<Generator>(h);
    ImageMask* m;
    Paint* p;
    if (!gen || !arg(gen->doc, mask, m) || !arg(gen->doc, paintHandle, p)) return 0;
    if (!target) return fail(IllegalArgument, "No target rectangle.");
    Element* e = paint(gen, MaskType, {0, 0, 1, 1}, onto(*target));
    e->mask = m, e->paint = p;
    return 1;
}

API int PdfContentGeneratorPaintPath(Handle h, Handle path, Handle fill, const StrokeParams* stroke, int intersectClipping) {
    Guard g;
    Generator* gen = get<Generator>(h);
    Path* p = gen ? get<Path>(path) : nullptr;
    Paint *f, *s = nullptr;
    if (!p || !arg(gen->doc, fill, f, true) || (stroke && !arg(gen->doc, stroke->paint, s))) return 0;
    if (!f && !stroke && !intersectClipping) return fail(IllegalArgument, "The path is neither filled, stroked nor clipped.");
    Rect box{};
    for (size_t i = 0; i < p->points.size(); i++) {
        Pt q = p->points[i];
        if (i == 0) box = {q.x, q.y, q.x, q.y};
        box = {std::min(box.left, q.x), std::min(box.bottom, q.y), std::max(box.right, q.x), std::max(box.top, q.y)};
    }
    paint(gen, PathType, box)->paint = f;
    return 1;
}

API int PdfContentGeneratorPaintText(Handle h, Handle text) {
    Guard g;
    Generator* gen = get<Generator>(h);
    Text* t;
    if (!gen || !arg(gen->doc, text, t)) return 0;
    paint(gen, TextType, {});
    return 1;
}

struct TransparencyParams { double alpha; int blendMode; };

// The group's box (0, 0, width, height) is scaled and moved onto the target rectangle.
API int PdfContentGeneratorPaintGroup(Handle h, Handle groupHandle, const Rect* target, const TransparencyParams* transparency) {
    Guard g;
    Generator* gen = get<Generator>(h);
    Group* gr;
    if (!gen || !arg(gen->doc, groupHandle, gr)) return 0;
    if (!target) return fail(IllegalArgument, "No target rectangle.");
    if (transparency && !(transparency->alpha >= 0 && transparency->alpha <= 1))
        return fail(IllegalArgument, "Alpha must be in [0, 1].");
    if (transparency && (transparency->blendMode < 0 || transparency->blendMode > 15))
        return fail(IllegalArgument, "Unknown blend mode.");
    std::vector<double> m = onto(*target);
    m[0] /= gr->size.width, m[3] /= gr->size.height;
    paint(gen, GroupType, {0, 0, gr->size.width, gr->size.height}, m)->group = gr;
    return 1;
}

API int PdfContentGeneratorPaintCodeW(Handle h, const char16_t* type, const char16_t* parameters, const char16_t* data, Handle paintHandle) {
    Guard g;
    Generator* gen = get<Generator>(h);
    Paint* p;
    if (!gen || !arg(gen->doc, paintHandle, p, true)) return 0;
    if (fromW(type).empty()) return fail(IllegalArgument, "The code's type is empty.");
    paint(gen, Plain, {})->paint = p;
    return 1;
}

// A copy of the element, placed by its Transform and then the CTM.
API int PdfContentGeneratorAppendContentElement(Handle h, Handle contentElement) {
    Guard g;
    Generator* gen = get<Generator>(h);
    Element* e;
    if (!gen || !arg(gen->doc, contentElement, e)) return 0;
    Copies copies;
    Element* c = into(gen->doc, e, copies);
    std::copy_n(multiply(e->transform->m, gen->ctm.data()).begin(), 6, c->transform->m);
    gen->painted.push_back(c);
    return 1;
}

// Content extraction

API Handle PdfNewContentExtractor(Handle content) {
    Guard g;
    Content* c = get<Content>(content);
    if (!c) return 0;
    Extractor* x = add(c->doc, new Extractor());
    x->content = c;
    return H(x);
}

API int PdfContentExtractorGetUngrouping(Handle h) { Guard g; Extractor* x = get<Extractor>(h); return x ? x->ungrouping : 0; }

API int PdfContentExtractorSetUngrouping(Handle h, int ungrouping) {
    Guard g;
    Extractor* x = get<Extractor>(h);
    if (!x) return 0;
    if (ungrouping & ~1) return fail(IllegalArgument, "Unknown ungrouping flags.");
    x->ungrouping = ungrouping;
    return 1;
}

// With ungrouping, group elements are replaced by their group's elements, placed by the composed
// transforms (m, null at the top); a group within itself stays a group element.
static void walk(Content* c, const double* m, bool ungroup, std::set<Group*>& open, std::vector<Element*>& out) {
    for (Element* e : c->elements) {
        std::vector<double> t = m ? multiply(e->transform->m, m) : std::vector<double>(e->transform->m, e->transform->m + 6);
        if (ungroup && e->type == GroupType && !open.count(e->group)) {
            open.insert(e->group);
            walk(e->group->content, t.data(), ungroup, open, out);
            open.erase(e->group);
        } else if (!m)
            out.push_back(e);
        else {
            Element* u = element(c->doc, e->type, e->box, t);
            u->image = e->image, u->mask = e->mask, u->paint = e->paint, u->group = e->group;
            out.push_back(u);
        }
    }
}

API Handle PdfContentExtractorGetIterator(Handle h) {
    Guard g;
    Extractor* x = get<Extractor>(h);
    if (!x) return 0;
    Iterator* i = add(x->doc, new Iterator());
    std::set<Group*> open;
    walk(x->content, nullptr, x->ungrouping, open, i->items);
    return H(i);
}

API int PdfContentExtractorIteratorMoveNext(Handle h) {
    Guard g;
    Iterator* i = get<Iterator>(h);
    if (!i || i->next > i->items.size()) return 0;
    return ++i->next <= i->items.size();
}

API Handle PdfContentExtractorIteratorGetValue(Handle h) {
    Guard g;
    Iterator* i = get<Iterator>(h);
    if (!i) return 0;
    if (i->next == 0 || i->next > i->items.size()) return fail(IllegalState, "The iterator is not on an element."), 0;
    return H(i->items[i->next - 1]);
}
