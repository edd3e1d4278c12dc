using System;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Attribute metadata for one field: label, notes, category and default, with the type details
    /// left to subclasses.
    /// </summary>
    public abstract class AttributeDefinitionBase : IAttributeDefinition
    {
        //data
        private object m_objectDefaultValue;
        private string m_stringCategory;
        private string m_stringLabel;
        private string m_stringLabelKey;
        private string m_stringNotesKey;

        //constructors
        public AttributeDefinitionBase(string astringLabelKey, string astringCategory, string astringNotesKey, object aobjectDefaultValue)
        {
            m_objectDefaultValue = aobjectDefaultValue;
            m_stringCategory = astringCategory;
            m_stringLabelKey = astringLabelKey;
            m_stringNotesKey = astringNotesKey;
        }

        //methods
        public virtual FieldDataType FieldDataType { get { return TypeLibrary.FieldDataTypeFromType(Type); } }

        //properties - consts
        public string Category { get { return m_stringCategory; } set { m_stringCategory = value; } }
        public object DefaultValue { get { return m_objectDefaultValue; } }
        public bool IsReadOnly { get { return false; } }

        //properties - virtuals
        public virtual int Id { get { return 0; } }
        public string Label
        {
            get
            {
                // A label set directly takes precedence over a lookup of LabelKey.
                if (m_stringLabel == null)
                    return TextManager.Current[ LabelKey ];
                else
                    return m_stringLabel;
            }
            set { m_stringLabel = value; }
        }
        public string Notes
        {
            get
            {
                // Despite its name, Notes' setter stores a text key; the getter returns the
                // looked-up text, or empty when no key is set.
                if ( m_stringNotesKey != null )
                {
                    return TextManager.Current[m_stringNotesKey];
                }

            	return string.Empty;
            }
            set { m_stringNotesKey = value; }
        }

        //properties - abstracts
        public abstract string Name { get; }
        public abstract Unit StorageUnit { get; }
        public abstract Type Type { get; }
        public abstract string TypeCategory { get; }
        public abstract IChoiceValidater Validater { get; }

        protected virtual string DefaultLabelKey
        {
            get
            {
                return Name;
            }
        }

        //properties - privates
        protected string LabelKey { get { return StringLibrary.IsBlank(m_stringLabelKey) ? DefaultLabelKey : m_stringLabelKey; } }
    }
}
