/*
 * Holds the text entries for one table cell in a list created on first access. Entries are drawn
 * in list order, and each is placed from its own justification, so entries with the same
 * justification land on the same point.
 */
using System.Collections.Generic;

namespace Syrofen.CanvasLibrary.Framework
{
    public class TableCellCanvasObject : ITableCellCanvasObject
    {
        #region Constructors
        #endregion

        #region public properties

        public IList<ITableCellDataObject> TableCellDataObjects
        {
            get
            {
                if (m_listTableCellDataObjects == null)
                {
                    m_listTableCellDataObjects = new List<ITableCellDataObject>();
                }
                return m_listTableCellDataObjects;
            }
        }

        public void AddTableCellDataObject(ITableCellDataObject tableCellDataObject)
        {
            TableCellDataObjects.Add(tableCellDataObject);
        }
        #endregion

        #region Private Fields

        private IList<ITableCellDataObject> m_listTableCellDataObjects;
        
        #endregion
    }
}
