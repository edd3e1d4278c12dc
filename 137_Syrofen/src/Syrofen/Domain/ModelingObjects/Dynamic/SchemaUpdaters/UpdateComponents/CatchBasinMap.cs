/*
 * Extends the gravity surface structure mapping, built with 2 and 2, with three more
 * physical-alternative field maps: inlet type, maximum inflow and the hydrologic rating curve
 * item. Each field keeps its name from source to target.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    /// <summary>
    /// Stormwater Datafile Map from 2005 to 2008
    /// </summary>
    public class CatchBasinMap : GravitySurfaceStructureMap
    {
        public CatchBasinMap(IDomainDataSetType dataSetType, List<DynamicAlternator> alternators,
                                     IProgressIndicator progressIndicator, IDomainDataSet preNanjingDataSet)
            : base(2,2,dataSetType, alternators, progressIndicator, preNanjingDataSet)
        {
        }
        protected override void InitializeAlternators()
        {
            // The base initialization runs first, so these three maps are appended after whatever
            // the base registers on PhysAlter.
            base.InitializeAlternators();
            PhysAlter.AddFieldMap("InletType");
            PhysAlter.AddFieldMap("MaximumCapacityType_MaximumInflow");
            PhysAlter.AddFieldMap("HydologicRatingCurveListItem");
        }
    }
}
