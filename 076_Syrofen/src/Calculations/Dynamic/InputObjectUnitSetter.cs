/*
 * Registers the unit in which named attributes of each domain element input table are to be read.
 * Elevations and lengths use feet, flows use cubic feet per second, areas use acres and side
 * slopes use horizontal per vertical. SetDomainNetworkAndSupportInputUnits covers the network
 * tables first and then the support tables. Most element types are registered only when their
 * manager holds at least one element. Conduits, manholes and outfalls are registered
 * unconditionally. The units are fixed by the private properties at the end and do not depend on
 * any passed-in setting.
 */
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Units;
using Syrofen.Support.User;
namespace Syrofen.Calculations.Dynamic
{
    /// <summary>
    /// Holds the two input objects and writes unit registrations into them through AddUnit calls
    /// keyed by attribute name.
    /// </summary>
    public class InputObjectUnitSetter
    {
        /// <summary>
        /// Only stores the references; no unit is registered until
        /// SetDomainNetworkAndSupportInputUnits is called.
        /// </summary>
        public InputObjectUnitSetter(DomainNetworkElementInput networkinput,SupportElementElementInput supportinput)
        {
            this.networkinput = networkinput;
            this.supportinput = supportinput;
        }

        private DomainNetworkElementInput networkinput;
        private SupportElementElementInput supportinput;

        /// <summary>
        /// Network tables are registered before support tables.
        /// </summary>
        public void SetDomainNetworkAndSupportInputUnits()
        {
            SetDimaniNetworkInputDataUnits();
            SetSupportInputDataUnits();
        }

        /// <summary>
        /// Each gated element type is skipped when its manager count is zero, so an absent element
        /// type gets no unit entries.
        /// </summary>
        private void SetDimaniNetworkInputDataUnits()
        {
            DynamicDomainDataSet domainset = networkinput.DomainDataSet;
            if (domainset.CatchBasinElementManager.Count > 0)
                SetCatchBasinElementInputUnits();
            if (domainset.ChannelElementManager.Count > 0)
                SetChannelElementInputUnits();
            // Conduits are registered even when the model has none.
            SetConduitElementInputUnits();
            if (domainset.CrossSectionNodeElementManager.Count > 0)
                SetCrossSectionNodeElementInputUnits();
            if (domainset.GutterLinkElementManager.Count > 0)
                SetGutterLinkElementInputUnits();
            SetManholeElementInputUnits();
            SetOutfallElementInputUnits();
            // The pond outlet step shares the pond count check, so it runs only when at least one
            // pond exists.
            if (domainset.PondElementManager.Count > 0)
            {
                SetPondElementInputUnits();
                SetPondOutletStructureElementInputUnits();
            }
            if (domainset.StandardPumpElementManager.Count > 0)
                SetPumpElementInputUnits();
            if (domainset.WetWellElementManager.Count > 0)
                SetWetWellElementInputUnits();

        }

        private void SetSupportInputDataUnits()
        {
            SetCatalogPipeElementInputUnits();
            SetCompositeOutletStructureElementInputUnits();
            SetControlStructureElementElementInputUnits();
            SetPumpCurveElementInputUnits();
            SetControlSetElementInputUnits();

        }

        /// <summary>
        /// Ground, rim and invert are registered as elevations. Box and circular structure
        /// dimensions are lengths, the constant surface area is in acres and the maximum inflow
        /// capacity is in cfs.
        /// </summary>
        private void SetCatchBasinElementInputUnits()
        {
            NetworkInput.CatchBasinElementInput().AddUnit("Physical_GroundElevation",ElevationUnit);
            NetworkInput.CatchBasinElementInput().AddUnit("BoxStructureType_Width",LengthUnit);
            NetworkInput.CatchBasinElementInput().AddUnit("BoxStructureType_Length",LengthUnit);
            NetworkInput.CatchBasinElementInput().AddUnit("CircularStructureType_Diameter",LengthUnit);
            NetworkInput.CatchBasinElementInput().AddUnit("SurfaceConstantAreaType_SurfaceConstantArea",AreaUnit);
            NetworkInput.CatchBasinElementInput().AddUnit("Physical_RimElevation",ElevationUnit);
            NetworkInput.CatchBasinElementInput().AddUnit("Physical_InvertElevation", ElevationUnit);
            NetworkInput.CatchBasinElementInput().AddUnit("MaximumCapacityType_MaximumInflow",FlowUnit);
        }

        /// <summary>
        /// Both the geometry-scaled length and the user-defined length are registered, so either
        /// can be read in feet.
        /// </summary>
        private void SetChannelElementInputUnits()
        {
            NetworkInput.ChannelElementInput().AddUnit("HMIGeometryScaledLength", LengthUnit);
            NetworkInput.ChannelElementInput().AddUnit("Physical_UserDefinedLength", LengthUnit);
            NetworkInput.ChannelElementInput().AddUnit("Physical_DownstreamInvert", ElevationUnit);
            NetworkInput.ChannelElementInput().AddUnit("Physical_UpstreamInvert", ElevationUnit);
        }

