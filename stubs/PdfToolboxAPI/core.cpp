// Plain stand-in for the native PDF engine PdfToolboxAPI (see core.hpp): the handle registry, the
// last error, PdfInitialize, PdfClose, strings and streams.
#include "core.hpp"

std::recursive_mutex engineMutex;

static thread_local ErrorCode lastError = Success;
static thread_local ustr lastMessage;
static std::map<Handle, std::unique_ptr<Obj>> registry;
static Handle lastHandle = 0;

bool fail(ErrorCode code, const std::string& message) {
    lastError = code;
    lastMessage.assign(message.begin(), message.end());
    return false;
}

void succeed() {
    lastError = Success;
    lastMessage.clear();
}

Obj* registerObject(Obj* object) {
    object->id = ++lastHandle;
    registry[object->id].reset(object);
    return object;
}

Obj* lookup(Handle h) {
    if (!h) return fail(IllegalArgument, "The handle is null."), nullptr;
    auto it = registry.find(h);
    if (it == registry.end()) {
        if (h <= lastHandle) return fail(IllegalState, "The object has been closed."), nullptr;
        return fail(IllegalArgument, "The handle is not the engine's."), nullptr;
    }
    return it->second.get();
}

ustr fromW(const char16_t* s) { return s ? ustr(s) : ustr(); }

std::string utf8(const ustr& s) {
    std::string out;
    for (size_t i = 0; i < s.size(); i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < s.size()) c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) out += char(c);
        else if (c < 0x800) out += char(0xC0 | c >> 6), out += char(0x80 | (c & 63));
        else if (c < 0x10000) out += char(0xE0 | c >> 12), out += char(0x80 | (c >> 6 & 63)), out += char(0x80 | (c & 63));
        else out += char(0xF0 | c >> 18), out += char(0x80 | (c >> 12 & 63)), out += char(0x80 | (c >> 6 & 63)), out += char(0x80 | (c & 63));
    }
    return out;
}

size_t copyOut(const ustr& s, char16_t* buffer, size_t size) {
    if (buffer && size >= s.size() + 1) std::copy(s.c_str(), s.c_str() + s.size() + 1, buffer);
    return s.size() + 1;
}

bool readAll(const StreamDescriptor* stream, std::string& data) {
    if (!stream || !stream->read) return fail(IllegalArgument, "No stream.");
    if (stream->seek) stream->seek(stream->stream, 0);
    uint8_t buffer[65536];
    for (;;) {
        size_t n = stream->read(stream->stream, buffer, sizeof buffer);
        if (n == (size_t)-1) return fail(IO, "The stream could not be read.");
        if (n == 0) return true;
        data.append((const char*)buffer, n);
    }
}

bool writeAll(const StreamDescriptor& stream, const std::string& data) {
    if (!stream.write) return fail(IO, "The stream cannot be written.");
    size_t n = stream.write(stream.stream, (const uint8_t*)data.data(), data.size());
    if (n != data.size()) return fail(IO, "The stream could not be written.");
    return true;
}

API int PdfInitialize() {
    Guard g;
    return 1;
}

API ErrorCode PdfGetLastError() { return lastError; }

API size_t PdfGetLastErrorMessageW(char16_t* buffer, size_t size) { return copyOut(lastMessage, buffer, size); }

// A document is written (if created) and freed with all it owns; a content generator commits its
// elements; an extractor or iterator is freed; anything else stays, and the call succeeds.
API int PdfClose(Handle h) {
    Guard g;
    if (!h) return 1;
    Obj* o = lookup(h);
    if (!o) return 0;
    if (!o->closes()) return 1;
    bool ok = o->close();
    if (Doc* d = dynamic_cast<Doc*>(o)) {
        for (auto it = registry.begin(); it != registry.end();)
            it = it->second->doc == d && it->second.get() != d ? registry.erase(it) : std::next(it);
    }
    registry.erase(h);
    return ok;
}
