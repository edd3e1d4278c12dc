/*
 * Reads an elevation-flow tailwater table into a curve series in which each row gives a headwater
 * elevation and each further column gives a tailwater elevation with its flows. The constructor
 * may point the loader at the table referenced from a composite outlet structure support element.
 * ReadDataImpl then loads that table through a collection field list manager with elevation and
 * flow formatters, and validation makes no checks.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
   public class ElevationFlowTailwaterDataLoader : HHDomainElementLoaderBase
   {
      public ElevationFlowTailwaterDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
         : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
      {
         // When the owner is an elevation-flow tailwater support element, the ID stored in the
         // composite outlet structure's table reference field replaces both owner and element ID.
         // A zero owner or ID skips the lookup and keeps the given values.
         if (ownerId != 0 &&
              id != 0 &&
              DomainDataSet.ModelingElementType(ownerId) == ModelingElementType.SupportElement &&
              DomainDataSet.SupportElementTypeID(ownerId) == SupportComponentType.ElevationFlowTailwater)
         {
            int newOwnerID = GetSupportElementReferencedID(
               "CompositeOutletStructure",
               "StoreEQTWTableType_EQTWTableID",
               ownerId);

            SetOwnerId(newOwnerID);
            SetId(newOwnerID);
         }
      }

      public override CalculationType GetCalculationType()
      {
         return CalculationType.Outlet;
      }

      protected override IHHElement ReadDataImpl(params object[] args)
      {
         IEQTWCurveSeries eqtwCurveSeries = new EQTWCurveSeries(OwnerID, ID);
         eqtwCurveSeries.Label = Label;
         // The manager is loaded for ID after any change made in the constructor; elevations use
         // three decimals and flows two, each with a metric and an imperial unit.
         ElevationFlowTailwaterCollectionFieldListManager eqtwCollFLM = new ElevationFlowTailwaterCollectionFieldListManager("EQTWInputTable", DomainDataSet, NewNumericFormatter("elevation"), NewNumericFormatter("flow"), ID, null);
         eqtwCollFLM.Load(ID);

         FieldCollection fieldCollection = eqtwCollFLM.SupportedFields();
         int count = eqtwCollFLM.Count;
         int fieldCount = fieldCollection.Count;

         // Rows and columns are counted from 1: column 1 holds each row's headwater elevation, and
         // every later column holds flows for one tailwater elevation, taken from its field on row
         // 1 only. With 3 rows and 3 fields the series gets 3 headwaters, 2 tailwaters and 6 flows
         // under flow columns 1 and 2. With no rows, no tailwaters are added.
         for (int rowCounter = 1; rowCounter <= count; rowCounter++)
         {
            for (int columnCounter = 1; columnCounter <= fieldCount; columnCounter++)
            {
               // read tailwater elevations
               if (rowCounter == 1 && columnCounter > 1 && columnCounter <= fieldCount)
               {
                  IEQTWCollectionField collField = fieldCollection[columnCounter - 1] as IEQTWCollectionField;
                  eqtwCurveSeries.AddTailwater(collField.TailwaterElevation);
               }

               // read Q arrays
               IUnitizedField unitField = (IUnitizedField)fieldCollection[columnCounter - 1];
               if (columnCounter == 1)
               {
                  eqtwCurveSeries.AddHeadwater(unitField.GetDoubleValue(rowCounter - 1));
               }
               else
               {
                  // Subtracting 1 makes the first flow column index 1, matching the order in which
                  // tailwaters were added on row 1.
                  eqtwCurveSeries.AddFlow(columnCounter - 1, unitField.GetDoubleValue(rowCounter - 1));
               }
            }
         }

         return eqtwCurveSeries;
      }

      /// <summary>
      /// No checks are made here, so this loader adds no messages of its own while validating.
      /// </summary>
      protected override void ValidateImpl(bool isComputing)
      {}

      /// <summary>
      /// Returns null for any name other than elevation or flow.
      /// </summary>
      NumericFormatter NewNumericFormatter(String formatterName)
      {
         switch (formatterName)
         {
            case "elevation":
               return new NumericFormatter(1,
                                             formatterName,
                                             "F",
                                             3,
                                             Unit.Meters,
                                             Unit.Feet,
                                             true,
                                             "Elevation");
            case "flow":
               return new NumericFormatter(2,
                                             formatterName, 
                                             "F",
                                             2,
                                             Unit.CubicMetersPerSecond,
                                             Unit.CubicFeetPerSecond,
                                             true, 
                                             "Flow");
            default:
               return null;
         }
      }
   }
}
