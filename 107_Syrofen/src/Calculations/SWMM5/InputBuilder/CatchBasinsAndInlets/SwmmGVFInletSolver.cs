/*
 * Builds an inlet result table for a GVFInlet and reads uniform inlet settings for catch basins.
 * SwmmGvfInletSolver copies a lookup inlet's depth-flow capture curve straight into a table. Every
 * other inlet is passed to a solver strategy chosen by inlet type and location, or to one override
 * strategy, and the strategy's InletData is kept. The outcome of each SolveInlet call is left in
 * fields read back through CurrentCurve, CurrentSolveState and ErrorMessage. UniformInletReader
 * builds two data chunks once in its constructor; each ReadData call then fills the inlet type and
 * either a capture percent, a maximum capacity or an inflow-to-capture curve for one catch basin,
 * while tracking validation success.
 */
using System;
using System.Collections;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
   public class SwmmGvfInletSolver
   {
      public enum InletSolveState
      { 
         Succeeded,
         Failed,
         // The state the two-node catch basin configuration warns on; the solver does not set it.
         DepthToThresholdTooLow
      }

      /// <summary>
      /// Written by SolveInlet; a failed solve leaves the previous result here.
      /// </summary>
      IGvfInletData _CurrentCurve;
      InletSolveState _CurrentSolveState;
      /// <summary>
      /// Set only when a strategy throws and never cleared, so a later success still reports the
      /// old text; check CurrentSolveState first.
      /// </summary>
      string _ErrorMessage;

      /// <summary>
      /// When non-null, every non-lookup inlet is solved by this strategy, whatever its type or
      /// location.
      /// </summary>
      SwmmGvfSolverStrategyBase _OverrideStrategy;

    
      /// <summary>
      /// The numeric arguments are passed to the strategies unchanged. These strategy objects are
      /// reused for every SolveInlet call on this instance.
      /// </summary>
      public SwmmGvfInletSolver(GVFCalOptions options)
      {
         _AdaptQCQSwmmInletSolverStrategy = new SwmmGvfSolverAdaptiveFlowCapturedFlowStrategy(options);
         _AdaptQSpreadSwmmInletSolverStrategy = new SwmmGvfSolverAdaptiveFlowSpreadStrategy(options);
         _AdaptQDepthSwmmInletSolverStrategy = new SwmmGvfSolverAdaptiveFlowDepthStrategy(options, .05, .05);
         _RegQCQSwmmInletSolverStrategy = new SwmmGvfSolverRegularFlowStrategy(50, options);
         _RegQDepthSwmmInletSolverStrategy = new SwmmGvfSolverRegularDepthStrategy(50, options);
      }

      SwmmGvfSolverAdaptiveFlowCapturedFlowStrategy _AdaptQCQSwmmInletSolverStrategy;
      SwmmGvfSolverAdaptiveFlowSpreadStrategy _AdaptQSpreadSwmmInletSolverStrategy;
      SwmmGvfSolverAdaptiveFlowDepthStrategy _AdaptQDepthSwmmInletSolverStrategy;
      SwmmGvfSolverRegularFlowStrategy _RegQCQSwmmInletSolverStrategy;
      SwmmGvfSolverRegularDepthStrategy _RegQDepthSwmmInletSolverStrategy;

      /// <summary>
      /// This constructor leaves the five strategy fields null, so GetSolverForInletType can only
      /// return the override. A null override makes every non-lookup solve throw inside the try,
      /// and the call ends in the Failed state.
      /// </summary>
      public SwmmGvfInletSolver(SwmmGvfSolverStrategyBase overrideStrategy)
      {
         _OverrideStrategy = overrideStrategy;
      }

      /// <summary>
      /// Returns the table on success and null on failure. Lookup inlets bypass the try block, so
      /// an exception from ConvertDepthFlowCurve propagates to the caller instead of setting
      /// Failed.
      /// </summary>
      public IGvfInletData SolveInlet(GVFInlet inlet)
      {
         // If the data has been preloaded then use that.
         _CurrentSolveState = InletSolveState.Succeeded;
         // InletType is stored as an int, so the enum is cast before comparing.
         if (inlet.InletType == (int)InletType.LookupInlet)
         {
            _CurrentCurve = ConvertDepthFlowCurve(inlet);
            return _CurrentCurve;
         }
         try
         {
            // The strategy fills its own InletData during SolveInlet, so InletData must be read
            // after the solve.
            SwmmGvfSolverStrategyBase solver = GetSolverForInletType((InletType)inlet.InletType, inlet.InletLoc);
            solver.SolveInlet(inlet);
            _CurrentCurve = solver.InletData;
            return _CurrentCurve;
         }
         catch (Exception ex)
         {
            _ErrorMessage = ex.Message;
            _CurrentSolveState = InletSolveState.Failed;
         }
         return null;
      }

      private SwmmGvfSolverStrategyBase GetSolverForInletType(InletType inletType, InletLoc location)
      {
         if (_OverrideStrategy != null)
            return _OverrideStrategy;

         // Inlets at this location take one of two paths: Comb and RoadCombo2 go to the spread
         // strategy, and every other type goes to the depth strategy.
         if (location == InletLoc.Bype)
         {
            switch (inletType)
            {
                default:
                    return _AdaptQDepthSwmmInletSolverStrategy;
                case InletType.Comb:
                case InletType.RoadCombo2:
                    return _AdaptQSpreadSwmmInletSolverStrategy;
            }
         }
         // Other locations: Curb and Slot use the captured-flow strategy, and every other type,
         // listed or not, falls to the spread strategy.
         switch (inletType)
         {
            case InletType.Curb:
            case InletType.Slot:    
                return _AdaptQCQSwmmInletSolverStrategy;
            case InletType.Grate:
                return _AdaptQSpreadSwmmInletSolverStrategy;
            case InletType.Comb:
                return _AdaptQSpreadSwmmInletSolverStrategy;
            case InletType.RoadCombo2:
                return _AdaptQSpreadSwmmInletSolverStrategy;
            case InletType.UserDefinedInletCurve:
                return _AdaptQSpreadSwmmInletSolverStrategy;
            
         }
         return _AdaptQSpreadSwmmInletSolverStrategy;
      }

      public InletSolveState CurrentSolveState
      {
          get
          {
              return _CurrentSolveState;
          }
      }

      /// <summary>
      /// Each pair's First is read as depth and Second as captured flow, with bypass and spread set
      /// to 0. SetPoint therefore makes inflow equal to the captured flow; a pair (0.5, 1.2)
      /// becomes depth 0.5, inflow 1.2, captured 1.2. Both values must be boxed doubles, or the
      /// unboxing cast throws InvalidCastException.
      /// </summary>
      private SwmmGVFInletData ConvertDepthFlowCurve(GVFInlet inlet)
      {
         ArrayList ar = inlet.CaptureCurve;
         int count = ar.Count;
         SwmmGVFInletData depthFlowCurve = new SwmmGVFInletData(count);
         double maxDepth = Double.MinValue;
         for (int i = 0; i < count; i++)
         {
            Syrofen.Support.Support.Pair curPair = (Syrofen.Support.Support.Pair)ar[i];
            double curDepth = (double)curPair.First;
            double curFlow = (double)curPair.Second;
            maxDepth = Math.Max(curDepth, maxDepth);
            depthFlowCurve.SetPoint(i, curDepth, curFlow, 0, 0);
         }
         return depthFlowCurve;
      }

      public string ErrorMessage
      {
          get { return _ErrorMessage; }
      }

      public IGvfInletData CurrentCurve
      {
          get { return _CurrentCurve; }
      }
   }

   /// <summary>
   /// Must be constructed before use; construction builds both data chunks. ReadData is then called
   /// per catch basin before the properties are read.
   /// </summary>
   public class UniformInletReader
   {
      bool _IsCurrentlyValid;
      Syrofen.Domain.StormSewer.Library.DataLoaders.Curve _InflowCaptureCurve = null;
      /// <summary>
      /// Fields other than _IsCurrentlyValid and _InletType are not cleared between ReadData calls.
      /// A catch basin whose type does not read a value still exposes the value left by an earlier
      /// catch basin.
      /// </summary>
      double _PercentCaptureInPercent;
      double _MaxCaptureInCfs;
      InletTypeEnum _InletType;
      Syrofen.SwmmInputBuilder.SwmmDataHelper.DataChunk _InletData;
      Syrofen.SwmmInputBuilder.SwmmDataHelper.DataChunk _CatalogInletData;

      public UniformInletReader()
      {
         InitializeDataChunks();
      }

      /// <summary>
      /// The first chunk reads catch basin fields keyed by catch basin ID. The second reads catalog
      /// inlet curve fields keyed by catalog inlet ID.
      /// </summary>
      private void InitializeDataChunks()
      {
         Syrofen.SwmmInputBuilder.SwmmDataHelper.DataManager _InletDataManager = new Syrofen.SwmmInputBuilder.SwmmDataHelper.DataManager();
         _InletDataManager.AddEntry("InletType", Syrofen.Domain.DomainElementType.CatchBasinElementManager, Syrofen.Domain.AlternativeType.PhysicalAlternative, true, Syrofen.SwmmInputBuilder.DataChunkletType.Bulk);
         _InletDataManager.AddEntry("MaximumCapacityType_MaximumInflow", Syrofen.Domain.DomainElementType.CatchBasinElementManager, Syrofen.Domain.AlternativeType.PhysicalAlternative, false, Syrofen.SwmmInputBuilder.DataChunkletType.Individual, MessageKeys.SwmmInletData_MaximumCapacity);
         _InletDataManager.AddEntry("PercentCaptureType_PercentCaptureEfficiency", Syrofen.Domain.DomainElementType.CatchBasinElementManager, Syrofen.Domain.AlternativeType.PhysicalAlternative, false, Syrofen.SwmmInputBuilder.DataChunkletType.Individual, MessageKeys.SwmmInletData_PercentCapture);
         _InletDataManager.AddEntry("HydologicRatingCurveListItem", Syrofen.Domain.DomainElementType.CatchBasinElementManager, Syrofen.Domain.AlternativeType.PhysicalAlternative, false, Syrofen.SwmmInputBuilder.DataChunkletType.Individual);     
         _InletDataManager.AddEntry("HydologicRatingCurveListItemCount", Syrofen.Domain.DomainElementType.CatchBasinElementManager, Syrofen.Domain.AlternativeType.PhysicalAlternative, false, Syrofen.SwmmInputBuilder.DataChunkletType.Individual, MessageKeys.SwmmInletData_HydrologicCurveListItemCount);
         _InletDataManager.AddEntry("CatalogInletType_InletID", Syrofen.Domain.DomainElementType.CatchBasinElementManager, Syrofen.Domain.AlternativeType.PhysicalAlternative, false, Syrofen.SwmmInputBuilder.DataChunkletType.Individual);
         _InletDataManager.AddEntry("InletLocation", Syrofen.Domain.DomainElementType.CatchBasinElementManager, Syrofen.Domain.AlternativeType.PhysicalAlternative, true, Syrofen.SwmmInputBuilder.DataChunkletType.Bulk);
         _InletData = Syrofen.SwmmInputBuilder.SwmmDataHelper.Instance.GetDataChunk(_InletDataManager);

         Syrofen.SwmmInputBuilder.SwmmDataHelper.DataManager _CatalogInletDataManager = new Syrofen.SwmmInputBuilder.SwmmDataHelper.DataManager();
         _CatalogInletDataManager.AddEntry("InletInflowCaptureCurveCount", Syrofen.Domain.SupportElementType.InletElementManager, false, Syrofen.SwmmInputBuilder.DataChunkletType.Individual, MessageKeys.SwmmInletData_HydrologicCurveListItemCount);
         _CatalogInletDataManager.AddEntry("InletInflowCaptureCurve", Syrofen.Domain.SupportElementType.InletElementManager, false, Syrofen.SwmmInputBuilder.DataChunkletType.Individual);
         _CatalogInletData = Syrofen.SwmmInputBuilder.SwmmDataHelper.Instance.GetDataChunk(_CatalogInletDataManager);

      }

      /// <summary>
      /// The inlet type must be read before ValidateInletLocation, which checks it. FullCaptureType
      /// and any type not listed in the switch read nothing further.
      /// </summary>
      public void ReadData(int catchBasinID)
      {
         // Reset here and then only ANDed with later validation results, so it reflects this catch
         // basin alone.
         _IsCurrentlyValid = true;
         _InletType = (InletTypeEnum)_InletData.GetValue("InletType", catchBasinID);
         ValidateInletLocation(catchBasinID);
         switch (_InletType)
         {
            case InletTypeEnum.HydrologicRatingCurveType:
               {
                  ReadDomainElementHydroCurveData(catchBasinID);
                  break;
               }
            case InletTypeEnum.HEC22CatalogInletType:
               {
                  // Catalog inlets are reported as HydrologicRatingCurveType, since they give the same
                  // inflow-to-capture curve; only the data source is different.
                  _InletType = InletTypeEnum.HydrologicRatingCurveType;
                  ReadSupportElementHydroCurveData(catchBasinID);
                  break;
               }
            case InletTypeEnum.MaximumCapacityType:
               {
                  ReadMaxCapacity(catchBasinID);
                  break;
               }
            case InletTypeEnum.PercentCapture:
               {
                  ReadPercentCapture(catchBasinID);
                  break;
               }
         }
      }

      /// <summary>
      /// A bypass location raises a user notification without validating. The read continues and
      /// IsCurrentlyValid is unchanged.
      /// </summary>
      private void ValidateInletLocation(int catchbasinID)
      {
         if (_InletType == InletTypeEnum.FullCaptureType) {
            return;
         }
         Syrofen.Domain.StormSewer.InletLocation inletLocation = (Syrofen.Domain.StormSewer.InletLocation)_InletData.GetValue("InletLocation", catchbasinID);
         if (inletLocation == Syrofen.Domain.StormSewer.InletLocation.Bype) {
            Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.InletBasinBypassInletUnsupported].ApplyUserNotificationWithoutValidating(new ValidatorArgs("", catchbasinID, (int)Syrofen.Domain.DomainElementType.CatchBasinElementManager, null));
         }
      }

      /// <summary>
      /// With no catalog ID, or with a count of zero or less, no curve is read, and HydroCurve
      /// keeps whatever it held before.
      /// </summary>
      private void ReadSupportElementHydroCurveData(int catchBasinID)
      {
         int? catalogID = (int?)_InletData.GetValue("CatalogInletType_InletID", catchBasinID);
         if (catalogID.HasValue == true)
         {
            int ipCount = (int)ReadValidatedValue(_CatalogInletData, catalogID.Value, "InletInflowCaptureCurveCount"); ;
            if (ipCount > 0)
            {
               Syrofen.Domain.ICollectionFieldListManager curveData = (Syrofen.Domain.ICollectionFieldListManager)_CatalogInletData.GetValue("InletInflowCaptureCurve", catalogID.Value);
               // The validator result is not checked here; ReadCurveData runs either way.
               Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.CurveValidator].Validate(new Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.CurveValidator.CurveValidatorArgs("InletInflowCaptureCurve", catalogID.Value, (int)Syrofen.Domain.SupportElementType.InletElementManager, curveData, "InletInflowCaptureCurve_FlowToInlet", new Syrofen.Support.User.MessageKeys[] { Syrofen.Support.User.MessageKeys.SqlValidatorValueBelowMin, Syrofen.Support.User.MessageKeys.SqlValidatorValueMissing }, "InletInflowCaptureCurve_FlowCaptured", new Syrofen.Support.User.MessageKeys[] { Syrofen.Support.User.MessageKeys.SqlValidatorValueMissing }, new Syrofen.Support.User.MessageKeys[] { Syrofen.Support.User.MessageKeys.SqlValidatorValueOutOfOrder }, 1));
               ReadCurveData(curveData, "InletInflowCaptureCurve_FlowToInlet", "InletInflowCaptureCurve_FlowCaptured");
            }
         }
      }

      private void ReadDomainElementHydroCurveData(int catchBasinID)
      {
         { 
            // The count is unboxed directly, so a null value from a failed read throws
            // NullReferenceException.
            int ipCount = (int)ReadValidatedValue(_InletData, catchBasinID, "HydologicRatingCurveListItemCount");
            if (ipCount > 0)
            {
     			Syrofen.Domain.ICollectionFieldListManager curveData = (Syrofen.Domain.ICollectionFieldListManager)_InletData.GetValue("HydologicRatingCurveListItem", catchBasinID);
               Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.CurveValidator].Validate(new Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.CurveValidator.CurveValidatorArgs("HydologicRatingCurveListItem", catchBasinID, (int)Syrofen.Domain.DomainElementType.CatchBasinElementManager, curveData, "HydologicRatingCurveListItem_TotalInletInflow", new Syrofen.Support.User.MessageKeys[] { Syrofen.Support.User.MessageKeys.SqlValidatorValueBelowMin, Syrofen.Support.User.MessageKeys.SqlValidatorValueMissing }, "HydologicRatingCurveListItem_InletCapture", new Syrofen.Support.User.MessageKeys[] { Syrofen.Support.User.MessageKeys.SqlValidatorValueMissing }, new Syrofen.Support.User.MessageKeys[] { Syrofen.Support.User.MessageKeys.SqlValidatorValueOutOfOrder }, 1));
               ReadCurveData(curveData, "HydologicRatingCurveListItem_TotalInletInflow", "HydologicRatingCurveListItem_InletCapture");
            }
         }
      }

      /// <summary>
      /// Replaces _InflowCaptureCurve with a new curve of inflow against captured flow. If the
      /// first row's inflow is not zero, an origin point is prepended. Rows (1.0, 0.8) and (2.0,
      /// 1.5) give the points (0,0), (1,0.8), (2,1.5); a first row that starts at 0 gets no extra
      /// point.
      /// </summary>
      private void ReadCurveData(Syrofen.Domain.ICollectionFieldListManager curveData, string inflowFieldLabel, string captureFlowFieldLabel)
      {
         Syrofen.Domain.IUnitizedField flowField = (Syrofen.Domain.IUnitizedField)curveData.Field(inflowFieldLabel);
         Syrofen.Domain.IUnitizedField capFlowField = (Syrofen.Domain.IUnitizedField)curveData.Field(captureFlowFieldLabel);
         // Setting the working unit before any GetValue makes both columns come back in cubic feet
         // per second.
         flowField.WorkingUnitIndex = FlowUnit;
         capFlowField.WorkingUnitIndex = FlowUnit;
         
         int _DepthHydrographCount = curveData.Count; //This is the same for both curve.
         _InflowCaptureCurve = new Syrofen.Domain.StormSewer.Library.DataLoaders.Curve(default(UnitIndex), default(UnitIndex));
         for (int i = 0; i < _DepthHydrographCount; i++)
         {
            double curFlow = (double)flowField.GetValue(i);
            double curCapFlow = (double)capFlowField.GetValue(i);
            if (i == 0 && curFlow != 0)
            {
               _InflowCaptureCurve.AddPoint(0.0, 0.0);
            }
            _InflowCaptureCurve.AddPoint((double)flowField.GetValue(i), (double)capFlowField.GetValue(i));
         }
      }
      
      private UnitIndex FlowUnit
      {
          get
          {
              return UnitIndex.CubicFeetPerSecond;
          }
      }
      
      private void ReadPercentCapture(int catchBasinID)
      {
         _PercentCaptureInPercent = (double)ReadValidatedValue(_InletData, catchBasinID, "PercentCaptureType_PercentCaptureEfficiency");
      }
      private void ReadMaxCapacity(int catchBasinID)
      {
         _MaxCaptureInCfs = (double)ReadValidatedValue(_InletData, catchBasinID, "MaximumCapacityType_MaximumInflow");
      }

      /// <summary>
      /// Returns the value even when validation fails. Callers unbox it at once, so a null value
      /// throws there. One failed field keeps IsCurrentlyValid false until the next ReadData.
      /// </summary>
      private object ReadValidatedValue(Syrofen.SwmmInputBuilder.SwmmDataHelper.DataChunk inletData, int catchbasinID, string fieldLabel)
      {
         bool succeeded;
         object capturedValue = inletData.GetValueAndValidate(fieldLabel, catchbasinID, (int)Syrofen.Domain.DomainElementType.CatchBasinElementManager, out succeeded);
         _IsCurrentlyValid &= succeeded;
         return capturedValue;
      }

      public bool IsCurrentlyValid
      {
          get { return _IsCurrentlyValid; }
      }

      public InletTypeEnum InletType
      {
          // Catalog inlets are reported as HydrologicRatingCurveType, so this never returns
          // HEC22CatalogInletType after ReadData.
          get { return _InletType; }
      }

      public double PercentCaptureInPercent
      {
          get { return _PercentCaptureInPercent; }
      }

      public double MaxCapacityInCfs 
      {
          get { return _MaxCaptureInCfs; }
      }

      /// <summary>
      /// Null until a curve-type catch basin with a positive point count has been read.
      /// </summary>
      public Syrofen.Domain.StormSewer.Library.DataLoaders.Curve HydroCurve
      {
          get { return _InflowCaptureCurve; }
      }
   }
}
