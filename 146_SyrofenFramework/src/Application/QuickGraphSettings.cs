/*
 * Holds the quick graph settings of one element type: lists of common and default fields and the
 * selected field, each described by a QuickGraphCommonField. That struct pairs an element type id
 * with a nested string key-value pair whose outer key serves as its text.
 */
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Framework.Application
{
    public class QuickGraphSettings
    {
        /// <summary>
        /// Untyped ArrayLists, so nothing here restricts what the lists hold, and each list setter
        /// replaces the instance outright.
        /// </summary>
        private ArrayList m_commonFieldsList;
        private ArrayList m_defaultFieldsList;
        /// <summary>
        /// Starts as a placeholder with element type 0 and label &lt;&lt;unassigned&gt;&gt;.
        /// </summary>
        private QuickGraphCommonField m_selectedFieldName = QuickGraphCommonField.NewCommonField(0, new System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.KeyValuePair<string, string>>("<<unassigned>>", new System.Collections.Generic.KeyValuePair<string, string>()));
        private int m_elementTypeID;

        public QuickGraphSettings(int elementTypeID)
        {
            m_commonFieldsList = new ArrayList();
            m_defaultFieldsList = new ArrayList();
            m_elementTypeID = elementTypeID;
        }

        public int ElementTypeID
        {
            get { return m_elementTypeID; }
        }

        public ArrayList DefaultFieldsList
        {
            get { return m_defaultFieldsList; }
            set { m_defaultFieldsList = value; }
        }

        public QuickGraphCommonField SelectedField
        {
            get { return m_selectedFieldName; }
            set { m_selectedFieldName = value; }
        }

        public ArrayList CommonFieldsList
        {
            get { return m_commonFieldsList; }
            set { m_commonFieldsList = value; }
        }
    }
    /// <summary>
    /// Holds the element type, display name, and xml key for a field.
    /// </summary>
    public struct QuickGraphCommonField
    {
        /// <summary>
        /// As a struct the value is copied on every read, so changing CommonField on a value taken
        /// from SelectedField leaves the stored one unchanged until it is assigned back.
        /// </summary>
        private int m_elementTypeID;
        private KeyValuePair<string, KeyValuePair<string, string>> m_commonField;

        /// <summary>
        /// The only way to set ElementTypeID from outside, since its setter is private.
        /// </summary>
        public static QuickGraphCommonField NewCommonField(int elementTypeID, KeyValuePair<string, KeyValuePair<string,string>> commonField)
        {
            return new QuickGraphCommonField
            {
                ElementTypeID = elementTypeID,
                CommonField = commonField
            };
        } 


        /// <summary>
        /// Text conversions show only the outer key.
        /// </summary>
        public override string ToString()
        {
            return CommonField.Key;
        }

        public KeyValuePair<string, KeyValuePair<string,string>> CommonField
        {
            get { return m_commonField; }
            set { m_commonField = value; }
        }

        public int ElementTypeID
        {
            get { return m_elementTypeID; }
            private set { m_elementTypeID = value; }
        }
    }
}
