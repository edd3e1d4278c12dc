/*
 * Describes a named, typed query parameter with a unit, a label key, a description key and a
 * default value, and stores that definition as attributes. The current value starts equal to the
 * default, both in the full constructor and after Read. Write does not save the current value. The
 * default is saved as text and rebuilt using the ValueType read before it, so only defaults of
 * type double, int, bool, string and DateTime come back from a load, and any other default returns
 * as null.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
    public class QueryParameter : IQueryParameter, IStorageAtom
    {
        #region Instance Variables

        string m_labelKey;
        object m_value;
        object m_defaultValue;
        string m_name;
        Type m_valueType;
        Unit m_unit;
        string m_typeCategory;
        string m_descriptionKey;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field null so that Read can fill them in when the parameter is loaded from
        /// storage.
        /// </summary>
        public QueryParameter()
        {

        }

        public QueryParameter(string name, string labelKey, Type valueType, Unit unit, string typeCategory, string descriptionKey, object defaultValue)
        {
            m_name = name;
            m_labelKey = labelKey;
            m_valueType = valueType;
            m_unit = unit;
            m_typeCategory = typeCategory;
            m_descriptionKey = descriptionKey;
            m_defaultValue = defaultValue;
            // Value starts as the same object as the default. Assigning Value replaces it and
            // leaves DefaultValue unchanged.
            m_value = defaultValue;
        }

        #endregion

        #region IQueryParameter Members

        public string Label
        {
            // The label is looked up in TextManager on every access, using LabelKey.
            get { return TextManager.Current[LabelKey]; }
        }

        public object Value 
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public object DefaultValue
        {
            get { return m_defaultValue; }
        }

        #endregion

        #region IName Members

        public string Name
        {
            get { return m_name; }
        }

        public Type ValueType
        {
            get { return m_valueType; }
        }

        public Unit Unit
        {
            get { return m_unit; }
        }

        #endregion

        #region IAttributeDefinition Members

        public string TypeCategory
        {
            get { return m_typeCategory; }
        }

        public string DescriptionKey
        {
            get { return m_descriptionKey; }
        }

        public string LabelKey
        {
            get { return m_labelKey; }
        }


        #endregion

        #region IStorageAtom Members
        public void Write(IStorageWriteStream stream)
        {
            stream.WriteAttribute("Name", m_name);
            stream.WriteAttribute("LabelKey", m_labelKey);
            // The full type name is stored and later passed to Type.GetType.
            stream.WriteAttribute("ValueType", m_valueType.FullName);
            stream.WriteAttribute("Unit", m_unit);
            stream.WriteAttribute("TypeCategory", m_typeCategory);
            stream.WriteAttribute("DescriptionKey", m_descriptionKey);
            // A null default is written as the text "NULL", which ConstructDefaultValueFromString
            // turns back into null. Any other default is written with ToString.
            stream.WriteAttribute("DefaultValue", m_defaultValue == null ? "NULL" : m_defaultValue.ToString());

        }

        public void Read(IStorageReadStream stream, int version)
        {
            m_name = stream.ReadStringAttribute("Name");
            m_labelKey = stream.ReadStringAttribute("LabelKey");
            // Type.GetType returns null for a name it cannot resolve. In that case no branch in
            // ConstructDefaultValueFromString matches, and the default becomes null.
            m_valueType = Type.GetType(stream.ReadStringAttribute("ValueType"));
            m_unit = stream.ReadUnitAttribute("Unit");
            m_typeCategory = stream.ReadStringAttribute("TypeCategory");
            m_descriptionKey = stream.ReadStringAttribute("DescriptionKey");
            // Must run after ValueType is read, because the conversion is chosen by that type.
            m_defaultValue = ConstructDefaultValueFromString(stream.ReadStringAttribute("DefaultValue"));
            m_value = m_defaultValue;
        }

        #endregion

        #region Private Members

        private object ConstructDefaultValueFromString(string strVal)
        {
            // For example, with ValueType int, the text "42" becomes a boxed 42, while "NULL" or a
            // missing attribute gives null. Text that the Convert call cannot parse throws.
            if (strVal == null || strVal == "NULL")
                return null;

            // The checks test for exact type equality, so a subtype or a nullable form of these
            // types falls through to null.
            if (ValueType == typeof(double))
                return Convert.ToDouble(strVal);
            if (ValueType == typeof(int))
                return Convert.ToInt32(strVal);
            if (ValueType == typeof(bool))
                return Convert.ToBoolean(strVal);
            if (ValueType == typeof(string))
                return strVal;
            if (ValueType == typeof(DateTime))
                return Convert.ToDateTime(strVal);

            return null;
        }

        #endregion

    }
}
