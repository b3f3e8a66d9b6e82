// Plain stand-in for the native PDF engine PdfToolboxAPI, which cannot be had here: an in-memory
// object model behind the C entry points that the TalvoDor.Pdf wrapper imports. Not the engine.
// This header holds the machinery every area shares: handles, the last error, the engine mutex,
// strings, streams, and the objects that more than one area uses.
#pragma once
#include <cstddef>
#include <cstdint>
#include <map>
#include <memory>
#include <mutex>
#include <string>
#include <vector>

#define API extern "C" __attribute__((visibility("default")))

typedef uintptr_t Handle;
typedef std::u16string ustr;

enum ErrorCode { Success = 0, Unknown = 1, IllegalArgument = 2, IllegalState = 3, NotFound = 4, Corrupt = 5,
                 Password = 6, UnsupportedFeature = 7, IO = 8, NoMatchingElement = 9 };

// The callbacks of the wrapper's NativeStreamDescriptor; read and write return (size_t)-1 on failure.
struct StreamDescriptor {
    size_t (*read)(void* stream, uint8_t* buffer, size_t size);
    size_t (*write)(void* stream, const uint8_t* buffer, size_t size);
    int (*seek)(void* stream, int64_t position);
    int64_t (*tell)(void* stream);
    int64_t (*length)(void* stream);
    void* stream;
};

struct Rect { double left, bottom, right, top; };
struct Pt { double x, y; };
struct Sz { double width, height; };

struct Doc;

// Every object has one handle for its life. Objects of a document are freed with it.
struct Obj {
    Handle id = 0;
    Doc* doc = nullptr;
    virtual ~Obj() {}
    // Objects that PdfClose frees return true; close() does their last work first.
    virtual bool closes() const { return false; }
    virtual bool close() { return true; }
};

struct Page : Obj { Sz size; };
struct Metadata : Obj { std::string xmp; };
struct ColorSpace : Obj {
    int components = 0;
    int device = -1;  // DeviceColorSpaceType, or -1 for an ICC colour space
    std::string profile;
};
struct Paint : Obj {
    ColorSpace* colorSpace = nullptr;
    std::vector<double> color;
    double alpha = 1;
    int blendMode = 0;
};
struct Path : Obj { std::vector<Pt> points; };
struct StrokeParams { Handle paint; double lineWidth; };  // the wrapper's StrokeParamsNative
struct FileReference : Obj {
    std::string data;
    ustr name, mediaType, description;
    bool hasDate = false;
    int date[9] = {};
};

struct Doc : Obj {
    bool created = false;
    StreamDescriptor out{};
    int conformance = 0;
    bool encrypted = false;            // written with, or opened through, an encryption record
    uint64_t userHash = 0, ownerHash = 0;
    bool hasOwner = false;
    int recordedPermissions = 0;
    int permissions = 0;               // what the opening password grants
    std::vector<Page*> pages;
    Metadata* metadata = nullptr;
    ColorSpace* outputIntent = nullptr;
    Obj* viewerSettings = nullptr;
    Obj* openDestination = nullptr;
    std::map<int, Obj*> singletons;    // lists and maps made once per document, by area-chosen key
    bool closes() const override { return true; }
    bool close() override;
};

// The engine mutex; every export takes it.
extern std::recursive_mutex engineMutex;

// Sets the calling thread's last error; fail returns false so callers can `return fail(...)`.
bool fail(ErrorCode code, const std::string& message);
void succeed();

// Locks the engine and sets Success; an export that fails overwrites it.
struct Guard {
    std::lock_guard<std::recursive_mutex> lock{engineMutex};
    Guard() { succeed(); }
};

// Registers an object (of a document, or of none) and gives it its handle.
Obj* registerObject(Obj* object);
template <class T> T* add(Doc* doc, T* object) {
    object->doc = doc;
    registerObject(object);
    return object;
}
inline Handle H(const Obj* o) { return o ? o->id : 0; }

// Finds a live object; a zero handle or a wrong kind is IllegalArgument, a stale one IllegalState.
Obj* lookup(Handle h);
template <class T> T* get(Handle h) {
    Obj* o = lookup(h);
    if (!o) return nullptr;
    T* t = dynamic_cast<T*>(o);
    if (!t) fail(IllegalArgument, "The handle is of another kind of object.");
    return t;
}
// An argument of a document's Create or Paint call: it must belong to that document. A zero handle
// is allowed where optional, and gives null. Returns false with the error set.
template <class T> bool arg(Doc* doc, Handle h, T*& out, bool optional = false) {
    out = nullptr;
    if (!h && optional) return true;
    out = get<T>(h);
    if (!out) return false;
    if (out->doc != doc) return fail(IllegalArgument, "The object belongs to another document.");
    return true;
}
// The singleton of a document under a key, made on first use.
template <class T> T* single(Doc* doc, int key) {
    Obj*& o = doc->singletons[key];
    if (!o) o = add(doc, new T());
    return static_cast<T*>(o);
}

// This document's copy of a colour space or paint of another document; its own are taken as they are.
ColorSpace* into(Doc* doc, ColorSpace* colorSpace);
Paint* into(Doc* doc, Paint* paint);

ustr fromW(const char16_t* s);
std::string utf8(const ustr& s);
// The string getter convention: the size needed with the terminator, written only if it fits.
size_t copyOut(const ustr& s, char16_t* buffer, size_t size);
bool readAll(const StreamDescriptor* stream, std::string& data);
bool writeAll(const StreamDescriptor& stream, const std::string& data);
