// Plain stand-in for the native PDF engine PdfToolboxAPI (see core.hpp): form field nodes of
// every kind the wrapper creates, their names and flags, widgets, choice items, and the document's
// form field node map (insertion order, positions as iterators). Copying a node brings its names,
// flags and choice items, not its widgets. Nothing of this is written into the PDF.
#include "core.hpp"

namespace {  // the form structs are this file's own

enum { SubFormType = 1, GeneralTextType = 4, CombTextType = 5, CheckBoxType = 7, RadioButtonType = 8,
       ListBoxType = 10, ComboBoxType = 11 };
const int FormMapKey = 5;  // Doc::singletons key of the form field node map

struct Node : Obj {
    int type = 0;  // FormFieldNodeType
    ustr displayName, exportName;
    virtual Node* clone() const { return new Node(*this); }
};
struct Widget : Obj { Rect rect{}; };
struct WidgetList : Obj { std::vector<Widget*> widgets; };
struct Field : Node {
    bool readOnly = false, required = false, doNotExport = false;
    WidgetList* widgets = nullptr;
    Node* clone() const override { return new Field(*this); }
};
struct GeneralText : Field {
    bool multiline = false, password = false, doNotSpellCheck = false, doNotScroll = false;
    Node* clone() const override { return new GeneralText(*this); }
};
struct CombText : Field {
    int maxLength = 0;
    Node* clone() const override { return new CombText(*this); }
};
struct ChoiceField;
struct ChoiceItem : Obj {
    ustr displayName;
    ChoiceField* field = nullptr;
};
struct ChoiceItemList : Obj { std::vector<ChoiceItem*> items; };
struct ChoiceField : Field { std::vector<ChoiceItem*> items; };
struct ListBox : ChoiceField {
    bool allowMultiSelect = false;
    ChoiceItemList* chosenItems = nullptr;
    Node* clone() const override { return new ListBox(*this); }
};
struct ComboBox : ChoiceField {
    bool canEdit = false;
    ustr editableItemName;
    ChoiceItem* chosen = nullptr;
    Node* clone() const override { return new ComboBox(*this); }
};
struct FormMap : Obj { std::vector<std::pair<ustr, Node*>> entries; };

ChoiceItem* newItem(ChoiceField* f, const ustr& name) {
    ChoiceItem* item = add(f->doc, new ChoiceItem());
    item->displayName = name;
    item->field = f;
    f->items.push_back(item);
    return item;
}

// Registers a new node (or a copy of another document's node) in d with lists of its own; a copy's
// items are copied and its chosen item is the copy of the one chosen.
Handle attach(Doc* d, Node* n, int type) {
    add(d, n);
    n->type = type;
    if (Field* f = dynamic_cast<Field*>(n)) f->widgets = add(d, new WidgetList());
    if (ListBox* l = dynamic_cast<ListBox*>(n)) l->chosenItems = add(d, new ChoiceItemList());
    if (ChoiceField* c = dynamic_cast<ChoiceField*>(n)) {
        std::vector<ChoiceItem*> from;
        from.swap(c->items);
        ComboBox* combo = dynamic_cast<ComboBox*>(n);
        for (ChoiceItem* item : from) {
            ChoiceItem* copy = newItem(c, item->displayName);
            if (combo && combo->chosen == item) combo->chosen = copy;
        }
    }
    return H(n);
}

template <class T> Handle create(Handle h, int type) {
    Guard g;
    Doc* d = get<Doc>(h);
    return d ? attach(d, new T(), type) : 0;
}

FormMap* formMap(Handle h, int it = 0, bool position = false) {
    FormMap* m = get<FormMap>(h);
    if (m && position && (it < 0 || it >= (int)m->entries.size()))
        return fail(IllegalArgument, "The iterator is not a position of the map."), nullptr;
    return m;
}

int find(FormMap* m, const ustr& key) {
    for (size_t i = 0; i < m->entries.size(); i++)
        if (m->entries[i].first == key) return (int)i;
    return -1;
}

}  // namespace

