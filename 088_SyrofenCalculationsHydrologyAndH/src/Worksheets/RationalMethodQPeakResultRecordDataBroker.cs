/*
 * Reads the rational method worksheet of a solved element and answers two fields: the time of
 * concentration as a scalar, and a collection table with one row per result entry holding
 * frequency, C coefficients, intensity, area and peak flow. Any request that finds no reader, no
 * element or no matching name returns NaN.
 */
using System;
using System.Data;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Worksheets
{

   /// <summary>
   /// Extract results related to the Rational Methodology as outputted by the native HH solver.
   /// </summary>
   public class RationalMethodQPeakResultRecordDataBroker : HHResultRecordDataBrokerBase
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="RationalMethodQPeakResultRecordDataBroker"/> class.
      /// </summary>
      /// <param name="connection">The connection.</param>
      public RationalMethodQPeakResultRecordDataBroker(IResultDataConnection connection)
         : base(connection, "RationalMethodQPeakResults"){}
      
      /// <summary>
      /// Gets the value.
      /// </summary>
      /// <param name="elementID">The element ID.</param>
      /// <param name="scenarioID">The scenario ID.</param>
      /// <param name="fieldTypeName">Name of the field.</param>
      /// <param name="timeStep">The time step.</param>
      public override Object GetValue(Int32 elementID, Int32 scenarioID, String fieldTypeName, Int32 timeStep)
      {
         // A null reader or an element missing from the header skips the lookup, leaving NaN as
         // the answer.
         IHHResultsFileReader outputReader = this.GetOpenedResultsFileReaderFor(elementID);
         object value = Double.NaN;
         if (outputReader != null && outputReader.HeaderSection.ContainsElement(elementID))
         {
            IWorksheetFileSection ws =
               outputReader.GetSectionOfType(OutputSectionType.Worksheets) as IWorksheetFileSection;

            // The worksheet section must be the rational method kind; both fields are read from
            // this one section.
            IWorksheetRationalMethodQPeakSection rationalMethodOutput = 
               ws.GetWorksheetFileSection(WorksheetType.RationalMethodQPeak) as IWorksheetRationalMethodQPeakSection;

            // Cases assign and break rather than return, so an unmatched field name leaves the NaN
            // default.
            switch (fieldTypeName)
            {
               case "RationalMethodQPeakResults_Tc":
                  value = rationalMethodOutput.GetTimeOfConcentration();
                  break;
               case "RationalMethodPeakDischargesCollection":
                  value = this.GetRationalQPeakResults(elementID, rationalMethodOutput);
                  break;
            }
         }

         return value;
      }

      /// <summary>
      /// The returned manager wraps the table filled here; rows follow the order of the result
      /// collection.
      /// </summary>
      private Object GetRationalQPeakResults(Int32 elementID, IWorksheetRationalMethodQPeakSection outputReader)
      {
         DataTable rainfallIntensityTable;
         // The manager is created empty for the peak discharges field type and gives back the
         // table to fill.
         ICollectionFieldListManager cflm = this.NewEmptyCollectionFieldListManager(
            this.ResultDataConnection.DomainDataSet.DomainDataSetType().
               ResultRecordType("RationalMethodQPeakResults").FieldType("RationalMethodPeakDischargesCollection") as IResultFieldType,
               CollectionFieldListManagerBase.NullFilterID, out rainfallIntensityTable);

         DataColumn frequency = rainfallIntensityTable.Columns["RationalMethodPeakDischargesCollection_Frequency"];
         DataColumn c = rainfallIntensityTable.Columns["RationalMethodPeakDischargesCollection_C"];
         DataColumn cAdj = rainfallIntensityTable.Columns["RationalMethodPeakDischargesCollection_CAdj"];
         DataColumn cFinal = rainfallIntensityTable.Columns["RationalMethodPeakDischargesCollection_CFinal"];
         DataColumn intensity = rainfallIntensityTable.Columns["RationalMethodPeakDischargesCollection_Intensity"];
         DataColumn area = rainfallIntensityTable.Columns["RationalMethodPeakDischargesCollection_Area"];
         DataColumn peak = rainfallIntensityTable.Columns["RationalMethodPeakDischargesCollection_Peak"];

         // Loading starts before the results are read, so a failing read still reaches the finally
         // block that ends it.
         rainfallIntensityTable.BeginLoadData();
         try
         {
            IRationalMethodQPeakResultsCollection rqpResultsCollection = outputReader.GetRationalMethodQPeakResults();

            DataRow row = null;
            for (int index = 0; index < rqpResultsCollection.Count; index++)
            {
               IRationalMethodQPeakResult rqpResult = rqpResultsCollection[index];

               // The initial, adjustment and final C values are copied as read; no value is
               // computed here.
               row = rainfallIntensityTable.NewRow();
               row[frequency] = rqpResult.Frequency;
               row[c] = rqpResult.CCoefficient;
               row[cAdj] = rqpResult.CAdjustmentFactor;
               row[cFinal] = rqpResult.CCoefficientFinal;
               row[intensity] = rqpResult.Intensity;
               row[area] = rqpResult.Area;
               row[peak] = rqpResult.PeakFlow;
               // Each row is added once fully filled; an empty collection returns an empty table.
               rainfallIntensityTable.Rows.Add(row);
            }
         }
         finally
         {
            rainfallIntensityTable.EndLoadData();
         }

         return cflm;
      }
   }
}
