/*
 * Carries the selection for a new-item event: one element id and type id, a dictionary of further
 * int pairs, and a default field.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Framework.Application
{
    public class NewItemSelectedEventArgs : EventArgs
    {
        private int m_elementID;
        private int m_elementTypeID;
        private Dictionary<int, int> m_SelectedElementIdAndTypeID;
        private QuickGraphCommonField m_defaultField;

        public NewItemSelectedEventArgs()
            : base()
        {
            // The dictionary and default field are created here, so a fresh instance exposes
            // neither as null unless a setter later assigns null.
            m_SelectedElementIdAndTypeID = new Dictionary<int, int>();
            // The placeholder has element type 0 and label <unassigned>, with an empty inner pair.
            m_defaultField = QuickGraphCommonField.NewCommonField(0, new KeyValuePair<string, KeyValuePair<string,string>>("<unassigned>", new KeyValuePair<string, string>()));
        }

        public Dictionary<int, int> ElInfoDict
        {
            get { return m_SelectedElementIdAndTypeID; }
            set { m_SelectedElementIdAndTypeID = value; }
        }

        public int ElementId
        {
            get { return m_elementID; }
            set { m_elementID = value; }
        }

        public int ElementTypeID
        {
            get { return m_elementTypeID; }
            set { m_elementTypeID = value; }
        }

        public QuickGraphCommonField DefaultField
        {
            get { return m_defaultField; }
            set { m_defaultField = value; }
        }
    }
}
