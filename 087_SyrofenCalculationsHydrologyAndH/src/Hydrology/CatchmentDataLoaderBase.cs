using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;


namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology
{
    /// <summary>
    /// Represents a base data loader that is responsible for loading the data for a catchment.
    /// All child catchments derive from this loader and will have a catchment of type <seealso cref="CatchmentBase"/>.
    /// </summary>
    public abstract class CatchmentDataLoaderBase : HHDomainElementLoaderBase
    {
        #region Constants

        private const int StormEventSupportElementType = 105;

        #endregion

        #region Constructors

        /// <summary>
        /// Instantiates a new instance of <see cref="CatchmentDataLoaderBase"/>.
        /// </summary>
        /// <param name="ownerId">ID of the element that owns the catcment.</param>
        /// <param name="id">The id of the catchment</param>
        /// <param name="dataReader">Data loader factory/</param>
        /// <param name="domainDataSet">The data set containing the catchment.</param>
        /// <param name="engineInput">The calculation engine input.</param>
        /// <param name="dataLoaderCache">Data cache.</param>
        public CatchmentDataLoaderBase(int ownerId, int id, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
        {
            DataReader = dataReader;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a new catchment.
        /// </summary>
        protected abstract ICatchment NewCatchment();

        /// <summary>
        /// Loads the specific rainfall data for the catchment.
        /// </summary>
        /// <param name="catchment">The catchment for the load data.</param>
        protected abstract void LoadRainfall(CatchmentBase catchment);

        /// <summary>
        /// Load data into the catchment.
        /// </summary>
        /// <param name="catchment">Catchment to load data into.</param>
        protected virtual void LoadCatchmentData(ICatchment catchment)
        {
            // Only the outflow node is set here; a derived loader that overrides this must call
            // the base to keep OutflowElementID filled. The cast assumes NewCatchment returns a
            // CatchmentBase, otherwise it throws.
            int outflowNodeID = CatchmentDataLoaderCache.OutflowNodeID(ID);
            ((CatchmentBase)catchment).OutflowElementID = outflowNodeID;                   
        }

        #region Validation

        /// <summary>
        /// Checks if a storm event exists.
        /// </summary>
        /// <param name="stormEventGuid">Storm event guid</param>
        protected bool DoesStormEventExists(string stormEventGuid)
        {
            // Storm events are read from support element type 105 rather than from the catchment,
            // so the check spans all storm events in the data set.
            ISupportElementManager detailsManager = DomainDataSet.SupportElementManager(StormEventSupportElementType);
            ICrossElementFieldListManager fieldList = detailsManager.CrossElementFieldListManager("StormEventsCollection", new SortContextCollection(), new FilterContextCollection());
            FilterContextCollection stormEventsFilter = new FilterContextCollection();

            IField stormEventTagField = fieldList.Field("StormEventsCollection_StormIdentifier");
            IField elementIDField = fieldList.Field("ElementID");

            // Only rows whose storm identifier equals the given guid survive the reload, so an
            // empty or unknown guid leaves no match.
            stormEventsFilter.Add(stormEventTagField, ComparisonOperator.EqualTo, stormEventGuid);

            // The reload with the filter must come after the filter is built; the field list
            // starts unfiltered and the lookup below reads the first row of the filtered result.
            fieldList.Reload(new SortContextCollection(), stormEventsFilter);

            // The first row's ElementID is DBNull when nothing matched, so any non-null value
            // means at least one storm event with that identifier exists.
            return (elementIDField.GetValue(0) != DBNull.Value);
        }

        #endregion

        #endregion

        #region Properties

        protected IDataLoaderFactory DataReader
        {
            get;
            private set;
        }

        /// <summary>
        /// Yields null when the cache passed to the constructor is not an
        /// ICatchmentDataLoaderCache, and LoadCatchmentData then fails on first use.
        /// </summary>
        protected ICatchmentDataLoaderCache CatchmentDataLoaderCache
        {
            get
            {
                return DataLoaderCache as ICatchmentDataLoaderCache;
            }
        }

        #endregion
    }
}
