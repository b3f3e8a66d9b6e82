// Plain stand-in for the native PDF engine PdfToolboxAPI (see core.hpp): fonts from a TrueType or
// OpenType file's data, or installed fonts found through fontconfig, read with FreeType for their
// PostScript name, italic angle (post table), ascent, descent, cap height and char widths in
// 1/1000 em. Embedding is only recorded.
#include "core.hpp"
#include <algorithm>
#include <fstream>
#include <sstream>
#include <strings.h>
#include <ft2build.h>
#include FT_FREETYPE_H
#include FT_TRUETYPE_TABLES_H
#include FT_ADVANCES_H
#include <fontconfig/fontconfig.h>

struct Font : Obj {
    std::string data;  // FreeType reads the face from this memory, so it lives as long as the face
    FT_Face face = nullptr;
    bool embedded = false;
    ~Font() override {
        if (face) FT_Done_Face(face);
    }
    double em(long units) const { return units * 1000.0 / face->units_per_EM; }
};

// Makes a document's font from font data; not a font → Corrupt.
static Handle makeFont(Doc* d, std::string&& data, long index, bool embedded) {
    static FT_Library library = nullptr;
    if (!library && FT_Init_FreeType(&library)) return fail(Unknown, "FreeType could not be started."), 0;
    Font* f = new Font();
    f->data = std::move(data);
    f->embedded = embedded;
    if (FT_New_Memory_Face(library, (const FT_Byte*)f->data.data(), (FT_Long)f->data.size(), index, &f->face) ||
        !FT_IS_SCALABLE(f->face) || !f->face->units_per_EM) {
        delete f;
        return fail(Corrupt, "The data is not a TrueType or OpenType font."), 0;
    }
    return H(add(d, f));
}

API Handle PdfDocumentCreateFont(Handle h, const StreamDescriptor* stream, int embedded) {
    Guard g;
    Doc* d = get<Doc>(h);
    std::string data;
    if (!d || !readAll(stream, data)) return 0;
    return makeFont(d, std::move(data), 0, embedded);
}

// True when one of the pattern's values of the property equals the text, ignoring case.
static bool has(FcPattern* p, const char* property, const std::string& text) {
    FcChar8* value;
    for (int i = 0; FcPatternGetString(p, property, i, &value) == FcResultMatch; i++)
        if (!strcasecmp((const char*)value, text.c_str())) return true;
    return false;
}

// The installed font fontconfig matches to the family and style (empty: any); its family, and its
// style if one was asked, must be the ones asked, else NotFound.
API Handle PdfDocumentCreateSystemFontW(Handle h, const char16_t* family, const char16_t* style, int embedded) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d) return 0;
    std::string name = utf8(fromW(family)), styleName = utf8(fromW(style));
    FcPattern* pattern = FcPatternCreate();
    FcPatternAddString(pattern, FC_FAMILY, (const FcChar8*)name.c_str());
    if (!styleName.empty()) FcPatternAddString(pattern, FC_STYLE, (const FcChar8*)styleName.c_str());
    FcConfigSubstitute(nullptr, pattern, FcMatchPattern);
    FcDefaultSubstitute(pattern);
    FcResult result;
    FcPattern* match = FcFontMatch(nullptr, pattern, &result);
    FcPatternDestroy(pattern);
    FcChar8* file = nullptr;
    int index = 0;
    bool found = match && has(match, FC_FAMILY, name) && (styleName.empty() || has(match, FC_STYLE, styleName)) &&
                 FcPatternGetString(match, FC_FILE, 0, &file) == FcResultMatch;
    std::string path = found ? (const char*)file : "";
    if (found) FcPatternGetInteger(match, FC_INDEX, 0, &index);
    if (match) FcPatternDestroy(match);
    if (!found) return fail(NotFound, "No installed font matches \"" + name + "\" \"" + styleName + "\"."), 0;
    std::ifstream in(path, std::ios::binary);
    std::stringstream data;
    data << in.rdbuf();
    if (!in) return fail(IO, "The font file " + path + " could not be read."), 0;
    return makeFont(d, data.str(), index, embedded);
}

API size_t PdfFontGetBaseFontW(Handle h, char16_t* buffer, size_t size) {
    Guard g;
    Font* f = get<Font>(h);
    if (!f) return 0;
    const char* name = FT_Get_Postscript_Name(f->face);
    std::string s = name ? name : f->face->family_name ? f->face->family_name : "";
    if (!name) s.erase(std::remove(s.begin(), s.end(), ' '), s.end());
    return copyOut(ustr(s.begin(), s.end()), buffer, size);
}

// Degrees counter-clockwise from the vertical, 0 for upright fonts and fonts without a post table.
API double PdfFontGetItalicAngle(Handle h) {
    Guard g;
    Font* f = get<Font>(h);
    if (!f) return 0;
    auto post = (TT_Postscript*)FT_Get_Sfnt_Table(f->face, FT_SFNT_POST);
    return post ? post->italicAngle / 65536.0 : 0;
}

API double PdfFontGetAscent(Handle h) {
    Guard g;
    Font* f = get<Font>(h);
    return f ? f->em(f->face->ascender) : 0;
}

API double PdfFontGetDescent(Handle h) {
    Guard g;
    Font* f = get<Font>(h);
    return f ? f->em(f->face->descender) : 0;
}

// From the OS/2 table (version 2 and later); otherwise the top of the 'H' glyph; otherwise the ascent.
API double PdfFontGetCapHeight(Handle h) {
    Guard g;
    Font* f = get<Font>(h);
    if (!f) return 0;
    auto os2 = (TT_OS2*)FT_Get_Sfnt_Table(f->face, FT_SFNT_OS2);
    if (os2 && os2->version >= 2 && os2->sCapHeight > 0) return f->em(os2->sCapHeight);
    FT_UInt glyph = FT_Get_Char_Index(f->face, 'H');
    if (glyph && !FT_Load_Glyph(f->face, glyph, FT_LOAD_NO_SCALE)) return f->em(f->face->glyph->metrics.horiBearingY);
    return f->em(f->face->ascender);
}

// The advance of the character's glyph; a character the font lacks gets the .notdef glyph's.
API double PdfFontGetCharWidth(Handle h, int character) {
    Guard g;
    Font* f = get<Font>(h);
    if (!f) return 0;
    if (character < 0) return fail(IllegalArgument, "The character is negative."), 0;
    FT_Fixed advance;
    if (FT_Get_Advance(f->face, FT_Get_Char_Index(f->face, character), FT_LOAD_NO_SCALE, &advance))
        return fail(Corrupt, "The glyph's width could not be read."), 0;
    return f->em(advance);
}
