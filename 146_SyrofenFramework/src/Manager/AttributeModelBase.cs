using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Editable field over a list of records: the definition supplies metadata and subclasses read
    /// and write values by index.
    /// </summary>
    public abstract class AttributeModelBase : IEditField, IAttributeDefinition
    {
        //data
        private IAttributeDefinition m_iattributedefinition;
        private string m_stringField;

        //constructors
        public AttributeModelBase(IAttributeDefinition aiad, string astringField)
        {
            m_iattributedefinition = aiad;
            m_stringField = astringField;
        }

        //methods
        public abstract object GetValue(int aiIndex);

        public virtual IDictionary GetValues()
        {
            // Keys are the indices 0 to Count-1, each mapped to the value read at that index.
            IDictionary hashtable = new Hashtable( Count );

            for ( int i = 0; i < Count; i++)
            {
                hashtable.Add(i, GetValue(i));
            }

            return hashtable;
        }

        public virtual IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary hashtable = new Hashtable( ids.Count );

            for ( int count = 0; count < ids.Count; count++ )
            {
                // Keys are the given ids; a repeated id makes Hashtable.Add throw.
                hashtable.Add( ids[count], GetValue( ids[count] ) );
            }

            return hashtable;
        }

        public abstract void SetValue(int aiIndex, object aoValue);
        public abstract void SetValues(SetValuesOperation operation, object value);

        //properties - consts
        public virtual FieldDataType FieldDataType { get { return AttributeDefinition.FieldDataType; } }

        //properties - virtuals
        public string Category { get { return AttributeDefinition.Category; } set { AttributeDefinition.Category = value; } }
        public object DefaultValue { get { return AttributeDefinition.DefaultValue; } }
        public int Id { get { return AttributeDefinition.Id; } }
        public string Label { get { return AttributeDefinition.Label; } set { AttributeDefinition.Label = value; } }
        public string Name { get { return AttributeDefinition.Name; } }
        public string Notes { get { return AttributeDefinition.Notes; } set { AttributeDefinition.Notes = value; } }
        public Type Type { get { return AttributeDefinition.Type; } }
        public string TypeCategory { get { return AttributeDefinition.TypeCategory; } }
        public Unit StorageUnit { get { return AttributeDefinition.StorageUnit; } }
        public IChoiceValidater Validater { get { return AttributeDefinition.Validater; } }

        public IAttributeDefinition InnerAttributeDefinition
        {
            get { return AttributeDefinition; }
        }

        protected string Field { get { return m_stringField; } }
        private IAttributeDefinition AttributeDefinition { get { return m_iattributedefinition; } }

        protected abstract int Count { get; }
    }
}
