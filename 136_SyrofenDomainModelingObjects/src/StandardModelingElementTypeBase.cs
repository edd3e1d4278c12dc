/*
 * Adds, finds and lists field types for one modeling element type through its field-type data
 * broker, where an id of 0 means no field type was found. Name lookups try the type-specific entry
 * first, then the generic entry stored under ModelingElementType.All. Listing returns the generic
 * field types followed by the type-specific ones.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	public abstract class StandardModelingElementTypeBase : ModelingElementTypeBase, IStandardModelingElementType
	{
		#region IStandardModelingElementType	
		ModelingElementType IStandardModelingElementType.ModelingElementType
		{ 
			get { return ModelingElementType; } 
		}
		public IFieldType AddModelingElementFieldType(string fieldName, FieldDataType type)
		{
			// New field types are stored with element type id 0 and then resolved to an IFieldType
			// by the returned id.
			return FieldType(ModelingElementFieldTypeDataBroker.Add(fieldName, type, ModelingElementType, 0));
		}

		public IFieldType AddModelingElementCollectionFieldType(string fieldName, bool serializeAsBinary)
		{
			return FieldType(ModelingElementFieldTypeDataBroker.Add(fieldName, FieldDataType.Collection, ModelingElementType, 0, serializeAsBinary));
		}

		public bool ModelingElementFieldTypeExists(string fieldName, int elementTypeID)
		{
			// A field type exists when the broker returns a nonzero id for that name and element
			// type id.
			return (ModelingElementFieldTypeDataBroker.GetId(fieldName, elementTypeID, ModelingElementType) != 0);
		}
		public IFieldType ModelingElementFieldType(string fieldName)
		{
			int id = ModelingElementFieldTypeDataBroker.GetId(fieldName, 0, ModelingElementType);
			// If we didn't find the modelingElement specific field type,
			// check for a generic field type.
			if (id == 0)
			{
				// The generic entry is read through the connection's broker for
				// ModelingElementType.All.
				id = ModelingElementFieldTypeDataBroker.Connection.ModelingElementFieldTypeDataBroker(ModelingElementType.All).GetId(fieldName, 0, ModelingElementType.All);
			}
			return FieldType(id);
		}

		public FieldTypeCollection ModelingElementFieldTypes(int elementTypeID)
		{
			FieldTypeCollection returnArray = new FieldTypeCollection();

			// Retrieve all generic field types
			HmIDCollection fieldTypeIDs = ModelingElementFieldTypeDataBroker.Connection.ModelingElementFieldTypeDataBroker(ModelingElementType.All).FieldTypeIDs(ModelingElementType.All, 0);
			// Generic field types come first, then the type-specific ones for elementTypeID;
			// nothing checks for a name that appears in both lists.
			foreach (int fieldTypeID in fieldTypeIDs)
			{
				returnArray.Add(FieldType(fieldTypeID));
			}

			// When this type is All itself, the generic list already holds its field types, so the
			// second query is skipped.
			if (ModelingElementType != ModelingElementType.All)
			{
				// Retrieve all ModelingElementObject specific field types
				fieldTypeIDs = ModelingElementFieldTypeDataBroker.FieldTypeIDs(ModelingElementType, elementTypeID);
				foreach (int fieldTypeID in fieldTypeIDs)
				{
					returnArray.Add(FieldType(fieldTypeID));
				}
			}
			return returnArray;
		}
		#endregion

		/// <summary>
		/// The base receives 0 as this type's id.
		/// </summary>
		public StandardModelingElementTypeBase(ITypeDataBroker dataBroker, IDomainDataSetType domainDataSetType, ModelingElementType modelingElementType)
			: base(0, dataBroker, domainDataSetType, modelingElementType)
		{
		}
	}
}
