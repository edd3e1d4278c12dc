namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// The values are distinct bits, so several changes can be combined in one value with a bitwise
    /// OR.
    /// </summary>
    public enum ListViewItemAttributeChangeType
    {
        None = 0x00,
        CheckChanged = 0x01,
        ImageChanged = 0x02,
        LabelChanged = 0x04,
        FieldsChanged = 0x08, Checked = CheckChanged, Image = ImageChanged, Label = LabelChanged, SubItem = FieldsChanged,
        // Other names the mapping part (173) uses.
        RowImage = ImageChanged, Text = LabelChanged,
        Add = 9,
    }
}
