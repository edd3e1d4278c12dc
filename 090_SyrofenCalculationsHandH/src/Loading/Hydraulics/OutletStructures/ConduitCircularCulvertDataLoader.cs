/*
 * Loads a conduit link as a circular culvert for the outlet-structure solver. The shared base
 * reads the invert, length, barrels, roughness and inlet coefficients; this class adds the inside
 * diameter and its own range checks. The diameter comes from the catalog size row or from the
 * value the user entered. When the topology already holds outlet-structure data, that object is
 * reused: NewOutletStructure returns it, ReadDataImpl skips the diameter read, and the base skips
 * its own field reads. The stored values then go straight to ID assignment and validation.
 */
using Syrofen.Calculations.HandH.Library;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
	public class ConduitCircularCulvertDataLoader : ConduitCulvertDataLoaderBase
	{
        public ConduitCircularCulvertDataLoader(int ownerId, int id, int tag, IDataLoaderFactory dataReader,
											    IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
											    ICompositeOutletStructure cos, IOutletStructureTopologyData topology,
                                                IDataLoaderCache dataLoaderCache)
													: base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, topology, dataLoaderCache)
		{
		}

		/// <summary>
		/// Sets the diameter first, and only for a culvert that is not yet loaded. The base read
		/// then fills the rest of the same OutletStructure object. A reused structure keeps the
		/// diameter it already carried.
		/// </summary>
		protected override IHHElement ReadDataImpl(params object[] args)
		{
			if (!CulvertAlreadyLoaded())
			{
				CircularCulvertStructure culvert = OutletStructure as CircularCulvertStructure;
				culvert.Diameter = GetDiameter();
			}
			return base.ReadDataImpl();
		}

		/// <summary>
		/// Returns the structure already attached to the topology when there is one, so a repeated
		/// load hands back that object instead of a fresh one. Otherwise it starts a new circular
		/// culvert keyed by owner ID, ID and tag.
		/// </summary>
		protected override IOutletStructure NewOutletStructure()
		{
			if (CulvertAlreadyLoaded())
				return Topology.OutletStructureData as IOutletStructure;

			return new CircularCulvertStructure(base.OwnerID, base.ID, base.Tag);
		}

		/// <summary>
		/// Each check adds its own notification, so one culvert can collect several errors. The
		/// value array carries the offending value and its limit, and the unit and label arrays say
		/// how each is shown. Errors are raised against the owner ID in the active scenario.
		/// </summary>
		protected override void ValidateStructure(IOutletStructure outletStructure)
		{
			IStructureCulvert culvert = outletStructure as IStructureCulvert;

			// The cross-section count is only checked when backwater sections are specified. A
			// freshly read culvert has that flag off, so this check only applies to reused
			// structure data.
			if (culvert.SpecifyNumberBackwaterSections && culvert.NumberOfCrossSections < 1)
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertNumberCrossSectionsInvalid", "PreCalculationSource", base.OwnerID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.NumberOfCrossSections, 1 }, new Unit[] { Unit.None, Unit.None }, new string[] { null, null });

			// At least one barrel is required; 0 or a negative count is an error.
			if (culvert.NumberOfBarrels <= 0)
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertNumberBarrelsInvalid", "PreCalculationSource", base.OwnerID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.NumberOfBarrels, 0 }, new Unit[] { Unit.None, Unit.None }, new string[] { null, null });

			if (culvert.Length <= 0)
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertLengthInvalid", "PreCalculationSource", base.OwnerID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.Length, 0.0 }, new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "length", "length" });

			// Manning's n and the K, M, C and Y coefficients must be strictly positive, so a value
			// of exactly 0 is an error.
			if (culvert.ManningsN <= 0)
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertManningsNInvalid", "PreCalculationSource", base.OwnerID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.ManningsN, 0.0 }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" });

			if (culvert.K <= 0)
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertKCoefficientInvalid", "PreCalculationSource", base.OwnerID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.K, 0.0 }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" });

			if (culvert.M <= 0)
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertMCoefficientInvalid", "PreCalculationSource", base.OwnerID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.M, 0.0 }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" });

			if (culvert.C <= 0)
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertCCoefficientInvalid", "PreCalculationSource", base.OwnerID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.C, 0.0 }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" });

			if (culvert.Y <= 0)
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertYCoefficientInvalid", "PreCalculationSource", base.OwnerID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.Y, 0.0 }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" });

			// Ke, Kr and the convergence tolerance accept zero: Ke = 0 passes, while Ke = -0.1 is
			// reported.
			if (culvert.Ke < 0)
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertKeCoefficientInvalid", "PreCalculationSource", base.OwnerID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.Ke, 0.0 }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" });

			if (culvert.Kr < 0)
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertKrCoefficientInvalid", "PreCalculationSource", base.OwnerID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.Kr, 0.0 }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" });

			if (culvert.ConvergenceTolerance < 0)
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertToleranceInvalid", "PreCalculationSource", base.OwnerID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.ConvergenceTolerance, 0.0 }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" });

			// This is only a warning, and it is raised only when a composite structure with a
			// headwater range is present. For example, an upstream invert of 100.0 ft against a
			// headwater minimum of 101.0 ft is reported, while an invert of 101.0 ft or higher is
			// not.
			if (base.CompositeOutletStructure != null && base.CompositeOutletStructure.Headwater != null && culvert.UpstreamInvert < base.CompositeOutletStructure.Headwater.Minimum)
				AddOutletStructureUserNotification(NotificationLevel.Warning, "OutletStructureInvertLowerHeadwaterMinimum", new object[] { culvert.UpstreamInvert, base.CompositeOutletStructure.Headwater.Minimum }, new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "elevation", "elevation" });
		}

		/// <summary>
		/// Returns the inside diameter in feet from one of two sources, chosen by the conduit type.
		/// Any other conduit type leaves the result at 0.
		/// </summary>
		double GetDiameter()
		{
			double conduitDiameter = 0;
			ConduitTypeEnum conduitType = (ConduitTypeEnum)GetDomainElementValue("Conduit", "Physical", "ConduitType", Topology.LinkId);

			// CatalogConduit reads the size row of the referenced catalog pipe, and UserDefined
			// reads the conduit's own ConduitDiameter. Both are converted to feet.
			if (conduitType == ConduitTypeEnum.CatalogConduit)
			{
				// The catalog pipe ID picks the size collection. The size string is then matched
				// against that collection's ClassSizeCollection_Guid field to find the size row.
				int catalogPipeId = GetDomainElementReferencedID("Conduit", "Physical", "CatalogPipeType_CatalogPipeID", Topology.LinkId);
				string catalogPipeSize = (string)GetDomainElementValue("Conduit", "Physical", "CatalogPipeType_CatalogPipeSize", Topology.LinkId);

                var ccm = (ICollectionFieldListManager)GetSupportElementValue("CatalogConduit", "ClassSizeCollection", catalogPipeId); 
				IField fieldClassSizeCollection_Guid = ccm.Field("ClassSizeCollection_Guid");
                var filterContext = new FilterContextCollection();
                filterContext.Add(fieldClassSizeCollection_Guid, ComparisonOperator.EqualTo, catalogPipeSize);
				// Only the first matching row is read below, so the filter must match at least one
				// row; if several rows match, the first one wins.
				var resultElements = (HmIDCollection)((ISelectableManager)ccm).SelectElementIDs(new SortContextCollection(), filterContext);

                // Reads the inside diameter of that row, converted to feet.
                conduitDiameter = GetFieldValue(ccm, "ClassSizeCollection_InsideDiameter", resultElements[0], UnitIndex.Feet);
            }
			else if (conduitType == ConduitTypeEnum.UserDefined)
				conduitDiameter = GetDomainElementDoubleValue("Conduit", "Physical", "ConduitDiameter", Topology.LinkId, UnitIndex.Feet);

			return conduitDiameter;
		}
    }
}