API Handle PdfDocumentCreateSubForm(Handle h) { return create<Node>(h, SubFormType); }
API Handle PdfDocumentCreateGeneralTextField(Handle h) { return create<GeneralText>(h, GeneralTextType); }
API Handle PdfDocumentCreateCheckBoxField(Handle h) { return create<Field>(h, CheckBoxType); }
API Handle PdfDocumentCreateRadioButtonField(Handle h) { return create<Field>(h, RadioButtonType); }
API Handle PdfDocumentCreateListBoxField(Handle h) { return create<ListBox>(h, ListBoxType); }
API Handle PdfDocumentCreateComboBoxField(Handle h) { return create<ComboBox>(h, ComboBoxType); }

API Handle PdfDocumentCreateCombTextField(Handle h, int maxLength) {
    Guard g;
    Doc* d = get<Doc>(h);
    if (!d) return 0;
    if (maxLength <= 0) return fail(IllegalArgument, "The maximum length must be above zero."), 0;
    CombText* f = new CombText();
    f->maxLength = maxLength;
    return attach(d, f, CombTextType);
}

// The node may be of any document; the copy is this document's.
API Handle PdfDocumentCopyFormFieldNode(Handle h, Handle node) {
    Guard g;
    Doc* d = get<Doc>(h);
    Node* n = d ? get<Node>(node) : nullptr;
    return n ? attach(d, n->clone(), n->type) : 0;
}

API Handle PdfDocumentGetFormFields(Handle h) {
    Guard g;
    Doc* d = get<Doc>(h);
    return d ? H(single<FormMap>(d, FormMapKey)) : 0;
}

API int PdfFormFieldNodeGetType(Handle h) {
    Guard g;
    Node* n = get<Node>(h);
    return n ? n->type : -1;
}

// The field codes are the node codes less two (FormField is 0).
API int PdfFormFieldGetType(Handle h) {
    Guard g;
    Field* f = get<Field>(h);
    return f ? f->type - 2 : -1;
}

#define NAME(Prefix, Type, Name, member)                                             \
    API size_t Prefix##Get##Name##W(Handle h, char16_t* buffer, size_t size) {       \
        Guard g;                                                                     \
        Type* o = get<Type>(h);                                                      \
        return o ? copyOut(o->member, buffer, size) : 0;                             \
    }                                                                                \
    API int Prefix##Set##Name##W(Handle h, const char16_t* value) {                  \
        Guard g;                                                                     \
        Type* o = get<Type>(h);                                                      \
        if (!o) return 0;                                                            \
        o->member = fromW(value);                                                    \
        return 1;                                                                    \
    }
NAME(PdfFormFieldNode, Node, DisplayName, displayName)
NAME(PdfFormFieldNode, Node, ExportName, exportName)
NAME(PdfComboBoxField, ComboBox, EditableItemName, editableItemName)

// A false flag is returned with Success.
#define FLAG(Prefix, Type, Name, member)                                             \
    API int Prefix##Get##Name(Handle h) {                                            \
        Guard g;                                                                     \
        Type* o = get<Type>(h);                                                      \
        return o && o->member;                                                       \
    }                                                                                \
    API int Prefix##Set##Name(Handle h, int value) {                                 \
        Guard g;                                                                     \
        Type* o = get<Type>(h);                                                      \
        if (!o) return 0;                                                            \
        o->member = value != 0;                                                      \
        return 1;                                                                    \
    }
FLAG(PdfFormField, Field, ReadOnly, readOnly)
FLAG(PdfFormField, Field, Required, required)
FLAG(PdfFormField, Field, DoNotExport, doNotExport)
FLAG(PdfGeneralTextField, GeneralText, Multiline, multiline)
FLAG(PdfGeneralTextField, GeneralText, Password, password)
FLAG(PdfGeneralTextField, GeneralText, DoNotSpellCheck, doNotSpellCheck)
FLAG(PdfGeneralTextField, GeneralText, DoNotScroll, doNotScroll)
FLAG(PdfComboBoxField, ComboBox, CanEdit, canEdit)
FLAG(PdfListBoxField, ListBox, AllowMultiSelect, allowMultiSelect)

