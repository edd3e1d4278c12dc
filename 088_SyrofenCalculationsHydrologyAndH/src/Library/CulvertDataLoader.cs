/*
 * Builds the solver's outlet-structure topology record for one culvert from its domain field
 * values. GetNewElementImpl creates a fresh record and chooses a structure class from the conduit
 * shape. It sizes the structure from the pipe catalog or from the user's diameter, rise and span.
 * If a structure was made, it then applies inlet coefficients, physical data and fixed calculation
 * defaults. The record and the structure live in two fields that each call replaces, so these
 * steps must run in that order for the current element. Missing or mismatched inlet data is
 * reported through the factory's validation manager.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.User;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Library
{
  /// <summary>
  /// Reads all culvert records and uses the catalog and coefficient loaders of the
  /// HHElementDataLoaderFactory it is built with.
  /// </summary>
  public class CulvertDataLoader : DomainElementDataLoaderBase<IOutletStructureTopologyData>
  {
    #region Constants
    // for Culverts, the Endwall Definition Type being set to USE_ADJACENT_HEADWALL
    // indicates that we need to look at the adjacent node (which is expected to be
    // a headwall) for the inlet coefficient set.
    private const int USE_ADJACENT_HEADWALL = 0;
    #endregion

    #region Constructors
    public CulvertDataLoader(HHElementDataLoaderFactory factory)
      : base(DomainElementType.Culvert, LoaderReadMethod.All, factory, true)
    { }
    #endregion

    #region Properties
    /// <summary>
    /// Casts the base factory back to the type passed to the constructor, which gives access to the
    /// catalog and coefficient loaders.
    /// </summary>
    protected HHElementDataLoaderFactory HHElementFactory
    {
      get { return (HHElementDataLoaderFactory)Factory; }
    }
    #endregion

    /// <summary>
    /// Start and stop node ids come from the topology alternative, the scaled length from the
    /// geometry alternative, and the rest from the physical alternative; the headwall's inlet
    /// description is registered so the adjacent-node lookup can read it.
    /// </summary>
    protected override void InitializeFields()
    {
      AddFieldsToDataMap(AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.Culvert,
        "HMITopologyStartNodeID", "HMITopologyStopNodeID");
      AddFieldsToDataMap(AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.Culvert,
        "HMIGeometryScaledLength");
      AddFieldsToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.Culvert, LoaderReadMethod.All,
        "Physical_ManningsN", "Physical_IsUserDefinedLength", "Physical_UserDefinedLength",
        "UpstreamHeadwallDefinitionType", "DownstreamEndwallDefinitionType", "CulvertHeadwallID", "CulvertEndwallID", "ConduitShape",
        "ConduitType", "CatalogPipeType_CatalogPipeID", "CatalogPipeType_CatalogPipeSize", "ConduitDiameter", "ConduitRise",
        "ConduitSpan", "Physical_UpstreamInvert", "Physical_DownstreamInvert", "Physical_NumberOfBarrels");
      AddFieldsToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.Headwall, "Physical_InletDescription");
    }

    /// <summary>
    /// The returned record is always new, but its OutletStructureData stays null for unsupported
    /// shapes, and then no coefficient, physical or default data are applied.
    /// </summary>
    protected override IOutletStructureTopologyData GetNewElementImpl()
    {
      InitializeOutletStructureTopology();
      InitializeCurrentStructure();
      if (_CurrentStructure != null)
        ApplyCulvertData();

      return _OutletTopologyData;
    }

    private void InitializeOutletStructureTopology()
    {
      // From-pond, to-pond and outlet structure ids all start at zero; only the element id and
      // type come from the current element.
      this._OutletTopologyData = new OutletStructureTopologyData(
        true, // initialized
        true, // valid
        0, // fromPondID
        0, // toPondID
        base.CurrentID,
        DomainElementType.Culvert,
        0); // outletStructureID
    }

    /// <summary>complies the outletstructure id if connection to pond otherwise set to zero.</summary>
    /// <param name="nodeID">The node identifier.</param>
    /// <returns> 0(other than POndType) if it is not connect to pond, else return the related outlet struct id.</returns>
    private int GetPondOutletStructureID(int nodeID)
    {
      DomainElementType nodeType = base.Data.GetDomainElementTypeForID(nodeID);

      if (nodeType != DomainElementType.PondElementManager)
        return 0;

      // In domain land all ids map 1:1 to solver land, so just return the
      // id passed in.
      return nodeID;
    }

    /// <summary>
    /// The chosen structure is also stored on the topology record, so the later Apply steps change
    /// the object that record holds.
    /// </summary>
    private void InitializeCurrentStructure()
    {
      // An elliptical pipe, or a shape with no case here, leaves the structure null, and the
      // later steps are then skipped.
      switch ((ConduitShapeEnum)GetFieldValue(base.CurrentID, DomainElementType.Culvert, "ConduitShape"))
      {
        case ConduitShapeEnum.CircularConduitType:
          _CurrentStructure = SetCircularData();
          break;
        case ConduitShapeEnum.BoxConduitType:
          _CurrentStructure = SetBoxData();
          break;
        // Arch and pipe-arch shapes share the arch structure; SetArchData marks a pipe arch only
        // from a positive full area.
        case ConduitShapeEnum.Arch:
        case ConduitShapeEnum.PipeArchConduitType:
          _CurrentStructure = SetArchData();
          break;
        case ConduitShapeEnum.EllipseConduitType:
          _CurrentStructure = SetEllipseData();
          break;
        // Elliptical pipe is not supported by the solver
        case ConduitShapeEnum.EllipticalPipe:
        default:
          _CurrentStructure = null;
          break;
      }
      _OutletTopologyData.OutletStructureData = _CurrentStructure;
    }

    private CulvertStructureBase SetCircularData()
    {
      CircularCulvertStructure circularStructure = new CircularCulvertStructure(base.CurrentID, 0, base.Data.ScenarioID);
      circularStructure.Diameter = GetDiameter();
      return circularStructure;
    }

    /// <summary>
    /// A catalog conduit's diameter is its catalog rise; otherwise the ConduitDiameter field is
    /// used.
    /// </summary>
    private double GetDiameter()
    {
      if (UsesPipeCatalog())
        return GetCatalogConduitSize().Rise;
      else
        return (double)GetFieldValue("ConduitDiameter", base.CurrentID);
    }

    private CulvertStructureBase SetBoxData()
    {
      BoxCulvertStructure boxStructure = new BoxCulvertStructure(base.CurrentID, 0, base.Data.ScenarioID);
      double height, width;
      // For a box, rise becomes the height and span becomes the width.
      GetRiseAndSpan(out height, out width);
      boxStructure.Height = height;
      boxStructure.Width = width;
      return boxStructure;
    }

    private CulvertStructureBase SetArchData()
    {
      ArchCulvertStructure archStructure = new ArchCulvertStructure(base.CurrentID, 0, base.Data.ScenarioID);
      double rise, span, fullArea, bottomDistance, bottomRadius, cornerRadius, topRadius;
      GetPipeArchRiseAndSpan(out rise, out span, out fullArea, out bottomDistance, out bottomRadius, out cornerRadius, out topRadius);
      archStructure.Rise = rise;
      archStructure.Span = span;
      

      // Set IsPipeArch flag if necessary.
      archStructure.FullArea = fullArea;
        // User-defined dimensions give a NaN full area, and NaN > 0 is false, so only a catalog
        // entry with a positive full area sets IsPipeArch.
        if (fullArea > 0) 
      {
        archStructure.IsPipeArch = true;
      }

      // Transfer the pipe arch geometry if present.
      archStructure.BottomDistance = bottomDistance;
      // Like BottomDistance, these radii are copied even when they are NaN from user-defined
      // dimensions.
      archStructure.BottomRadius = bottomRadius;
      archStructure.CornerRadius = cornerRadius;
      archStructure.TopRadius = topRadius;
      return archStructure;
    }

    private CulvertStructureBase SetEllipseData()
    {
      EllipseCulvertStructure ellipseStructure = new EllipseCulvertStructure(base.CurrentID, 0, base.Data.ScenarioID);
      double rise, span;
      GetRiseAndSpan(out rise, out span);
      ellipseStructure.Rise = rise;
      ellipseStructure.Span = span;
      return ellipseStructure;
    }

    /// <summary>
    /// Shared by the box and ellipse shapes: the catalog supplies both values, and otherwise the
    /// ConduitRise and ConduitSpan fields do.
    /// </summary>
    private void GetRiseAndSpan(out double rise, out double span)
    {
      if (UsesPipeCatalog())
      {
        ConduitCatalogSize conduit = GetCatalogConduitSize();
        rise = conduit.Rise;
        span = conduit.Span;
      }
      else
      {
        rise = (double)GetFieldValue("ConduitRise", base.CurrentID);
        span = (double)GetFieldValue("ConduitSpan", base.CurrentID);
      }
    }

    /// <summary>
    /// Unlike GetRiseAndSpan, this also returns the pipe-arch geometry; with user-defined
    /// dimensions all five geometry values are NaN.
    /// </summary>
    private void GetPipeArchRiseAndSpan(out double rise, out double span, out double fullArea, out double bottomDistance,
      out double bottomRadius, out double cornerRadius, out double topRadius)
    {
      if (UsesPipeCatalog())
      {
        PipeArchConduitCatalogSize catalogSize = GetPipeArchCatalogConduitSize();
        rise = catalogSize.Rise;
        span = catalogSize.Span;
        fullArea = catalogSize.FullAreaInSqFeet;
        bottomDistance = catalogSize.BottomDistanceInFeet;
        bottomRadius = catalogSize.BottomRadiusInFeet;
        cornerRadius = catalogSize.CornerRadiusInFeet;
        topRadius = catalogSize.TopRadiusInFeet;
      }
      else
      {
        rise = (double)GetFieldValue("ConduitRise", base.CurrentID);
        span = (double)GetFieldValue("ConduitSpan", base.CurrentID);

        fullArea = double.NaN;
        bottomDistance = double.NaN;
        bottomRadius = double.NaN;
        cornerRadius = double.NaN;
        topRadius = double.NaN;
      }
    }

    /// <summary>
    /// Catalog lookups are used only when ConduitType is CatalogConduit, and the field is read
    /// again on every call.
    /// </summary>
    private bool UsesPipeCatalog()
    {
      ConduitTypeEnum conduitType = (ConduitTypeEnum)GetFieldValue("ConduitType", base.CurrentID);
      return conduitType == ConduitTypeEnum.CatalogConduit;
    }

    /// <summary>
    /// Falls back to a new default size when no catalog id is set or the class lacks the size key.
    /// For example, a set id with an unknown key returns that default entry instead of failing.
    /// </summary>
    private ConduitCatalogSize GetCatalogConduitSize()
    {
      int? catalogClassID = (int?)GetFieldValue("CatalogPipeType_CatalogPipeID", base.CurrentID);
      if (catalogClassID.HasValue)
      {
        string catalogSizeKey = (string)GetFieldValue("CatalogPipeType_CatalogPipeSize", base.CurrentID);

        // The factory creates the catalog loader on first use and returns the same one afterwards.
        ConduitCatalogDataLoader conduitDataLoader = HHElementFactory.ConduitCatalogDataLoader;
        ConduitCatalogClass catalogClass = conduitDataLoader.GetCatalogClass(catalogClassID.Value);

        if (catalogClass.ContainsSize(catalogSizeKey))
        {
          return catalogClass[catalogSizeKey];
        }
      }
      return new ConduitCatalogSize(); // Use a 0 entry
    }

    private PipeArchConduitCatalogSize GetPipeArchCatalogConduitSize()
    {
      int? catalogClassID = (int?)GetFieldValue("CatalogPipeType_CatalogPipeID", base.CurrentID);
      // With no catalog id, a default pipe-arch entry is returned directly, without calling
      // GetCatalogConduitSize.
      if (catalogClassID.HasValue == false)
      {
        return new PipeArchConduitCatalogSize(); // Use a 0 entry
      }

      // The class for a pipe arch is expected to hold pipe arch sizes; the zero entry returned
      // by the other method, or a plain size, is used as a pipe arch entry of its rise and span.
      ConduitCatalogSize size = GetCatalogConduitSize();
      return (size as PipeArchConduitCatalogSize) ?? new PipeArchConduitCatalogSize { Rise = size.Rise, Span = size.Span };
    }

    /// <summary>
    /// Runs only when a structure exists: first coefficients, then length, roughness, barrels and
    /// inverts, then fixed options.
    /// </summary>
    private void ApplyCulvertData()
    {
      ApplyInletCoefficientData();
      ApplyCulvertPhysicalData();
      ApplyDefaultCulvertCalcOptions();
    }

    /// <summary>
    /// Reads only the start node and the upstream headwall fields; when no coefficient set id
    /// results, the structure keeps its coefficients unchanged.
    /// </summary>
    private void ApplyInletCoefficientData()
    {
      // Our headwall/endwall validation is pretty similar per each side
      // of the culvert.
      int startNodeID = (int)GetFieldValue(base.CurrentID, DomainElementType.Culvert, "HMITopologyStartNodeID");
      int? inletCoeffID = GetInletCoeffID(
          startNodeID,
          "UpstreamHeadwallDefinitionType",
          "CulvertHeadwallID",
          MessageKeys.CulvertHeadwallNotDefined,
          MessageKeys.AdjacentStructureNotHeadwall);
      if (inletCoeffID.HasValue)
      {
        ApplyCulvertCoefficientData(inletCoeffID.Value);
      }
    }

    /// <summary>
    /// When the definition type equals USE_ADJACENT_HEADWALL, the id comes from the node's
    /// headwall; otherwise it is the conduit's own coefficient field, validated with the
    /// missing-coefficient key.
    /// </summary>
    private int? GetInletCoeffID(int nodeID, string endwallDefinitionField, string endwallCoeffField, MessageKeys missingCoeffKey, MessageKeys notAHeadwallKey)
    {
      if ((int)GetCurrentConduitValue(endwallDefinitionField) == USE_ADJACENT_HEADWALL)
      {
        return GetCoeffDataFromAdjacentNode(nodeID, notAHeadwallKey);
      }
      return (int?)GetValidatedConduitValue(endwallCoeffField, missingCoeffKey);
    }

    private int? GetCoeffDataFromAdjacentNode(int nodeID, MessageKeys notAHeadwallMessageKey)
    {
      DomainElementType startNodeType = base.Data.GetDomainElementTypeForID(nodeID);
      // A node of any other type raises the not-a-headwall message against the culvert and yields
      // null, so no coefficients are applied.
      if (startNodeType == DomainElementType.Headwall)
      {
        return (int?)base.GetValidatedFieldValue(nodeID, DomainElementType.Headwall, "Physical_InletDescription", MessageKeys.CulvertInletTypeNotProvided);
      }
      else
      {
        Factory.ValidationManager.ApplyMessage(notAHeadwallMessageKey, base.CurrentID, (int)DomainElementType.Culvert, string.Empty);
        return null;
      }
    }

    private void ApplyCulvertCoefficientData(int coeffID)
    {
      // Copies the set's equation constants and loss factors onto the structure, then checks that
      // the set's barrel shape code fits the culvert's shape.
      CulvertCoefficientSet coeffSet = HHElementFactory.CulvertCoeffDataLoader.GetElement(coeffID);
      _CurrentStructure.K = coeffSet.K;
      _CurrentStructure.C = coeffSet.C;
      _CurrentStructure.M = coeffSet.M;
      _CurrentStructure.Y = coeffSet.Y;
      _CurrentStructure.Ke = coeffSet.Ke;
      _CurrentStructure.Kr = coeffSet.Kr;
      _CurrentStructure.SlopeCorrection = coeffSet.SlopeCorrection;
      _CurrentStructure.EquationForm = coeffSet.EquationForm;

      // Starts as a mismatch, so a barrel shape code outside 0 to 3 is also reported. Example:
      // code 1 with a box culvert stays a mismatch and raises CulvertCoefBarrelMismatch, while
      // code 1 with an arch or pipe arch clears it.
      bool gotMismatch = true;
      ConduitShapeEnum currentShape = (ConduitShapeEnum)GetFieldValue(base.CurrentID, DomainElementType.Culvert, "ConduitShape");
      switch (coeffSet.BarrelShape)
      {
        case 0:
          if (currentShape == ConduitShapeEnum.CircularConduitType)
            gotMismatch = false;
          break;
        case 1:
          if (currentShape == ConduitShapeEnum.Arch || currentShape == ConduitShapeEnum.PipeArchConduitType)
            gotMismatch = false;
          break;
        case 2:
          if (currentShape == ConduitShapeEnum.EllipseConduitType)
            gotMismatch = false;
          break;
        case 3:
          if (currentShape == ConduitShapeEnum.BoxConduitType)
            gotMismatch = false;
          break;
      }
      if (gotMismatch)
        base.Factory.ValidationManager.ApplyMessage(MessageKeys.CulvertCoefBarrelMismatch, base.CurrentID, (int)DomainElementType.Culvert, string.Empty);
    }

    /// <summary>
    /// All these values are read from the culvert element itself through GetCurrentConduitValue.
    /// </summary>
    private void ApplyCulvertPhysicalData()
    {
      if ((bool)GetCurrentConduitValue("Physical_IsUserDefinedLength"))
      {
        _CurrentStructure.Length = (double)GetCurrentConduitValue("Physical_UserDefinedLength");
      }
      else
      {
        _CurrentStructure.Length = (double)GetCurrentConduitValue("HMIGeometryScaledLength");
      }

      _CurrentStructure.ManningsN = (double)GetCurrentConduitValue("Physical_ManningsN");
      _CurrentStructure.NumberOfBarrels = (int)GetCurrentConduitValue("Physical_NumberOfBarrels");
      _CurrentStructure.UpstreamInvert = (double)GetCurrentConduitValue("Physical_UpstreamInvert");
      _CurrentStructure.DownstreamInvert = (double)GetCurrentConduitValue("Physical_DownstreamInvert");
    }

    /// <summary>
    /// These settings are the same for every culvert: forward flow, 11 cross-sections, a tolerance
    /// of 0.001 and zero E1 and E2; none are read from the data.
    /// </summary>
    private void ApplyDefaultCulvertCalcOptions()
    {
      _CurrentStructure.Direction = OutletDirectionType.Forward;
      _CurrentStructure.SpecifyTransition = false;
      _CurrentStructure.SpecifyNumberBackwaterSections = false;
      _CurrentStructure.NumberOfCrossSections = 11;
      _CurrentStructure.InletControlOnly = false;
      _CurrentStructure.ConvergenceTolerance = 0.001;
      _CurrentStructure.E1 = 0;
      _CurrentStructure.E2 = 0;
    }

    private object GetValidatedConduitValue(string fieldLabel, MessageKeys messageKey)
    {
      return GetValidatedFieldValue(base.CurrentID, fieldLabel, messageKey);
    }

    private object GetCurrentConduitValue(string fieldName)
    {
      return GetFieldValue(base.CurrentID, DomainElementType.Culvert, fieldName);
    }

    /// <summary>
    /// Reassigned to a new record on every GetNewElementImpl call, so a record returned earlier
    /// keeps its own structure.
    /// </summary>
    private OutletStructureTopologyData _OutletTopologyData;
    /// <summary>
    /// Null when the shape is unsupported; the Apply methods run only when it is set.
    /// </summary>
    private CulvertStructureBase _CurrentStructure;
  }
}
