/*
 * Builds the hydrograph handed to the hydrology solver for one storm-sewer catchment, timed from
 * zero at the active calculation options' output increment up to the simulation duration, both
 * converted from hours to whole seconds. The catchment's runoff method picks the source. Under the
 * rational method the series is the combined upstream inflow, or all zeros when the inflow list is
 * empty. Otherwise it is the catchment's tabulated rainfall hydrograph, summed with any inflow.
 * The private properties load the inflow list, the inflow flag, the combined inflow and the
 * tabulated series lazily and cache them in fields, and ReadDataImpl may overwrite the cached
 * tabulated series with the summed one.
 */
using System;

using Syrofen.Calculations.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.HandH.Support;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology;

namespace Syrofen.Calculations.HandH.Loading.Hydrology
{
    // The storm-sewer enumeration (139), not 137's root-namespace copy of the same name.
    using RunoffMethodTypeEnum = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;
   public class StormSewerHydrographDataLoader : HydrographDataLoader
   {
      /// <summary>
      /// Tabulated rainfall hydrograph, padded and normalized by LoadUserDefinedHydrograph; after a
      /// non-rational read with inflow it holds that series summed with the combined inflow.
      /// </summary>
      private ITimeSeries m_userDefinedHydrograph;
      private IInflowListHydrograph m_inflowListHydrograph;
      /// <summary>
      /// Null until HasInflow first asks the inflow list, then the result of that Load call.
      /// </summary>
      private bool? m_boolHasInflow;
      private ITimeSeries m_compositeHydrograph;

      public StormSewerHydrographDataLoader(int ownerId, int id, IDomainDataSet domainDataSet,
         INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
         : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
      {
      }

      protected override IHHElement ReadDataImpl(params object[] args)
      {
         ICalculationOptionsManager calculationOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager(
            "IxsalioProductEngine");
         int calculationOptionsId = EngineInput.GetActiveCalculationOptionsID("IxsalioProductEngine");

         // Both values come back in hours; for example, 0.1 h becomes 360 s and 2.5 h becomes 9000
         // s, rounded to whole seconds with halves going away from zero.
         double outputIncrement = Math.Round(Unit.Seconds.ConvertFrom(
            SimulationDurationLibrary.GetOutputIncrement(calculationOptionsManager, calculationOptionsId), Unit.Hours),
            0, MidpointRounding.AwayFromZero);
         double duration = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetSimulationDuration(
            calculationOptionsManager, calculationOptionsId), Unit.Hours), 0, MidpointRounding.AwayFromZero);
         IHydrograph hydrograph = new Hydrograph(ID, ID, 0.0, outputIncrement, duration, string.Empty);

         RunoffMethodTypeEnum runoffMethod = (RunoffMethodTypeEnum)GetDomainElementValue("Catchment",
            "Hydrologic", "RunoffMethodType", ID);

         if (runoffMethod == RunoffMethodTypeEnum.Rational)
         {
            // Rational catchments use no tabulated series, and this case is chosen by the count of
            // loaded inflow hydrographs rather than by the HasInflow flag.
            if (InflowListHydrograph.Hydrographs.Count > 0)
            {
               for (int iHelper = 0; iHelper < CompositeHydrograph.Count; iHelper++)
               {
                  hydrograph.Series.Add(CompositeHydrograph[iHelper].Time,
                     CompositeHydrograph[iHelper].Flow);
               }
            }
            else
            {
               // With no inflow the result is a flat zero series, one row per output increment
               // from time zero, with the row count taken from MathLibrary.GetRowCount.
               int rowCount = MathLibrary.GetRowCount(0.0, outputIncrement, duration, 0);
               double time = 0.0;
               for (int iHelper = 0; iHelper < rowCount; iHelper++)
               {
                  hydrograph.Series.Add(time, 0.0);
                  time += outputIncrement;
               }
            }
         }
         else
         {
            // HasInflow is read first, so its Load call happens before CompositeHydrograph and
            // UserDefinedHydrograph are built.
            if (HasInflow == true)
            {
               // A fresh list holding just these two series, so the computed sum covers the
               // combined inflow plus the tabulated series.
               IInflowListHydrograph inflowListHydrograph = new InflowListHydrograph(
                  ID, DomainDataSet);
               inflowListHydrograph.Hydrographs.Add(CompositeHydrograph);
               inflowListHydrograph.Hydrographs.Add(UserDefinedHydrograph);
               // Writing the field directly makes the UserDefinedHydrograph getter return this sum
               // in the loop below without reloading the table.
               m_userDefinedHydrograph = inflowListHydrograph.ComputeInflowHydrograph(true);
            }
            else
            {
               CompositeHydrograph.Clear();
            }
            for (int iHelper = 0; iHelper < UserDefinedHydrograph.Count; iHelper++)
            {
               hydrograph.Series.Add(UserDefinedHydrograph[iHelper].Time,
                  UserDefinedHydrograph[iHelper].Flow);
            }
         }

