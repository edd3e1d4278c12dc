/*
 * Declares the image slots a list or tree can request, plus delegate signatures for image
 * selection requests and for checking whether a column is supported at a given position.
 */
namespace Syrofen.Framework.EditorModel
{
    public enum ImageIndexType
    {
        FlexTable,
        FlexTables,
        FlexTablesShared,
        FolderClosed,
        ReadOnlyFlexTable,
        FlexTableDisabled,
        UnavailableImageIndex
    }

    public delegate void ImageSelectionRequestedEventHandler(object aobject, ImageSelectionRequestedEventArgs e);

    public delegate bool IsFieldSupportedDelegate(int position,
        Syrofen.Framework.Manager.FlexTableColumnDefinition selectedColumn);
}