API Handle PdfFormFieldGetWidgets(Handle h) {
    Guard g;
    Field* f = get<Field>(h);
    return f ? H(f->widgets) : 0;
}

API Handle PdfFormFieldAddNewWidget(Handle h, const Rect* r) {
    Guard g;
    Field* f = get<Field>(h);
    if (!f) return 0;
    if (!r || !(r->left < r->right) || !(r->bottom < r->top))
        return fail(IllegalArgument, "The lower left corner must be below and left of the upper right."), 0;
    Widget* w = add(f->doc, new Widget());
    w->rect = *r;
    f->widgets->widgets.push_back(w);
    return H(w);
}

API Handle PdfChoiceFieldAddNewItemW(Handle h, const char16_t* displayName) {
    Guard g;
    ChoiceField* f = get<ChoiceField>(h);
    return f ? H(newItem(f, fromW(displayName))) : 0;
}

// Zero with Success when no item is chosen.
API Handle PdfComboBoxFieldGetChosenItem(Handle h) {
    Guard g;
    ComboBox* f = get<ComboBox>(h);
    return f ? H(f->chosen) : 0;
}

// A zero item clears the choice; an item of another field is IllegalArgument.
API int PdfComboBoxFieldSetChosenItem(Handle h, Handle item) {
    Guard g;
    ComboBox* f = get<ComboBox>(h);
    ChoiceItem* i = nullptr;
    if (!f || (item && !(i = get<ChoiceItem>(item)))) return 0;
    if (i && i->field != f) return fail(IllegalArgument, "The item is not one of this field's."), 0;
    f->chosen = i;
    return 1;
}

API Handle PdfListBoxFieldGetChosenItems(Handle h) {
    Guard g;
    ListBox* f = get<ListBox>(h);
    return f ? H(f->chosenItems) : 0;
}

// Zero with Success when no key is the identifier.
API Handle PdfFormFieldNodeMapLookupW(Handle h, const char16_t* identifier) {
    Guard g;
    FormMap* m = formMap(h);
    if (!m) return 0;
    int it = find(m, fromW(identifier));
    return it < 0 ? 0 : H(m->entries[it].second);
}

API int PdfFormFieldNodeMapGetSize(Handle h) {
    Guard g;
    FormMap* m = formMap(h);
    return m ? (int)m->entries.size() : -1;
}

API int PdfFormFieldNodeMapGetBegin(Handle h) {
    Guard g;
    return formMap(h) ? 0 : -1;
}

API int PdfFormFieldNodeMapGetEnd(Handle h) { return PdfFormFieldNodeMapGetSize(h); }

API int PdfFormFieldNodeMapGetNext(Handle h, int it) {
    Guard g;
    return formMap(h, it, true) ? it + 1 : -1;
}

// -1 with NoMatchingElement when the key is missing.
API int PdfFormFieldNodeMapGet(Handle h, const char16_t* key) {
    Guard g;
    FormMap* m = formMap(h);
    if (!m) return -1;
    if (!key) return fail(IllegalArgument, "The key is null."), -1;
    int it = find(m, key);
    if (it < 0) fail(NoMatchingElement, "The map has no such key.");
    return it;
}

API size_t PdfFormFieldNodeMapGetKey(Handle h, int it, char16_t* buffer, size_t size) {
    Guard g;
    FormMap* m = formMap(h, it, true);
    return m ? copyOut(m->entries[it].first, buffer, size) : 0;
}

API Handle PdfFormFieldNodeMapGetValue(Handle h, int it) {
    Guard g;
    FormMap* m = formMap(h, it, true);
    return m ? H(m->entries[it].second) : 0;
}

// A key already there keeps its place and takes the new node.
API int PdfFormFieldNodeMapSet(Handle h, const char16_t* key, Handle node) {
    Guard g;
    FormMap* m = formMap(h);
    Node* n = nullptr;
    if (!m || !arg(m->doc, node, n)) return 0;
    if (!key) return fail(IllegalArgument, "The key is null."), 0;
    int it = find(m, key);
    if (it < 0) m->entries.emplace_back(key, n);
    else m->entries[it].second = n;
    return 1;
}
