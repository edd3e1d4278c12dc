/*
 * Void callback that takes a checked flag and an integer DTM id.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Components.DTM
{
    public delegate void ShowDTMLineDeleage(bool isChecked, int dtmID);
}