         return hydrograph;
      }

      private void LoadUserDefinedHydrograph(ref ITimeSeries hydrograph)
      {
         // The caller's series is emptied first, so the table rows are appended to a blank series.
         hydrograph.Clear();
         ICollectionFieldListManager fieldListManager =
            (ICollectionFieldListManager)GetDomainElementValue("Catchment",
            "RainfallRunoff", "RainfallHydrograph", ID);
         IUnitizedField timeField = fieldListManager.Field("RainfallHydrograph_Time") as
            IUnitizedField;
         // The time column is read in the unitless working unit and the flow column in cubic feet
         // per second.
         timeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
         IUnitizedField flowField = fieldListManager.Field("RainfallHydrograph_Flow") as
            IUnitizedField;
         flowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

         ICalculationOptionsManager calculationOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager(
            "IxsalioProductEngine");
         int calculationOptionsId = EngineInput.GetActiveCalculationOptionsID("IxsalioProductEngine");

         double outputIncrement = Math.Round(Unit.Seconds.ConvertFrom(
            SimulationDurationLibrary.GetOutputIncrement(calculationOptionsManager, calculationOptionsId), Unit.Hours),
            0, MidpointRounding.AwayFromZero);
         double duration = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetSimulationDuration(
            calculationOptionsManager, calculationOptionsId), Unit.Hours), 0, MidpointRounding.AwayFromZero);

         // One point per table row, in table order.
         for (int iHelper = 0; iHelper < fieldListManager.Count; iHelper++)
         {
            hydrograph.Add(timeField.GetDoubleValue(iHelper), flowField.GetDoubleValue(iHelper));
         }

         if (hydrograph.Count > 0)
         {
            // Leading ramp: with a 300 s increment and a first row at 900 s, a zero point goes in
            // at 600 s and, since that is still after zero, another at 0 s.
            if (hydrograph[0].Time > 0.0)
            {
               hydrograph.Insert(0, new TimeFlowPoint(hydrograph[0].Time - outputIncrement, 0.0));
               if (hydrograph[0].Time > 0.0)
               {
                  hydrograph.Insert(0, new TimeFlowPoint(0.0, 0.0));
               }
            }
            double lastTime = hydrograph[hydrograph.Count - 1].Time;
            // Trailing recession: with a 3600 s duration and the last row at 1800 s, zero points
            // are added at 2100 s and at 3600 s; a table already reaching the duration is left
            // unchanged.
            if (lastTime < duration)
            {
               hydrograph.Add(hydrograph[hydrograph.Count - 1].Time + outputIncrement, 0.0);
               lastTime = hydrograph[hydrograph.Count - 1].Time;
               if (lastTime < duration)
               {
                  hydrograph.Add(duration, 0.0);
               }
            }
         }
         else
         {
            // An empty table yields zero flow at time zero, at one increment and at the duration.
            hydrograph.Add(0.0, 0.0);
            hydrograph.Add(outputIncrement, 0.0);
            hydrograph.Add(duration, 0.0);
         }

         // The padded series is passed by reference with the same increment and duration used for
         // the padding above.
         HydrographAdditionLibrary.NormalizeHydrographIncrement(ref hydrograph, outputIncrement, duration);
      }

      private ITimeSeries UserDefinedHydrograph
      {
         get
         {
            // Loaded from the table only on first access; later reads return the cached series,
            // including the sum stored by ReadDataImpl.
            if (m_userDefinedHydrograph == null)
            {
               m_userDefinedHydrograph = new TimeSeries(ID, ID);
               LoadUserDefinedHydrograph(ref m_userDefinedHydrograph);
            }
            return m_userDefinedHydrograph;
         }
      }

      private IInflowListHydrograph InflowListHydrograph
      {
         get
         {
            if (m_inflowListHydrograph == null)
            {
               m_inflowListHydrograph = new InflowListHydrograph(ID, DomainDataSet);
               // Load is called once, when the list is first created.
               m_inflowListHydrograph.Load();
            }
            return m_inflowListHydrograph;
         }
      }


      private bool HasInflow
      {
         get
         {
            if (!m_boolHasInflow.HasValue)
            {
               // The flag is the value Load returns on this call, cached so later reads do not
               // call it again.
               m_boolHasInflow = InflowListHydrograph.Load();
            }
            return m_boolHasInflow.Value;
         }
      }

      private ITimeSeries CompositeHydrograph
      {
         get
         {
            if (m_compositeHydrograph == null)
            {
               // With inflow the combined series is computed once from the loaded list; without it
               // an empty series with this loader's ID is kept, so callers can still read its
               // Count.
               if (HasInflow == true)
               {
                  m_compositeHydrograph = InflowListHydrograph.ComputeInflowHydrograph();
               }
               else
               {
                  m_compositeHydrograph = new TimeSeries(ID, ID);
               }
            }
            return m_compositeHydrograph;
         }
      }
   }
}
