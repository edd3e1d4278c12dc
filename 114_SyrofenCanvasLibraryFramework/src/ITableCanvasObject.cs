/*
 * A table canvas object built from row objects, column objects and cell data placed by row and
 * column. It has a position, a size, annotation text colors and visibility, and a right-to-left
 * flag.
 */
using System.Drawing;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ITableCanvasObject
    public interface ITableCanvasObject : ICanvasObject, IStorageAtom, INamable
    {
        void AddTableRowCanvasObjects(ITableRowCanvasObject tableRowCanvasObject);
        void AddTableColumnCanvasObjects(ITableColumnCanvasObject columnRowCanvasObject);
        void UpdateGeometryPoint(GeometryPoint point);
        /// <summary>
        /// The color and visibility updates take nullable values.
        /// </summary>
        void UpdateAnnotationTextColor(DrawingColor? color);
        void UpdateAnnotationLabelTextColor(DrawingColor? color);
        void UpdateAnnotationTextIsVisible(bool? isVisible);
        void UpdateAnnotationLabelTextIsVisible(bool? isVisible);
        void Clear();
        void AddTableCellDataObject(int row, int column, ITableCellDataObject tableCellDataObject);
        void UpdateShouldDrawRightToLeft(bool shouldDrawRightToLeft);
        int Rows { get; }
        int Columns { get; }
        double Width { get; }
        double Height { get; }
        GeometryPoint Point { get; }
    }
    #endregion
}
