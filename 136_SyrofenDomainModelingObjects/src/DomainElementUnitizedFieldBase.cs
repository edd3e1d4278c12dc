/*
 * Wraps a domain element field so callers work in a working unit while the base field stores
 * values in the field type's storage unit: getters convert stored values to the working unit and
 * setters convert incoming values to storage. The working unit starts equal to the storage unit
 * and can be changed at any time. Statistics are computed in storage units, by the record broker
 * or in memory, and converted once at the end.
 */
using System;
using System.Collections;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
	#region DomainElementUnitizedFieldBase
	public abstract class DomainElementUnitizedFieldBase : DomainElementFieldBase, IUnitizedField
	{
		public override object GetValue(int elementID)
		{
			return UnitLibrary.GetValueInWorkingUnit(base.GetValue(elementID), this);
		}

		public override  void SetValue(int elementID, bool makeLocal, object value)
		{
			base.SetValue(elementID, makeLocal, UnitLibrary.GetValueInStorageUnit(value, this));
		}

		public override IDictionary GetValues()
		{
			return UnitLibrary.GetValuesInWorkingUnit((IHmIDToDoubleDictionary)base.GetValues(), this);
		}

		public override void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
		{
			base.SetValues(operation, UnitLibrary.GetValueInStorageUnit(value, this), filterContextCollection);
		}

		/// <summary>
		/// Only double arrays are converted; other array types pass through unchanged.
		/// </summary>
		public override Array GetUniqueValues()
		{
			Array uniqueValue = base.GetUniqueValues();
			if(uniqueValue is double[])
			{
				double[] doubleValues = (double[])uniqueValue;
				uniqueValue = UnitLibrary.GetValuesInWorkingUnit(doubleValues, this);
			}
			return uniqueValue;
		}

		#region IUnitizedField
		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get { return FieldType.StorageUnit(); }
		}

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			// Changing this affects every later getter, setter and statistic on this instance.
			get { return workingUnitIndex; }
			set { workingUnitIndex = value; }
		}

		public virtual double GetDoubleValue(int id)
		{
			return UnitLibrary.GetValueInWorkingUnit(AlternativeRecordDataBroker.GetDoubleValue(id, AlternativeID(), Id), this);
		}

		#endregion

		#region IFieldStatistics
		public double[] GetStatistics(StatisticType[] statTypes)
		{
			return GetStatistics(statTypes, null);
		}

		/// <summary>
		/// With no filters, first tries the broker aggregate over all elements. If that yields
		/// nothing, it selects the matching element IDs and aggregates over them. Each broker call
		/// falls back to computing from base.GetValues, whose values are still in storage units.
		/// </summary>
		public double[] GetStatistics(StatisticType[] statTypes, FilterContextCollection filterContexts)
		{
			int innerFilterContextCount;
			FilterContextCollection innerFilterContextCollection, outerFilterContextCollection;
			IScenario activeScenario = (IScenario)DomainDataSet.ScenarioManager.Element(ActiveScenarioID());
			if(filterContexts == null)
			{
				filterContexts = new FilterContextCollection();
			}
			// The library fills inner and outer collections and a count; these decide whether the
			// unfiltered path applies.
			FilterContextLibrary.InitializeFilterContextCollections(filterContexts, 0, activeScenario, out innerFilterContextCollection, out outerFilterContextCollection, out innerFilterContextCount);
			double[] statValues = null;
			if(innerFilterContextCount == 0 && (outerFilterContextCollection == null || outerFilterContextCollection.Count == 0))
			{
				try
				{
					statValues = AlternativeRecordDataBroker.GetStatisticValues(AlternativeID(), Id, DomainElementType.Id, statTypes, innerFilterContextCollection);
				}
				catch
				{
					// Only without element filters; otherwise the filtered path below is used.
					if(innerFilterContextCollection.Count == 0)
					{
						IDictionary fieldValues = base.GetValues();
						statValues = StatisticsLibrary.GetStatisticValues(new IDictionary[]{fieldValues}, statTypes);
					}
				}
			}
			if(statValues == null)
			{
				using(IHmIDDelayedCollection selectedIDs = DomainDataSet.DomainElementManager(DomainElementType.Id).SelectElementIDs(new SortContextCollection(), filterContexts))
				{
					if(selectedIDs.Count > 0)
					{
						FilterContextCollection newFilterContextCollection = new FilterContextCollection();
						// Requires the selected ID collection to be an HmIDCollection.
						newFilterContextCollection.IdsToFilter = (HmIDCollection)selectedIDs;
						try
						{
							statValues = AlternativeRecordDataBroker.GetStatisticValues(AlternativeID(), Id, DomainElementType.Id, statTypes, newFilterContextCollection);
						}
						catch
						{
							IHmIDToDoubleDictionary all = (IHmIDToDoubleDictionary)base.GetValues();
							IHmIDToDoubleDictionary fieldValues = Syrofen.Support.Library.DictionaryLibrary.NewHmIDToDoubleDictionary(selectedIDs.Count);
							foreach (int id in (HmIDCollection)selectedIDs)
								fieldValues[id] = all[id];
							statValues = StatisticsLibrary.GetStatisticValues(new IDictionary[]{fieldValues}, statTypes);
						}
					}
					else
					{
						// No matching elements gives an array of zeros, one per requested
						// statistic.
						statValues = new double[statTypes.Length];
					}
				}
			}
			// Count statistics are numbers of elements, not measures, so only the others are
			// re-expressed between the two units.
			if(WorkingUnitIndex != StorageUnitIndex)
			{
				Unit fromUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
				Unit toUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);
				for(int i = 0; i < statTypes.Length; i++)
				{
					if(statTypes[i] != StatisticType.Count)
					{
						statValues[i] = fromUnit.ConvertFrom(statValues[i], toUnit);
					}
				}
			}
			return statValues;
		}
		#endregion

		public DomainElementUnitizedFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker) 
		{
			// Runs after the base constructor, so FieldType is already set when StorageUnitIndex
			// reads it.
			workingUnitIndex = StorageUnitIndex;
		}

		private UnitConversionManager.UnitIndex workingUnitIndex;
	}
	#endregion
}
