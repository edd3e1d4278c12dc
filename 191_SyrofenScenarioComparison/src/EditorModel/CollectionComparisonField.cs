using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;
using System.Collections;

namespace Syrofen.ScenarioComparison.EditorModel
{
	/// <summary>
	/// Wraps one sub-field of a list so that reads past the end of the list give an empty value
	/// instead of going out of range.
	/// </summary>
	public class CollectionComparisonField : IField, IUnitizedField, IEnumeratedField
	{
		private IField collectionField;
		private ICollectionFieldListManager collectionManager;

		public CollectionComparisonField(IField collectionField, ICollectionFieldListManager collectionManager)
		{
			this.collectionField = collectionField;
			this.collectionManager = collectionManager;
		}

		protected IField CollectionField
		{
			get { return collectionField; }
		}

		protected ICollectionFieldListManager CollectionManager
		{
			get { return collectionManager; }
		}

		#region IEnumeratedField Members

		public IEnumeratedMember[] GetEnumeratedMembers()
		{
			return ((IEnumeratedField)CollectionField).GetEnumeratedMembers();
		}

		#endregion

		#region IUnitizedField Members

		/// <summary>
		/// Any value that is not a double, including the null returned past the end, is reported as
		/// NaN.
		/// </summary>
		public double GetDoubleValue(int index)
		{
			object val = GetValue(index);

			if (val is double)
			{
				return (double)val;
			}
			else
			{
				return double.NaN;
			}
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get { return ((IUnitizedField)CollectionField).StorageUnitIndex; }
		}

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get { return ((IUnitizedField)CollectionField).WorkingUnitIndex; }
			set { ((IUnitizedField)CollectionField).WorkingUnitIndex = value; }
		}

		#endregion

		#region IField Members

		public string Category
		{
			get { return CollectionField.Category; }
			// Metadata setters throw because this wrapper is read-only.
			set { throw new NotSupportedException(); }
		}

		public FieldDataType FieldDataType
		{
			get { return CollectionField.FieldDataType; }
		}

		/// <summary>
		/// Return a null value that makes sense for this field's type.
		/// </summary>
		private object DefaultNullValue()
		{
			switch (FieldDataType)
			{
				case FieldDataType.String:
				case FieldDataType.Int:
				case FieldDataType.Bool:
				case FieldDataType.IntArray:
				case FieldDataType.DoubleArray:
				case FieldDataType.Referenced:
				case FieldDataType.Collection:
					return null;

				case FieldDataType.Double:
					return double.NaN;

				default:
					return null;
			}
		}

		public object GetValue(int index)
		{
			// Indices at or past this list's count fall back to a type-appropriate empty value.
			// This is what lets a shorter list sit beside a longer one.
			if (index >= CollectionManager.Count)
			{
				return DefaultNullValue();
			}
			else
			{
				return CollectionField.GetValue(index);
			}
		}

		/// <summary>
		/// Bulk reads always return an empty table, so callers must read values one index at a
		/// time.
		/// </summary>
		public IDictionary GetValues(HmIDCollection ids)
		{
			return new Hashtable();
		}

		public IDictionary GetValues()
		{
			return new Hashtable();
		}

		public int Id
		{
			get { return CollectionField.Id; }
		}

		public string Label
		{
			get { return CollectionField.Label; }
			set { throw new NotSupportedException(); }
		}

		public string Name
		{
			get { return CollectionField.Name; }
		}

		public string Notes
		{
			get { return CollectionField.Notes; }
			set { throw new NotSupportedException(); }
		}

		#endregion
	}

}
