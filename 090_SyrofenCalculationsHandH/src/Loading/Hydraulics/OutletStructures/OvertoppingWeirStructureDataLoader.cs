/*
 * Turns a conduit's roadway overtopping data into a forward rectangular weir inside a composite
 * outlet. The weir's invert is the roadway crest elevation and its length is the roadway
 * cross-section length. Its coefficient is the roadway weir coefficient in US weir units. When the
 * conduit asks for a depth table, a header for that table is attached. The downstream outlet is
 * always TW, and the downstream check is overridden to do nothing.
 */
using System;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
  public class OvertoppingWeirStructureDataLoader : RectangularWeirStructureDataLoader
  {
    public OvertoppingWeirStructureDataLoader(int ownerId, int id, int tag, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, ICompositeOutletStructure cos, IDataLoaderCache dataLoaderCache)
      : base(Math.Abs(ownerId), Math.Abs(id), tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache)
    {
    }

    protected override IHHElement ReadDataImpl(params object[] args)
    {
      // A single bool argument sets IsValidating; any other arguments leave it unchanged.
      if (args != null)
      {
        if (args.Length == 1)
        {
          if (args[0] is bool)
          {
            IsValidating = (bool)args[0];
          }
        }
      }

      RectangularWeirStructure weirStructure = OutletStructure as RectangularWeirStructure;

      double minimum = GetDomainElementDoubleValue("Conduit", "Physical", "Physical_RoadwayCrestElevation", OwnerID, Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet);
      double length = GetDomainElementDoubleValue("Conduit", "Physical", "Physical_RoadwayCrossSectionLength", OwnerID, Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet);
      double weir = GetDomainElementDoubleValue("Conduit", "Physical", "Physical_RoadwayWeirCoefficient", OwnerID, Syrofen.Support.Units.UnitConversionManager.UnitIndex.WeirCoefficientUs);
      // The weir always discharges forward, and the crest elevation doubles as its invert.
      weirStructure.Direction = OutletDirectionType.Forward;

      weirStructure.InvertElevation = minimum;
      weirStructure.WeirLength = length;
      weirStructure.RectangularWeirType = 1;
      weirStructure.WeirCoefficient = weir;
      weirStructure.E1 = 0;
      weirStructure.E2 = 0;

      // Runs after the weir values are set. It only attaches a table header, and only when the
      // conduit's flag asks for one.
      LoadAndValidateWeirTables(weirStructure, null);

      weirStructure.OutletID = ID.ToString();
      // The literal TW names the tailwater as this weir's only downstream outlet.
      weirStructure.DownstreamOutletID = "TW";

      return weirStructure;
    }

    protected override void LoadAndValidateWeirTables(WeirStructureBase weir, Syrofen.Domain.ICollectionFieldListManager cflm)
    {
      // The cast assumes the flag field holds a bool. When it is false, no header is attached
      // here.
      bool isUserDef = (bool)GetDomainElementValue("Conduit", "Physical", "Physical_UseWeirDepthTable", OwnerID);
      if (isUserDef)
      {
        // OwnerID fills both id positions of the header, tying the table to this conduit.
        IDataHeader weirTableHeader = new DataHeader(DataType.FRMWEIRCTBL, 4, 111, OwnerID, OwnerID);
        weir.WeirDepthCoeffiientTable = weirTableHeader;
      }
    }

    protected override void ValidateDownstreamOutletID(IOutletStructure outletStructure, Syrofen.Domain.ICollectionFieldListManager cflm)
    {
      // By HandH's user modifiable data, every OvertoppingWeirStructure has a downstream outlet of TW.
    }
  }
}
