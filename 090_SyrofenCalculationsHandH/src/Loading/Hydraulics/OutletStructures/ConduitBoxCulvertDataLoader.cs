/*
 * Fills a box culvert outlet structure with its height and width and checks its hydraulic inputs
 * before calculation. ReadDataImpl writes the two dimensions only when no culvert is loaded yet,
 * then passes control to the base loader. NewOutletStructure either returns the structure already
 * held by the topology or creates a new BoxCulvertStructure. Height and width each resolve the
 * conduit type of Topology.LinkId themselves, reading a catalog size row's Rise or Span, or the
 * link's own ConduitRise or ConduitSpan. ValidateStructure records every failing check as a
 * notification and carries on.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
    /// <summary>
    /// BoxCulvert, we need to get the rise/(span or x width)
    /// </summary>
    public class ConduitBoxCulvertDataLoader : ConduitCulvertDataLoaderBase
    {
        #region ctor
        /// <summary>
        /// All arguments go straight to the base constructor; the class adds no fields.
        /// </summary>
        public ConduitBoxCulvertDataLoader(int ownerId,
            int id,
            int tag,
            IDataLoaderFactory dataReader,
            IDomainDataSet domainDataSet,
            INumericalEngineInput engineInput,
            ICompositeOutletStructure cos,
            IOutletStructureTopologyData topology,
            IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, topology, dataLoaderCache)
        {   
        }
        #endregion

        #region ReadDataImpl
        /// <summary>
        /// BoxCulvert, we need to get the rise/(span or x width)
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // Skipping this block for an already loaded culvert keeps its existing dimensions; the
            // base step still runs afterwards.
            if (!CulvertAlreadyLoaded())
            {
                // NewOutletStructure creates a BoxCulvertStructure under the same not-loaded
                // condition, which matches this cast.
                BoxCulvertStructure boxCulvertStructure = this.OutletStructure as BoxCulvertStructure;
                // Height is taken from the conduit's rise and width from its span; both are 0 when
                // the conduit type is neither catalog nor user-defined.
                boxCulvertStructure.Height = GetBoxHeight();
                boxCulvertStructure.Width = GetBoxWidth();
            }

            return base.ReadDataImpl();
        }
        #endregion


        /// <summary>
        /// BoxCulvert, we need to get the rise/(span or x width)
        /// </summary>
        protected override IOutletStructure NewOutletStructure()
        {
            // An already loaded culvert is returned from the topology instead of being replaced.
            if (CulvertAlreadyLoaded())
            {
                return Topology.OutletStructureData as IOutletStructure;
            }

            return new BoxCulvertStructure(OwnerID, ID, Tag);
        }

        /// <summary>
        /// BoxCulvert, we need to get the rise/(span or x width)
        /// </summary>
        protected override void ValidateStructure(IOutletStructure outletStructure)
        {
            // The checks run one after another without returning, so several errors can be
            // reported in a single call.
            IStructureCulvert culvert = outletStructure as IStructureCulvert;

            // The cross-section count is checked only when backwater sections are specified, and
            // then it needs to be at least 1. With the flag set and 0 sections, one error is
            // raised.
            if (culvert.SpecifyNumberBackwaterSections && culvert.NumberOfCrossSections < 1)
            {
                AddUserNotification(2, NotificationLevel.Error,
                    "OutletStructureCulvertNumberCrossSectionsInvalid",
                    "PreCalculationSource", OwnerID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.NumberOfCrossSections, 1 },
                    new Unit[] { Unit.None, Unit.None }, new string[2], -1);
            }

            // Barrels, length and Manning's n fail at zero as well as below it.
            if (culvert.NumberOfBarrels <= 0)
            {
                AddUserNotification(2, NotificationLevel.Error,
                    "OutletStructureCulvertNumberBarrelsInvalid", "PreCalculationSource", OwnerID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.NumberOfBarrels, 0 },
                    new Unit[] { Unit.None, Unit.None }, new string[2], -1);
            }

            // Length is reported in feet with "length" labels, while the two count checks above
            // use Unit.None and null label entries.
            if (culvert.Length <= 0)
            {
                AddUserNotification(2, NotificationLevel.Error,
                    "OutletStructureCulvertLengthInvalid", "PreCalculationSource", OwnerID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.Length, 0.0 },
                    new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "length", "length" }, -1);
            }

            if (culvert.ManningsN <= 0)
            {
                AddUserNotification(2, NotificationLevel.Error,
                    "OutletStructureCulvertManningsNInvalid", "PreCalculationSource",
                    OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.ManningsN, 0.0 },
                    new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" }, -1);
            }

            // K, M, C and Y also need values above zero.
            if (culvert.K <= 0)
            {
                AddUserNotification(2, NotificationLevel.Error,
                    "OutletStructureCulvertKCoefficientInvalid", "PreCalculationSource",
                    OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.K, 0.0 },
                    new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" }, -1);
            }

            if (culvert.M <= 0)
            {
                AddUserNotification(2, NotificationLevel.Error,
                    "OutletStructureCulvertMCoefficientInvalid", "PreCalculationSource",
                    OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.M, 0.0 },
                    new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" }, -1);
            }

            if (culvert.C <= 0)
            {
                AddUserNotification(2, NotificationLevel.Error,
                    "OutletStructureCulvertCCoefficientInvalid", "PreCalculationSource",
                    OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.C, 0.0 },
                    new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" }, -1);
            }

            if (culvert.Y <= 0)
            {
                AddUserNotification(2, NotificationLevel.Error,
                    "OutletStructureCulvertYCoefficientInvalid", "PreCalculationSource",
                    OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.Y, 0.0 },
                    new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" }, -1);
            }

            // Ke, Kr and the tolerance reject only negative values, so a value of exactly 0
            // passes.
            if (culvert.Ke < 0)
            {
                AddUserNotification(2, NotificationLevel.Error,
                    "OutletStructureCulvertKeCoefficientInvalid", "PreCalculationSource",
                    OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.Ke, 0.0 },
                    new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" }, -1);
            }

            if (culvert.Kr < 0)
            {
                AddUserNotification(2, NotificationLevel.Error,
                    "OutletStructureCulvertKrCoefficientInvalid", "PreCalculationSource",
                    OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.Kr, 0.0 },
                    new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" }, -1);
            }

            if (culvert.ConvergenceTolerance < 0)
            {
                AddUserNotification(2, NotificationLevel.Error,
                    "OutletStructureCulvertToleranceInvalid", "PreCalculationSource",
                    OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.ConvergenceTolerance, 0.0 },
                    new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" }, -1);
            }

            // With no composite structure or no headwater, the invert comparison is skipped.
            if (null != CompositeOutletStructure && null != CompositeOutletStructure.Headwater)
            {
                // For example, an upstream invert of 100.0 ft against a headwater minimum of 101.0
                // ft gives a warning, not an error.
                if (culvert.UpstreamInvert < CompositeOutletStructure.Headwater.Minimum)
                {
                    AddOutletStructureUserNotification(NotificationLevel.Warning, "OutletStructureInvertLowerHeadwaterMinimum",
                        new object[] { culvert.UpstreamInvert, CompositeOutletStructure.Headwater.Minimum },
                        new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "elevation", "elevation" });
                }
            }
        }

        /// <summary>
        /// BoxCulvert, we need to get the rise/(span or x width)
        /// </summary>
        private double GetBoxHeight()
        {
            // The height stays 0 for conduit types other than catalog or user-defined.
            double boxHeight_Ft = 0;
            ConduitTypeEnum conduitType_conduitEnum = (ConduitTypeEnum)GetDomainElementValue("Conduit", "Physical", "ConduitType", Topology.LinkId);
            if (conduitType_conduitEnum == ConduitTypeEnum.CatalogConduit)
            {
                // The catalog id locates the size collection, and the stored size string then
                // selects a row in it through its Guid field.
                int catalogPipeSizeClassID = GetDomainElementReferencedID("Conduit", "Physical", "CatalogPipeType_CatalogPipeID", Topology.LinkId);
                string catalopPipeSizeClassGuid = (string)GetDomainElementValue("Conduit", "Physical", "CatalogPipeType_CatalogPipeSize", Topology.LinkId);
                ICollectionFieldListManager varSet = (ICollectionFieldListManager)GetSupportElementValue("CatalogConduit", "ClassSizeCollection", catalogPipeSizeClassID);

                IField guidField = varSet.Field("ClassSizeCollection_Guid");
                FilterContextCollection filterContextColl = new FilterContextCollection();
                filterContextColl.Add(guidField, ComparisonOperator.EqualTo, catalopPipeSizeClassGuid);
                // The selection has no sort order, and only the first returned id is used below.
                HmIDCollection IDColl = (HmIDCollection)((ISelectableManager)varSet).SelectElementIDs(new SortContextCollection(), filterContextColl);
                // Rise of the matching size row, converted to feet.
                boxHeight_Ft = GetFieldValue(varSet, "ClassSizeCollection_Rise", IDColl[0], UnitConversionManager.UnitIndex.Feet);
            }
            else if (conduitType_conduitEnum == ConduitTypeEnum.UserDefined)
            {
                // A user-defined conduit supplies its rise directly on the link.
                boxHeight_Ft = GetDomainElementDoubleValue("Conduit",
                    "Physical",
                    "ConduitRise", Topology.LinkId, UnitConversionManager.UnitIndex.Feet);    
            }

            return boxHeight_Ft;
        }

        /// <summary>
        /// BoxCulvert, we need to get the rise/(span or x width)
        /// </summary>
        private double GetBoxWidth()
        {
            // Mirrors GetBoxHeight but reads the span; it stays 0 for other conduit types.
            double boxWidth_Ft = 0;
            ConduitTypeEnum conduitType_conduitEnum = (ConduitTypeEnum)GetDomainElementValue("Conduit", "Physical", "ConduitType", Topology.LinkId);
            if (conduitType_conduitEnum == ConduitTypeEnum.CatalogConduit)
            {
                int catalogPipeSizeClassID = GetDomainElementReferencedID("Conduit", "Physical", "CatalogPipeType_CatalogPipeID", Topology.LinkId);
                string catalopPipeSizeClassGuid = (string)GetDomainElementValue("Conduit", "Physical", "CatalogPipeType_CatalogPipeSize", Topology.LinkId);
                ICollectionFieldListManager varSet = (ICollectionFieldListManager)GetSupportElementValue("CatalogConduit", "ClassSizeCollection", catalogPipeSizeClassID);

                IField guidField = varSet.Field("ClassSizeCollection_Guid");
                FilterContextCollection filterContextColl = new FilterContextCollection();
                filterContextColl.Add(guidField, ComparisonOperator.EqualTo, catalopPipeSizeClassGuid);
                HmIDCollection IDColl = (HmIDCollection)((ISelectableManager)varSet).SelectElementIDs(new SortContextCollection(), filterContextColl);
                // Span of the first size row whose Guid matches, in feet.
                boxWidth_Ft = GetFieldValue(varSet, "ClassSizeCollection_Span", IDColl[0], UnitConversionManager.UnitIndex.Feet);
            }
            else if (conduitType_conduitEnum == ConduitTypeEnum.UserDefined)
            {
                // A user-defined width comes from the link's ConduitSpan field.
                boxWidth_Ft = GetDomainElementDoubleValue("Conduit",
                    "Physical",
                    "ConduitSpan", Topology.LinkId, UnitConversionManager.UnitIndex.Feet);
            }

            return boxWidth_Ft;
        }
    }
}
