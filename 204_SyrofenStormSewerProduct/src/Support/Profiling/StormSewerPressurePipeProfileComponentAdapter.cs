/*
 * Adapts a storm sewer pressure pipe to the profile view by adding ground points taken from the
 * active terrain model. Initialization runs the base setup and then SetLinkGroundPoints, which
 * uses GetGroundPoints to fetch the points. All drawing of results is left to the base adapter.
 */
using System.Collections.Generic;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.StormSewer.Support.Profiling;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;

namespace Syrofen.StormSewerProduct.Support.Profiling
{
    /// <summary>
    /// This class is used to create a PressurePipeProfileComponentAdapter for A GenericLink.
    /// </summary>
    public class StormSewerPressurePipeProfileComponentAdapter : PressurePipeProfileComponentAdapter
    {
        #region <<Constructor>>
        /// <summary>
        /// Hands every setting, unit and decimal count straight to the base adapter.
        /// </summary>
        public StormSewerPressurePipeProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement, int domainElementId, IDomainProject aproject, ILinkResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
            : base(aprofileSettingsElement, domainElementId, aproject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
        {
        }

        /// <summary>
        /// Passes a null settings element and fixed defaults: feet for station, elevation and rise,
        /// CFS for discharge, foot per foot for slope, and 0 decimal digits for each.
        /// </summary>
        public StormSewerPressurePipeProfileComponentAdapter(int domainElementId, IDomainProject aproject, ILinkResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
            : base(null, domainElementId, aproject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, Unit.Feet, 0, Unit.Feet, 0, Unit.CFS, 0, Unit.FootPerFoot, 0, Unit.Feet, 0)
        {
            //This constructor is currently used by Steema rule implementation for generic node.
        }

        #endregion

        #region <<PressurePipeProfileComponentAdapter Implementation>>

        /// <summary>
        /// Base initialization must come first, so the component exists before its ground points
        /// are set.
        /// </summary>
        protected override void InitializeProfileComponent()
        {
            base.InitializeProfileComponent();
            SetLinkGroundPoints(14);
        }

        /// <summary>
        /// Ground points come only from the storm sewer application model's active terrain model.
        /// </summary>
        protected override IList<Point> GetGroundPoints(GeometryPoint3D[] points3D)
        {
            var ssApplyHydraulics = Project.ProjectManager.ApplicationModel;
            var terrainModel = ((StormSewerProductApplicationModel)ssApplyHydraulics).GetActiveTerrainModel();
            // Without a terrain model, or when its DTM data is not valid, the method returns null
            // instead of a point list.
            if (terrainModel == null || !terrainModel.IsDTMDataValid)
            {
                return null;
            }

            // The terrain model turns the link's 3D points into a list of distances from the start
            // paired with ground elevations.
            return terrainModel.GetLinkDistanceFromStartAndGroundElevationPointList(points3D);
        }
        #endregion
    }
}
