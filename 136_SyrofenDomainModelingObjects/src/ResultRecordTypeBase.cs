/*
 * Hands out field type objects for a result record type. It looks up field type IDs through the
 * numerical-engine field type broker, reached via the type data broker's connection. Each field
 * type object is built once per ID by the abstract NewResultFieldType and kept in a Hashtable
 * created on first use, so repeated lookups by ID or by name return the same instance. Building a
 * field type first resolves its parent enumerated-type member and its parent collection field
 * type, creating those parents recursively through the same cache.
 */
#region Using Directives

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;

#endregion

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class ResultRecordTypeBase : ElementTypeBase, IResultRecordType
    {
        #region Private Data

        private IDomainDataSetType domainDataSetType;
        private System.Collections.IDictionary resultFieldTypes;

        #endregion

        /// <summary>
        /// Returns one cached field type object per ID the broker lists for this record type, in
        /// the broker's order.
        /// </summary>
        public FieldTypeCollection FieldTypes()
        {
            HmIDCollection fieldTypeIDs = NumericalEngineFieldTypeDataBroker.FieldTypeIDs(this.Id);
            FieldTypeCollection fields = new FieldTypeCollection(fieldTypeIDs.Count);

            for (int i = 0; i < fieldTypeIDs.Count; i++)
            {
                fields.Add(this.FieldType(fieldTypeIDs[i]));
            }

            return fields;
        }

        /// <summary>
        /// Same as FieldTypes(), but only for IDs the broker associates with the given domain
        /// element type.
        /// </summary>
        public FieldTypeCollection FieldTypes(int domainElementTypeID)
        {
            HmIDCollection fieldTypeIDs = NumericalEngineFieldTypeDataBroker.FieldTypeIDsForDomainElementType(this.Id, domainElementTypeID);
            FieldTypeCollection fields = new FieldTypeCollection(fieldTypeIDs.Count);

            for (int i = 0; i < fieldTypeIDs.Count; i++)
            {
                fields.Add(this.FieldType(fieldTypeIDs[i]));
            }

            return fields;
        }

        /// <summary>
        /// Registers the field through the broker and returns the cached object for the new ID.
        /// </summary>
        public IFieldType AddFieldType(string name, FieldDataType type)
        {
            return this.FieldType(NumericalEngineFieldTypeDataBroker.Add(name, this.Id, type));
        }

        /// <summary>
        /// Deletion goes to the field type broker; this method does not change the ResultFieldTypes
        /// cache.
        /// </summary>
        public void DeleteFieldType(int resultFieldTypeId)
        {
            this.NumericalEngineFieldTypeDataBroker.Delete(resultFieldTypeId);
        }

        public IFieldType FieldType(int fieldTypeId)
        {
            return FieldTypeImpl(fieldTypeId);
        }

        /// <summary>
        /// The broker resolves the name within this record type's Id, and the lookup then follows
        /// the same cached path as lookup by ID.
        /// </summary>
        public IFieldType FieldType(string name)
        {
            return this.FieldType(this.NumericalEngineFieldTypeDataBroker.GetId(name, this.Id));
        }

        public IDomainDataSetType DomainDataSetType
        {
            get { return domainDataSetType; }
        }

        public bool FieldTypeExists(string name)
        {
            return NumericalEngineFieldTypeDataBroker.Exists(name, this.Id);
        }

        #region Constructors

        /// <summary>
        /// The domain data set type is stored for the DomainDataSetType property; the ID and broker
        /// go to ElementTypeBase.
        /// </summary>
        public ResultRecordTypeBase(int id, IResultRecordTypeDataBroker dataBroker, IDomainDataSetType domainDataSetType)
            : base(id, dataBroker)
        {
            this.domainDataSetType = domainDataSetType;
        }

        #endregion

        #region Private Properties

        protected IResultRecordTypeDataBroker ResultRecordTypeDataBroker
        {
            get { return (IResultRecordTypeDataBroker)TypeDataBroker; }
        }

        /// <summary>
        /// Fetched from TypeDataBroker.Connection on every access rather than stored.
        /// </summary>
        protected INumericalEngineFieldTypeDataBroker NumericalEngineFieldTypeDataBroker
        {
            get { return TypeDataBroker.Connection.NumericalEngineFieldTypeDataBroker; }
        }

        /// <summary>
        /// Maps field type ID to field type object; created on first access.
        /// </summary>
        private System.Collections.IDictionary ResultFieldTypes
        {
            get
            {
                if (this.resultFieldTypes == null)
                {
                    this.resultFieldTypes = new System.Collections.Hashtable();
                }

                return this.resultFieldTypes;
            }
        }

        #endregion

        #region Private Methods

        private IFieldType FieldTypeImpl(int fieldTypeId)
        {
            // A missing Hashtable key reads as null, so any ID not yet built takes this branch.
            if (this.ResultFieldTypes[fieldTypeId] == null)
            {
                IEnumeratedTypeMember parentEnumeratedTypeMember = null;
                int parentEnumeratedTypeMemberId = this.NumericalEngineFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeId);
                int parentCollectionFieldTypeId = this.NumericalEngineFieldTypeDataBroker.GetCollectionFieldTypeParentID(fieldTypeId);

                // A parent ID of 0 means there is no parent enumerated member, so the member stays
                // null.
                if (parentEnumeratedTypeMemberId != 0)
                {
                    int parentEnumeratedTypeFieldId = this.NumericalEngineFieldTypeDataBroker.Connection.SupportElementEnumeratedTypeMemberDataBroker.GetFieldTypeID(parentEnumeratedTypeMemberId);
                    // The field that owns the parent member is built through this same cache, then
                    // its members are scanned for the matching Id; if none matches, the member
                    // stays null.
                    IFieldType parentEnumeratedFieldType = FieldTypeImpl(parentEnumeratedTypeFieldId);
                    IEnumeratedTypeMember[] parentEnumeratedTypeMembers = parentEnumeratedFieldType.GetEnumeratedTypeMembers();
                    for (int i = 0; i < parentEnumeratedTypeMembers.Length; i++)
                    {
                        if (parentEnumeratedTypeMembers[i].Id == parentEnumeratedTypeMemberId)
                        {
                            parentEnumeratedTypeMember = parentEnumeratedTypeMembers[i];
                            break;
                        }
                    }
                }

                // A parent collection ID of 0 gives a null parent; any other ID is built
                // recursively first.
                this.ResultFieldTypes[fieldTypeId] = NewResultFieldType(fieldTypeId, parentEnumeratedTypeMember,
                    parentCollectionFieldTypeId == 0 ? null : FieldTypeImpl(parentCollectionFieldTypeId));
            }

            return (IFieldType)this.ResultFieldTypes[fieldTypeId];
        }

        /// <summary>
        /// Subclasses create the concrete field type from the resolved parents; the result is
        /// cached under the ID.
        /// </summary>
        protected abstract IFieldType NewResultFieldType(int id, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType);

        #endregion
    }
}
