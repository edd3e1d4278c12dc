/*
 * A collection-typed field whose value is one list manager for every id. The manager is created
 * once, in the constructor, and the same instance is returned by GetValue,
 * GetEmptyCollectionFieldListManager and DefaultValue. SetValue and SetValues do nothing, and both
 * GetValues overloads throw NotSupportedException. The fixed Name doubles as the TextManager key
 * for Label.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Water.Forms.Support.Domain
{
    public class ElementResultsCollectionField : ICollectionField
    {
        #region fields
        private IElementResultsCollectionFieldListManager m_cflm;
        #endregion

        #region constructors
        public ElementResultsCollectionField()
        {
            // Calling this in the constructor fills m_cflm, so GetValue never returns null.
            GetEmptyCollectionFieldListManager();
        }
        #endregion

        #region methods overridden from ICollectionField
        public object GetValue(int id)
        {
            // The id is ignored; every element shares the same manager.
            return m_cflm;
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            throw new NotSupportedException();
        }

        public IDictionary GetValues()
        {
            throw new NotSupportedException();
        }

        public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
        {
            // The manager is created only on the first call. After that, this returns the shared
            // instance with whatever fields and rows have since been added to it, so it is not a
            // fresh empty manager.
            if (m_cflm == null)
            {
                m_cflm = new ElementResultsCollectionFieldListManager();
            }
            return m_cflm;
        }

        public void SetValues(SetValuesOperation operation, object value)
        { }

        public void SetValue(int id, object value)
        { }
        #endregion

        #region properties overridden from ICollectionField
        public int Id
        {
            get
            {
                // The id is fixed at 0 rather than taken from any domain field.
                return 0;
            }
        }

        public string Notes
        {
            get
            {
                return string.Empty;
            }
            set
            { }
        }

        public string Name
        {
            get
            {
                return "ElementResultsCollection";
            }
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Collection;
            }
        }

        public string Label
        {
            get
            {
                // The constant Name string is used as the lookup key for the displayed text.
                return TextManager.Current[this.Name];
            }
            set
            { }
        }

        public string Category
        {
            get
            {
                return string.Empty;
            }
            set
            {}
        }

        public object DefaultValue
        {
            get
            {
                return GetEmptyCollectionFieldListManager();
            }
        }
        #endregion
    }
}
