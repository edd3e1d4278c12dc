/*
 * Reads numeric read-only field values from alternative records and reports them in a working unit
 * that callers may set, while storage stays in the field type's storage unit. Single and bulk
 * reads take the base value and convert it through UnitLibrary. GetStatistics first tries to have
 * the broker compute statistics and falls back to computing them in memory from base values. It
 * then converts every result except counts from the storage unit to the working unit once, at the
 * end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	///  Capable of reading unitized ReadOnly Field values.
	/// </summary>
	public class GenericDomainElementUnitizedReadOnlyField
		: DomainElementReadOnlyFieldBase, IUnitizedField
	{
		public override object GetValue(int elementID)
		{
			// The base value is in the storage unit and is converted using this field's working
			// and storage unit indexes.
			return UnitLibrary.GetValueInWorkingUnit(base.GetValue(
				elementID), this);
		}

		public override IDictionary GetValues()
		{
			// The base dictionary must be an IHmIDToDoubleDictionary; the cast throws otherwise.
			return UnitLibrary.GetValuesInWorkingUnit(
				(IHmIDToDoubleDictionary)base.GetValues(), this);
		}

		#region IUnitizedField Members

		/// <summary>
		/// Returns the storage unit.
		/// </summary>
		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			// The storage unit is read from the field type on each access.
			get { return FieldType.StorageUnit(); }
		}

		/// <summary>
		/// This field is set to the storage unit in the constructor, so values come back
		/// unconverted until a caller changes it.
		/// </summary>
		private UnitConversionManager.UnitIndex workingUnitIndex;

		/// <summary>
		/// Gets or sets the working unit index.
		/// </summary>
		public Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get { return workingUnitIndex; }
			set { workingUnitIndex = value; }
		}

		#endregion

		#region IDoubleField Members

		public double GetDoubleValue(int id)
		{
			// This reads directly from the broker for the current alternative, bypassing
			// base.GetValue, and then converts the value like GetValue does.
			return UnitLibrary.GetValueInWorkingUnit(
				AlternativeRecordDataBroker.GetDoubleValue(
				id, AlternativeID(), Id), this);
		}

		#endregion

		#region IField Members

		public double[] GetStatistics(StatisticType[] statTypes)
		{
			// Passing null means no filters, which the overload turns into an empty collection.
			return GetStatistics(statTypes, null);
		}

		public double[] GetStatistics(StatisticType[] statTypes,
			FilterContextCollection filterContexts)
		{
			int numFCs;
			FilterContextCollection fcTime;
			FilterContextCollection fc;
            IScenario scenario=(IScenario)DomainDataSet.ScenarioManager.Element(ActiveScenarioID());
            if (filterContexts == null)
            {
                filterContexts = new FilterContextCollection();
            }
            // The helper splits the given filters into fcTime and fc and sets numFCs; only the
            // case with numFCs 0 and an empty fc takes the direct path below.
            FilterContextLibrary.InitializeFilterContextCollections(filterContexts, 
                0, scenario, out fcTime, out fc, out numFCs);
			double[] values = null;
			bool statisticsComputed = false;
			#region Optimized Stats For FDB?
			// In the direct path the broker receives only fcTime, which is valid because no other
			// filters exist in this case.
			if(numFCs==0)
            {

				if(fc==null || fc.Count==0)
                {					
					try
					{
						#region SP in Attempt to Do Stats Directly on Data

						values = AlternativeRecordDataBroker.GetStatisticValues(AlternativeID(),
							Id, DomainElementType.Id, statTypes, fcTime);

						#endregion
					}
					catch
					{
						#region Do Stats Outside of Database On Extracted Records

						// Any broker failure falls back to computing in memory, but only without
						// element filters; otherwise the filtered path below is used. The base
						// values are in the storage unit, so they are converted once further down.
						if(fcTime.Count==0)
						{
							IDictionary dic=base.GetValues();
							values = StatisticsLibrary.GetStatisticValues(new IDictionary[]{dic}, statTypes);
						}

						#endregion
					}
					// A null result from the broker is treated like a failure, so control moves on
					// to the filtered path.
					statisticsComputed = values != null;
				}
			}
			#endregion
			#region Filter contexts specified

			if (!statisticsComputed)
			{
				// The ids matching all of filterContexts are selected, and the using block
				// disposes the delayed collection after the statistics are done.
				using(IHmIDDelayedCollection ids = DomainDataSet.DomainElementManager(this.DomainElementType.Id)
					.SelectElementIDs(new SortContextCollection(), filterContexts))
				{
					if(ids.Count > 0)
					{
						#region Optimized Stats For FDB?

						FilterContextCollection tempCol = new FilterContextCollection();
						// The delayed collection must also be an HmIDCollection for this cast to
						// succeed.
						tempCol.IdsToFilter = (HmIDCollection)ids;

						try
						{
							#region SP in Attempt to Do Stats Directly on Data Filtered

							values = AlternativeRecordDataBroker.GetStatisticValues(
								AlternativeID(), Id, DomainElementType.Id, statTypes, tempCol);

							#endregion
						}
						catch
						{
							#region Do Stats Outside of Database On Extracted Records

							// Storage-unit values of the matched ids; they are converted once below.
							IHmIDToDoubleDictionary all = (IHmIDToDoubleDictionary)base.GetValues();
							// Only the matched ids are copied out of the full value set, so the
							// in-memory statistics cover exactly the filtered elements.
							IHmIDToDoubleDictionary dic = DictionaryLibrary.NewHmIDToDoubleDictionary(ids.Count);
							foreach (int id in (HmIDCollection)ids)
								dic[id] = all[id];
							values = StatisticsLibrary.GetStatisticValues(new IDictionary[]{dic}, statTypes);

							#endregion
						}

						#endregion
					}
					else
					{
						#region No Calculations Matching Filter Found

						// When no element matches, the result is an array of zeros, one per
						// requested statistic.
						values = new double[statTypes.Length];

						#endregion
					}
				}
			}
			#endregion
			#region Convert To Working Unit

			// Count results are numbers of records, not measured quantities, so they skip
			// conversion. For example, with storage in metres and working in feet, a result pair
			// of Mean 2.0 and Count 5 becomes about 6.56 and 5.
			if (WorkingUnitIndex != StorageUnitIndex)
			{
				Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
				Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);

				for (int i = 0; i < statTypes.Length; i++)
				{
					if (statTypes[i] != StatisticType.Count)
					{
						values[i] = workingUnit.ConvertFrom(values[i], storageUnit);
					}
				}
			}

			#endregion

			return values;
		}

		#endregion

        #region Constructors

        //----------------------------------------------------------------------------
		//  Constructors
		//----------------------------------------------------------------------------

		public GenericDomainElementUnitizedReadOnlyField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			// The working unit starts equal to the storage unit, so no conversion is applied until
			// a caller changes WorkingUnitIndex.
			workingUnitIndex = StorageUnitIndex;
		}

		#endregion
	}
}
