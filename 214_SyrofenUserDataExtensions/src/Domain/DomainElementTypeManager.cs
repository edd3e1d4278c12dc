/*
 * Shows every domain element type of a collection as a checkable entry and writes the checks back
 * to a UDX element. The constructor adds one entry per type and checks those whose Id is already
 * among the element's shared ids. Commit then rebuilds the shared and not-supported id lists from
 * the entries' checked states. The Label and Id field definitions are built on the first call to
 * Field or SupportedFields and kept, with a dictionary mapping each field name to its position in
 * the field collection.
 */
using System;
using System.Collections;

using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.UserDataExtensions.Support;

namespace Syrofen.UserDataExtensions.Domain
{
	public class DomainElementTypeManager : ObjectListManagerBase
	{
		#region Fields (3) 

		/// <summary>
		/// mapping of supported fields by name
		/// </summary>
		private Syrofen.Support.Support.FieldCollection m_collectionFields;

		/// <summary>
		/// UDX element providing access to the checked values
		/// </summary>
		private UDXElement m_elementUDX;

		/// <summary>
		/// map of the field names to the array index
		/// </summary>
		private IDictionary m_dictionaryFields = new Hashtable(2);

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Creates a new DomainElementTypeManager.
		/// </summary>
		/// <param name="acollectionDomainElementTypes">The collection of all domain element types.</param>
		/// <param name="aelement">The UDXELement element providing access to the checked values.</param>
		public DomainElementTypeManager(DomainElementTypeCollection acollectionDomainElementTypes, UDXElement aelement)
		{
			m_elementUDX = aelement;

			// The shared ids are read once, before any entry exists, so they reflect the state
			// that Commit later overwrites.
			HmIDCollection aidCollection = aelement.SharedDomainElementTypeIds;
				
			for (int i = 0; i < acollectionDomainElementTypes.Count; ++i)
			{
				IDomainElementType FieldType = acollectionDomainElementTypes[i];
				Add(new object[] {FieldType});

				// Count-1 is used as the index of the entry that Add has just created.
				int index = this.Count-1;
				// An IndexOf result of -1 means the Id is not shared, so the entry keeps its
				// default unchecked state.
				if (aidCollection.IndexOf(FieldType.Id) > -1)
				{
					ElementAt(index).Checked = true;
				}
			}
		}

		#endregion Constructors 

		#region Properties (4) 

		public override Type ElementType
		{
			get
			{
				return typeof(DomainElementTypeElement);
			}
		}

		public UDXElement UDXElement
		{
			get
			{
				return m_elementUDX;
			}
		}

		private FieldCollection FieldCollection
		{
			get
			{
				return m_collectionFields;
			}
		}

		private IDictionary Fields
		{
			get
			{
				return m_dictionaryFields;
			}
		}

		#endregion Properties 
		
		#region Methods (8) 

		// Public Methods (4) 

		public IField Field(string astringName)
		{
			// Fields are created on the first call to Field or to SupportedFields, whichever comes
			// first.
			if (m_collectionFields == null)
			{
				CreateFields();
			}

			// Names that are not mapped return null rather than throwing; CreateFields maps only
			// LabelFieldName and IdFieldName.
			if (Fields.Contains(astringName))
			{
				return FieldCollection[(int)Fields[astringName]];
			}
			else
			{
				return null;
			}
		}

		public override FieldCollection SupportedFields()
		{
			if (m_collectionFields == null)
			{
				CreateFields();
			}
			return FieldCollection;
		}

        public DomainElementTypeElement ElementAt (int aintIndex)
		{
			// Entries created through NewElement are DomainElementTypeElement instances, which
			// this cast requires.
			return (DomainElementTypeElement) Elements()[aintIndex];
		}

		/// <summary>
		/// Stores the checked element types as shared and the others as not supported
		/// </summary>
		/// <returns>int == 0 if OK</returns>
		public override int Commit()
		{
			// Both lists are cleared first so that each entry's Id ends up in exactly one of them.
			// For example, ids 1 and 2 with only 1 checked give shared {1} and not supported {2}.
			UDXElement.SharedDomainElementTypeIds.Clear();
			UDXElement.NotSupportedDomainElementTypeIds.Clear();
				
			IList array = Elements();

			foreach (DomainElementTypeElement d in array) 
			{
				if (d.Checked)
					UDXElement.SharedDomainElementTypeIds.Add(d.Id);
				else
					UDXElement.NotSupportedDomainElementTypeIds.Add(d.Id);
			}

			// Returns 0 on every path.
			return 0;
		}

		// Protected Methods (2) 

		protected override object NewElement(object[] aarrayArgs)
		{
			// Takes the first argument, which matches the one-item array the constructor passes to
			// Add.
			return new DomainElementTypeElement((IDomainElementType) aarrayArgs[0]);
		}

		// Private Methods (3) 

		private IAttributeDefinition NewDomainElementTypeLabel()
		{
			// The label is a string attribute with no unit and no choice validation, and its
			// category texts come from the text manager.
			return new DisconnectedAttributeDefinition(
				FieldNames.LabelFieldName, typeof(string), Syrofen.Support.Support.TextManager.Current["UnassignedTypeCategory"], Unit.None,
				ChoiceValidaterFactory.Current.None(), FieldNames.LabelFieldName, Syrofen.Support.Support.TextManager.Current["GeneralCategory"],
				null, string.Empty);
		}

		private IAttributeDefinition NewDomainElementTypeId()
		{
			// The id definition mirrors the label one but is typed int.
			return new DisconnectedAttributeDefinition(
				FieldNames.IdFieldName, typeof(int), Syrofen.Support.Support.TextManager.Current["UnassignedTypeCategory"], Unit.None,
				ChoiceValidaterFactory.Current.None(), FieldNames.IdFieldName, Syrofen.Support.Support.TextManager.Current["GeneralCategory"],
				null, 2);
		}

		/// <summary>
		/// generate the field mappings
		/// </summary>
		private void CreateFields()
		{
			// The field is assigned before SupportedFields is called below, so that call finds it
			// non-null and does not re-enter CreateFields.
			m_collectionFields = new FieldCollection(2);

			SupportedFields().Add(new DomainElementTypeLabelField(NewDomainElementTypeLabel(), this, FieldNames.Label));
			SupportedFields().Add(new DomainElementTypeIdField(NewDomainElementTypeId(), this, FieldNames.Id));

			// These indexes follow the Add order above: the label at 0 and the id at 1.
			Fields[FieldNames.LabelFieldName] = 0;
			Fields[FieldNames.IdFieldName] = 1;
		}

		/// <summary>
		/// New entries need no defaults; Checked starts false.
		/// </summary>
		protected override void SetDefaultValues(int aiPosition)
		{
			
		}

		#endregion Methods 
	}
}
