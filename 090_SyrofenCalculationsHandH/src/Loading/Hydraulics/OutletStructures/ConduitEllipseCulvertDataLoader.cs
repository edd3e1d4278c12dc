/*
 * Loads an elliptical culvert outlet structure for a conduit modeled as a culvert, taking its size
 * from the conduit's physical data. When the topology already holds a loaded structure, that
 * object is reused and its size is left alone. Otherwise a new EllipseCulvertStructure is made,
 * and its rise and span are filled before the base reader runs. Rise and span come from the
 * conduit's own values when it is user defined, or from the size row of its referenced catalog
 * when it is a catalog conduit. A separate check reports out-of-range culvert values as user
 * notifications.
 */
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
  public class ConduitEllipseCulvertDataLoader : ConduitCulvertDataLoaderBase
  {
    public ConduitEllipseCulvertDataLoader(int ownerId, int id, int tag, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, ICompositeOutletStructure cos, IOutletStructureTopologyData topology, IDataLoaderCache dataLoaderCache)
      : base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, topology, dataLoaderCache)
    {
    }

    protected override IHHElement ReadDataImpl(params object[] args)
    {
      // Rise and Span are filled only for a new structure, before the base reader runs.
      if (!CulvertAlreadyLoaded())
      {
        var outStructure = OutletStructure as EllipseCulvertStructure;
        // Both lookups return feet. Both return 0 when the conduit type is neither user defined
        // nor catalog.
        outStructure.Rise = GetBoxHeight();
        outStructure.Span = GetBoxWidth();
      }

      // The base reader is called with no arguments, so the args received here are not passed on.
      return base.ReadDataImpl();
    }

    protected override IOutletStructure NewOutletStructure()
    {
      if (CulvertAlreadyLoaded())
      {
        // The already loaded structure is returned as is, so the values set on it earlier are
        // kept.
        return Topology.OutletStructureData as IOutletStructure;
      }
      else
      {
        return new EllipseCulvertStructure(OwnerID, ID, Tag);
      }
    }

    /// <summary>
    /// This is an order of magnitude validation to prevent obvious errors that would be easy to make.
    /// </summary>
    /// <param name="outletStructure">The outlet structure we want to validate.</param>
    protected override void ValidateStructure(IOutletStructure outletStructure)
    {
      // Each check below stands alone. Every failing value adds its own error, so one pass can
      // report several problems instead of stopping at the first.
      var culvert = outletStructure as IStructureCulvert;

      // Number of barrels or cross sections
      // Two cases: if using cross sections, NumberOfCrossSections must be at least 1
      // otherwise, NumberOfBarrels must be positive
      if (culvert.SpecifyNumberBackwaterSections && culvert.NumberOfCrossSections < 1)
      {
        // The notification carries the offending count and the limit 1 as its two values, both
        // unitless and without labels.
        AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertNumberCrossSectionsInvalid", "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.NumberOfCrossSections, 1 }, new[] { Unit.None, Unit.None }, new string[2], -1);
      }

      if (culvert.NumberOfBarrels <= 0)
      {
        // The reported limit is 0, the value the barrel count has to exceed.
        AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertNumberBarrelsInvalid", "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.NumberOfBarrels, 0 }, new[] { Unit.None, Unit.None }, new string[2], -1);
      }

      // Length of barrel must be positive
      if (culvert.Length <= 0)
      {
        // Length is reported in feet, with both the value and the limit labelled as lengths.
        AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertLengthInvalid", "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.Length, 0.0 }, new[] { Unit.Feet, Unit.Feet }, new[] { "length", "length" }, -1);
      }

      // Manning's N must be positive
      if (culvert.ManningsN <= 0)
      {
        AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertManningsNInvalid", "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.ManningsN, 0.0 }, new[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient" }, -1);
      }

      // K coefficient must be positive
      if (culvert.K <= 0)
      {
        AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertKCoefficientInvalid", "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.K, 0.0 }, new[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient" }, -1);
      }

      // M coefficient must be positive
      if (culvert.M <= 0)
      {
        AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertMCoefficientInvalid", "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.M, 0.0 }, new[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient" }, -1);
      }

      // C coefficient must be positive
      if (culvert.C <= 0)
      {
        AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertCCoefficientInvalid", "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.C, 0.0 }, new[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient" }, -1);
      }

      // Y coefficient must be positive
      if (culvert.Y <= 0)
      {
        AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertYCoefficientInvalid", "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.Y, 0.0 }, new[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient" }, -1);
      }

      // Ke coefficient must be non-negative
      if (culvert.Ke < 0)
      {
        // Unlike K, M, C and Y above, the Ke and Kr coefficients may be zero.
        AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertKeCoefficientInvalid", "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.Ke, 0.0 }, new[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient" }, -1);
      }

      // Kr coefficient must be non-negative
      if (culvert.Kr < 0)
      {
        AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertKrCoefficientInvalid", "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.Kr, 0.0 }, new[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient" }, -1);
      }

      // Tolerance non-negative
      if (culvert.ConvergenceTolerance < 0)
      {
        AddUserNotification(2, NotificationLevel.Error, "OutletStructureCulvertToleranceInvalid", "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { culvert.ConvergenceTolerance, 0.0 }, new[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient" }, -1);
      }

      // This check runs only when a composite with a headwater is present. For example, an
      // upstream invert of 98.5 ft below a headwater minimum of 99 ft adds a warning, not an
      // error.
      if (CompositeOutletStructure != null && CompositeOutletStructure.Headwater != null && culvert.UpstreamInvert < CompositeOutletStructure.Headwater.Minimum)
      {
				AddOutletStructureUserNotification(NotificationLevel.Warning, "OutletStructureInvertLowerHeadwaterMinimum", new object[] { culvert.UpstreamInvert, CompositeOutletStructure.Headwater.Minimum }, new[] { Unit.Feet, Unit.Feet }, new[] { "elevation", "elevation" });
      }
    }

    /// <summary>
    /// Returns the conduit's rise in feet. A user defined conduit gives its own ConduitRise. A
    /// catalog conduit loads the catalog referenced by the link and filters its size rows to those
    /// whose Guid field equals the link's catalog size text. It then reads the Rise of the first
    /// match. Any other conduit type returns 0.
    /// </summary>
    private double GetBoxHeight()
    {
      double height = 0;
      var conduitType = (ConduitTypeEnum)GetDomainElementValue("Conduit", "Physical", "ConduitType", Topology.LinkId);
      if (conduitType == ConduitTypeEnum.UserDefined)
      {
        height = GetDomainElementDoubleValue("Conduit", "Physical", "ConduitRise", Topology.LinkId, UnitConversionManager.UnitIndex.Feet);
      }
      else if (conduitType == ConduitTypeEnum.CatalogConduit)
      {
        int catalogID = GetDomainElementReferencedID("Conduit", "Physical", "CatalogPipeType_CatalogPipeID", Topology.LinkId);
        string catalogSize = (string)GetDomainElementValue("Conduit", "Physical", "CatalogPipeType_CatalogPipeSize", Topology.LinkId);
        var catalog = (ICollectionFieldListManager)GetSupportElementValue("CatalogConduit", "ClassSizeCollection", catalogID);
        var guid = catalog.Field("ClassSizeCollection_Guid");
        var fcc = new FilterContextCollection();
        // The link's size string is matched against the catalog row's Guid field, so that field
        // identifies which size row applies.
        fcc.Add(guid, ComparisonOperator.EqualTo, catalogSize);
        var ids = (HmIDCollection)((ISelectableManager)catalog).SelectElementIDs(new SortContextCollection(), fcc);
        // Only the first matching row is read.
        height = GetFieldValue(catalog, "ClassSizeCollection_Rise", ids[0], UnitConversionManager.UnitIndex.Feet);
      }

      return height;
    }

    /// <summary>
    /// Uses the same lookup as GetBoxHeight, but reads ConduitSpan for a user defined conduit and
    /// the catalog row's Span otherwise. Other conduit types return 0.
    /// </summary>
    private double GetBoxWidth()
    {
      double width = 0;
      var conduitType = (ConduitTypeEnum)GetDomainElementValue("Conduit", "Physical", "ConduitType", Topology.LinkId);
      if (conduitType == ConduitTypeEnum.UserDefined)
      {
        width = GetDomainElementDoubleValue("Conduit", "Physical", "ConduitSpan", Topology.LinkId, UnitConversionManager.UnitIndex.Feet);
      }
      else if (conduitType == ConduitTypeEnum.CatalogConduit)
      {
        int catalogID = GetDomainElementReferencedID("Conduit", "Physical", "CatalogPipeType_CatalogPipeID", Topology.LinkId);
        string catalogSize = (string)GetDomainElementValue("Conduit", "Physical", "CatalogPipeType_CatalogPipeSize", Topology.LinkId);
        var catalog = (ICollectionFieldListManager)GetSupportElementValue("CatalogConduit", "ClassSizeCollection", catalogID);
        var guid = catalog.Field("ClassSizeCollection_Guid");
        var fcc = new FilterContextCollection();
        fcc.Add(guid, ComparisonOperator.EqualTo, catalogSize);
        var ids = (HmIDCollection)((ISelectableManager)catalog).SelectElementIDs(new SortContextCollection(), fcc);
        width = GetFieldValue(catalog, "ClassSizeCollection_Span", ids[0], UnitConversionManager.UnitIndex.Feet);
      }

      return width;
    }
  }
}
