/*
 * Fills an arch culvert outlet structure with its conduit geometry and checks its hydraulic inputs
 * before calculation. ReadDataImpl does its own work only when no culvert is loaded yet. It reads
 * rise and span and decides whether the shape is a pipe arch. For a pipe arch it also reads the
 * full area and four radii or distances, then hands control to the base loader. Each geometry
 * getter reads the conduit type of Topology.LinkId on its own and chooses between a catalog size
 * row and user-defined fields, so no values pass between them. ValidateStructure records problems
 * as user notifications, and no check returns early, so one pass can report several problems.
 */
using System;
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
    /// Arch Culved Out
    /// </summary>
    public class ConduitArchCulvertDataLoader : ConduitCulvertDataLoaderBase
    {
        #region ctor
        /// <summary>
        /// Passes every argument unchanged to the base loader; the class declares no state of its
        /// own.
        /// </summary>
        public ConduitArchCulvertDataLoader(int ownerId,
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
        /// Arch Culved Out
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // When the culvert is already loaded, the dimensions are left as they are and only the
            // base step runs; NewOutletStructure tests the same condition to reuse the existing
            // structure.
            if (!CulvertAlreadyLoaded())
            {
                // Under the same not-loaded condition NewOutletStructure returns a new
                // ArchCulvertStructure, which is the type this cast expects.
                ArchCulvertStructure ArchCulvertStructure = this.OutletStructure as ArchCulvertStructure;
                ArchCulvertStructure.Rise = GetBoxHeight();
                ArchCulvertStructure.Span = GetBoxWidth();
                // Rise and span are set for every arch, but the extra pipe-arch dimensions below
                // are read only when this flag is true.
                ArchCulvertStructure.IsPipeArch = GetIsPipeArchShape();
                if(ArchCulvertStructure.IsPipeArch)
                {
                    double fullarea_sqft, bottomDistance_Ft, bottomRadius_Ft, cornerRadius_Ft, topRadius_Ft;
                    // Each of the five values starts at zero and only a catalog conduit replaces
                    // them. So a user-defined conduit with shape Arch, which sets IsPipeArch true,
                    // gets FullArea, BottomDistance and all three radii of 0.
                    GetPipeArchDimensions(out fullarea_sqft, out bottomDistance_Ft, out bottomRadius_Ft, out cornerRadius_Ft, out topRadius_Ft);
                    ArchCulvertStructure.FullArea = fullarea_sqft;
                    ArchCulvertStructure.BottomDistance = bottomDistance_Ft;
                    ArchCulvertStructure.BottomRadius = bottomRadius_Ft;
                    ArchCulvertStructure.CornerRadius = cornerRadius_Ft;
                    ArchCulvertStructure.TopRadius = topRadius_Ft;                
                }
            }

            // The base step runs whether or not the culvert was already loaded, and always after
            // the arch fields are written.
            return base.ReadDataImpl();
        }
        #endregion


        /// <summary>
        /// Arch Culved Out
        /// </summary>
        protected override IOutletStructure NewOutletStructure()
        {
            // Returns the structure held in the topology, so a culvert that is already loaded is
            // not replaced by a fresh one.
            if (CulvertAlreadyLoaded())
            {
                return Topology.OutletStructureData as IOutletStructure;
            }

            return new ArchCulvertStructure(OwnerID, ID, Tag);
        }

        /// <summary>
        /// Arch Culved Out
        /// </summary>
        protected override void ValidateStructure(IOutletStructure outletStructure)
        {
            // Every check below is independent and none returns. A culvert with zero barrels and a
            // negative length therefore gets two error notifications from one call.
            IStructureCulvert culvert = outletStructure as IStructureCulvert;

            // The cross-section count matters only when backwater sections are specified, and then
            // it must be at least 1. The value and the bound 1 are passed as the message
            // arguments.
            if (culvert.SpecifyNumberBackwaterSections && culvert.NumberOfCrossSections < 1)
            {
                AddUserNotification(2, NotificationLevel.Error,
                    "OutletStructureCulvertNumberCrossSectionsInvalid",
                    "PreCalculationSource", OwnerID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.NumberOfCrossSections, 1 },
                    new Unit[] { Unit.None, Unit.None }, new string[2], -1);
            }

            // Barrel count, length and Manning's n must be strictly positive; a value of zero is
            // reported as an error, with 0 given as the bound.
            if (culvert.NumberOfBarrels <= 0)
            {
                AddUserNotification(2, NotificationLevel.Error,
                    "OutletStructureCulvertNumberBarrelsInvalid", "PreCalculationSource", OwnerID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.NumberOfBarrels, 0 },
                    new Unit[] { Unit.None, Unit.None }, new string[2], -1);
            }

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

            // K, M, C and Y must likewise be greater than zero, each with 0 as the reported bound.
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

            // Ke, Kr and the convergence tolerance use a strict less-than, so 0 passes and only
            // negative values are errors. For example, Ke = 0 raises nothing, while Ke = -0.1
            // raises an error.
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

            // The headwater check is skipped when there is no composite structure or headwater.
            if (null != CompositeOutletStructure && null != CompositeOutletStructure.Headwater)
            {
                // An upstream invert below the headwater minimum is only a warning, and it goes
                // through the outlet-structure notification helper rather than the general one.
                if (culvert.UpstreamInvert < CompositeOutletStructure.Headwater.Minimum)
                {
                    AddOutletStructureUserNotification(NotificationLevel.Warning, "OutletStructureInvertLowerHeadwaterMinimum",
                        new object[] { culvert.UpstreamInvert, CompositeOutletStructure.Headwater.Minimum },
                        new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "elevation", "elevation" });
                }
            }
        }

        /// <summary>
        /// Arch Culved Out
        /// </summary>
        private double GetBoxHeight()
        {
            // Stays 0 when the conduit type is neither catalog nor user-defined, since neither
            // branch then runs.
            double boxHeight_Ft = 0;
            // The conduit type of the link in Topology.LinkId decides where the rise comes from.
            ConduitTypeEnum conduitType_conduitEnum = (ConduitTypeEnum)GetDomainElementValue("Conduit", "Physical", "ConduitType", Topology.LinkId);
            if (conduitType_conduitEnum == ConduitTypeEnum.CatalogConduit)
            {
                // A catalog conduit refers to a catalog entry by id and stores a size identifier
                // as a string. The id picks the entry's size collection, and the string picks a
                // row inside it.
                int catalogPipeSizeClassID = GetDomainElementReferencedID("Conduit", "Physical", "CatalogPipeType_CatalogPipeID", Topology.LinkId);
                string catalopPipeSizeClassGuid = (string)GetDomainElementValue("Conduit", "Physical", "CatalogPipeType_CatalogPipeSize", Topology.LinkId);
                ICollectionFieldListManager varSet = (ICollectionFieldListManager)GetSupportElementValue("CatalogConduit", "ClassSizeCollection", catalogPipeSizeClassID);

                IField guidField = varSet.Field("ClassSizeCollection_Guid");
                FilterContextCollection filterContextColl = new FilterContextCollection();
                // Builds a single equality filter on the size collection's Guid field, so the
                // selection returns the rows whose Guid equals the stored size string.
                filterContextColl.Add(guidField, ComparisonOperator.EqualTo, catalopPipeSizeClassGuid);
                HmIDCollection IDColl = (HmIDCollection)((ISelectableManager)varSet).SelectElementIDs(new SortContextCollection(), filterContextColl);
                // Takes the rise from the first selected row, converted to feet; the code expects
                // the filter to match at least one row.
                boxHeight_Ft = GetFieldValue(varSet, "ClassSizeCollection_Rise", IDColl[0], UnitConversionManager.UnitIndex.Feet);
            }
            else if (conduitType_conduitEnum == ConduitTypeEnum.UserDefined)
            {
                // A user-defined conduit keeps its rise directly on the link as ConduitRise, read
                // in feet.
                boxHeight_Ft = GetDomainElementDoubleValue("Conduit",
                    "Physical",
                    "ConduitRise", Topology.LinkId, UnitConversionManager.UnitIndex.Feet);    
            }

            return boxHeight_Ft;
        }

        /// <summary>
        /// Arch Culved Out
        /// </summary>
        private double GetBoxWidth()
        {
            // Follows the same lookup path as GetBoxHeight but reads the span column instead of
            // the rise; it also stays 0 for any other conduit type.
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
                // Span of the first matching size row, in feet.
                boxWidth_Ft = GetFieldValue(varSet, "ClassSizeCollection_Span", IDColl[0], UnitConversionManager.UnitIndex.Feet);
            }
            else if (conduitType_conduitEnum == ConduitTypeEnum.UserDefined)
            {
                // User-defined conduits store the span directly on the link as ConduitSpan.
                boxWidth_Ft = GetDomainElementDoubleValue("Conduit",
                    "Physical",
                    "ConduitSpan", Topology.LinkId, UnitConversionManager.UnitIndex.Feet);    
            }

            return boxWidth_Ft;
        }

        /// <summary>
        /// Arch Culved Out
        /// </summary>
        private bool GetIsPipeArchShape()
        {
            // Catalog and user-defined conduits use different shape enums. A catalog entry counts
            // as a pipe arch when its shape is PipeArch, and a user-defined conduit counts when
            // its shape is Arch.
            ConduitTypeEnum conduitType_conduitEnum = (ConduitTypeEnum)GetDomainElementValue("Conduit", "Physical", "ConduitType", Topology.LinkId);
            if (conduitType_conduitEnum == ConduitTypeEnum.CatalogConduit)
            { 
                int catalogPipeSizeClassID = GetDomainElementReferencedID("Conduit", "Physical", "CatalogPipeType_CatalogPipeID", Topology.LinkId);
                string catalopPipeSizeClassGuid = (string)GetDomainElementValue("Conduit", "Physical", "CatalogPipeType_CatalogPipeSize", Topology.LinkId);
                // The shape belongs to the catalog entry selected by id rather than to a size row,
                // so no Guid filter is applied here.
                CatalogConduitShapeEnum shape = (CatalogConduitShapeEnum)this.GetSupportElementValue("CatalogConduit", "CatalogConduitShape", catalogPipeSizeClassID);
                if (shape == CatalogConduitShapeEnum.PipeArch)
                {
                    return true;
                }
                else
                {
                    return false;
                }           
            }
            else if (conduitType_conduitEnum == ConduitTypeEnum.UserDefined)
            {
                ConduitShapeEnum shape = (ConduitShapeEnum)GetDomainElementValue("Conduit", 
                    "Physical", "ConduitShape", Topology.LinkId);
                if (shape == ConduitShapeEnum.Arch)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }   
            // Any other conduit type is not treated as a pipe arch.
            return false;
        }

        /// <summary>
        /// Arch Culved Out
        /// </summary>
        private void GetPipeArchDimensions(out double fullArea_SqFt, out double bottomDistance_Ft, out double bottomRadius_Ft, out double cornerRadius_Ft, out double topRadius_Ft)
        {
            // The out parameters start at zero so that every path leaves them assigned; only the
            // catalog branch overwrites them.
            fullArea_SqFt = 0;
            bottomDistance_Ft = 0;
            bottomRadius_Ft = 0;
            cornerRadius_Ft = 0;
            topRadius_Ft = 0;
            ConduitTypeEnum conduitType_conduitEnum = (ConduitTypeEnum)GetDomainElementValue("Conduit", "Physical", "ConduitType", Topology.LinkId);
            // There is no user-defined branch here, so the pipe-arch dimensions come only from a
            // catalog size row.
            if (conduitType_conduitEnum == ConduitTypeEnum.CatalogConduit)
            {
                int catalogPipeSizeClassID = GetDomainElementReferencedID("Conduit", "Physical", "CatalogPipeType_CatalogPipeID", Topology.LinkId);
                string catalopPipeSizeClassGuid = (string)GetDomainElementValue("Conduit", "Physical", "CatalogPipeType_CatalogPipeSize", Topology.LinkId);
                ICollectionFieldListManager varSet = (ICollectionFieldListManager)GetSupportElementValue("CatalogConduit", "ClassSizeCollection", catalogPipeSizeClassID);

                IField guidField = varSet.Field("ClassSizeCollection_Guid");
                FilterContextCollection filterContextColl = new FilterContextCollection();
                filterContextColl.Add(guidField, ComparisonOperator.EqualTo, catalopPipeSizeClassGuid);
                // One selection serves all five reads below, and each read takes the first
                // matching row.
                HmIDCollection IDColl = (HmIDCollection)((ISelectableManager)varSet).SelectElementIDs(new SortContextCollection(), filterContextColl);
                // The full area is read in square feet and the four lengths in feet.
                fullArea_SqFt = GetFieldValue(varSet, "ClassSizeCollection_FullArea", IDColl[0], UnitConversionManager.UnitIndex.SquareFeet);
                bottomDistance_Ft = GetFieldValue(varSet, "ClassSizeCollection_BottomDistance", IDColl[0], UnitConversionManager.UnitIndex.Feet);
                bottomRadius_Ft = GetFieldValue(varSet, "ClassSizeCollection_BottomRadius", IDColl[0], UnitConversionManager.UnitIndex.Feet);
                cornerRadius_Ft = GetFieldValue(varSet, "ClassSizeCollection_CornerRadius", IDColl[0], UnitConversionManager.UnitIndex.Feet);
                topRadius_Ft = GetFieldValue(varSet, "ClassSizeCollection_TopRadius", IDColl[0], UnitConversionManager.UnitIndex.Feet);
            }
        }
    }
}
