/*
 * Field type description for the synthesized InflowHydrographList and InflowHydrographListCount
 * columns of a cross-element inflow list. Only the name and data type passed to the constructor
 * are stored. Every other query returns a fixed default: null, false, zero, an empty list, an
 * empty Guid or a new default value. Most setters do nothing. SetUniqueId and SetAssociatedAction
 * throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Summary description for InflowHydrographListCrossElementFieldType.
	/// </summary>
	public class InflowHydrographListCrossElementFieldType : IFieldType
	{
		#region Private Data Members
		/// <summary>
		/// m_fieldDataType
		/// </summary>
		private FieldDataType m_fieldDataType;
		/// <summary>
		/// m_stringName
		/// </summary>
		private string m_stringName;

		#endregion

		#region Constructors
		/// <summary>
		/// The name selects which column this type describes, and the data type decides which field
		/// the list manager's NewField creates for it.
		/// </summary>
		public InflowHydrographListCrossElementFieldType(string name, FieldDataType fieldDataType)
		{
			m_stringName = name;
			m_fieldDataType = fieldDataType;
		}
		#endregion

		#region IFieldType Members

		/// <summary>
		/// Returns a new empty list on each call, and SetFilteringByProduct below discards its
		/// input, so the filter stays empty.
		/// </summary>
		public IList<string> GetFilteringByProduct()
		{
			return new List<string>();
		}

		public void SetFilteringByProduct(IList<string> products)
		{
		}

		/// <summary>
		/// No collection members can be added or looked up; callers get null from this and from
		/// CollectionFieldTypes and CollectionFieldType.
		/// </summary>
		public IFieldType AddCollectionFieldType(string name, FieldDataType type)
		{
			return null;
		}

		public void SetIsReadOnly(bool value)
		{
		}

		public bool EnumeratedTypeMemberExists(int value)
		{
			return false;
		}

		public FieldTypeCollection CollectionFieldTypes()
		{
			return null;
		}

		public ReferenceCardinality GetReferenceCardinality()
		{
			return new ReferenceCardinality();
		}

		public void SetReferenceElementType(IElementType elementType)
		{
		}

		public void StorageUnit(UnitConversionManager.UnitIndex unit)
		{
		}

		public UnitConversionManager.UnitIndex StorageUnit()
		{
			return new UnitConversionManager.UnitIndex();
		}

		public void SetNumericalRange(double minValue, double maxValue)
		{
		}

		public IEnumeratedTypeMember[] GetSharedEnumeratedMembers()
		{
			return null;
		}

		public IEnumeratedTypeMember[] GetEnumeratedTypeMembers()
		{
			return null;
		}

		public bool CollectionFieldTypeExists(string name)
		{
			return false;
		}

		public void TextLength(int length)
		{
		}

		public int TextLength()
		{
			return 0;
		}

		/// <summary>
		/// Both bounds are 0, and SetNumericalRange stores nothing, so the range always reads back
		/// as 0 to 0.
		/// </summary>
		public void GetNumericalRange(out double minValue, out double maxValue)
		{
			minValue = 0;
			maxValue = 0;
		}

		public void DefaultValue(object value)
		{
		}

		public object DefaultValue()
		{
			return null;
		}

		public IEnumeratedTypeMember[] SetEnumeratedTypeMembers(string[] names, int[] values)
		{
			return null;
		}

		public IFieldType CollectionFieldType(string name)
		{
			return null;
		}

		public IFieldType CollectionFieldType(int fieldTypeId)
		{
			return null;
		}

		public void Type(Type type)
		{
		}

		public Type Type()
		{
			return null;
		}

		/// <summary>
		/// The setter ignores its argument; the data type can only be set through the constructor.
		/// </summary>
		public void FieldDataType(FieldDataType type)
		{
		}

		/// <summary>
		/// The list manager's NewField switches on this value to pick between the collection, count
		/// and base fields.
		/// </summary>
		public FieldDataType FieldDataType()
		{
			return m_fieldDataType;
		}

		public IElementType GetReferenceElementType()
		{
			return null;
		}

		public void SetReferenceCardinality(ReferenceCardinality cardinality)
		{
		}

		public Guid GetUniqueId()
		{
			return Guid.Empty;
		}

		/// <summary>
		/// Throws rather than ignoring the value, unlike most setters here; GetUniqueId always
		/// returns Guid.Empty.
		/// </summary>
		public void SetUniqueId(Guid uuid)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// All three outputs are null, which reports that no action is associated.
		/// </summary>
		public void GetAssociatedAction(out string factoryClassName, out string methodName, out IDictionary<string, string> parameters)
		{
			factoryClassName = methodName = null;
			parameters = null;
		}

		/// <summary>
		/// Throws NotSupportedException for any input.
		/// </summary>
		public void SetAssociatedAction(string factoryClassName, string methodName, IDictionary<string, string> parameters)
		{
			throw new NotSupportedException();
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool IsSharedEnumeratedMemberField
		{
			get { return false; }
		}

		#endregion

		#region IReadOnlyFieldType Members

		public string NumericFormatterName
		{
			get { return String.Empty; }
			set { }
		}

		public bool IsEnumeratedMemberField
		{
			get { return false; }
		}

		public int OrderIndex
		{
			get { return 0; }
			set { }
		}

		public IEnumeratedTypeMember ParentEnumeratedTypeMember
		{
			get { return null; }
		}

		public bool IsCollectionMemberField
		{
			get { return false; }
		}

		public IFieldType ParentCollectionFieldType
		{
			get { return null; }
		}

		public bool IsSerializedAsBinary
		{
			get { return false; }
			set { }
		}

		#endregion

		#region IElementType Members

		public string Category
		{
			get { return String.Empty; }
			set { }
		}
		#endregion
		#region IReadOnlyElementType Members

		public int Id
		{
			get { return 0; }
		}

		public string Notes
		{
			get
			{
				return String.Empty;
			}
			set
			{
			}
		}

		/// <summary>
		/// Returns the constructor's name unchanged; Label uses it as the lookup key in
		/// TextManager.Current.
		/// </summary>
		public string Name
		{
			get { return m_stringName; }
		}

		public bool IsStandardType
		{
			// Reports the type as standard while Id stays 0.
			get { return true; }
		}

		public string Label
		{
			get { return TextManager.Current[Name]; }
			set
			{
			}
		}

		#endregion

	}
}
