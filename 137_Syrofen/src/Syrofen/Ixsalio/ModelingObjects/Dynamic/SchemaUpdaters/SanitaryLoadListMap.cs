/*
 * Maps the sanitary loads collection, naming the same collection as both source and target. Six of
 * its columns are each mapped onto a column with an identical label.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class SanitaryLoadListMap : FlowsListMapBase
    {
        #region Constructors

        public SanitaryLoadListMap()
            : base("SanitaryLoads", "SanitaryLoads")
        {
        }

        #endregion // Constructors

        #region Protected/Overrides

        /// <summary>
        /// Every column keeps its label, so values are carried across without renaming. A column
        /// left out of this list is not mapped by this class.
        /// </summary>
        protected override void InitializeCollectionFieldMaps()
        {
            // The load definition column is listed alongside the per-type columns for hydrograph,
            // pattern and unit loads.
            AddFieldMap("LoadDefinition", "LoadDefinition");
            AddFieldMap("SanitaryHydrographType_HydrographIndex", "SanitaryHydrographType_HydrographIndex");
            AddFieldMap("SanitaryPatternLoadType_PatternID", "SanitaryPatternLoadType_PatternID");
            AddFieldMap("SanitaryPatternLoadType_SanitaryBaseFlow",
                        "SanitaryPatternLoadType_SanitaryBaseFlow");
            AddFieldMap("SanitaryUnitLoadType_LoadingUnitNumber", "SanitaryUnitLoadType_LoadingUnitNumber");
            AddFieldMap("SanitaryUnitLoadType_UnitSanitaryLoadId",
                        "SanitaryUnitLoadType_UnitSanitaryLoadId");
        }

        #endregion // Protected/Overrides
    }
}
