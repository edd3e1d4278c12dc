/*
 * Pond-maker hydrograph loader for storm-sewer models. It points the base loader's inflow, outflow
 * and outfall lookups at time-variant result fields that all come from one engine's results. Each
 * override asks the domain data set's field manager for a field by field name, engine name and
 * result group. The `as` cast gives null whenever the returned field is not an
 * IResultTimeVariantField.
 */
using System;

#region Using Directives

using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Design;
using Syrofen.Calculations.HHSolver.Domain;

#endregion

namespace Syrofen.Calculations.HydrologyHydraulics.Loading.Design
{
    public class StormSewerPondMakerHydrographDataLoader : PondMakerHydrographDataLoader
    {
        /// <summary>
        /// Passes every argument straight to the base loader; this subclass keeps no state of its
        /// own.
        /// </summary>
        public StormSewerPondMakerHydrographDataLoader(int ownerId, int id, IDomainDataSet domainDataSet,
            INumericalEngineInput engineInput, String tag, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, tag, dataLoaderCache) { }

        #region PondMakerHydrographDataLoader Overrides

        /// <summary>
        /// Inflow, outflow and outfall all come from IxsalioProductEngine results. Outflow and
        /// outfall read the same TotalFlowOut field.
        /// </summary>
        protected override IResultTimeVariantField GetInflowResultField()
        {
            // Looks the field up again on every call; nothing is cached here, so a repeated call
            // costs a fresh field-manager lookup.
            return DomainDataSet.FieldManager.ResultField(
                "FlowInResults_TotalFlowIn",
                "IxsalioProductEngine",
                "FlowInResults")
                as IResultTimeVariantField;
        }

        /// <summary>
        /// Reads the total outflow from the FlowOutResults group, the counterpart of the inflow
        /// group used above.
        /// </summary>
        protected override IResultTimeVariantField GetOutflowResultField()
        {
            return DomainDataSet.FieldManager.ResultField(
                "FlowOutResults_TotalFlowOut",
                "IxsalioProductEngine",
                "FlowOutResults")
                as IResultTimeVariantField;
        }

        protected override IResultTimeVariantField GetOutfallResultField()
        {
            return DomainDataSet.FieldManager.ResultField(
                "FlowOutResults_TotalFlowOut",
                "IxsalioProductEngine",
                "FlowOutResults")
                as IResultTimeVariantField;
        }

		#endregion
	}
}
