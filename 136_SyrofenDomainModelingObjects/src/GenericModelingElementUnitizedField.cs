/*
 * Represents a numeric field on generic modeling elements that keeps values in a storage unit and
 * shows them in a changeable working unit. Reads take the base value and convert it through
 * UnitLibrary to the working unit. Writes convert the incoming value to the storage unit before
 * the base class or the broker stores it. The filtered SetValues and GetStatistics first let
 * FilterContextLibrary split the filters. If any filter cannot be passed on, they select matching
 * element ids themselves and pass an id-only filter to the broker. Statistics are converted to the
 * working unit except for Count.
 */
using System;
using System.Collections;

using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// This class is used for types which are defined in the base class model,
    /// without code.
    /// </summary>
    /// <exclude />
    internal sealed class GenericModelingElementUnitizedField : ModelingElementEditFieldBase, IUnitizedField
	{
		#region Constructors

		public GenericModelingElementUnitizedField( IDomainDataSet domainDataSet, IFieldType
			fieldType, IModelingElementManagerDataBroker modelingElementManagerDataBroker )
			: base( domainDataSet, fieldType, modelingElementManagerDataBroker )
		{
			// The base constructor has already set FieldType, so StorageUnitIndex can be read
			// here. Until a caller sets WorkingUnitIndex, the two units match and the statistics
			// methods skip their conversion loop.
			workingUnit = StorageUnitIndex;
		}

		#endregion Constructors

		#region Overrides

		public override object GetValue( int elementID )
		{
			// The base returns the stored value in the storage unit; the conversion happens only
			// on the way out.
			return UnitLibrary.GetValueInWorkingUnit( base.GetValue( elementID ), this );
		}

		public override void SetValue( int elementID, object value )
		{
			// Converts before delegating, so the base class only ever receives values in the
			// storage unit.
			base.SetValue( elementID, UnitLibrary.GetValueInStorageUnit( value, this ) );
		}

		public override IDictionary GetValues()
		{
			// The base result is cast to IHmIDToDoubleDictionary; if the base returns any other
			// dictionary type, the cast throws InvalidCastException.
			return UnitLibrary.GetValuesInWorkingUnit( ( IHmIDToDoubleDictionary ) base.GetValues(), this );
		}

		public override void SetValues( SetValuesOperation operation, object value )
		{
			base.SetValues( operation, UnitLibrary.GetValueInStorageUnit( value, this ) );
		}

		#endregion

		#region IUnitizedField Members

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get { return workingUnit; }
			set { workingUnit = value; }
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			// Read from the field type on each access, not cached.
			get { return FieldType.StorageUnit(); }
		}

		public double GetDoubleValue( int elementID )
		{
			// Reads the raw double straight from the manager broker by element id and this field's
			// id, without going through base.GetValue, then converts it to the working unit.
			return UnitLibrary.GetValueInWorkingUnit( ModelingElementManagerDataBroker.GetDoubleValue( elementID, Id ), this );
		}

		public override System.Array GetUniqueValues()
		{
			System.Array returnArray = base.GetUniqueValues();

			// Only a double[] is converted; arrays of any other element type are returned as the
			// base produced them.
			double[] returnDoubleArray = returnArray as double[];
			if( returnDoubleArray != null )
			{
				returnArray = UnitLibrary.GetValuesInWorkingUnit( returnDoubleArray, this );
			}

			return returnArray;
		}

        #endregion

        #region IEditField Members


        /// <summary>
        /// Declared with new, not override, so a call made through a base-class reference runs the
        /// base method and skips this unit conversion and filter handling.
        /// </summary>
        public new void SetValues(SetValuesOperation operation, object newValue, FilterContextCollection filterContextCollection)
        {
            object newStorageUnitValue =
                    UnitLibrary.GetValueInStorageUnit(newValue, this);

            FilterContextCollection filterCollectionToPass;
            FilterContextCollection removedFilters;
            int removedFilterCount;

            // Splits the caller's filters into a collection the broker can take directly and the
            // entries it removed, relative to the active scenario.
            FilterContextLibrary.InitializeFilterContextCollections(filterContextCollection,
                0, (IScenario)this.DomainDataSet.ScenarioManager.Element(
                DomainDataSet.ScenarioManager.ActiveScenarioID),
                out filterCollectionToPass, out removedFilters, out removedFilterCount);

            // When any filter was removed, the broker cannot apply the full criteria, so matching
            // ids are selected here using the caller's complete filter collection instead.
            if (removedFilterCount > 0 || (removedFilters != null && removedFilters.Count > 0))
            {
                // Some filter entries were removed -> selection must be applied
                using (IHmIDDelayedCollection IDs =
                    DomainDataSet.DomainElementManager(this.ElementTypeID).SelectElementIDs(
                        new SortContextCollection(), filterContextCollection))
                {
                    if (IDs.Count > 0)
                    {
                        FilterContextCollection filterContext
                            = new FilterContextCollection();
                        // The broker then receives only the selected ids as its filter, so the
                        // update touches exactly the elements that matched every original
                        // criterion.
                        filterContext.IdsToFilter = (HmIDCollection)IDs;
                        ModelingElementManagerDataBroker.SetValues(
                            this.DomainDataSet.Id,
                            this.Id, operation, newStorageUnitValue, filterContext);
                    }
                    else
                    {
                        // Don't execute any UPDATE query since no elements meet criteria
                        return;
                    }
                }
            }
            else
            {
                // Selection not required
                ModelingElementManagerDataBroker.SetValues(
                    this.DomainDataSet.Id,
                    this.Id, operation, newStorageUnitValue, filterCollectionToPass);
            }
        }

		#endregion

        #region ISelectableField Members


        /// <summary>
        /// Runs with an empty filter collection, so statistics cover the field over all elements
        /// the broker considers, with no scenario filtering applied here.
        /// </summary>
        public double[] GetStatistics(StatisticType[] statTypes)
        {
            double[] statValues =
                ModelingElementManagerDataBroker.GetStatisticValues(
                Id, Name, statTypes, new FilterContextCollection());
            if (WorkingUnitIndex != StorageUnitIndex)
            {
                Unit workUnit =
                    UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
                Unit storeUnit =
                    UnitConversionManager.Current.UnitAt(StorageUnitIndex);

                for (int i = 0; i < statTypes.Length; i++)
                {
                    // Count is a tally, not a measured quantity, so it is left unconverted. For
                    // example, with statTypes {Count, Mean} and broker values {5, 2}, the result
                    // is {5, workUnit.ConvertFrom(2, storeUnit)}.
                    if (statTypes[i] != StatisticType.Count)
                    {
                        statValues[i] = workUnit.ConvertFrom(statValues[i], storeUnit);
                    }
                }
            }
            return statValues;
        }

        public double[] GetStatistics(StatisticType[] statTypes,
            FilterContextCollection filterContexts)
        {

            int removedFilterCount;
            FilterContextCollection filterCollectionToPass;
            FilterContextCollection removedFilters;
            IScenario scenario =
                (IScenario)this.DomainDataSet.ScenarioManager.Element(
                DomainDataSet.ScenarioManager.ActiveScenarioID);

            // A null filter is replaced by an empty collection so the filter initializer and the
            // selection below always receive an instance.
            if (filterContexts == null)
            {
                filterContexts = new FilterContextCollection();
            }

            FilterContextLibrary.InitializeFilterContextCollections(filterContexts,
                    /*unused*/ 0, scenario, out filterCollectionToPass,
                    out removedFilters, out removedFilterCount);

            double[] statValues;
            if (removedFilterCount > 0 || (removedFilters != null && removedFilters.Count > 0))
            {
                // Some filter entries were removed -> selection must be applied
                using (IHmIDDelayedCollection IDs = this.DomainDataSet.DomainElementManager(this.ElementTypeID).
                    SelectElementIDs(new SortContextCollection(), filterContexts))
                {
                    // If no element matches, the tally is zero and other statistics are undefined.
                    // An empty id filter could otherwise be read as "no filter".
                    if (IDs.Count == 0)
                    {
                        statValues = new double[statTypes.Length];
                        for (int i = 0; i < statTypes.Length; i++)
                        {
                            // With statTypes {Count, Max}, this returns {0.0, NaN} without calling
                            // the broker.
                            statValues[i] = statTypes[i] == StatisticType.Count ? 0.0 : double.NaN;
                        }
                        return statValues;
                    }

                    // A fresh collection holding only the selected ids replaces the initializer's
                    // output. The ids are copied into a new HmIDCollection, so they remain usable
                    // after the using block disposes the delayed collection.
                    filterCollectionToPass = new FilterContextCollection();
                    filterCollectionToPass.IdsToFilter = new HmIDCollection(IDs.Count);
                    filterCollectionToPass.IdsToFilter.AddRange((HmIDCollection)IDs);
                }
            }

            statValues = ModelingElementManagerDataBroker.GetStatisticValues(
                Id, Name, statTypes, filterCollectionToPass);

            // This is the same conversion as the unfiltered overload; results still in the storage
            // unit come back in the working unit, except Count.
            if (WorkingUnitIndex != StorageUnitIndex)
            {
                Unit workUnit =
                    UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
                Unit storeUnit =
                    UnitConversionManager.Current.UnitAt(StorageUnitIndex);

                for (int i = 0; i < statTypes.Length; i++)
                {
                    if (statTypes[i] != StatisticType.Count)
                    {
                        statValues[i] = workUnit.ConvertFrom(statValues[i], storeUnit);
                    }
                }
            }

            return statValues;

        }

        #endregion
        
        #region Private Members
		/// <summary>
		/// Backs WorkingUnitIndex; it starts equal to the storage unit and changes only through
		/// that property's setter.
		/// </summary>
		Support.Units.UnitConversionManager.UnitIndex workingUnit;
		#endregion

	}
}
