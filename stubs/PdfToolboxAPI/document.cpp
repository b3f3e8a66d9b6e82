// Plain stand-in for the native PDF engine PdfToolboxAPI (see core.hpp): opening and creating
// documents, their pages, conformance and permissions, and writing a created document on close.
// It does not parse an opened file's body, and its encryption record is its own, not PDF's.
#include "core.hpp"
#include <cstdio>
#include <cstring>

enum { Pdf10 = 1, Pdf17 = 8, Pdf20 = 9, PdfA1B = 10, PdfA1A = 11, PdfA3A = 17 };
static const int AllPermissions = 4 | 8 | 16 | 32 | 256 | 512 | 1024 | 2048;
static const char* RecordKey = "/TalvoDorEncryption";
static const char* ConformanceKey = "/TalvoDorConformance";

struct EncryptionParams {
    const char16_t* userPassword;
    size_t sizeOfUserPassword;
    const char16_t* ownerPassword;
    size_t sizeOfOwnerPassword;
    int permissions;
};

static uint64_t passwordHash(const ustr& password) {
    uint64_t h = 1469598103934665603ull;
    for (char16_t c : u"TalvoDor.Pdf:" + password) h = (h ^ c) * 1099511628211ull;
    return h;
}

static std::string version(int conformance) {
    if (conformance <= Pdf17) return "1." + std::to_string(conformance - Pdf10);
    if (conformance == Pdf20) return "2.0";
    return conformance <= PdfA1A ? "1.4" : "1.7";
}

static std::string format(const char* f, double a, double b = 0) {
    char buffer[64];
    snprintf(buffer, sizeof buffer, f, a, b);
    return buffer;
}

// A minimal PDF: catalog, page tree, one page object per page, the XMP as /Metadata, and the
// encryption record and a PDF/A conformance's code as private trailer entries.
bool Doc::close() {
    if (!created) return true;
    std::string pdf = "%PDF-" + version(conformance) + "\n%\xE2\xE3\xCF\xD3\n";
    std::vector<size_t> offsets;
    auto object = [&](const std::string& body) {
        offsets.push_back(pdf.size());
        pdf += std::to_string(offsets.size()) + " 0 obj\n" + body + "\nendobj\n";
    };
    int firstPage = metadata ? 4 : 3;
    std::string kids;
    for (size_t i = 0; i < pages.size(); i++) kids += std::to_string(firstPage + i) + " 0 R ";
    object(std::string("<< /Type /Catalog /Pages 2 0 R") + (metadata ? " /Metadata 3 0 R" : "") + " >>");
    object("<< /Type /Pages /Kids [" + kids + "] /Count " + std::to_string(pages.size()) + " >>");
    if (metadata)
        object("<< /Type /Metadata /Subtype /XML /Length " + std::to_string(metadata->xmp.size()) + " >>\nstream\n" +
               metadata->xmp + "\nendstream");
    for (Page* p : pages)
        object("<< /Type /Page /Parent 2 0 R /Resources << >> /MediaBox [0 0 " +
               format("%g %g", p->size.width, p->size.height) + "] >>");
    size_t xref = pdf.size();
    pdf += "xref\n0 " + std::to_string(offsets.size() + 1) + "\n0000000000 65535 f \n";
    for (size_t offset : offsets) pdf += format("%010.0f 00000 n \n", (double)offset);
    pdf += "trailer\n<< /Size " + std::to_string(offsets.size() + 1) + " /Root 1 0 R";
    if (conformance >= PdfA1B) pdf += " " + std::string(ConformanceKey) + " " + std::to_string(conformance);
    if (encrypted) {
        char record[128];
        snprintf(record, sizeof record, " %s << /U <%016llx> /O <%016llx> /P %d >>", RecordKey,
                 (unsigned long long)userHash, (unsigned long long)(hasOwner ? ownerHash : 0), recordedPermissions);
        pdf += record;
    }
    pdf += " >>\nstartxref\n" + std::to_string(xref) + "\n%%EOF\n";
    return writeAll(out, pdf);
}

API Handle PdfDocumentOpenW(const StreamDescriptor* stream, const char16_t* password) {
    Guard g;
    std::string data;
    if (!readAll(stream, data)) return 0;
    int major, minor;
    if (data.compare(0, 5, "%PDF-") != 0 || sscanf(data.c_str() + 5, "%1d.%1d", &major, &minor) != 2 ||
        !((major == 1 && minor <= 7) || (major == 2 && minor == 0)))
        return fail(Corrupt, "The stream is not a PDF document."), 0;
    Doc* d = new Doc();
    d->conformance = major == 2 ? Pdf20 : Pdf10 + minor;
    size_t at = data.rfind(ConformanceKey);
    int pdfa;
    if (at != std::string::npos && sscanf(data.c_str() + at + strlen(ConformanceKey), " %d", &pdfa) == 1 &&
        pdfa >= PdfA1B && pdfa <= PdfA3A)
        d->conformance = pdfa;
    at = data.rfind(RecordKey);
    if (at != std::string::npos) {
        unsigned long long u, o;
        if (sscanf(data.c_str() + at + strlen(RecordKey), " << /U <%llx> /O <%llx> /P %d", &u, &o,
                   &d->recordedPermissions) != 3) {
            delete d;
            return fail(Corrupt, "The encryption record is damaged."), 0;
        }
        uint64_t h = passwordHash(fromW(password));
        d->encrypted = true;
        if (o && h == o) d->permissions = AllPermissions;
        else if (h == u) d->permissions = d->recordedPermissions;
        else {
            delete d;
            return fail(Password, "The password is wrong."), 0;
        }
    }
    return H(add<Doc>(nullptr, d));
}

API Handle PdfDocumentCreateW(const StreamDescriptor* stream, int conformance, const EncryptionParams* encryption) {
    Guard g;
    if (!stream || !stream->write) return fail(IllegalArgument, "No stream."), 0;
    if (conformance < Pdf10 || conformance > PdfA3A) return fail(IllegalArgument, "Unknown conformance."), 0;
    Doc* d = new Doc();
    d->created = true;
    d->out = *stream;
    d->conformance = conformance;
    if (encryption) {
        d->encrypted = true;
        ustr user(encryption->userPassword ? encryption->userPassword : u"", encryption->sizeOfUserPassword);
        ustr owner(encryption->ownerPassword ? encryption->ownerPassword : u"", encryption->sizeOfOwnerPassword);
        d->userHash = passwordHash(user);
        d->hasOwner = !owner.empty();
        d->ownerHash = passwordHash(owner);
        d->recordedPermissions = d->permissions = encryption->permissions;
    }
    return H(add<Doc>(nullptr, d));
}

API int PdfDocumentGetConformance(Handle h) {
    Guard g;
    Doc* d = get<Doc>(h);
    return d ? d->conformance : 0;
}

// False with Success when the document carries no encryption record.
API int PdfDocumentGetPermissions(Handle h, int* permissions) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d || !d->encrypted) return 0;
    *permissions = d->permissions;
    return 1;
}

API Handle PdfDocumentCreatePage(Handle h, const Sz* size) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d) return 0;
    if (!size || !(size->width > 0) || !(size->height > 0)) return fail(IllegalArgument, "The page size must be above zero."), 0;
    Page* p = add(d, new Page());
    p->size = *size;
    d->pages.push_back(p);
    return H(p);
}
