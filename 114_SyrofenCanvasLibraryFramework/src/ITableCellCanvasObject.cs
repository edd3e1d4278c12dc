/*
 * A table cell that holds a list of data objects and accepts more of them one at a time.
 */
using System.Collections.Generic;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface ITableCellCanvasObject 
    {
        IList<ITableCellDataObject> TableCellDataObjects { get; }

        void AddTableCellDataObject(ITableCellDataObject tableCellDataObject);      
    }
}