        /// <summary>
        /// Cross-section dimensions for circular, box, irregular, rect-round, rect-triangle and
        /// trapezoidal shapes are registered in feet. The two trapezoidal side slopes use
        /// horizontal per vertical.
        /// </summary>
        private void SetConduitElementInputUnits()
        {
            NetworkInput.ConduitElementInput().AddUnit("ConduitDiameter", LengthUnit);
            NetworkInput.ConduitElementInput().AddUnit("CircularPipeType_CircularFillDepth", LengthUnit);
            NetworkInput.ConduitElementInput().AddUnit("ConduitRise", LengthUnit);
            NetworkInput.ConduitElementInput().AddUnit("ConduitSpan", LengthUnit);
            NetworkInput.ConduitElementInput().AddUnit("IrregularChannelType_LeftBankStation", LengthUnit);
            NetworkInput.ConduitElementInput().AddUnit("IrregularChannelType_RightBankStation", LengthUnit);
            NetworkInput.ConduitElementInput().AddUnit("HMIGeometryScaledLength", LengthUnit);
            NetworkInput.ConduitElementInput().AddUnit("Physical_DownstreamInvert", ElevationUnit);
            NetworkInput.ConduitElementInput().AddUnit("Physical_UpstreamInvert", ElevationUnit);
            NetworkInput.ConduitElementInput().AddUnit("Physical_UserDefinedLength", LengthUnit);
            NetworkInput.ConduitElementInput().AddUnit("RectRoundChannelType_RectBottomRadius", LengthUnit);
            NetworkInput.ConduitElementInput().AddUnit("RectTriangleChannelType_RectTriangleTriangleHeight", LengthUnit);
            NetworkInput.ConduitElementInput().AddUnit("TrapezoidalChannelType_BaseWidth", LengthUnit);
            NetworkInput.ConduitElementInput().AddUnit("TrapezoidalChannelType_LeftSideSlope", SideSlopeUnit);
            NetworkInput.ConduitElementInput().AddUnit("TrapezoidalChannelType_RightSideSlope", SideSlopeUnit);
        }

        /// <summary>
        /// Transition length and trapezoidal width and depth are lengths, and the invert is an
        /// elevation. The trapezoidal side slopes use horizontal per vertical.
        /// </summary>
        private void SetCrossSectionNodeElementInputUnits()
        {
            NetworkInput.CrossSectionNodeElementInput().AddUnit("GradualType_TransitionLength", LengthUnit);
            NetworkInput.CrossSectionNodeElementInput().AddUnit("IrregularChannelType_LeftBankStation", LengthUnit);
            NetworkInput.CrossSectionNodeElementInput().AddUnit("IrregularChannelType_RightBankStation", LengthUnit);
            NetworkInput.CrossSectionNodeElementInput().AddUnit("TrapizoidalCxType_CxBottomWidth", LengthUnit);
            NetworkInput.CrossSectionNodeElementInput().AddUnit("TrapizoidalCxType_CxChannelDepth", LengthUnit);
            NetworkInput.CrossSectionNodeElementInput().AddUnit("Physical_InvertElevation", ElevationUnit);
            NetworkInput.CrossSectionNodeElementInput().AddUnit("TrapizoidalCxType_CxLeftSideSlope", SideSlopeUnit);
            NetworkInput.CrossSectionNodeElementInput().AddUnit("TrapizoidalCxType_CxRightSideSlope", SideSlopeUnit);
        }

        /// <summary>
        /// Ditch width and maximum gutter depth are lengths, and the gutter side slopes use
        /// horizontal per vertical. Both the scaled and the user-defined length are registered.
        /// </summary>
        private void SetGutterLinkElementInputUnits()
        {
            NetworkInput.GutterLinkElementInput().AddUnit("Physical_DitchBottomWidth", LengthUnit);
            NetworkInput.GutterLinkElementInput().AddUnit("Physical_MaximumGutterDepth", LengthUnit);
            NetworkInput.GutterLinkElementInput().AddUnit("GutterShapeType_LeftSideSlope", SideSlopeUnit);
            NetworkInput.GutterLinkElementInput().AddUnit("GutterShapeType_RightSideSlope", SideSlopeUnit);
            NetworkInput.GutterLinkElementInput().AddUnit("HMIGeometryScaledLength", LengthUnit);
            NetworkInput.GutterLinkElementInput().AddUnit("Physical_UserDefinedLength", LengthUnit);
        }

        /// <summary>
        /// Uses the same structure and elevation keys as the catch basin table, except for the
        /// maximum inflow capacity.
        /// </summary>
        private void SetManholeElementInputUnits()
        {
            NetworkInput.ManholeElementInput().AddUnit("BoxStructureType_Width", LengthUnit);
            NetworkInput.ManholeElementInput().AddUnit("BoxStructureType_Length", LengthUnit);
            NetworkInput.ManholeElementInput().AddUnit("CircularStructureType_Diameter", LengthUnit);
            NetworkInput.ManholeElementInput().AddUnit("SurfaceConstantAreaType_SurfaceConstantArea", AreaUnit);
            NetworkInput.ManholeElementInput().AddUnit("Physical_GroundElevation", ElevationUnit);
            NetworkInput.ManholeElementInput().AddUnit("Physical_RimElevation", ElevationUnit);
            NetworkInput.ManholeElementInput().AddUnit("Physical_InvertElevation", ElevationUnit);
        }

