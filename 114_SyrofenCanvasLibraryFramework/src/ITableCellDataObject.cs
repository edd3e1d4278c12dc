/*
 * One piece of cell text with a horizontal justification and a vertical flag, each read-only with
 * its own update method.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public interface ITableCellDataObject
    {
        string Text { get; }
        void UpdateText(string text);
        HorizontalJustification HorizontalJustification { get; }
        void UpdateHorizontalJustification(HorizontalJustification justification);
        bool IsVertical { get; }
        void UpdateIsVertical(bool isVerticlal);
    }
}
