/*
 * Gives a domain element type its shared behavior: which field types it has, which alternative and
 * result-record types it supports, and its order index. Each answer comes from a data broker
 * reached through the type broker's connection, queried with this type's Id. Field types come in
 * two kinds. Alternative-bound ones are built through the owning data set's alternative type.
 * Non-alternative ones are built by the subclass through NewNonAlternativeFieldType and cached per
 * instance. Several queries climb the parent chain, through broker parent IDs or the data set's
 * parent element type, and stop at ID 0.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	#region DomainElementTypeBase
	public abstract class DomainElementTypeBase : TreeElementTypeUpdatableBase, IDomainElementType, IModelingElementType, IModelingElementTypeUI, IDomainElementTypeEx
	{
		/// <summary>
		/// The owning data set is fixed at construction and used to reach the parent element type
		/// and the alternative types.
		/// </summary>
		private readonly IDomainDataSetType domainDataSetType;

		#region IDomainElementType Members

		public virtual IDomainDataSetType DomainDataSetType
		{
			get { return domainDataSetType; }
		}

		public virtual DomainElementShapeType DomainElementShapeType()
		{
			return DomainElementTypeDataBroker.DomainElementShapeType(Id);
		}

		public virtual void AddFieldType(int domainElementFieldTypeID)
		{
			DomainElementFieldTypeDataBroker.AddSupportedDomainElementType(Id, domainElementFieldTypeID);
		}

		/// <summary>
		/// Creates the field type through the broker, then returns it through the cache so the new
		/// ID resolves the same way as later lookups.
		/// </summary>
		public virtual IFieldType AddFieldType(string name, Support.Support.FieldDataType dataType)
		{
			return NonAlternativeFieldTypeImpl(DomainElementFieldTypeDataBroker.AddNonAlternativeFieldType(name, Id, dataType));
		}

		public virtual IFieldType FieldType(int fieldTypeID)
		{
			return NonAlternativeFieldTypeImpl(fieldTypeID);
		}

		public virtual IFieldType FieldType(string fieldTypeName)
		{
			return NonAlternativeFieldTypeImpl(DomainElementFieldTypeDataBroker.GetNonAlternativeFieldTypeId(fieldTypeName, Id));
		}
		
		public virtual void DropFieldType(int domainElementFieldTypeID)
		{
			DomainElementFieldTypeDataBroker.DropSupportedDomainElementType(Id, domainElementFieldTypeID);
		}

		/// <summary>
		/// The cast throws InvalidCastException when the broker does not implement the updatable
		/// interface; the field type's own alternative type ID is looked up first and passed along.
		/// </summary>
		public void RefactorFieldTypeUp(int domainElementFieldTypeID, int parentElementTypeID)
		{
			((IDomainElementTypeDataBrokerUpdatable)DomainElementTypeDataBroker).RefactorFieldTypeUp(domainElementFieldTypeID, Id, parentElementTypeID, DomainElementFieldTypeDataBroker.GetAlternativeTypeID(domainElementFieldTypeID));
		}

		public void RefactorFieldTypeDown(int domainElementFieldTypeID, int parentElementTypeID)
		{
			((IDomainElementTypeDataBrokerUpdatable)DomainElementTypeDataBroker).RefactorFieldTypeDown(domainElementFieldTypeID, Id, parentElementTypeID, DomainElementFieldTypeDataBroker.GetAlternativeTypeID(domainElementFieldTypeID));
		}

		public virtual HmIDCollection SupportedAlternativeTypeIDs()
		{
			return DomainElementTypeDataBroker.SupportedAlternativeTypeIDs(Id);
		}

		public HmIDCollection SupportedResultRecordTypeIDs()
		{
			return DomainElementTypeDataBroker.SupportedResultRecordTypeIDs(Id);
		}

		/// <summary>
		/// Yields one name per result record type ID, in the order the broker returns the IDs.
		/// </summary>
		public StringCollection SupportedResultRecordTypeNames()
		{
			HmIDCollection resultTypes = SupportedResultRecordTypeIDs();
			StringCollection names = new StringCollection();
			foreach (int id in resultTypes)
			{
				names.Add(DataConnection.ResultRecordTypeDataBroker.GetName(id));
			}
			return names;
		}

		public void AddResultFieldType(int resultFieldTypeID)
		{
			DataConnection.NumericalEngineFieldTypeDataBroker.AddSupportedDomainElementType(Id, resultFieldTypeID);
		}

		public void DropResultFieldType(int resultFieldTypeID)
		{
			DataConnection.NumericalEngineFieldTypeDataBroker.DropSupportedDomainElementType(Id, resultFieldTypeID);
		}

		public FieldTypeCollection FieldTypes()
		{
			return FieldTypes(false);
		}

		/// <summary>
		/// With false, alternative-bound field types come first and non-alternative ones are
		/// appended; with true, only the non-alternative ones are returned. Neither branch looks at
		/// parent types.
		/// </summary>
		public FieldTypeCollection FieldTypes(bool nonAlternativeFieldTypesOnly)
		{
			FieldTypeCollection fieldTypes = nonAlternativeFieldTypesOnly ? new FieldTypeCollection() : DomainElementFieldTypesImpl(DomainElementFieldTypeDataBroker.FieldTypeIDsForDomainElementType(Id));
			fieldTypes.AddRange(NonAlternativeFieldTypesImpl(DomainElementFieldTypeDataBroker.NonAlternativeFieldTypeIDs(Id)));
			return fieldTypes;
		}

		public FieldTypeCollection FieldTypes(int alternativeTypeID)
		{
			return FieldTypes(alternativeTypeID, true);
		}

		/// <summary>
		/// Recurses through the data set's parent element types, so ancestors' field types come
		/// first: for chain A, B, C called on C the result is A's, then B's, then C's. Capacity is
		/// presized to the parent count plus this level's IDs.
		/// </summary>
		public FieldTypeCollection FieldTypes(int alternativeTypeID, bool includeParentTypes)
		{
			FieldTypeCollection fieldTypes;
			HmIDCollection ids = DomainElementFieldTypeDataBroker.FieldTypeIDs(alternativeTypeID, Id);
			if (includeParentTypes && ParentID != 0)
			{
				FieldTypeCollection parentFieldTypes = DomainDataSetType.DomainElementType(ParentID).FieldTypes(alternativeTypeID, includeParentTypes);
				fieldTypes = new FieldTypeCollection(parentFieldTypes.Count + ids.Count);
				fieldTypes.AddRange(parentFieldTypes);
			}
			else
			{
				fieldTypes = new FieldTypeCollection(ids.Count);
			}
			fieldTypes.AddRange(DomainElementFieldTypesImpl(ids));
			return fieldTypes;
		}

		public bool SupportsFieldType(int domainElementFieldTypeID)
		{
			return DomainElementFieldTypeDataBroker.SupportsFieldType(domainElementFieldTypeID, Id);
		}

		public bool SupportsFieldType(int domainElementFieldTypeID, bool includeParentTypes)
		{
			return DomainElementFieldTypeDataBroker.SupportsFieldType(domainElementFieldTypeID, Id, includeParentTypes);
		}

		public bool FieldTypeExists(string name)
		{
			return FieldTypeExists(name, false);
		}

		public bool FieldTypeExists(string name, bool includeHierarchy)
		{
			return DomainElementFieldTypeDataBroker.NonAlternativeFieldTypeExists(name, Id, includeHierarchy);
		}

		public bool SupportsResultFieldType(int resultFieldTypeID)
		{
			return SupportsResultFieldType(resultFieldTypeID, false);
		}

		/// <summary>
		/// Walks up broker parent IDs until a level supports the result field type. Example: type 5
		/// whose parent 3 supports it gives true only when includeParentTypes is set; without it
		/// the first miss gives false. Reaching parent 0 also gives false.
		/// </summary>
		public bool SupportsResultFieldType(int resultFieldTypeID, bool includeParentTypes)
		{
			bool supports = true;
			int typeID = Id;
			while (typeID != 0 && !DataConnection.NumericalEngineFieldTypeDataBroker.SupportsDomainElementTypeID(resultFieldTypeID, typeID))
			{
				typeID = DataConnection.DomainElementTypeDataBroker.GetParentID(typeID);
				if (!includeParentTypes || typeID == 0)
				{
					supports = false;
					break;
				}
			}
			return supports;
		}

		/// <summary>
		/// A level supports the alternative type when it has at least one field type ID for it. The
		/// loop stops at the first match, or after this type alone when includeParentTypes is
		/// false, and yields false if the chain ends without a match.
		/// </summary>
		public bool SupportsAlternativeType(int alternativeTypeID, bool includeParentTypes)
		{
			bool supports = false;
			for (int typeID = Id; typeID != 0; typeID = DomainElementTypeDataBroker.GetParentID(typeID))
			{
				supports = DomainElementFieldTypeDataBroker.FieldTypeIDs(alternativeTypeID, typeID).Count > 0;
				if(supports || !includeParentTypes)
				{ 
					break;
				}
			}
			return supports;
		}

		public virtual IFieldType NonAlternativeFieldType(string name)
		{
			return NonAlternativeFieldTypeImpl(DomainElementFieldTypeDataBroker.GetNonAlternativeFieldTypeId(name, Id));
		}

		public virtual IFieldType NonAlternativeFieldType(int fieldTypeId)
		{
			// ID 0 returns null without touching the cache.
			if (fieldTypeId == 0)
			{
				return null;
			}
			return NonAlternativeFieldTypeImpl(fieldTypeId);
		}

		public void DeleteFieldType(int fieldTypeId)
		{
			DomainElementFieldTypeDataBroker.Delete(fieldTypeId);
		}

		/// <summary>
		/// Read and written straight through the broker on every access; no value is held here.
		/// </summary>
		public int OrderIndex
		{
			set { DomainElementTypeDataBroker.SetOrderIndex(Id, value); }
			get { return DomainElementTypeDataBroker.GetOrderIndex(Id); }
		}
		#endregion

		public DomainElementTypeBase(int id, IDomainElementTypeDataBroker dataBroker, IDomainDataSetType domainDataSetType) : base(id, dataBroker) 
		{
			this.domainDataSetType = domainDataSetType;
		}

		/// <summary>
		/// Built through the data set's alternative type, not through the local cache.
		/// </summary>
		protected IDomainElementFieldType DomainElementFieldType(int id, int alternativeTypeID)
		{
			return DomainDataSetType.AlternativeType(alternativeTypeID).FieldType(id);
		}

		/// <summary>
		/// DataConnection and the field-type broker below both come from the connection of
		/// TypeDataBroker.
		/// </summary>
		protected virtual IDataConnection DataConnection
		{
			get { return TypeDataBroker.Connection; }
		}

		protected virtual IDomainElementTypeDataBroker DomainElementTypeDataBroker
		{
			get { return (IDomainElementTypeDataBroker)TypeDataBroker; }
		}

		protected virtual IAlternativeTypeDataBroker AlternativeTypeDataBroker
		{
			get { return DataConnection.AlternativeTypeDataBroker; }
		}

		protected virtual IDomainElementFieldTypeDataBroker DomainElementFieldTypeDataBroker
		{
			get { return TypeDataBroker.Connection.DomainElementFieldTypeDataBroker; }
		}

		#region Private Methods

		/// <summary>
		/// Each ID's alternative type is looked up on its own, so every field type is built under
		/// its own alternative; output order follows the ID list.
		/// </summary>
		private FieldTypeCollection DomainElementFieldTypesImpl(HmIDCollection ids)
		{
			FieldTypeCollection fieldType = new FieldTypeCollection(ids.Count);
			for (int i = 0; i < ids.Count; i++)
			{
				int id = ids[i];
				fieldType.Add(DomainElementFieldType(id, DomainElementFieldTypeDataBroker.GetAlternativeTypeID(id)));
			}
			return fieldType;
		}

		private FieldTypeCollection NonAlternativeFieldTypesImpl(HmIDCollection ids)
		{
			FieldTypeCollection fieldTypes = new FieldTypeCollection(ids.Count);
			for (int i = 0; i < ids.Count; i++)
			{
				int id = ids[i];
				fieldTypes.Add(NonAlternativeFieldTypeImpl(id));
			}
			return fieldTypes;
		}

		/// <summary>
		/// On a cache miss, dependencies are resolved first, and they are cached too. An enumerated
		/// type member parent is found by loading the field type that owns the member and scanning
		/// its members for a matching Id; it stays null if none matches. A collection parent ID of
		/// 0 means no parent collection. The entry is stored only after these recursive calls
		/// return.
		/// </summary>
		private IFieldType NonAlternativeFieldTypeImpl(int id)
		{
			if(NonAlternativeFieldTypes[id] == null)
			{
				IEnumeratedTypeMember enumeratedTypeMember = null;
				int enumeratedTypeMemberID = DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(id);
				int collectionParentID = DomainElementFieldTypeDataBroker.GetCollectionFieldTypeParentID(id);
				if (enumeratedTypeMemberID != 0)
				{
					int enumeratedTypeMembersFieldTypeID = DomainElementFieldTypeDataBroker.Connection.DomainElementEnumeratedTypeMemberDataBroker.GetFieldTypeID(enumeratedTypeMemberID);
					IFieldType enumeratedTypeMembersFieldType = NonAlternativeFieldTypeImpl(enumeratedTypeMembersFieldTypeID);
					IEnumeratedTypeMember[] enumeratedTypeMembers = enumeratedTypeMembersFieldType.GetEnumeratedTypeMembers();
					for (int i = 0; i < enumeratedTypeMembers.Length; i++)
					{
						if (enumeratedTypeMembers[i].Id == enumeratedTypeMemberID)
						{
							enumeratedTypeMember = enumeratedTypeMembers[i];
							break;
						}
					}
				}
				NonAlternativeFieldTypes[id] = NewNonAlternativeFieldType(id, enumeratedTypeMember, collectionParentID == 0 ? null : NonAlternativeFieldTypeImpl(collectionParentID));
			}
			return (IFieldType)NonAlternativeFieldTypes[id];
		}

		/// <summary>
		/// Lazily created Hashtable keyed by field type ID; its indexer returns null for a missing
		/// key, which is how a cache miss is detected.
		/// </summary>
		private IDictionary NonAlternativeFieldTypes
		{
			get 
			{
				if(nonAlternativeFieldTypes == null)
				{
					nonAlternativeFieldTypes = new Hashtable();
				}
				return nonAlternativeFieldTypes;
			}
		}

		/// <summary>
		/// Subclasses supply the concrete field type; because of the cache, this runs once per ID
		/// for each instance.
		/// </summary>
		protected abstract IFieldType NewNonAlternativeFieldType(int fieldTypeID, IEnumeratedTypeMember enumeratedTypeMember, IFieldType parentCollectionFieldType);

		private IDictionary nonAlternativeFieldTypes;
		#endregion
	}
	#endregion
}
