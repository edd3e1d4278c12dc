/*
 * Runs a staged hydrology and hydraulics simulation in which every step reads and writes the
 * shared Engine.Current instance rather than fields of its own. The constructor initializes that
 * shared engine, and Run walks the CalculationType stages in enum order from Network up to Other.
 * For each stage, Run gates it with PerformCalculation and takes that stage's queued data headers.
 * CalculateElement then filters and reads each header and either runs a generic calculator itself
 * or names a special calculator for Run to use, after which an optional external calculator
 * finishes the stage. After the loop, Run performs one network calculation and stores runtime,
 * then checks fatal errors, writes results and checks warnings; Dispose tears the shared engine
 * down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Calculations.HHSolver.Calculators;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Network;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver
{
  /// <summary>
  /// Because all state lives in Engine.Current, two HHEngine objects act on the same engine data.
  /// </summary>
  public sealed class HHEngine : IHHEngine, IDisposable
  {
    /// <summary>
    /// ppk is passed by ref, so any change Initialize makes to the setup is seen by the caller;
    /// ticks is recorded as the starting computation time only after initialization.
    /// </summary>
    public HHEngine(IEngineConfiguration configuration, ref ppkSetupType ppk, long ticks)
    {
      Engine.Current.Initialize(configuration, ref ppk);

      Engine.Current.SetStartingComputationTime(ticks);
    }


    #region Public Methods
    public void Run()
    {
      // Raised before the try, so it is always paired with the finished event raised in the outer
      // finally, even when a stage throws.
      Engine.Current.EngineFeedback.OnEngineSimulationStarted();

      try
      {
        CalcDataType Var;

        // This first instance is replaced for every header at 92, so the network calculation at
        // 144 receives the last header's data, or this fresh instance if no header was processed.
        Var = CalcDataType.New();

        // RunoffType 1 selects a hydrologic storm and 2 a design frequency; any other value leaves
        // StormMethodType as it was.
        switch (Engine.Current.ppk.RunoffType)
        {
          case 1:
            Engine.Current.StormMethodType = StormEventMethod.HydrologicStorm;

            break;

          case 2:
            Engine.Current.StormMethodType = StormEventMethod.DesignFrequency;

            break;
        }

        // Each queue array has two slots and only index 1 is set to empty, so index 0 stays null;
        // the three arrays are later handed to BuildStormEvent in CalculateElement.
        Engine.Current.QueIDnm = new string[2];
        Engine.Current.QueFreq = new string[2];
        Engine.Current.QueTags = new string[2];
        Engine.Current.QueIDnm[1] = string.Empty;
        Engine.Current.QueFreq[1] = string.Empty;
        Engine.Current.QueTags[1] = string.Empty;

        // The same builder is used at 146 to store the network summary, but it is initialized only
        // when network computation is on.
        var networkBuilder = new NetworkBuilder();

        if (Engine.Current.ComputeNetwork)
          networkBuilder.InitializeNetworkCalculations();

        Engine.Current.HYGpointer[0].fOffset = 0L;

        int LastAvailable = Engine.Current.HYGpointer[0].nArrayElements;

        Engine.Current.HYGpointer[0].nArrayElements = LastAvailable;

        // Array.Resize keeps existing entries and grows the array to nArrayElements + 2 slots;
        // with nArrayElements 5 the new length is 7.
        Array.Resize(ref Engine.Current.HYGpointer, Engine.Current.HYGpointer[0].nArrayElements + 1 + 1);

        Engine.Current.ppk.StormNumber = 1;
        Engine.Current.CurrentCalculationType = CalculationType.Network;

        // The loop relies on the enum's numeric order: it starts at Network and advances by one
        // until it passes Other, reaches Unassigned, or a fatal error is flagged.
        while (Engine.Current.CurrentCalculationType != CalculationType.Unassigned &&
               (int)Engine.Current.CurrentCalculationType <= (int)CalculationType.Other && !Engine.Current.FatalError)
        {
          // IsDataOK is reset per stage, so a failure that stops one stage's headers does not stop
          // later stages from running.
          Engine.Current.IsDataOK = true;

          Engine.Current.UpdateStatus(Engine.Current.FastGetResourceStringForKey("ConfiguringEngine"), true, (int)Engine.Current.CurrentCalculationType, (int)CalculationType.Other);

          // PerformCalculation can skip a whole stage, including its external calculator.
          if (PerformCalculation(Engine.Current.CalcFlag))
          {
            IList<IDataHeader> collection;

            // A stage with no queue entry, or a null list, does nothing further.
            if (Engine.Current.DataReader.DataQueue.TryGetValue(Engine.Current.CurrentCalculationType, out collection) && collection != null)
            {
              for (int iHeader = 0; iHeader < collection.Count; iHeader++)
              {
                // The matching finished notification is in the finally below, so it is raised even
                // when the break at 100 leaves the loop.
                Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepStarted();

                try
                {
                  var header = collection[iHeader];
                  SpecialCalcType SpecialCalc = SpecialCalcType.Generic;
                  // A fresh CalcDataType per header keeps values such as mCalcTable or the cloned
                  // channel form from leaking into the next header.
                  Var = CalcDataType.New();
                  bool generalCalculator = CalculateElement(header, iHeader, collection.Count, out SpecialCalc, Var);

                  // A special calculator runs whenever CalculateElement returned false or chose a
                  // non-generic type; Outlet returns true with SpecialCalc Outlet and so always
                  // lands here.
                  if (!generalCalculator || SpecialCalc != SpecialCalcType.Generic)
                  {
                    IHHCalculator specialCalculator = CalculatorFactory.NewSpecialCalculator(SpecialCalc, header);
                    specialCalculator.Calculate(header, Var);

                    // A failed special calculation abandons the remaining headers of this stage
                    // only.
                    if (Engine.Current.IsDataOK == false)
                      break;
                  }
                }
                finally
                {
                  Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepFinished();
                }
              }

              // Runs after the header loop even when it was cut short by the break; the factory
              // returns null when the stage has no external step.
              IHHCalculator externalCalculator = CalculatorFactory.NewExternalCalculator(Engine.Current.CurrentCalculationType);

              if (externalCalculator != null)
              {
                externalCalculator.Calculate();
              }
            }
          }

          Engine.Current.CurrentCalculationType = Engine.Current.CurrentCalculationType + 1;
        }

        // The stage is reset to Network so the network queue can be read again for the final
        // network calculation.
        Engine.Current.CurrentCalculationType = CalculationType.Network;

        // This requires network mode, at least one link, and that the last stage run left IsDataOK
        // set.
        if (Engine.Current.ComputeNetwork && Engine.Current.Network.nLinks > 0 && Engine.Current.IsDataOK)
        {
          IList<IDataHeader> collection;

          if (Engine.Current.DataReader.DataQueue.TryGetValue(Engine.Current.CurrentCalculationType, out collection) && collection != null && collection.Count > 0)
          {
            // Only the first network header is used.
            var header = collection[0];

            try
            {
              Engine.Current.AddLoadedForm(header);

              IHHDataLoader dataLoader = Engine.Current.DataReader.GetDataLoader(header);
              IHHElement data = dataLoader.ReadData();

              // When the loader returns no data, neither the calculation nor the summary is
              // stored.
              if (data != null)
              {
                ICalculatorFactory factory = CalculatorFactory.NewCalculatorFactory(Engine.Current.CurrentCalculationType);
                IHHCalculator networkCalculator = factory.NewCalculator(header);

                networkCalculator.Calculate(header.GetKey(), header, data, Engine.Current.Network, Var);

                // The as cast passes null when the loaded element does not implement INetwork.
                networkBuilder.StoreNetworkSummary(header, data as INetwork);
              }
            }
            finally
            {
              // The network form (FRMCOMPUTE) is left loaded after routing; any other form type is
              // removed.
              if (Engine.Current.CurrentHeader.FormType != DataType.FRMCOMPUTE)
                Engine.Current.RemoveLoadedForm();
            }
          }
        }

        Engine.Current.StoreRunTime();

        // Fatal errors are checked before results are written, and warnings only afterwards.
        Engine.Current.DataReader.Messages.CheckForFatalErrors();

        Engine.Current.WriteResults();

        Engine.Current.DataReader.Messages.CheckForWarnings();
      }
      finally
      {
        Engine.Current.EngineFeedback.OnEngineSimulationFinished();
      }
    }
    #endregion


    #region Private Methods
    /// <summary>
    /// Marks the header as loaded form 1 and reports progress, then reads data only for form types
    /// that IsRelated accepts for the current stage. It sets SpecialCalc to tell Run which special
    /// calculator to use, and runs the generic calculator itself when none is chosen. For an
    /// unrelated header, or a loader without data, it returns IsDataOK with SpecialCalc left
    /// Generic.
    /// </summary>
    bool CalculateElement(IDataHeader header, int FormNumber, int nHeaders, out SpecialCalcType SpecialCalc, CalcDataType InputData)
    {
      Engine.Current.SetLoadedForm(1, header);
      Engine.Current.UpdateStatus(ShouldRefreshStatus(FormNumber), FormNumber + 1, nHeaders);

      SpecialCalc = SpecialCalcType.Generic;

      if (IsRelated(header.FormType))
      {
        var dataLoader = Engine.Current.DataReader.GetDataLoader(header);
        IHHElement data = dataLoader.ReadData();

        // Loader messages are collected before HasData is tested, so messages from a failed read
        // are still recorded.
        Engine.Current.DataReader.Messages.CheckMessages(dataLoader);

        if (dataLoader.HasData)
        {
          DataType t1;
          CalculationType t2;

          t2 = Engine.Current.CurrentCalculationType;

          switch (t2)
          {
            // Outlet returns early, so none of the later dispatches or the generic calculator run
            // for outlet forms.
            case CalculationType.Outlet:
              if (Engine.Current.CalcFlag.nOutlet > 0)
              {
                SpecialCalc = SpecialCalcType.Outlet;

                return true;
              }

              break;

            case CalculationType.Channel:
              if (Engine.Current.CalcFlag.nChannel > 0)
              {
                // The clone comes from Engine.Current.CurrentHeader, not from the header argument;
                // it is kept on the input data for the calculator that runs next.
                InputData.OTL.FormChan = Engine.Current.CurrentHeader.Clone();
                t1 = InputData.OTL.FormChan.FormType;

                // Generic time series and channel table forms go to the Other special calculator;
                // every other channel form sets mCalcTable to 1 and stays with the generic
                // calculator.
                switch (t1)
                {
                  case DataType.IconGenericTimeSeries: // generic time series
                  case DataType.IconChannelTable:      // table editor object
                    SpecialCalc = SpecialCalcType.Other;

                    break;

                  default:
                    InputData.mCalcTable = 1;
                    SpecialCalc = SpecialCalcType.Generic;

                    break;
                }
              }

              break;

            case CalculationType.Volume:
              if (Engine.Current.CalcFlag.nVolume > 0)
              {
                SpecialCalc = SpecialCalcType.Generic;
              }

              break;

            case CalculationType.Tc:
              if (Engine.Current.CalcFlag.nTc > 0)
              {
                SpecialCalc = SpecialCalcType.Generic;
              }

              break;

            case CalculationType.CN:
              if (Engine.Current.CalcFlag.nCN > 0)
              {
                SpecialCalc = SpecialCalcType.Generic;
              }

              break;

            case CalculationType.C:
              if (Engine.Current.CalcFlag.nC > 0)
              {
                SpecialCalc = SpecialCalcType.Generic;
              }

              break;
          }

          t2 = Engine.Current.CurrentCalculationType;

          switch (t2)
          {
            // In network mode the listed rational and SCS forms choose RationalMethods, but a
            // positive nHydrograph then overrides that with Catchments; for example FRMRATNETMOD
            // with nHydrograph 3 ends as Catchments.
            case CalculationType.Hydrograph: // Hydrograph calculations

              if (Engine.Current.ComputeNetwork)
              {
                t1 = header.FormType;
                switch (t1)
                {
                  case DataType.FRMRATNETMOD:
                  case DataType.FRMHYDSCS0:
                  case DataType.FRMRATNETMODSS:
                    SpecialCalc = SpecialCalcType.RationalMethods;

                    break;
                }
              }

              if (Engine.Current.CalcFlag.nHydrograph > 0)
              {
                SpecialCalc = SpecialCalcType.Catchments;
              }

              break;

            case CalculationType.LID: //  Calculate BMPs

              if (Engine.Current.ComputeNetwork)
              {
                t1 = header.FormType;
                switch (t1)
                {
                  case DataType.IconLID:
                    SpecialCalc = SpecialCalcType.LID;

                    break;
                }
              }

              break;
          }
          // This dispatch also reads the form type from CurrentHeader; it applies when not
          // computing a network, or for table, synthetic series, read-hydrograph and generic
          // series forms.
          t1 = Engine.Current.CurrentHeader.FormType;

          if (!Engine.Current.ComputeNetwork || t1 == DataType.IconTable || // custom table editor
                                       t1 == DataType.IconSyntheticTimeSeries || // synthetic time series
                                       t1 == DataType.IconReadHydrograph || //   Read hydrographs
                                       t1 == DataType.IconGenericTimeSeries)         // generic time series
          {
            t2 = Engine.Current.CurrentCalculationType;

            switch (t2)
            {
              // Route forms keep SpecialCalc Generic, so they reach the generic calculator at 411
              // when data was read.
              case CalculationType.Route:
                if (Engine.Current.CalcFlag.nRoute > 0)
                {
                  switch (t1)
                  {
                    case DataType.IconRoute:
                    case DataType.IconReservoirRoute:
                    case DataType.IconPrismaticChannel:
                      SpecialCalc = SpecialCalcType.Generic;

                      break;
                  }
                }

                break;

              case CalculationType.Other:
                if (Engine.Current.CalcFlag.nOther > 0)
                {
                  switch (t1)
                  {
                    // Recognized Other forms map to their own special calculators; any other form,
                    // such as a rain gage, falls to the default and gets SpecialCalc Other.
                    case DataType.IconDistributionRainfall: // standard rainfall report
                      SpecialCalc = SpecialCalcType.RainfallReport;

                      break;

                    case DataType.IconDistributionIDFs: // standard IDF report
                      SpecialCalc = SpecialCalcType.IDFReport;

                      break;

                    case DataType.FRMHYDTR55:             // TR55 tabular hydrograph
                    case DataType.IconTR55UserUnitHydrograph:// TR55 user unit hydrograph
                    case DataType.FRMTR55POND:  // TR55 graphical pond storage
                    case DataType.FRMTR55PEAK:            // TR55 graphical peak
                      SpecialCalc = SpecialCalcType.TR55;

                      break;

                    case DataType.IconRationalMethod: // Rational Method calculations
                    case DataType.IconModifiedRationalMethod:
                    case DataType.IconRationalAndModifiedMethod:
                      SpecialCalc = SpecialCalcType.RationalMethods;

                      break;

                    case DataType.IconIDFToRainfallDepth:
                      SpecialCalc = SpecialCalcType.IDFToRNF;

                      break;

                    case DataType.IconReadRainfallFile:
                      SpecialCalc = SpecialCalcType.ImportRainfall;

                      break;

                    case DataType.IconReadIDFFile:
                      SpecialCalc = SpecialCalcType.ImportIDF;

                      break;

                    default:         // All other calculation types
                      SpecialCalc = SpecialCalcType.Other;

                      break;
                  }
                }

                break;
            }
          }
          else
          {
            // This branch is reached only in network mode for form types outside the list above,
            // and only the Network stage acts on it.
            t2 = Engine.Current.CurrentCalculationType;

            if (t2 == CalculationType.Network) // Initialization calculations
            {
              if (Engine.Current.CalcFlag.nNetwork > 0)
              {
                // Global network variables are read before the storm event is built from the queue
                // arrays set up in Run; returning true here skips the generic calculator.
                Engine.Current.Network.ReadGlobalNetworkVariables(header);

                if (Engine.Current.ComputeNetwork)
                {
                  Engine.Current.StormEventBuilder.BuildStormEvent(Engine.Current.StormMethodType, Engine.Current.QueIDnm, Engine.Current.QueFreq, Engine.Current.QueTags);
                }

                return true;
              }
            }
          }

          // The generic calculator runs only when no special type was chosen and the loader
          // produced data; its element is stored through StoreResults.
          if (SpecialCalc == SpecialCalcType.Generic && data != null)
          {
            ICalculatorFactory factory = CalculatorFactory.NewCalculatorFactory(Engine.Current.CurrentCalculationType);
            IHHCalculator calculator = factory.NewCalculator(header);

            var element = calculator.Calculate(header.GetKey(), header, data, InputData);

            Engine.Current.StoreResults(element);
          }
        }
      }

      // Calculators may clear IsDataOK, which Run reads through this return value.
      return Engine.Current.IsDataOK;
    }

    /// <summary>
    /// FormNumber is zero-based, so this is true for every fifth form: FormNumber 4 gives 5 % 5 = 0
    /// and refreshes, while FormNumber 5 gives 6 and does not.
    /// </summary>
    bool ShouldRefreshStatus(int FormNumber)
    {
      return ((FormNumber + 1) % 5) == 0;
    }

    /// <summary>
    /// Filters form types per stage; any stage not listed here, and any unlisted form type, yields
    /// false so the header is skipped.
    /// </summary>
    bool IsRelated(DataType fType)
    {
      bool result = false;

      switch (Engine.Current.CurrentCalculationType)
      {
        case CalculationType.Network:
          {
            if (fType == DataType.FRMCOMPUTE)
            {
              result = true;
            }
            break;
          }
        case CalculationType.Channel:
          {
            switch (fType)
            {
              case DataType.IconChannelTable:
              case DataType.IconPipeInput:
              case DataType.IconPipeComputed:
              case DataType.IconChannelComputed:
              case DataType.IconGeneralLink:
              case DataType.IconGeneralLinkModified:
              case DataType.FRMCHNCIR:
              case DataType.FRMCHNRECT:
              case DataType.FRMCHNTRAPZ:
              case DataType.FRMCHNPARAB:
              case DataType.FRMCHNIRREG:
              case DataType.IconGenericTimeSeries:
                {
                  result = true;
                  break;
                }
            }
            break;
          }
        case CalculationType.Volume:
          {
            switch (fType)
            {
              case DataType.FRMVOLAREA:
              case DataType.FRMVOLCNT:
              case DataType.FRMVOLTBL:
              case DataType.FRMVOLPIPE:
              case DataType.FRMVOLTRAPZ:
              case DataType.FRMVOLCHAMBER:
                {
                  result = true;
                  break;
                }
            }
            break;
          }
        case CalculationType.Outlet:
          {
            switch (fType)
            {
              case DataType.FRMCULVERT:
              case DataType.FRMBATCHOTS:
              case DataType.FRMOUTLETS:
                {
                  result = true;
                  break;
                }
            }
            break;
          }
        case CalculationType.Tc:
          {
            if (fType == DataType.IconSheetAndShallowType)
            {
              result = true;
            }
            break;
          }
        case CalculationType.CN:
          {
            if (fType == DataType.IconCurveNumber)
            {
              result = true;
            }
            break;
          }
        case CalculationType.C:
          {
            if (fType == DataType.IconRunoffCoefficient)
            {
              result = true;
            }
            break;
          }
        case CalculationType.LID:
          {
            if (fType == DataType.IconLID)
            {
              result = true;
            }
            break;
          }
        case CalculationType.Hydrograph:
          {
            switch (fType)
            {
              case DataType.FRMHYDSCS0:
              case DataType.FRMRATNETMOD:
              case DataType.FRMHYDSBH0:
              case DataType.FRMHYDRTK:
              case DataType.FRMRATNETMODSS:
              case DataType.FRMHYDTIMEAREA:
              case DataType.FRMHYDILSAX:
              case DataType.FRMRATNETQQP:
              case DataType.FRMHYDEPA:
              case DataType.FRMHYDQUE:
                {
                  result = true;
                  break;
                }
            }
            break;
          }
        case CalculationType.Route:
          {
            switch (fType)
            {
              case DataType.IconRoute:
              case DataType.IconReservoirRoute:
              case DataType.IconPrismaticChannel:
                {
                  result = true;
                  break;
                }
            }
            break;
          }
        case CalculationType.Other:
          {
            switch (fType)
            {
              case DataType.IconRainGage:
              case DataType.IconRainGageGroup:

              case DataType.IconCoverageData:
              case DataType.IconRainfallZone:
              case DataType.IconRandomRainEvent:
              case DataType.IconDistributionIDFGumbel:
              case DataType.IconDistributionIDFLMoments:
              case DataType.IconDistributionIDFWRCBulletin17B:

              case DataType.IconSyntheticTimeSeries:
              case DataType.IconTable:
              case DataType.IconReadHydrograph:

              case DataType.FRMHYDTR55:
              case DataType.IconDevelopmentType:
              case DataType.FRMTR55POND:
              case DataType.FRMTR55PEAK:

              case DataType.IconRationalMethod:
              case DataType.IconModifiedRationalMethod:
              case DataType.IconRationalAndModifiedMethod:

              case DataType.IconIDFToRainfallDepth:
              case DataType.IconReadRainfallFile:
              case DataType.IconReadIDFFile:

              case DataType.IconRainfallTable:
              case DataType.IconRainfallCurve:
              case DataType.IconRainfallDepth:
              case DataType.IconRainfallSeries:
              case DataType.IconSeasonalRainfall:
              case DataType.IconIDFTable:
              case DataType.IconIDFCurve:
              case DataType.IconIDFEquation:
              case DataType.IconDepthAreaCurve:
              case DataType.IconStormEvent:
              case DataType.IconStormDataFile:
              case DataType.IconDesignStorm:
              case DataType.POND_AUTO_SIZE_SUBMENU:
                {
                  result = true;
                  break;
                }
              // Distribution reports and compound curves are handled only outside network mode;
              // with ComputeNetwork set they are rejected.
              case DataType.IconDistributionRainfall:
              case DataType.IconDistributionIDFs:
              case DataType.IconCompoundACurves:
              case DataType.IconCompoundBCurves:
                {
                  result = true;

                  if (Engine.Current.ComputeNetwork)
                    result = false;

                  break;
                }
              default:
                {
                  result = false;
                  break;
                }
            }
            break;
          }
        default:
          break;
      }
      return result;
    }

    /// <summary>
    /// Decides whether a stage runs. Outlet, Channel, Volume, Tc, CN and C need a positive count
    /// and the first storm event, Hydrograph needs only a positive count, and every other stage
    /// starts as true. For example, Channel with nChannel 2 on a later storm event gives false and
    /// is skipped.
    /// </summary>
    bool PerformCalculation(ICalculationTypeConfiguration CalcFlag)
    {
      bool IsFirstStormEvent, result;

      IsFirstStormEvent = Engine.Current.IsFirstStormEvent;

      result = true;

      switch (Engine.Current.CurrentCalculationType)
      {
        case CalculationType.Outlet:
          result = (CalcFlag.nOutlet > 0) && IsFirstStormEvent;

          break;

        case CalculationType.Channel:
          result = (CalcFlag.nChannel > 0) && IsFirstStormEvent;

          break;

        case CalculationType.Volume:
          result = (CalcFlag.nVolume > 0) && IsFirstStormEvent;

          break;

        case CalculationType.Tc:
          result = (CalcFlag.nTc > 0) && IsFirstStormEvent;

          break;

        case CalculationType.CN:
          result = (CalcFlag.nCN > 0) && IsFirstStormEvent;

          break;

        case CalculationType.C:
          result = (CalcFlag.nC > 0) && IsFirstStormEvent;

          break;
      }

      switch (Engine.Current.CurrentCalculationType)
      {
        case CalculationType.Hydrograph:
          {
            result = (CalcFlag.nHydrograph > 0);
            break;
          }
      }

      // Outside network mode the Other stage is forced on; in network mode a false result stays
      // false.
      if (result == false)
      {
        if (Engine.Current.ComputeNetwork == false)
        {
          switch (Engine.Current.CurrentCalculationType)
          {
            case CalculationType.Other:
              result = true;

              break;
          }
        }
        else
        {
          result = false;
        }
      }

      return result;
    }
    #endregion

    #region IDisposable Members

    /// <summary>
    /// The engine's own resources are disposed before the shared instance itself is released.
    /// </summary>
    public void Dispose()
    {
      Engine.Current.Dispose();
      Engine.DisposeInstance();
    }

    #endregion
  }
}
