/*
 * Holds one row of external data as a list of strings, one per linked field. The strings are added
 * in the order SyncFieldLinkIn is called and are read back by position. ResetFields empties the
 * row before it is synced again.
 */
using System.Collections.Generic;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;


namespace Syrofen.ModelBuilder
{
    internal class CustomerExtDElement : ElementListManagerElementBase
    {
        /// <summary>
        /// m_ID is what ID and ElementID return. Only ElementID writes it, because the ID setter
        /// forwards to the base class instead.
        /// </summary>
        private int m_ID;
        private List<string> m_privateFieldStrings;
        private string m_label;

        public CustomerExtDElement(int id, IElementListManager manager) :
            base(id, manager)
        {
            m_privateFieldStrings = new List<string>();
        }

        public override string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public override int ID
        {
            get { return m_ID; }
            protected set
            {
                base.ID = value;
            }
        }
        public int ElementID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public string Name
        {
            get
            {
                return "CustomerExtDataElement";
            }
        }

        public void SyncFieldLinkIn(HmExternalFieldLink aflink, IDatabaseRecordAccessor databaseAccessor)
        {
            object result = databaseAccessor.GetFieldValue(aflink.Field);
            // Each call appends one column, so column indexes follow call order. A null field
            // value would make ToString throw.
            m_privateFieldStrings.Add(result.ToString()); 
        }

        public void ResetFields()
        {
            m_privateFieldStrings.Clear();
        }

        public string GetStringAtColumn(int col)
        {
            // Columns past the end give the empty NA value rather than throwing. For example, with
            // 3 strings, col 3 returns string.Empty. A negative col is not caught here and makes
            // the list indexer throw.
            if (col >= m_privateFieldStrings.Count)
            {
                return this.NAFieldValue;
            }
            return m_privateFieldStrings[col];
        }

        public int GetColCount()
        {
            return m_privateFieldStrings.Count;
        }

        private string NAFieldValue
        {
            get { return string.Empty; }
        }

    }
}
