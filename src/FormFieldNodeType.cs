/*
 * Kinds of form field node, numbered from 0 with Unknown first and ComboBoxField last at 11.
 */
namespace TalvoDor.Pdf
{
    public enum FormFieldNodeType
    {
        Unknown,
        SubForm,
        FormField,
        TextField,
        GeneralTextField,
        CombTextField,
        PushButtonField,
        CheckBoxField,
        RadioButtonField,
        ChoiceField,
        ListBoxField,
        ComboBoxField,
    }
}
