/*
 * Base for readers that load one field type's double values keyed by element id from a data
 * broker. Subclasses supply the raw values through GetValuesBasic and the storage unit through
 * GetStorageUnitIndexImpl. The unit-taking GetValues converts from the storage unit to the
 * requested one. Refresh, Close and the per-field Dispose are empty hooks, and Dispose() calls
 * Close before Dispose(true).
 */
using System;
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
namespace Syrofen.Domain.ModelingObjects
{
	public abstract class FieldCollectionDataReaderBase : IFieldCollectionDataReader
	{
		#region Public methods and properties
		public IDictionary GetValues(string fieldTypeName, Syrofen.Support.Units.UnitConversionManager.UnitIndex unit)
		{
			// The cast expects GetValues to return an IHmIDToDoubleDictionary, so the
			// unit-converting overload works only with id-to-double values.
			IHmIDToDoubleDictionary values = (IHmIDToDoubleDictionary)GetValues(fieldTypeName);

			UnitConversionManager.UnitIndex storageUnitIndex = GetStorageUnitIndexImpl(fieldTypeName);

			// When the units already match, the dictionary from GetValues is returned as it is;
			// otherwise a new dictionary is filled, and the one read is not modified.
			if (storageUnitIndex != unit)
			{
				Unit storageUnit = Unit.FromIndex(storageUnitIndex);
				Unit outputUnit = Unit.FromIndex(unit);
				// The enumerator is taken before values is reassigned, so it walks the original
				// entries while the new dictionary is filled under the same ids.
				IHmIDToDoubleDictionaryEnumerator valuesEnumerator = values.GetEnumerator();
				values = Syrofen.Support.Library.DictionaryLibrary.NewHmIDToDoubleDictionary(values.Count);
				while (valuesEnumerator.MoveNext())
				{
					double convertedValue = outputUnit.ConvertFrom(valuesEnumerator.DoubleValue, storageUnit);
					values.Add(valuesEnumerator.Int32Key, convertedValue);
				}
			}

			return values;
		}

		public virtual IDictionary GetValues(string fieldTypeName)
		{
			IDictionary values = GetValuesBasic(fieldTypeName);
			return values;
		}

		public virtual void Dispose(string fieldTypeName)
		{
		}

		public virtual void Refresh()
		{
		}

		public virtual void Close()
		{
		}

		public void Dispose()
		{
			Close();
			Dispose(true);
		}

		#region Constructors
		public FieldCollectionDataReaderBase(IDataBroker dataBroker)
		{
			this.dataBroker = dataBroker;
		}
		#endregion
		#endregion //properties and methods

		#region Private methods and properties
		#region Protected/Private Properties
		//abstract
		protected abstract IDictionary GetValuesBasic(string fieldTypeName);

		protected abstract UnitConversionManager.UnitIndex GetStorageUnitIndexImpl(string fieldTypeName);


		//virtual
		protected virtual void Dispose(bool disposing)
		{
		}

		//other
		protected IDataBroker DataBroker
		{
			get
			{
				return dataBroker;
			}
		}

		protected IDomainElementFieldTypeDataBroker FieldTypeDataBroker
		{
			get
			{
				// This is fetched through the broker's connection on each access rather than
				// stored.
				return DataBroker.Connection.DomainElementFieldTypeDataBroker;
			}
		}

		private IDataBroker dataBroker;
		#endregion
		#endregion //protected and private members
	}
}
