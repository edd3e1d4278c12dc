/*
 * Base class for the columns of an element-results table. Each column wraps a domain field and
 * shares a parent DataTable whose rows carry an "ElementID" value. Row indexes are translated to
 * those element ids before the wrapped field is asked. Identity properties and their setters pass
 * straight through to the wrapped field, so renaming or relabelling here changes the shared field
 * itself. Only ColumnWidth is held locally.
 */
using System.Collections;
using System.Data;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Domain
{
    public abstract class ElementResultsCollectionFieldBase : IElementResultsCollectionField
    {
        #region fields
        private DataTable m_parentTable;
        private IField m_field;
        private int m_intColumnWidth;
        #endregion

        #region constructors
        public ElementResultsCollectionFieldBase(DataTable parentTable, IField field, int columnWidth)
        {
            m_parentTable = parentTable;
            m_field = field;
            m_intColumnWidth = columnWidth;
        }
        #endregion

        #region methods overridden from IField
        public virtual object GetValue(int id)
        {
            // The id is a row index, not an element id. Example: if row 3 holds ElementID 42,
            // GetValue(3) returns Field.GetValue(42).
            return Field.GetValue(ElementIdAt(id));
        }

        public virtual IDictionary GetValues(HmIDCollection ids)
        {
            // elementIds is built in the same order as ids, so position i pairs each row index
            // with its element id.
            HmIDCollection elementIds = ElementIdsAt(ids);
            IDictionary values = Field.GetValues(elementIds);
            IDictionary result = new Hashtable(ids.Count);
            for (int i = 0; i < ids.Count; i++)
            {
                // Rows whose element has no entry in the wrapped field's values are left out of
                // the result instead of being mapped to null.
                if (values.Contains(elementIds[i]))
                {
                    // The result is keyed by the caller's row index. Example: ids [0, 2] with
                    // element ids [42, 57] give {0: value of 42, 2: value of 57}.
                    result[ids[i]] = values[elementIds[i]];
                }
            }
            return result;
        }

        public virtual IDictionary GetValues()
        {
            // No row translation happens here; the dictionary is keyed exactly as the wrapped
            // field keys it.
            return Field.GetValues();
        }
        #endregion

        #region properties overridden from IField
        public int Id
        {
            get
            {
                return Field.Id;
            }
        }

        public string Notes
        {
            get
            {
                return Field.Notes;
            }
            set
            {
                // This writes through to the wrapped field, which other users of that field also
                // see.
                Field.Notes = value;
            }
        }

        public string Name
        {
            get
            {
                return Field.Name;
            }
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return Field.FieldDataType;
            }
        }

        public string Label
        {
            get
            {
                return Field.Label;
            }
            set
            {
                Field.Label = value;
            } 
        }

        public string Category
        {
            get
            {
                return Field.Category;
            }
            set
            {
                Field.Category = value;
            }
        }
        #endregion

        #region local properties
        public int ColumnWidth
        {
            get
            {
                return m_intColumnWidth;
            }
            set
            {
                m_intColumnWidth = value;
            }
        }
        #endregion

        #region local methods
        protected int ElementIdAt(int index)
        {
            // The DataRowCollection indexer throws IndexOutOfRangeException for an index outside
            // the table. The cast throws if the ElementID cell is not a boxed int, for example
            // DBNull.
            return (int)(ParentTable.Rows[index]["ElementID"]);
        }

        protected HmIDCollection ElementIdsAt(HmIDCollection ids)
        {
            // The output keeps the input order and any duplicates, which GetValues depends on to
            // pair positions.
            HmIDCollection returnMe = new HmIDCollection(ids.Count);
            for (int i = 0; i < ids.Count; i++)
            {
                returnMe.Add(ElementIdAt(ids[i]));
            }

            return returnMe;
        }
        #endregion

        #region  properties
        protected DataTable ParentTable
        {
            get
            {
                return m_parentTable;
            }
        }

        protected IField Field
        {
            get
            {
                return m_field;
            }
        }
        #endregion
    }
}
