using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Nodes
{
  /// <summary>
  /// Loads a catchment subarea; the runoff settings are read from the owning catchment (OwnerID),
  /// not from this node.
  /// </summary>
  public class SubareaNodeDataLoader : NetworkElementDataLoaderBase
  {
    public SubareaNodeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, 
                                 IDataLoaderFactory dataReader, IDataLoaderCache dataLoaderCache)
      : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache) {}

    /// <summary>
    /// Adds one subarea calculation and one unit hydrograph count, whatever the runoff method.
    /// </summary>
    public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
    {
      configuration.IncrementCountFor(CalculationType.Unassigned);
      configuration.nSCSuh++;
    }

    public override IList<IDataHeader> ReadHeaders(params object[] args)
    {
      var headers = new List<IDataHeader>();

      var runoffMethodType = 
        (RunoffMethodTypeEnum)GetDomainElementValue("Catchment", "Hydrologic", 
                                                    "RunoffMethodType", OwnerID);

      DataType formType = DataType.FRMNONE;

      IHHDataLoader loader = null;

      // Any other runoff method adds no headers.
      switch (runoffMethodType)
      {
        // Unit hydrograph uses the SCS form unless the catchment uses the Defra_RFCC_UD method.
        case RunoffMethodTypeEnum.Unit_Hydrograph:
          formType = DataType.FRMHYDSCS0;

          var hydrographType = 
            (UnitHydrographMethodTypeEnum)GetDomainElementValue("Catchment", "Hydrologic", 
                                                                "UnitHydrographMethodType", 
                                                                OwnerID);

          if (hydrographType == UnitHydrographMethodTypeEnum.Defra_RFCC_UD)
          {
            formType = DataType.FRMHYDUH;                        
          }

          loader = DataReader.GetDataLoader(new DataHeader(formType, OwnerID, ID, Label, string.Empty));

          headers.AddRange(loader.ReadHeaders());
          break;

        case RunoffMethodTypeEnum.Rational_Formula:
          var rationalType = 
            (RationalMethodTypeEnum)GetDomainElementValue("Catchment", "Hydrologic", 
                                                          "RationalMethodType", OwnerID);

          // If the rational type is neither non-urbanized nor urbanized, loader stays null and
          // ReadHeaders below throws.
          switch (rationalType)
          {
            case RationalMethodTypeEnum.Rational_NonUrbanized:
              // These rational headers use ID as the owner, while the unit hydrograph header uses
              // OwnerID.
              loader = DataReader.GetDataLoader(new DataHeader(DataType.FRMRATNETMOD, ID, ID, Label, string.Empty));
              break;
            case RationalMethodTypeEnum.Rational_Urbanized:
              loader = DataReader.GetDataLoader(new DataHeader(DataType.FRMRATNETMOD, ID, ID, Label, string.Empty));
              break;
          }

          headers.AddRange(loader.ReadHeaders());
          break;
      }

      return headers;
    }

    protected override IHHElement ReadDataImpl(params object[] args)
    {
      var node = new SubareaNode(OwnerID, ID);

      var runoffMethodType = 
        (RunoffMethodTypeEnum)GetDomainElementValue("Catchment", "Hydrologic", 
                                                    "RunoffMethodType", OwnerID);

      IDataHeader header = null;
      DataType    formType = DataType.FRMNONE;

      switch (runoffMethodType)
      {
        case RunoffMethodTypeEnum.Unit_Hydrograph:

          var hydrographType = 
            (UnitHydrographMethodTypeEnum)GetDomainElementValue("Catchment", "Hydrologic", 
                                                                "UnitHydrographMethodType", 
                                                                OwnerID);

          formType = DataType.FRMHYDSCS0;

          if (hydrographType == UnitHydrographMethodTypeEnum.Defra_RFCC_UD)
          {
            formType = DataType.FRMHYDUH;
          }

          header = new DataHeader(formType, ElementCategory.Node, NodeDataCategory.Hydrology, OwnerID, ID, Label, string.Empty);
          break;

        case RunoffMethodTypeEnum.Rational_Formula:

          var rationalType =
            (RationalMethodTypeEnum)GetDomainElementValue("Catchment", "Hydrologic",
                                                          "RationalMethodType", OwnerID);

          // Any rational type other than urbanized maps to the non-urbanized form here, unlike
          // ReadHeaders.
          formType = DataType.FRMRATNETMOD;

          if (rationalType == RationalMethodTypeEnum.Rational_Urbanized)
          {
            formType = DataType.FRMRATNETMOD;       
          }

          header = new DataHeader(formType, ElementCategory.Node, NodeDataCategory.Hydrology, OwnerID, ID, Label, string.Empty);
          break;
      }

      // Null when the runoff method is neither unit hydrograph nor rational formula.
      node.Subarea = header;

      return node;
    }

    /// <summary>
    /// Validation here is only a check that ReadData runs without failing.
    /// </summary>
    protected override void ValidateImpl(bool isComputing)
    {
      ReadData();
    }
  }
}
