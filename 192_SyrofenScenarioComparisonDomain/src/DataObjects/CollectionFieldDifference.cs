/*
 * Holds the outcome of comparing one collection field: the field type, an optional index in a
 * parent field, and a list of differing item indices that starts empty and is handed out as the
 * same mutable list.
 */
using System.Collections.Generic;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.Domain.DataObjects
{
	public class CollectionFieldDifference
	{
		#region Private Variables

		private int? indexAtParentField;
		private IFieldType fieldType;
		private IList<int> indicesDifferent;

		#endregion

		public CollectionFieldDifference( IFieldType fieldType, int? indexAtParentField )
		{
			this.fieldType = fieldType;
			this.indexAtParentField = indexAtParentField;
			this.indicesDifferent = new List<int>();
		}

		public IFieldType FieldType
		{
			get
			{
				return this.fieldType;
			}
		}

		public IList<int> IndicesDifferent
		{
			get
			{
				return this.indicesDifferent;
			}
		}

		public int? IndexAtParentField
		{
			get
			{
				return this.indexAtParentField;
			}
		}
	}

	/// <summary>
	/// One named step of a field path; FieldTypeDescriptorLibrary stores lists of these as bytes
	/// and resolves them back to field types.
	/// </summary>
	public struct FieldTypeDescriptor
	{
		public string Name;
		public FieldTypeDescriptorType DescriptorType;

		public FieldTypeDescriptor( string name, FieldTypeDescriptorType descriptorType )
		{
			this.Name = name;
			this.DescriptorType = descriptorType;
		}
	}
}