        /// <summary>
        /// The user-defined tailwater is registered as an elevation, alongside the invert and
        /// ground elevation.
        /// </summary>
        private void SetOutfallElementInputUnits()
        {
            NetworkInput.OutfallElementInput().AddUnit("Physical_InvertElevation", ElevationUnit);
            NetworkInput.OutfallElementInput().AddUnit("Physical_GroundElevation", ElevationUnit);
            NetworkInput.OutfallElementInput().AddUnit("UserDefinedTwType_UserDefinedTailwater", ElevationUnit);
        }

        /// <summary>
        /// Inverts and the initial water surface are registered as elevations. Pipe length, pipe
        /// diameter and maximum pond depth are lengths.
        /// </summary>
        private void SetPondElementInputUnits()
        {
            NetworkInput.PondElementInput().AddUnit("PipeVolumeType_DownstreamInvert", ElevationUnit);
            NetworkInput.PondElementInput().AddUnit("PipeVolumeType_Length", LengthUnit);
            NetworkInput.PondElementInput().AddUnit("PipeVolumeType_PipeDiameter", LengthUnit);
            NetworkInput.PondElementInput().AddUnit("PipeVolumeType_UpstreamInvert", ElevationUnit);
            NetworkInput.PondElementInput().AddUnit("UserDefinedWSElevationType_InitialElevation", ElevationUnit);
            NetworkInput.PondElementInput().AddUnit("VolumeFunctionType_PondInvertElevation", ElevationUnit);
            NetworkInput.PondElementInput().AddUnit("VolumeFunctionType_PondMaxDepth", LengthUnit);
        }

        private void SetPondOutletStructureElementInputUnits()
        {
        }

        private void SetPumpElementInputUnits()
        {
            NetworkInput.StandardPumpElementInput().AddUnit("Physical_InvertElevation", ElevationUnit);
        }

        /// <summary>
        /// Keys named as elevations use ElevationUnit, keys named as levels use LengthUnit, and the
        /// ponded and average tank areas are in acres.
        /// </summary>
        private void SetWetWellElementInputUnits()
        {
            NetworkInput.WetWellElementInput().AddUnit("Physical_TankBaseElevation", ElevationUnit);
            NetworkInput.WetWellElementInput().AddUnit("Physical_TankMinimumElevation", ElevationUnit);
            NetworkInput.WetWellElementInput().AddUnit("Physical_TankMaximumElevation", ElevationUnit);
            NetworkInput.WetWellElementInput().AddUnit("InitialSettings_TankInitialElevation",ElevationUnit);
            NetworkInput.WetWellElementInput().AddUnit("Physical_TankMaximumLevel", LengthUnit);
            NetworkInput.WetWellElementInput().AddUnit("Physical_TankMinimumLevel", LengthUnit);
            NetworkInput.WetWellElementInput().AddUnit("InitialSettings_TankInitialLevel", LengthUnit);
            NetworkInput.WetWellElementInput().AddUnit("Physical_WetWellPondedArea", AreaUnit);
            NetworkInput.WetWellElementInput().AddUnit("NonCircularTankSectionType_TankAverageArea", AreaUnit);
        }

        private void SetCatalogPipeElementInputUnits()
        {
        }
        private void SetCompositeOutletStructureElementInputUnits() 
        {
        }
        private void SetControlStructureElementElementInputUnits()
        {
        }
        private void SetPumpCurveElementInputUnits()
        {
        }
        private void SetControlSetElementInputUnits()
        {
        }
        #region Properties
        private DomainNetworkElementInput NetworkInput
        {
            get { return networkinput; }
        }
        private SupportElementElementInput SupportInput
        {
            get { return supportinput; }
        }
        /// <summary>
        /// ElevationUnit and LengthUnit both return feet, so choosing one or the other for a key
        /// does not change the unit registered.
        /// </summary>
        private Unit ElevationUnit
        {
            get { return Unit.Feet; }

        }

        private Unit LengthUnit
        {
            get { return Unit.Feet; }
        }

        private Unit FlowUnit
        {
            get { return Unit.CFS; }
        }

        /// <summary>
        /// Areas are registered in acres, including structure surface areas and tank areas.
        /// </summary>
        private Unit AreaUnit
        {
            get { return Unit.Acres; }

        }

        private Unit VolumeUnit
        {
            get { return Unit.AcreFeet; }
        }

        /// <summary>
        /// The unit for the side slopes registered in the conduit, cross-section and gutter tables.
        /// </summary>
        private Unit SideSlopeUnit
        {
            get { return Unit.HorizontalPerVertical; }
        }

        #endregion

    }
}
