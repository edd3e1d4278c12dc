/*
 * An abstract member of an enumerated field type. It reads its value, its product and engine-type
 * filters and its label through a broker cast to IEnumeratedTypeMemberDataBroker. The field types
 * the member supports are listed by ID from the broker, and the subclass's NewFieldType builds
 * each one. The parent field type given at construction is kept, and its name forms the first part
 * of the localized label key for standard types.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using System.Globalization;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class EnumeratedTypeMemberBase : ElementTypeBase, IEnumeratedTypeMember
    {
        #region Methods

        public abstract IFieldType AddFieldType(string name, FieldDataType type);
        public abstract IFieldType AddCollectionFieldType(string name, bool serializeAsBinary);
        public abstract IFieldType GetFieldTypeNamed(string name);
        protected abstract IFieldType NewFieldType(int id);

        #endregion

        #region Properties

        public IFieldType ParentFieldType
        {
            get { return attributeType; }
        }

        #endregion

        #region Constructors

        public EnumeratedTypeMemberBase(int id, IEnumeratedTypeMemberDataBroker enumeratedTypeMemberDataBroker, IFieldType attributeType)
            : base(id, enumeratedTypeMemberDataBroker)
        {
            this.attributeType = attributeType;
        }

        #endregion

        #region Members

        private IFieldType attributeType;

        #endregion

        public FieldTypeCollection FieldTypes()
        {
            // Every call builds a new collection and new field type objects from the broker's IDs,
            // in the broker's order; nothing is cached.
            HmIDCollection fieldTypeIDs = EnumeratedTypeMemberDataBroker.SupportedFieldTypeIDs(Id);
            FieldTypeCollection fieldTypes = new FieldTypeCollection();
            for (int i = 0; i < fieldTypeIDs.Count; i++)
            {
                fieldTypes.Add(NewFieldType(fieldTypeIDs[i]));
            }
            return fieldTypes;
        }

        public virtual void DeleteFieldType(int attributeTypeID)
        {
        }

        #region IEnumeratedTypeMember members

        public int EnumerationValue
        {
            get { return EnumeratedTypeMemberDataBroker.GetMemberValue(Id); }
        }

        public IList<string> GetFilteringByProduct()
        {
            string[] filter = EnumeratedTypeMemberDataBroker.GetFilteringByProduct(Id);
            // A null filter from the broker stays null, so callers get null, not an empty list,
            // when no filter is stored.
            if (filter == null) { return null; }
            return new List<string>(filter);
        }

        public void SetFilteringByProduct(IList<string> products)
        {
            // A null or empty list is stored as a null filter, which Get later returns as null, so
            // clearing a filter and never setting one read the same. Otherwise the items are
            // copied in order into a new array. For example, ["A", "B"] is stored as a two-element
            // array with "A" first.
            string[] filter = ((products == null) || (products.Count == 0)) ? null : new string[products.Count];
            if (filter != null)
            {
                for (int i = 0; i < products.Count; i++)
                {
                    filter[i] = products[i];
                }
            }
            EnumeratedTypeMemberDataBroker.SetFilteringByProduct(Id, filter);
        }
        public IList<string> GetFilteringByNumericalEngineType()
        {
            string[] filter = EnumeratedTypeMemberDataBroker.GetFilteringByNumericalEngineType(Id);
            if (filter == null) { return null; }
            return new List<string>(filter);
        }
        public void SetFilteringByNumericalEngineType(IList<string> numericalEngineTypeNames)
        {
            // Same rule as the product filter: a null or empty list stores null, and anything else
            // is stored as an ordered copy.
            string[] filter = ((numericalEngineTypeNames == null) || (numericalEngineTypeNames.Count == 0)) ? null : new string[numericalEngineTypeNames.Count];
            if (filter != null)
            {
                for (int i = 0; i < numericalEngineTypeNames.Count; i++)
                {
                    filter[i] = numericalEngineTypeNames[i];
                }
            }
            EnumeratedTypeMemberDataBroker.SetFilteringByNumericalEngineType(Id, filter);
        }

        #endregion

        #region IEditLabeled Members

        public override string Label
        {
            get
            {
                // Only standard types on a connection in Default mode use localized text. Every
                // other case, including a null connection, falls back to the stored base label.
                if (IsStandardType && TypeDataBroker.Connection != null && TypeDataBroker.Connection.ConnectionMode == ConnectionMode.Default)
                {
                    // Both names are lowercased with the invariant culture and joined by an
                    // underscore. For example, parent "Status" and member "Open" give the key
                    // "status_open".
                    string key = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", ParentFieldType.Name.ToLowerInvariant(),
                                                             Name.ToLowerInvariant());

                    return TextManager.Current[key];
                }

                return base.Label;
            }
            // Setting always writes the base label, even for standard types, whose getter returns
            // the localized text instead of this value.
            set
            {
                base.Label = value;
            }
        }

        #endregion

        protected IEnumeratedTypeMemberDataBroker EnumeratedTypeMemberDataBroker
        {
            get { return (IEnumeratedTypeMemberDataBroker)TypeDataBroker; }
        }
    }
}
