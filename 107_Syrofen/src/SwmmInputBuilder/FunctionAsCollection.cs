/*
 * Presents computed values as a read-only table. Each named field maps a row id to a function of
 * id times a fixed increment, converted from the field's storage unit into its working unit. The
 * count and increment are set once in the constructor and copied into every field added
 * afterwards. Row editing does nothing: Insert and Add return -1 and Delete is empty. Clear,
 * SupportedFields and most descriptive field members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
	public class FunctionAsCollection : ICollectionFieldListManager
	{
		public int Count { get { return _Count; } }

		int _Count; double _Increment;

		public delegate double CollectionFunction(double val);

		Dictionary<string, FunctionField> _FieldMap = new Dictionary<string, FunctionField>();

		internal class FunctionField : IUnitizedField
		{
			string _Name;
			CollectionFunction _FieldFunct;
			int _Count;
			double _Increment;
			UnitConversionManager.UnitIndex _StorageUnit;
			UnitConversionManager.UnitIndex _WorkingUnit;

			public FunctionField(string fieldName, CollectionFunction funct, double increment, int count, UnitConversionManager.UnitIndex storageUnit)
			{
				_Name = fieldName;
				_FieldFunct = funct;
				_Increment = increment;
				_Count = count;
				_StorageUnit = storageUnit;
				// The working unit starts out equal to the storage unit, so GetValue converts
				// between identical units until WorkingUnitIndex is changed.
				_WorkingUnit = storageUnit;
			}

			#region IUnitizedField Members

			public UnitConversionManager.UnitIndex StorageUnitIndex
			{
				get { return _StorageUnit; }
			}

			public UnitConversionManager.UnitIndex WorkingUnitIndex
			{
				get{return _WorkingUnit;}
				set{_WorkingUnit = value;}
			}

			#endregion IUnitizedField Members

			#region IField Members

			public string Category
			{
				get {throw new NotSupportedException();}
				set {throw new NotSupportedException();}
			}

			public FieldDataType FieldDataType
			{
				get { return FieldDataType.Real; }
			}

			public object GetValue(int id)
			{
				// Example: with an increment of 0.5 and an id of 4, val is 2.0. The function is
				// evaluated at 2.0, and its result is converted from the storage unit to the
				// working unit.
				double val = _Increment * id;
				Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
				Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);
				return workingUnit.ConvertFrom(_FieldFunct(val), storageUnit);
			}

			public System.Collections.IDictionary GetValues(HmIDCollection ids)
			{
				throw new NotSupportedException();
			}

			public System.Collections.IDictionary GetValues()
			{
				throw new NotSupportedException();
			}

			public int Id
			{
				get {throw new NotSupportedException();}
			}

			public string Label
			{
				get {return _Name;}
				set {throw new NotSupportedException();}
			}

			public string Name
			{
				get { return _Name; }
			}

			public string Notes
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IUnitizedField Members
			

			public double GetDoubleValue(int id)
			{
				// Unboxes the double that GetValue returns.
				return (double)GetValue(id);
			}

			#endregion
		}

		public FunctionAsCollection(int count, double increment)
		{
			_Count = count;
			_Increment = increment;
		}

		public void AddField(string fieldName, CollectionFunction function, UnitConversionManager.UnitIndex fieldUnit)
		{
			FunctionField newField = new FunctionField(fieldName, function, _Increment, _Count, fieldUnit);
			// Dictionary.Add throws ArgumentException when the same field name is added twice.
			_FieldMap.Add(fieldName, newField);
		}

		#region ICollectionFieldListManager Members

		public void Clear()
		{
			throw new NotSupportedException();
		}

		public IField Field(string name)
		{
			// An unknown name throws KeyNotFoundException instead of returning null.
			return _FieldMap[name];
		}

		public int Insert(int position)
		{
			return -1;
		}

		public int Add()
		{
			return -1;
		}

		public void Delete(int id)
		{
		}

		public Syrofen.Support.Support.FieldCollection SupportedFields()
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
