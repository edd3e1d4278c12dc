/*
 * Wraps one member of an enumerated type so it can serve as an item under a parent field. Name,
 * label and enumeration value are read from the wrapped IEnumeratedTypeMember, and the label is
 * also written back to it. Field objects are created by the subclass through NewField. The parent
 * field and element type id are fixed at construction, and ToString shows the label.
 */
using System;
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects
{
	public abstract class EnumeratedMemberBase : IEnumeratedMember
	{
		#region Public methods and properties
		public IField ParentField
		{
			get
			{
				return parentAttribute;
			}
		}

		public FieldCollection SupportedFields()
		{
			// Builds one new field per field type the member declares, in the same order, by
			// calling NewField with each type's name; an empty type list gives an empty
			// collection.
			FieldTypeCollection fieldTypeCollection = EnumeratedTypeMember.FieldTypes();
			FieldCollection fieldCollection = new FieldCollection(fieldTypeCollection.Count);

			for (int i = 0; i < fieldTypeCollection.Count; i++)
			{
				fieldCollection.Add(NewField(fieldTypeCollection[i].Name));
			}
			return fieldCollection;
		}

		#region IEnumeratedMember
		public string Name
		{
			get
			{
				return EnumeratedTypeMember.Name;
			}
		}

		public IField Field(string name)
		{
			// A new field object is created on every call; nothing is cached.
			return NewField(name);
		}

		public string Label
		{
			get
			{
				return EnumeratedTypeMember.Label;
			}
			set
			{
				// The label is written straight through to the wrapped type member, so any other
				// wrapper holding the same member sees the change.
				EnumeratedTypeMember.Label = value;
			}
		}

		public int EnumerationValue
		{
			get
			{
				return EnumeratedTypeMember.EnumerationValue;
			}
		}
		#endregion

		public override string ToString()
		{
			return Label;
		}

		#region Constructors
		public EnumeratedMemberBase(IEnumeratedTypeMember enumeratedTypeMember, IField parentAttribute, int elementTypeId)
		{
			this.enumeratedTypeMember = enumeratedTypeMember;
			this.parentAttribute = parentAttribute;
			this.elementTypeId = elementTypeId;
		}
		#endregion
		#endregion //properties and methods

		#region Private methods and properties
		#region Protected/Private Properties
		protected abstract IField NewField(string attributeTypeName);

		protected IEnumeratedTypeMember EnumeratedTypeMember
		{
			get
			{
				return enumeratedTypeMember;
			}
		}

		protected int ElementTypeID
		{
			get
			{
				return elementTypeId;
			}
		}
		#endregion

		#region Private Members
		private IEnumeratedTypeMember enumeratedTypeMember;
		private IField parentAttribute;
		private int elementTypeId;
		#endregion
		#endregion //protected and private members
	}
}
