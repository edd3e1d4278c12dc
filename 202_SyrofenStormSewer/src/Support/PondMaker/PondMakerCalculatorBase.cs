/*
 * Drives a stepwise pond-sizing worksheet held on one PondMaker support element. Each step loads
 * the element's worksheet collection, validates its rows, pulls numbers from an engine wrapper,
 * writes computed values into the rows and stores the whole collection back on the element. The
 * steps build on values left in the rows: target and design values first, then estimated storage,
 * then estimated water level and freeboard, then estimated peak outflow, while actual routing
 * results need only the first step; a later step rejects rows whose earlier values are still NaN.
 * Each Update method and the public BatchCompute first close open result connections, and batch
 * computes record the scenario IDs they run in a list shared across calls. Subclasses supply the
 * design alternative IDs and the initial pond volume.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.Support;
using Syrofen.Framework;
using Syrofen.Calculations;
using Interpolation = Syrofen.Support.NumericalMethods.Interpolation;

namespace Syrofen.StormSewer.Support.PondMaker
{
   /// <summary>
   /// Pond sizing tool for the Stormwater application.
   /// </summary>
   public abstract class PondMakerCalculatorBase : IPondMakerCalculator
   {
      #region Fields
      /// <summary>
      /// Engine wrapper that runs model computes and returns curves, peak flows, volumes and
      /// routing results; set once by the constructor and read through the EngineWrapper property.
      /// </summary>
      private IEngineWrapperForPondMaker m_EngineWrapper;
      /// <summary>
      /// Data set holding the PondMaker element, its scenarios, ponds, fields and numerical
      /// engines; every lookup in this class goes through it.
      /// </summary>
      private IDomainDataSet m_DomainDataSet;
      /// <summary>
      /// ID of the PondMaker support element whose worksheet collection every step reads and writes
      /// back, and whose results CloseResults() closes.
      /// </summary>
      private int m_PondMakerId;
      /// <summary>
      /// Factory that creates the data copier used while computing the pond's elevation-volume
      /// curve.
      /// </summary>
      private IPondMakerFactory m_pondMakerFactory;
      /// <summary>
      /// Backing list for ScenarioIdsWhereNetworkResultsHaveChanged. It is created on first access,
      /// and each internal batch compute adds the IDs it is about to compute, skipping any already
      /// present. This class only appends to it.
      /// </summary>
      private List<int> m_ScenarioIdsWhereNetworkResultsHaveChanged;
      /// <summary>
      /// Backing list for UserNotifications, created on first access; ClearUserNotifications
      /// empties it.
      /// </summary>
      private List<IUserNotification> m_UserNotifications;
      /// <summary>
      /// Backing value for EngineInput, created on first use and reused afterwards, so an active
      /// scenario set on it stays set until another call changes it.
      /// </summary>
      private INumericalEngineInput m_EngineInput;
      #endregion

      #region Abstract Methods
      /// <summary>
      /// Gets the alternative IDs of the design scenario.
      /// </summary>
      public abstract void GetDesignAltIds( out int physicalAltId, out int infiltrationAltId, out int initialConditionAltId, out int activeTopologyAltId );

      /// <summary>
      /// Gets the initial volume of the pond.
      /// </summary>
      /// <param name="elevationsFeet">The pond elevations.</param>
      /// <param name="volumesCubicFeet">The pond volumes.</param>
      /// <returns>The initial pond volume.</returns>
      protected abstract double GetInitialPondVolume( double[] elevationsFeet, double[] volumesCubicFeet );
      #endregion

      #region IPondMakerCalculator Members

      #region Constructor

      /// <summary>
      /// Creates a new <see cref="PondMakerCalculatorBase"/> instance.
      /// </summary>
      /// <param name="dataSet">The data set that contains the pond and its design scenarios.</param>
      /// <param name="pondMakerId">The associated PondMaker control element.</param>      
      /// <param name="pondMakerFactory">The <see cref="IPondMakerFactory"/> to use when creating platform-specific objects.</param>
      public PondMakerCalculatorBase( IDomainDataSet dataSet, int pondMakerId, IEngineWrapperForPondMaker engineWrapper, IPondMakerFactory pondMakerFactory )
      {
         // Stores the collaborators as given. Nothing is validated here, so a null argument only
         // fails when a step first uses it.
         m_EngineWrapper = engineWrapper;

         m_DomainDataSet = dataSet;
         m_PondMakerId = pondMakerId;
         m_pondMakerFactory = pondMakerFactory;
      }
      #endregion

      #region Methods


      #region BatchCompute
      /// <summary>
      /// Calls the calculator to perform a batch compute for the design (and target) scenarios specified by the PondMaker element.
      /// </summary>
      /// <param name="includeTargetScenarios">If true, includes the target scenarios (if necessary) along with the scenario 
      /// being designed in the batch compute.</param>
      /// <exception cref="PondMakerException">If the PondMaker element or if any of its assigned design scenarios are not
      /// valid. <see cref="PondMakerValidationStatuses"/> provides more specific information about the validation
      /// status of the PondMaker element.</exception>
      /// <returns>True if the batch compute succeeds, false if the batch compute fails.</returns>
      public bool BatchCompute( bool includeTargetScenarios )
      {
         // Connections left open by an earlier call are closed before the compute. The finally
         // block below closes them again once the compute returns or throws.
         CloseResults();
         // The worksheet collection is a value of the PondMaker element holding one row per
         // worksheet. Fields are fetched from it once and then read per row by index.
         ISupportElementManager seManager = DomainDataSet.SupportElementManager( (int)SupportElementType.PondMaker );
         ICollectionField pondMakerWorksheetCollectionField = ( ICollectionField )seManager.SupportElementField( "PondMakerWorksheetCollection" );
         ICollectionFieldListManager worksheetCollection = ( ICollectionFieldListManager )pondMakerWorksheetCollectionField.GetValue( PondMakerID );

         // Design scenarios are checked for a non-empty row count, an assigned ID and existence in
         // the data set. They are not required to have results, since this compute is what
         // produces them. The list comes back sorted by each row's order index.
         ArrayList designScenarioIndexes = DetermineDesignScenariosImpl( worksheetCollection, true, false );

         // Stays empty when target scenarios are not wanted, so the private overload then computes
         // design scenarios only.
         ArrayList uniqueTargetScenarioIndexes = new ArrayList();
         if( includeTargetScenarios )
         {
            // Only rows whose target source is TargetScenario contribute here, and each must name
            // an existing scenario. Modified rational rows take their targets from their design
            // scenario, which is already in the design list.
            uniqueTargetScenarioIndexes = DetermineTargetScenarios( worksheetCollection );
         }

         try
         {
            // Combines both lists, drops repeated IDs and returns the engine wrapper's success
            // flag.
            return BatchCompute( designScenarioIndexes, uniqueTargetScenarioIndexes );
         }
         finally
         {
            CloseResults();
         }
      }
      #endregion

      #region DetermineDesignScenarios
      /// <summary>
      /// Determines all of the design scenarios defined in the worksheet collection, without
      /// performing validation on these scenarios. Scenarios are returned in the same order
      /// as the worksheets appear.
      /// </summary>
      /// <returns>The design scenario IDs.</returns>
      public int[] DetermineDesignScenariosNoValidate()
      {
         // Without validation a row with no design scenario contributes 0 instead of throwing, so
         // the result can contain zeros.
         return DetermineDesignScenariosImpl( false, false );
      }

      /// <summary>
      /// Determines all of the design scenarios defined in the worksheet collection.
      /// Scenarios are returned in the same order as the worksheets appear.
      /// </summary>
      /// <returns>The design scenario IDs.</returns>
      /// <exception cref="PondMakerException">If the PondMaker element or if any of its assigned design scenarios are not
      /// valid. <see cref="PondMakerValidationStatuses"/> provides more specific information about the validation
      /// status of the PondMaker element.</exception>
      public int[] DetermineDesignScenarios()
      {
         // Checks the row count and that each row names an existing scenario, but does not require
         // results.
         return DetermineDesignScenariosImpl( true, false );
      }

      /// <summary>
      /// Determines all of the design scenarios defined in the worksheet collection.
      /// Scenarios are returned in the same order as the worksheets appear.
      /// </summary>
      /// <returns>The design scenario IDs.</returns>
      /// <exception cref="PondMakerException">If the PondMaker element or if any of its assigned design scenarios are not
      /// valid. <see cref="PondMakerValidationStatuses"/> provides more specific information about the validation
      /// status of the PondMaker element.</exception>
      public int[] DetermineDesignScenariosAndCheckToHaveResults()
      {
         // Additionally requires each design scenario to hold PondPack results, raising
         // ScenarioDidNotHaveResults when one does not.
         return DetermineDesignScenariosImpl( true, true );
      }
      #endregion

      #region UpdateTargetAndDesignValues (overloaded)

      /// <summary>
      /// Updates target values such as peak flow and outflow values. Also updates values that
      /// describe the peak inflows, total volume of inflow, and time of concentration.
      /// </summary>
      /// <returns>True if the update succeeds, false if it fails.</returns>
      /// <exception cref="PondMakerException">If the PondMaker element or if any of its assigned design scenarios are not
      /// valid. <see cref="PondMakerValidationStatuses"/> provides more specific information about the validation
      /// status of the PondMaker element. Also thrown if a target scenario specified is not valid or has no results.
      /// <see cref="PondMakerValidationStatuses"/> provides more specific information about the validation
      /// status of the PondMaker element.</exception>
      public bool UpdateTargetAndDesignValues()
      {
         // Delegates with batchCompute set to true, so design and target scenarios are recomputed
         // before any target value is read.
         return UpdateTargetAndDesignValues( true );
      }

      /// <summary>
      /// Updates target values such as peak flow and outflow values. Also updates values that
      /// describe the peak inflows, total volume of inflow, and time of concentration.
      /// </summary>
      /// <param name="batchCompute">If true, the target scenarios are batch computed. Only use false if
      /// you are confident that a batch compute does not need to be re-performed.</param>
      /// <returns>True if the update succeeds, false if it fails.</returns>
      /// <exception cref="PondMakerException">If the PondMaker element or if any of its assigned design scenarios are not
      /// valid. <see cref="PondMakerValidationStatuses"/> provides more specific information about the validation
      /// status of the PondMaker element. Also thrown if the batchCompute parameter is set to false and the scenario
      /// specified as the target does not have results.</exception>
      public bool UpdateTargetAndDesignValues( bool batchCompute )
      {
         CloseResults();
         ISupportElementManager seManager = DomainDataSet.SupportElementManager( (int)SupportElementType.PondMaker );
         IField designPondIdField = seManager.SupportElementField( "PondMaker_PondID" );
         ICollectionField pondMakerWorksheetCollectionField = ( ICollectionField )seManager.SupportElementField( "PondMakerWorksheetCollection" );
         ICollectionFieldListManager worksheetCollection = ( ICollectionFieldListManager )pondMakerWorksheetCollectionField.GetValue( PondMakerID );

         // The target source decides, per row, where its target peak outflow and volume come from.
         IField targetSourceField = worksheetCollection.Field( "PondMakerWorksheetCollection_TargetSource" );

         // An empty worksheet collection throws NoDesignScenarios before any compute starts.
         ValidateDesignScenarioCount( worksheetCollection.Count );

         object designPondIdReference = designPondIdField.GetValue( PondMakerID );
         // Throws when the pond reference is missing, is unknown to the data set, or is inactive
         // in the design active topology alternative.
         ValidatePond( designPondIdReference );
         int designPondId = ( int )designPondIdReference;

         ArrayList targetScenarioWorksheetIndexes = new ArrayList();
         ArrayList targetHydrographWorksheetIndexes = new ArrayList();

         // Splits row indexes by target source. TargetScenario and ModifiedRational rows read
         // targets from scenario results, and TargetHydrograph rows read them from a hydrograph.
         // Rows with any other source, such as a user-defined flow value, are in neither list, so
         // this method leaves their target values untouched.
         for( int index = 0; index < worksheetCollection.Count; index++ )
         {
            PondMakerTargetSourceEnum targetSource = ( PondMakerTargetSourceEnum )targetSourceField.GetValue( index );
            switch( targetSource )
            {
               case PondMakerTargetSourceEnum.TargetScenario:
               case PondMakerTargetSourceEnum.ModifiedRational:
                  targetScenarioWorksheetIndexes.Add( index );
                  break;

               case PondMakerTargetSourceEnum.TargetHydrograph:
                  targetHydrographWorksheetIndexes.Add( index );
                  break;
            }
         }

         // With batchCompute false the scenarios must already hold results; otherwise the results
         // checks in the update helpers throw.
         if( batchCompute )
         {
            // A failed compute returns false before any row value has been changed by this method.
            if( !BatchCompute( true ) )
            {
               return false;
            }
         }

         // The scenario path runs before the hydrograph path. Both write only the rows listed for
         // them.
         if( targetScenarioWorksheetIndexes.Count > 0 )
         {
            UpdateTargetValuesFromScenarios( worksheetCollection, targetScenarioWorksheetIndexes );
         }

         if( targetHydrographWorksheetIndexes.Count > 0 )
         {
            UpdateTargetValuesFromHydrographs( worksheetCollection, targetHydrographWorksheetIndexes );
         }

         // Design inflow values are read after the targets, and each row's design scenario must
         // now hold results, raising ScenarioDesignRunDidNotHaveResults otherwise. The edited rows
         // then reach the element through the SetValue that follows.
         UpdateDesignValues( worksheetCollection, designPondId );

         ( ( IEditField )pondMakerWorksheetCollectionField ).SetValue( PondMakerID, worksheetCollection );

         return true;
      }
      #endregion


      #region UpdateEstimatedWaterLevel

      /// <summary>
      /// Estimates each row's maximum water surface elevation and freeboard from its estimated
      /// storage, using the pond's elevation-volume curve. Requires the estimated storage step to
      /// have been run, returns true on success and throws PondMakerException for invalid input.
      /// </summary>
      public bool UpdateEstimatedWaterLevel()
      {
         CloseResults();
         ISupportElementManager seManager = DomainDataSet.SupportElementManager( (int)SupportElementType.PondMaker );
         ICollectionField pondMakerWorksheetCollectionField = ( ICollectionField )seManager.SupportElementField( "PondMakerWorksheetCollection" );
         ICollectionFieldListManager worksheetCollection = ( ICollectionFieldListManager )pondMakerWorksheetCollectionField.GetValue( PondMakerID );
         ValidateDesignScenarioCount( worksheetCollection.Count );

         IField designScenarioIdField = worksheetCollection.Field( "PondMakerWorksheetCollection_DesignScenarioID" );

         IUnitizedField estimatedStorageField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_EstimatedStorage" );
         // Storage is read in cubic feet, the unit of the volume arrays this method interpolates
         // on.
         estimatedStorageField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;

         // Holds each row's design scenario ID. Only the first entry is passed to the curve
         // compute below.
         int[] designScenarioIndexes = new int[worksheetCollection.Count];
         double[] initialStorage = new double[worksheetCollection.Count];

         for( int index = 0; index < worksheetCollection.Count; index++ )
         {
            object designScenarioReference = designScenarioIdField.GetValue( index );
            ValidateDesignScenarioId( designScenarioReference );
            int designScenarioId = ( int )designScenarioReference;
            designScenarioIndexes[index] = ( int )designScenarioReference;

            initialStorage[index] = estimatedStorageField.GetDoubleValue( index );
         }

         IField designPondIdField = seManager.SupportElementField( "PondMaker_PondID" );
         object designPondIdReference = designPondIdField.GetValue( PondMakerID );
         ValidatePond( designPondIdReference );
         int designPondId = ( int )designPondIdReference;

         // Every row must hold non-NaN target peak outflow, peak inflow, inflow volume and
         // estimated storage, checked in that order of steps.
         ValidateStep2HasResults( worksheetCollection );

         // The copier writes the PondMaker pond configuration onto the design pond element so that
         // the curve computed below reflects that configuration.
         IPondMakerToPondDataCopier dataCopier = PondMakerFactory.NewPondMakerToPondDataCopier( DomainDataSet );
         dataCopier.CopyPondConfigurationToPondElement( designPondId, PondMakerID );

         double inputPondMaxElevation;
         double[] pondElevations;
         double[] pondVolumes;
         try
         {
            // Computes the curve with the first row's design scenario. It returns the pond's
            // maximum elevation and matching elevation and volume arrays.
            EngineWrapper.ComputePondElevationVolumeCurve( PondMakerID, designPondId, designScenarioIndexes[0], out inputPondMaxElevation, out pondElevations, out pondVolumes );
         }
         finally
         {
            // Reverting in finally undoes the copied configuration whether the curve compute
            // returns or throws.
            dataCopier.RevertChanges();
         }

         // Repeated volumes at either end of the curve would fail the strictly increasing check
         // below, so they are trimmed first.
         FilterOutDuplicateEndPoints( ref pondElevations, ref pondVolumes );

         // Throws when the curve has one point or fewer, or when volume or elevation fails to rise
         // between neighbouring points.
         ValidatePondElevationVolumeResults( pondElevations, pondVolumes );

         IUnitizedField maxWaterElevationField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_EstimatedMaxWaterSurfaceElevation" );
         maxWaterElevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

         IUnitizedField freeboardField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_EstimatedFreeboardDepth" );
         freeboardField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

         // The subclass decides the volume already in the pond at the start, and each row's
         // estimated storage is added on top of it.
         double initialPondVolume = GetInitialPondVolume( pondElevations, pondVolumes );

         for( int index = 0; index < initialStorage.Length; index++ )
         {
            double waterElevation = 0;
            // Volume is the X axis and elevation the Y axis, so this finds the level at which the
            // pond holds initial plus estimated storage. For example, volumes {0, 1000, 3000},
            // elevations {100, 101, 102}, initial volume 500 and storage 1500 give a lookup at
            // 2000, which yields 101.5. A maximum elevation of 103 then stores a freeboard of 1.5.
            waterElevation = Interpolate( pondVolumes, pondElevations, initialStorage[index] + initialPondVolume );
            ( ( IEditField )maxWaterElevationField ).SetValue( index, waterElevation );
            ( ( IEditField )freeboardField ).SetValue( index, inputPondMaxElevation - waterElevation );
         }

         ( ( IEditField )pondMakerWorksheetCollectionField ).SetValue( PondMakerID, worksheetCollection );

         return true;
      }
      #endregion


      #region UpdateActualRoutingResults

      #region UpdateEstimatedPeakOutflow
      /// <summary>
      /// Estimates the peak outflow at the specified maximum water surface elevation, using the specified 
      /// outlet structure.
      /// </summary>
      /// <param name="outletStructureId">The ID of the outlet structure to use when estimating
      /// the maximum water surface elevation.</param>
      /// <returns>True if the process succeeds, false if it fails.</returns>
      /// <exception cref="PondMakerException">If the PondMaker element or if any of its assigned design scenarios are not
      /// valid. <see cref="PondMakerValidationStatuses"/> provides more specific information about the validation
      /// status of the PondMaker element.</exception>
      public bool UpdateEstimatedPeakOutflow( int outletStructureId )
      {
         CloseResults();
         ISupportElementManager seManager = DomainDataSet.SupportElementManager( (int)SupportElementType.PondMaker );
         ICollectionField pondMakerWorksheetCollectionField = ( ICollectionField )seManager.SupportElementField( "PondMakerWorksheetCollection" );
         ICollectionFieldListManager worksheetCollection = ( ICollectionFieldListManager )pondMakerWorksheetCollectionField.GetValue( PondMakerID );

         ValidateDesignScenarioCount( worksheetCollection.Count );


         IField pondIdField = seManager.SupportElementField( "PondMaker_PondID" );
         object pondIdReference = pondIdField.GetValue( PondMakerID );
         // Only the pond's validity is checked here. The outflow estimate itself comes from the
         // outlet structure's rating curve.
         ValidatePond( pondIdReference );

         // Requires the results of the first three steps on every row. The chain checks step one
         // across all rows first, then step two, then step three, so the first NaN reported
         // belongs to the earliest incomplete step.
         ValidateStep3HasResults( worksheetCollection );

         IField designScenarioIDfield = worksheetCollection.Field( "PondMakerWorksheetCollection_DesignScenarioID" );

         IEditField outletStructureUsedForDesignField = ( IEditField )worksheetCollection.Field( "PondMakerWorksheetCollection_OutletStructureUsedForDesign" );

         IUnitizedField maxWSEfield = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_EstimatedMaxWaterSurfaceElevation" );
         IUnitizedField peakTargetOutflowField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_TargetPeakOutflow" );
         IUnitizedField peakOutflowField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_EstimatedPeakOutflow" );
         IUnitizedField peakOutflowTargetDiffField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_EstimatedPeakOutflowVsTarget" );

         // All four working units are fixed before any read, so the estimated elevation matches
         // the rating curve's elevations and the stored difference subtracts flows in the same
         // unit.
         maxWSEfield.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
         peakTargetOutflowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
         peakOutflowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
         peakOutflowTargetDiffField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

         double[] elevations;
         double[] flows;
         // One rating curve for the chosen outlet structure serves every row, so it is fetched
         // once before the loop.
         EngineWrapper.GetOutletStructureRatingCurve( PondMakerID, outletStructureId, 0, out elevations, out flows );

         for( int index = 0; index < worksheetCollection.Count; index++ )
         {
            object designScenarioIdReference = designScenarioIDfield.GetValue( index );
            // Only existence of the design scenario is checked. The estimate depends on the row's
            // stored elevation, not on the scenario's results.
            ValidateDesignScenarioId( designScenarioIdReference );


            double maxWSE = maxWSEfield.GetDoubleValue( index );
            double targetOutflow = peakTargetOutflowField.GetDoubleValue( index );
            double computedPeak = 0;

            double estimatedOutflow = 0;
            // Looks up the flow at the estimated elevation, and computedPeak receives the
            // interpolated value. For example, elevations {100, 102} with flows {0, 20} and an
            // estimated elevation of 101 give 10. With a target of 8 the stored difference is +2,
            // so a positive value means the estimate exceeds the target.
            Interpolation.Interpolator.Linear( elevations, flows, maxWSE, ref computedPeak, ref estimatedOutflow );

            ( ( IEditField )peakOutflowField ).SetValue( index, computedPeak );
            ( ( IEditField )peakOutflowTargetDiffField ).SetValue( index, computedPeak - targetOutflow );

            // Records which outlet structure produced this row's estimate.
            outletStructureUsedForDesignField.SetValue( index, outletStructureId );
         }

         ( ( IEditField )pondMakerWorksheetCollectionField ).SetValue( PondMakerID, worksheetCollection );

         return true;
      }
      #endregion


      #region UpdateActualRoutingResults
      /// <summary>
      /// Updates the routing results based on the specified maximum water surface elevation, outlet structure,
      /// and the specified design scenarios and target values.
      /// </summary>
      /// <param name="outletStructureId">The ID of the outlet structure to use when creating the routing results.</param>
      /// <returns>True if the update succeeds, false if it fails.</returns>
      /// <exception cref="PondMakerException">If the PondMaker element or if any of its assigned design scenarios are not
      /// valid. <see cref="PondMakerValidationStatuses"/> provides more specific information about the validation
      /// status of the PondMaker element.</exception>
      public bool UpdateActualRoutingResults( int outletStructureId )
      {
         CloseResults();
         ISupportElementManager seManager = DomainDataSet.SupportElementManager( (int)SupportElementType.PondMaker );
         ICollectionField pondMakerWorksheetCollectionField = ( ICollectionField )seManager.SupportElementField( "PondMakerWorksheetCollection" );
         ICollectionFieldListManager worksheetCollection = ( ICollectionFieldListManager )pondMakerWorksheetCollectionField.GetValue( PondMakerID );

         ValidateDesignScenarioCount( worksheetCollection.Count );

         IField designScenarioIDfield = worksheetCollection.Field( "PondMakerWorksheetCollection_DesignScenarioID" );
         // Records the outlet structure per row so the stored routing results can be tied to the
         // structure they were computed with.
         IEditField outletStructureUsedForRoutingField = ( IEditField )worksheetCollection.Field( "PondMakerWorksheetCollection_OutletStructureUsedForRouting" );

         IUnitizedField peakTargetField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_TargetPeakOutflow" );
         IUnitizedField targetVolumeField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_TargetOutflowVolume" );

         IUnitizedField peakComputedField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_ComputedPeakOutflow" );
         IUnitizedField peakComputedMinusTargetField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_ComputedPeakOutflowVsTarget" );

         IUnitizedField targetVolumeComputedField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_ComputedVolumeOutflow" );
         IUnitizedField targetVolumeComputedMinusTargetField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_ComputedVolumeOutflowVsTarget" );

         IUnitizedField maxWaterElevationField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_ComputedMaxWaterElevation" );
         IUnitizedField freeboardField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_ComputedFreeboard" );
         IUnitizedField computedMaxStorageField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_ComputedMaxStorage" );

         // Setting every working unit before the loop makes each difference below subtract values
         // in the same unit: cubic feet per second for flows, cubic feet for volumes and feet for
         // elevations.
         peakTargetField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
         targetVolumeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;

         peakComputedField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
         peakComputedMinusTargetField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

         targetVolumeComputedField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;
         targetVolumeComputedMinusTargetField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;

         maxWaterElevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
         freeboardField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

         computedMaxStorageField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;


         IField designPondIdField = seManager.SupportElementField( "PondMaker_PondID" );
         object designPondIdReference = designPondIdField.GetValue( PondMakerID );
         ValidatePond( designPondIdReference );
         int designPondId = ( int )designPondIdReference;

         // Routing needs only step-one values on every row: target peak outflow, peak inflow and
         // inflow volume. The estimate steps are not required.
         ValidateStep1HasResults( worksheetCollection );

         // Only design scenarios are recomputed, since the targets are already stored in the rows.
         // A failed compute returns false before any row is changed.
         if( !BatchCompute( false ) )
         {
            return false;
         }

         for( int index = 0; index < worksheetCollection.Count; index++ )
         {
            object designScenarioReference = designScenarioIDfield.GetValue( index );
            ValidateDesignScenarioId( designScenarioReference );

            int designScenarioId = ( int )designScenarioReference;

            // Each stored difference below is the computed value minus this target, so a positive
            // value means the routed result exceeds the target.
            double targetPeakFlow = peakTargetField.GetDoubleValue( index );
            double targetVolume = targetVolumeField.GetDoubleValue( index );

            double maxWaterSurfaceElevation;
            double totalOutflow;
            double peakOutflow;
            double finalFreeboard;
            double finalPondStorage;

            // Reads the routed peak outflow, total outflow, maximum water surface elevation,
            // freeboard and pond storage for this row's design scenario and the design pond.
            EngineWrapper.GetRoutingResults( PondMakerID, designScenarioId, designPondId,
               out peakOutflow,
               out totalOutflow,
               out maxWaterSurfaceElevation,
               out finalFreeboard,
               out finalPondStorage );

            ( ( IEditField )peakComputedField ).SetValue( index, peakOutflow );
            ( ( IEditField )peakComputedMinusTargetField ).SetValue( index, peakOutflow - targetPeakFlow );

            ( ( IEditField )targetVolumeComputedField ).SetValue( index, totalOutflow );
            ( ( IEditField )targetVolumeComputedMinusTargetField ).SetValue( index, totalOutflow - targetVolume );

            ( ( IEditField )maxWaterElevationField ).SetValue( index, maxWaterSurfaceElevation );
            ( ( IEditField )freeboardField ).SetValue( index, finalFreeboard );

            ( ( IEditField )computedMaxStorageField ).SetValue( index, finalPondStorage );

            // Records which outlet structure the routing results belong to.
            outletStructureUsedForRoutingField.SetValue( index, outletStructureId );
         }

         ( ( IEditField )pondMakerWorksheetCollectionField ).SetValue( PondMakerID, worksheetCollection );

         return true;
      }
      #endregion
      #endregion



      #region UpdateEstimatedPondStorage


      /// <summary>
      /// Fills each row's estimated storage using the storage method chosen on the PondMaker
      /// element. Requires design scenarios with results and, for user-defined flow rows, a
      /// positive target peak outflow. Returns true on success.
      /// </summary>
      public bool UpdateEstimatedPondStorage()
      {
         CloseResults();
         ISupportElementManager seManager = DomainDataSet.SupportElementManager( (int)SupportElementType.PondMaker );
         ICollectionField pondMakerWorksheetCollectionField = ( ICollectionField )seManager.SupportElementField( "PondMakerWorksheetCollection" );
         ICollectionFieldListManager worksheetCollection = ( ICollectionFieldListManager )pondMakerWorksheetCollectionField.GetValue( PondMakerID );
         ValidateDesignScenarioCount( worksheetCollection.Count );


         IField designScenarioIdField = worksheetCollection.Field( "PondMakerWorksheetCollection_DesignScenarioID" );
         IField targetSourceField = worksheetCollection.Field( "PondMakerWorksheetCollection_TargetSource" );

         IUnitizedField targetPeakOutflowField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_TargetPeakOutflow" );

         int[] designScenarioIndexes = new int[worksheetCollection.Count];
         for( int index = 0; index < worksheetCollection.Count; index++ )
         {
            object designScenarioReference = designScenarioIdField.GetValue( index );
            // Passing false selects ScenarioDidNotHaveResults as the code when a design scenario
            // has no results.
            ValidateComputedDesignScenarioId( designScenarioReference, false );
            int designScenarioId = ( int )designScenarioReference;
            designScenarioIndexes[index] = ( int )designScenarioReference;

            PondMakerTargetSourceEnum targetSource = ( PondMakerTargetSourceEnum )targetSourceField.GetValue( index );

            // User-defined flow rows are skipped by the target step, so their value is checked
            // here before ValidateStep1HasResults runs. NaN, zero or a negative value throws
            // UserDefinedTargetFlowInvalid naming the design scenario, rather than the more
            // general step-one error, which only catches NaN.
            if( targetSource == PondMakerTargetSourceEnum.UserDefinedFlowValue )
            {
               double targetPeakFlowValue = targetPeakOutflowField.GetDoubleValue( index );
               if( double.IsNaN( targetPeakFlowValue ) || targetPeakFlowValue <= 0 )
               {
                  string designScenarioLabel = GetScenarioLabel( designScenarioIndexes[index] );
                  throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.UserDefinedTargetFlowInvalid, designScenarioLabel );
               }
            }
         }

         ValidateStep1HasResults( worksheetCollection );

         IField designPondIdField = seManager.SupportElementField( "PondMaker_PondID" );
         object designPondIdReference = designPondIdField.GetValue( PondMakerID );
         ValidatePond( designPondIdReference );

         IField estimatedStorageMethodField = seManager.SupportElementField( "PondMaker_EstimatedStorageMethod" );
         // The storage method is read from the PondMaker element itself, so one method applies to
         // every row.
         PondMakerEstimatedStorageMethodEnum estimatedStorageMethod = ( PondMakerEstimatedStorageMethodEnum )estimatedStorageMethodField.GetValue( PondMakerID );

         double[] estimatedVolumeResults;
         // The engine wrapper returns the estimated volumes as an array that is written to the
         // rows by position.
         EngineWrapper.GetEstimatedPondVolume( PondMakerID, estimatedStorageMethod, out estimatedVolumeResults );

         IUnitizedField estimatedStorageField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_EstimatedStorage" );
         estimatedStorageField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;

         // Rows are matched to results by position, and the loop runs over the result array, so
         // the engine is expected to return one volume per row in row order.
         for( int index = 0; index < estimatedVolumeResults.Length; index++ )
         {
            ( ( IEditField )estimatedStorageField ).SetValue( index, estimatedVolumeResults[index] );
         }

         ( ( IEditField )pondMakerWorksheetCollectionField ).SetValue( PondMakerID, worksheetCollection );

         return true;
      }

      #endregion

      #region IsModifiedRationalCatchment
      /// <summary>
      /// Determines whether the specified catchment uses the modified rational method.
      /// </summary>
      /// <param name="domainDataSet">The data set that contains the catchment.</param>
      /// <param name="catchmentId">The catchment id.</param>
      /// <returns>True if the catchment uses the modified rational method, otherwise false.</returns>
      public static bool IsModifiedRationalCatchment( IDomainDataSet domainDataSet, int catchmentId )
      {
         bool isModifiedRational = false;
         IDomainElementManager catchmentManager = domainDataSet.DomainElementManager( ( int )DomainElementType.CatchmentElementManager );
         IField runoffMethodField = catchmentManager.DomainElementField( "RunoffMethodType", "Hydrologic" );
         // A catchment qualifies only when its runoff method is the rational method and its
         // rational method type is modified rational. The second field is read only when the first
         // matches.
         if( ( RunoffMethodTypeEnum )runoffMethodField.GetValue( catchmentId ) == RunoffMethodTypeEnum.RationalMethodType )
         {
            IField rationalMethodField = catchmentManager.DomainElementField( "RationalMethodType", "Hydrologic" );
            if( ( RationalMethodTypeEnum )rationalMethodField.GetValue( catchmentId ) == RationalMethodTypeEnum.ModifiedRational )
            {
               isModifiedRational = true;
            }
         }
         return isModifiedRational;
      }
      #endregion

      #region CloseResults
      /// <summary>
      /// Closes the results of all pond maker element's design scenarios.
      /// </summary>
      public void CloseResults()
      {
         // Closes only this PondMaker element's scenarios and the PondPack engine's connections.
         CloseResults( false );
      }
      /// <summary>
      /// Closes the results of all the PondMaker elements (hence the design scenarios) in the data set if specified.
      /// </summary>
      /// <param name="closeAllPondmakerWorksheets">True to close all results of all the PondMaker elements.</param>
      public void CloseResults( bool closeAllPondmakerWorksheets )
      {
         //
         // It would not be appropriate to check "HasResults" for the scenarios because
         // the results may exist in the file on disk that we have not opened.
         //

         if( closeAllPondmakerWorksheets )
         {
            ISupportElementManager seManager = DomainDataSet.SupportElementManager( (int)SupportElementType.PondMaker );
            HmIDCollection idCol = seManager.ElementIDs();
            for( int i = 0; i < idCol.Count; i++ )
            {
               // Every PondMaker element in the data set gets the same per-element closing, so
               // results opened through other worksheets are released too.
               CloseResultsFor( idCol[i] );
            }
         }
         else
         {
            CloseResultsFor( PondMakerID );
         }
      }
      #endregion

      #region Properties
      /// <summary>
      /// Gets the scenario IDs where network results have changed.
      /// </summary>
      public IList<int> ScenarioIdsWhereNetworkResultsHaveChanged
      {
         get
         {
            // Created on first access, so callers of this property always receive a list.
            if( m_ScenarioIdsWhereNetworkResultsHaveChanged == null )
            {
               m_ScenarioIdsWhereNetworkResultsHaveChanged = new List<int>();
            }
            return m_ScenarioIdsWhereNetworkResultsHaveChanged;
         }
      }
      #endregion

      #endregion
      #endregion

      #region Properties
      protected IDomainDataSet DomainDataSet
      {
         get
         {
            return m_DomainDataSet;
         }
      }

      protected INumericalEngineInput EngineInput
      {
         get
         {
            // Built on first use from the data set. Later calls return the same instance, so the
            // target steps change its active scenario row by row.
            if( m_EngineInput == null )
            {
               m_EngineInput = new GenericNumericalEngineInput( DomainDataSet, false );
            }
            return m_EngineInput;
         }
      }
      protected int PondMakerID
      {
         get
         {
            return m_PondMakerId;
         }
      }
      protected IEngineWrapperForPondMaker EngineWrapper
      {
         get
         {
            return m_EngineWrapper;
         }
      }
      protected IList<IUserNotification> UserNotifications
      {
         get
         {
            // Created on first access, so the property always returns a list.
            if( m_UserNotifications == null )
            {
               m_UserNotifications = new List<IUserNotification>();
            }
            return m_UserNotifications;
         }
      }
      private IPondMakerFactory PondMakerFactory
      {
         get
         {
            return m_pondMakerFactory;
         }
      }
      #endregion

      #region Private Methods

      /// <summary>
      /// Closes open result connections for one PondMaker element. For each row it closes the
      /// active engine's connections for the design scenario and, on TargetScenario rows, for the
      /// target scenario; it then closes every active connection on the PondPack engine.
      /// </summary>
      void CloseResultsFor( int pondMakerID )
      {
         ISupportElementManager seManager = DomainDataSet.SupportElementManager( (int)SupportElementType.PondMaker );
         IField supportElementField = seManager.SupportElementField( "PondMakerWorksheetCollection" );
         ICollectionFieldListManager worksheetCollection = ( ICollectionFieldListManager )supportElementField.GetValue( pondMakerID );

         ReferenceField designScenarioIndexes = new ReferenceField( worksheetCollection.Field( "PondMakerWorksheetCollection_DesignScenarioID" ) as IEditField );
         IField targetScenarioField = worksheetCollection.Field( "PondMakerWorksheetCollection_TargetSource" );
         ReferenceField targetScenarioIDs = new ReferenceField( worksheetCollection.Field( "ScenarioType_TargetScenario" ) as IEditField );

         // The main engine is looked up by the data set type's main engine name and used only when
         // it is composite. Otherwise the per-scenario closing is skipped and only the PondPack
         // engine is handled.
         ICompositeNumericalEngine mainEngine = DomainDataSet.NumericalEngine( DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName() ) as ICompositeNumericalEngine;

         if( mainEngine != null )
         {
            for( int index = 0; index < worksheetCollection.Count; index++ )
            {
               int designScenarioId = ( int )designScenarioIndexes.GetValue( index );

               // Rows with an ID of 0 or less, or with a scenario no longer in the scenario
               // manager, are skipped rather than failing, so closing also works on incomplete
               // worksheets.
               if( designScenarioId > 0 && DomainDataSet.ScenarioManager.Exists( designScenarioId ) )
               {
                  INumericalEngine designScenarioActiveEngine = mainEngine.GetActiveNumericalEngine( designScenarioId );
                  HmIDCollection designScenarioResultConnections = designScenarioActiveEngine.ResultDataConnection.ResultConnectionIDs();

                  for( int connectionIndex = 0; connectionIndex < designScenarioResultConnections.Count; connectionIndex++ )
                  {
                     // Only active connections are closed. Inactive ones are left as they are.
                     if( designScenarioActiveEngine.ResultDataConnection.IsActive( designScenarioResultConnections[connectionIndex] ) )
                     {
                        designScenarioActiveEngine.ResultDataConnection.Close( designScenarioResultConnections[connectionIndex] );
                     }
                  }

                  //
                  // The results of a target scenario need to be released separately.
                  //
                  if( ( int )targetScenarioField.GetValue( index ) == ( int )PondMakerTargetSourceEnum.TargetScenario )
                  {
                     // Modified rational rows do not reach this block, because their target
                     // results are read from the design scenario already closed above.
                     int targetScenarioId = ( int )targetScenarioIDs.GetValue( index );
                     if( targetScenarioId > 0 && DomainDataSet.ScenarioManager.Exists( targetScenarioId ) )
                     {
                        INumericalEngine targetScenarioActiveEngine = mainEngine.GetActiveNumericalEngine( targetScenarioId );
                        HmIDCollection targetScenarioResultConnections = targetScenarioActiveEngine.ResultDataConnection.ResultConnectionIDs();

                        for( int connectionIndex = 0; connectionIndex < targetScenarioResultConnections.Count; connectionIndex++ )
                        {
                           if( targetScenarioActiveEngine.ResultDataConnection.IsActive( targetScenarioResultConnections[connectionIndex] ) )
                           {
                              targetScenarioActiveEngine.ResultDataConnection.Close( targetScenarioResultConnections[connectionIndex] );
                           }
                        }
                     }
                  }
               }
            }
         }


         // The PondPack engine is closed unconditionally after the per-row loop, even when the
         // main engine was not composite or the worksheet has no rows.
         INumericalEngine pondPackEngine = DomainDataSet.NumericalEngine( "PondPackNumericalEngine" );

         HmIDCollection pondPackResultConnections = pondPackEngine.ResultDataConnection.ResultConnectionIDs();

         for( int index = 0; index < pondPackResultConnections.Count; index++ )
         {
            if( pondPackEngine.ResultDataConnection.IsActive( pondPackResultConnections[index] ) )
            {
               pondPackEngine.ResultDataConnection.Close( pondPackResultConnections[index] );
            }
         }
      }

      /// <summary>
      ///  Calls the calculator to perform a batch compute for the specified design and target scenarios.
      /// </summary>
      /// <param name="designScenarioIds">The design scenario ids.</param>
      /// <param name="targetScenarioIds">The target scenario ids.</param>
      /// <returns>True if the method succeeds, false if it fails.</returns>
      bool BatchCompute( ArrayList designScenarioIds, ArrayList targetScenarioIds )
      {
         // Design IDs come first and target IDs after them. The next overload keeps first
         // occurrences, so a scenario listed in both keeps its design position.
         ArrayList allScenarios = new ArrayList( designScenarioIds.Count + targetScenarioIds.Count );
         allScenarios.AddRange( designScenarioIds );
         allScenarios.AddRange( targetScenarioIds );
         return BatchCompute( allScenarios );
      }

      /// <summary>
      ///   Calls the calculator to perform a batch compute for the specified scenarios.
      /// </summary>
      /// <param name="scenarioIds">The scenario ids.</param>
      /// <returns>True if the method succeeds, false if it fails.</returns>

      bool BatchCompute( ArrayList scenarioIds )
      {
         // Duplicates are dropped while first-occurrence order is kept: for [5, 7, 5, 9] the array
         // passed to the engine is [5, 7, 9]. ArrayList.Contains compares the boxed integers by
         // value, so equal IDs match.
         ArrayList uniqueScenarioIds = new ArrayList( scenarioIds.Count );

         for( int index = 0; index < scenarioIds.Count; index++ )
         {
            if( !uniqueScenarioIds.Contains( scenarioIds[index] ) )
            {
               uniqueScenarioIds.Add( scenarioIds[index] );
            }
         }

         int[] scenarioIndexesArray = ( int[] )uniqueScenarioIds.ToArray( typeof( int ) );
         // IDs are recorded before the compute runs, so they stay in the list even when
         // ComputeModel returns false.
         StoreScenarioIdsWhereNetworkResultsChanged( scenarioIndexesArray );

         return EngineWrapper.ComputeModel( scenarioIndexesArray );
      }

      /// <summary>
      /// Stores the IDs of the scenarios in which results have changed.
      /// </summary>
      /// <param name="uniqueScenarioIds">The unique scenario IDs.</param>
      private void StoreScenarioIdsWhereNetworkResultsChanged( int[] uniqueScenarioIds )
      {
         // Adds each ID not already present, so the shared list stays free of duplicates across
         // repeated batch computes.
         for( int index = 0; index < uniqueScenarioIds.Length; index++ )
         {
            if( !ScenarioIdsWhereNetworkResultsHaveChanged.Contains( uniqueScenarioIds[index] ) )
            {
               ScenarioIdsWhereNetworkResultsHaveChanged.Add( uniqueScenarioIds[index] );
            }
         }
      }

      #region DetermineDesignScenariosImpl
      /// <summary>
      /// Determines the design scenarios (and optionally validates each scenario).
      /// Scenarios are returned in the same order as the worksheets appear.
      /// </summary>
      /// <param name="validate">If true, validates the scenarios, otherwise no validation is performed.</param>
      /// <param name="mustHaveResults">If true, requires that the design scenario have results.</param>
      /// <returns>The design scenario IDs.</returns>
      /// <exception cref="PondMakerException">If the PondMaker element or if any of its assigned design scenarios are not
      /// valid. <see cref="PondMakerValidationStatuses"/> provides more specific information about the validation
      /// status of the PondMaker element.</exception>
      int[] DetermineDesignScenariosImpl( bool validate, bool mustHaveResults )
      {
         ISupportElementManager seManager = DomainDataSet.SupportElementManager( (int)SupportElementType.PondMaker );
         ICollectionField pondMakerWorksheetCollectionField = ( ICollectionField )seManager.SupportElementField( "PondMakerWorksheetCollection" );
         ICollectionFieldListManager worksheetCollection = ( ICollectionFieldListManager )pondMakerWorksheetCollectionField.GetValue( PondMakerID );

         ArrayList designScenarios = DetermineDesignScenariosImpl( worksheetCollection, validate, mustHaveResults );

         // ToArray with typeof(int) unboxes each element into a plain int array for the callers.
         return ( int[] )designScenarios.ToArray( typeof( int ) );
      }

      /// <summary>
      /// Worker behind the public DetermineDesignScenarios methods and BatchCompute. It reads each
      /// row's design scenario and order index, optionally validates the row, and returns the
      /// scenario IDs sorted by order index.
      /// </summary>
      private ArrayList DetermineDesignScenariosImpl( ICollectionFieldListManager worksheetCollection, bool validate, bool mustHaveResults )
      {
         IField designScenarioIdField = worksheetCollection.Field( "PondMakerWorksheetCollection_DesignScenarioID" );
         IField orderIndexField = worksheetCollection.Field( "PondMakerWorksheetCollection_OrderIndex" );

         ArrayList designScenarios = new ArrayList( worksheetCollection.Count );
         ArrayList orderIndices = new ArrayList( worksheetCollection.Count );

         if( validate )
         {
            // The count check runs only when validating, so without validation an empty collection
            // simply yields an empty list.
            ValidateDesignScenarioCount( worksheetCollection.Count );
         }

         for( int index = 0; index < worksheetCollection.Count; index++ )
         {
            object designScenarioReference = designScenarioIdField.GetValue( index );
            // The order index is unboxed directly, so every row needs one even when validation is
            // off; a null value throws here.
            int orderIndex = ( int )orderIndexField.GetValue( index );

            if( validate )
            {
               // With mustHaveResults the scenario must also hold PondPack results. Otherwise
               // existence in the data set is enough.
               if( mustHaveResults )
               {
                  ValidateComputedDesignScenarioId( designScenarioReference, false );
               }
               else
               {
                  ValidateDesignScenarioId( designScenarioReference );
               }
            }

            // An unassigned scenario can only reach this line without validation, and then becomes
            // 0.
            int designScenarioId = ( designScenarioReference == null ) ? 0 : ( int )designScenarioReference;

            designScenarios.Add( designScenarioId );
            orderIndices.Add( orderIndex );
         }

         int[] arrayScenarios = ( int[] )designScenarios.ToArray( typeof( int ) );
         int[] arrayOrder = ( int[] )orderIndices.ToArray( typeof( int ) );

         // Sorts the order indexes ascending and moves each scenario ID along with its index. For
         // example, order {2, 0, 1} with scenarios {10, 20, 30} yields {20, 30, 10}. Array.Sort is
         // not stable, so rows sharing an order index may come out in either relative order.
         Array.Sort<int, int>( arrayOrder, arrayScenarios );

         return new ArrayList( arrayScenarios );
      }
      #endregion


      #region DetermineTargetScenarios
      /// <summary>
      /// Determines which target scenarios need to be computed.
      /// </summary>
      /// <param name="worksheetCollection">The worksheet collection.</param>
      /// <returns>The target scenario IDs.</returns>
      ArrayList DetermineTargetScenarios( ICollectionFieldListManager worksheetCollection )
      {
         IField targetSourceField = worksheetCollection.Field( "PondMakerWorksheetCollection_TargetSource" );
         IField designTargetScenarioField = worksheetCollection.Field( "ScenarioType_TargetScenario" );
         IField designScenarioIDfield = worksheetCollection.Field( "PondMakerWorksheetCollection_DesignScenarioID" );

         ArrayList retval = new ArrayList( worksheetCollection.Count );

         for( int index = 0; index < worksheetCollection.Count; index++ )
         {
            PondMakerTargetSourceEnum targetSource = ( PondMakerTargetSourceEnum )targetSourceField.GetValue( index );

            // Only TargetScenario rows add a scenario here. Hydrograph, modified rational and
            // other rows add nothing.
            if( targetSource == PondMakerTargetSourceEnum.TargetScenario )
            {
               object targetScenarioReference = designTargetScenarioField.GetValue( index );
               object designScenarioReference = designScenarioIDfield.GetValue( index );
               // The design scenario ID is read only to name it in the error message. A missing or
               // unknown target throws NoTargetScenarioAssigned.
               ValidateTargetScenarioId( targetScenarioReference, ( int )designScenarioReference );

               // The boxed reference is stored as is. BatchCompute later removes duplicates, such
               // as two rows sharing one target or a target that is also a design scenario.
               retval.Add( targetScenarioReference );
            }
         }

         return retval;
      }
      #endregion



      #region UpdateDesignValues
      /// <summary>
      /// Writes each row's design peak inflow and total inflow volume from the design scenario's
      /// results. Modified rational rows read them at the catchment named in the target element
      /// field; every other row reads them at the design pond.
      /// </summary>
      bool UpdateDesignValues( ICollectionFieldListManager worksheetCollection, int designPondId )
      {
         IField targetSourceField = worksheetCollection.Field( "PondMakerWorksheetCollection_TargetSource" );
         IField modifiedRationalTargetField = worksheetCollection.Field( "ScenarioType_TargetScenarioNode" );
         IField designScenarioIdField = worksheetCollection.Field( "PondMakerWorksheetCollection_DesignScenarioID" );
         IUnitizedField designPeakFlowField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_PeakPondInflow" );
         IUnitizedField designVolumeField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_TotalInflowVolume" );

         designPeakFlowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
         designVolumeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;

         for( int index = 0; index < worksheetCollection.Count; index++ )
         {
            PondMakerTargetSourceEnum targetSource = ( PondMakerTargetSourceEnum )targetSourceField.GetValue( index );
            object designScenarioReference = designScenarioIdField.GetValue( index );
            // Passing true selects ScenarioDesignRunDidNotHaveResults, the code for a scenario
            // that should have just been computed.
            ValidateComputedDesignScenarioId( designScenarioReference, true );
            int designScenarioId = ( int )designScenarioReference;

            double designPeakFlowValue;
            double designVolumeValue;
            if( targetSource == PondMakerTargetSourceEnum.ModifiedRational )
            {
               int modifiedRationalCatchmentId = ( int )modifiedRationalTargetField.GetValue( index );

               EngineWrapper.GetDesignPeakFlowAndVolumeResultFromElement( designScenarioId, modifiedRationalCatchmentId,
                  out designPeakFlowValue, out designVolumeValue );
            }
            else
            {
               EngineWrapper.GetDesignPeakFlowAndVolumeResultFromElement( designScenarioId, designPondId,
                  out designPeakFlowValue, out designVolumeValue );
            }

            ( ( IEditField )designPeakFlowField ).SetValue( index, designPeakFlowValue );
            ( ( IEditField )designVolumeField ).SetValue( index, designVolumeValue );
         }

         return true;
      }
      #endregion


      #region UpdateTargetValuesFromScenarios
      /// <summary>
      /// Works in two passes. The first validates every listed row, makes its design scenario
      /// active on the engine input and collects the target scenario, element and source. The
      /// second reads the results and writes them. A validation failure therefore throws before any
      /// target peak or volume is written.
      /// </summary>
      bool UpdateTargetValuesFromScenarios( ICollectionFieldListManager worksheetCollection, ArrayList targetScenarioIndexes )
      {
         IField targetSourceField = worksheetCollection.Field( "PondMakerWorksheetCollection_TargetSource" );
         IField targetScenarioIdField = worksheetCollection.Field( "ScenarioType_TargetScenario" );
         IField targetElementIdField = worksheetCollection.Field( "ScenarioType_TargetScenarioNode" );
         IField designScenarioIdField = worksheetCollection.Field( "PondMakerWorksheetCollection_DesignScenarioID" );


         int[] targetScenarios = new int[targetScenarioIndexes.Count];
         int[] targetElements = new int[targetScenarioIndexes.Count];
         PondMakerTargetSourceEnum[] targetSourceTypes = new PondMakerTargetSourceEnum[targetScenarioIndexes.Count];

         for( int index = 0; index < targetScenarioIndexes.Count; index++ )
         {
            object designScenarioIdReference = designScenarioIdField.GetValue( ( int )targetScenarioIndexes[index] );
            ValidateDesignScenarioId( designScenarioIdReference );
            int designScenarioId = ( int )designScenarioIdReference;

            // Each row's design scenario is made active on the shared engine input before that
            // row's target is validated.
            EngineInput.SetActiveScenario( designScenarioId, null );

            int index2 = ( int )targetScenarioIndexes[index];
            PondMakerTargetSourceEnum targetSource = ( PondMakerTargetSourceEnum )targetSourceField.GetValue( index2 );

            object targetScenarioIdReference = targetScenarioIdField.GetValue( index2 );
            object targetElementIdReference = targetElementIdField.GetValue( index2 );

            // Modified rational rows always take their target from the design scenario. A missing
            // or different target scenario ID is replaced and saved in the row.
            if( targetSource == PondMakerTargetSourceEnum.ModifiedRational && ( targetScenarioIdReference == null || ( int )targetScenarioIdReference != designScenarioId ) )
            {
               targetScenarioIdReference = designScenarioId;
               ( ( IEditField )targetScenarioIdField ).SetValue( index2, targetScenarioIdReference );
            }

            // The target scenario must exist and hold PondPack results, raising
            // ScenarioDesignRunDidNotHaveResults when it does not.
            ValidateComputedTargetScenarioId( targetScenarioIdReference, designScenarioId );
            int targetScenarioId = ( int )targetScenarioIdReference;

            // The element must exist and be active in the target scenario's topology. For modified
            // rational rows it must also be a catchment that uses the modified rational method.
            ValidateTargetElement( targetElementIdReference, targetScenarioId, designScenarioId, targetSource );

            targetScenarios[index] = targetScenarioId;
            targetElements[index] = ( int )targetElementIdReference;
            targetSourceTypes[index] = targetSource;
         }

         IUnitizedField peakTargetField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_TargetPeakOutflow" );
         IUnitizedField targetVolumeField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_TargetOutflowVolume" );

         peakTargetField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
         targetVolumeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;

         for( int index = 0; index < targetScenarios.Length; index++ )
         {
            // Arrays built in the first pass are indexed by position in the list, while fields are
            // written at the row's worksheet index.
            int worksheetIndex = ( int )targetScenarioIndexes[index];

            double peakTarget;
            double volumeTarget;
            EngineWrapper.GetTargetPeakFlowAndVolumeResultFromElement( targetScenarios[index], targetElements[index], targetSourceTypes[index],
                                                                       out peakTarget, out volumeTarget );

            ( ( IEditField )peakTargetField ).SetValue( worksheetIndex, peakTarget );

            // Modified rational rows get only the peak target; their target outflow volume is left
            // unchanged.
            if( targetSourceTypes[index] != PondMakerTargetSourceEnum.ModifiedRational )
            {
               ( ( IEditField )targetVolumeField ).SetValue( worksheetIndex, volumeTarget );
            }
         }

         return true;
      }
      #endregion


      #region UpdateTargetValuesFromHydrographs
      bool UpdateTargetValuesFromHydrographs( ICollectionFieldListManager worksheetCollection, ArrayList targetHydrographIndexes )
      {
         IField targetHydrographIdField = worksheetCollection.Field( "HydrographType_HydrographID" );
         IField designScenarioIdField = worksheetCollection.Field( "PondMakerWorksheetCollection_DesignScenarioID" );

         int[] targetHydrographs = new int[targetHydrographIndexes.Count];

         for( int index = 0; index < targetHydrographIndexes.Count; index++ )
         {
            // Each row's design scenario is made active on the engine input before its hydrograph
            // reference is read and validated.
            int designScenarioId = ( int )designScenarioIdField.GetValue( ( int )targetHydrographIndexes[index] );
            EngineInput.SetActiveScenario( designScenarioId, null );

            int targetHydrographIndex = ( int )targetHydrographIndexes[index];
            object targetHydrographIdReference = targetHydrographIdField.GetValue( targetHydrographIndex );

            // A missing or unknown hydrograph throws NoHydrographAssigned naming the design
            // scenario.
            ValidateTargetHydrograph( targetHydrographIdReference, designScenarioId );

            targetHydrographs[index] = ( int )targetHydrographIdReference;
         }

         IUnitizedField peakTargetField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_TargetPeakOutflow" );
         IUnitizedField targetVolumeField = ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_TargetOutflowVolume" );

         peakTargetField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
         targetVolumeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;

         for( int index = 0; index < targetHydrographIndexes.Count; index++ )
         {
            int worksheetIndex = ( int )targetHydrographIndexes[index];

            double peakTarget;
            double volumeTarget;
            // Hydrograph rows store both the peak and the volume target, unlike modified rational
            // rows.
            EngineWrapper.GetPeakFlowAndVolumeFromHydrograph( targetHydrographs[index], out peakTarget, out volumeTarget );

            ( ( IEditField )peakTargetField ).SetValue( worksheetIndex, peakTarget );
            ( ( IEditField )targetVolumeField ).SetValue( worksheetIndex, volumeTarget );
         }

         return true;
      }
      #endregion


      #region UpdateErrorsAndWarnings

      /// <summary>
      /// Empties the notification list, creating it first if needed through the property.
      /// </summary>
      void ClearUserNotifications()
      {
         UserNotifications.Clear();
      }
      #endregion


      #region ValidateDesignScenarioCount
      /// <summary>
      /// Zero or a negative count throws NoDesignScenarios.
      /// </summary>
      void ValidateDesignScenarioCount( int numberOfDesignScenarios )
      {
         if( numberOfDesignScenarios <= 0 )
         {
            throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.NoDesignScenarios );
         }
      }
      #endregion


      #region ValidateDesignScenarioId
      /// <summary>
      /// Validates a design scenario.
      /// </summary>
      /// <param name="designScenarioIdReference">The design scenario id reference.</param>
      void ValidateDesignScenarioId( object designScenarioIdReference )
      {
         // Null, or an ID the data set does not know, throws NoDesignScenarioAssigned without a
         // label, since there is no scenario to name.
         if( designScenarioIdReference == null || !DomainDataSet.Exists( ( int )designScenarioIdReference ) )
         {
            throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.NoDesignScenarioAssigned );
         }
      }

      /// <summary>
      /// Checks existence first, then PondPack results. justComputed picks which exception code is
      /// used when results are missing.
      /// </summary>
      void ValidateComputedDesignScenarioId( object designScenarioIdReference, bool justComputed )
      {
         ValidateDesignScenarioId( designScenarioIdReference );
         ValidateScenarioHasResults( ( int )designScenarioIdReference, justComputed );
      }
      #endregion


      #region ValidateTargetScenarioId
      /// <summary>
      /// Validates a target scenario.
      /// </summary>
      /// <param name="targetScenarioIdReference">The target scenario id reference.</param>
      void ValidateTargetScenarioId( object targetScenarioIdReference, int designScenarioId )
      {
         if( targetScenarioIdReference == null || !DomainDataSet.Exists( ( int )targetScenarioIdReference ) )
         {
            string designScenarioLabel = GetScenarioLabel( designScenarioId );
            throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.NoTargetScenarioAssigned, designScenarioLabel );
         }
      }

      /// <summary>
      /// Always passes true, so a target scenario without results reports
      /// ScenarioDesignRunDidNotHaveResults.
      /// </summary>
      void ValidateComputedTargetScenarioId( object targetScenarioIdReference, int designScenarioId )
      {
         ValidateTargetScenarioId( targetScenarioIdReference, designScenarioId );
         ValidateScenarioHasResults( ( int )targetScenarioIdReference, true );
      }
      #endregion


      #region ValidateScenarioHasResults
      /// <summary>
      /// Validates the scenario has results.
      /// </summary>
      /// <param name="scenarioId">The scenario id.</param>
      /// <param name="justComputed">if set to true [just computed].</param>
      void ValidateScenarioHasResults( int scenarioId, bool justComputed )
      {
         // Results are looked up through the scenario's result manager for the PondPack engine,
         // and the exception carries that scenario's label.
         IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
         IScenario scenario = ( IScenario )scenarioManager.Element( scenarioId );
         if( !scenario.ResultManager( "PondPackNumericalEngine" ).HasResults )
         {
            Syrofen.StormSewer.PondMakerExceptionEnum code = ( justComputed )
               ? Syrofen.StormSewer.PondMakerExceptionEnum.ScenarioDesignRunDidNotHaveResults
               : Syrofen.StormSewer.PondMakerExceptionEnum.ScenarioDidNotHaveResults;

            throw new PondMakerException( code, scenario.Label );
         }
      }
      #endregion


      #region ValidateTargetElement
      /// <summary>
      /// Validates the target element.
      /// </summary>
      /// <param name="targetElementIdReference">The target element id.</param>
      void ValidateTargetElement( object targetElementIdReference, int targetScenarioId, int designScenarioId, PondMakerTargetSourceEnum targetSourceType )
      {
         if( targetElementIdReference == null || !DomainDataSet.Exists( ( int )targetElementIdReference ) )
         {
            throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.NoTargetElementAssigned, GetScenarioLabel( designScenarioId ) );
         }

         int targetId = ( int )targetElementIdReference;
         int targetElementTypeId = DomainDataSet.DomainElementTypeID( targetId );
         // The scenario fetched here is the target scenario, so activity is judged in the target
         // scenario's active topology alternative.
         IScenario designScenario = ( IScenario )DomainDataSet.ScenarioManager.Element( targetScenarioId );
         int topologyInScenario = designScenario.AlternativeID( ( int )AlternativeType.HMIActiveTopologyAlternative );

         IField activeTopologyField = DomainDataSet.FieldManager.AlternativeField( "HMIActiveTopologyIsActive", ( int )AlternativeType.HMIActiveTopologyAlternative, targetElementTypeId, topologyInScenario );
         bool active = ( bool )activeTopologyField.GetValue( targetId );

         if( !active )
         {
            // This failure names the target scenario, while the other failures in this method name
            // the design scenario.
            throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.InactiveTargetElement, GetScenarioLabel( targetScenarioId ) );
         }
         // Modified rational rows get two further checks in order: the element must be a
         // catchment, and then that catchment must use the modified rational method.
         if( targetSourceType == PondMakerTargetSourceEnum.ModifiedRational )
         {
            if( targetElementTypeId != ( int )DomainElementType.CatchmentElementManager )
            {
               throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.CatchmentRequiredForModifiedRational, GetScenarioLabel( designScenarioId ) );
            }

            if( !IsModifiedRationalCatchment( DomainDataSet, targetId ) )
            {
               throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.ModifiedRationalCatchmentRequired, GetScenarioLabel( designScenarioId ) );
            }
         }
      }
      #endregion


      #region ValidateTargetHydrograph
      /// <summary>
      /// Validates the target hydrograph.
      /// </summary>
      /// <param name="targetHydrographIdReference">The target hydrograph id.</param>
      void ValidateTargetHydrograph( object targetHydrographIdReference, int designScenarioId )
      {
         if( targetHydrographIdReference == null || !DomainDataSet.Exists( ( int )targetHydrographIdReference ) )
         {
            string designScenarioLabel = GetScenarioLabel( designScenarioId );
            throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.NoHydrographAssigned, designScenarioLabel );
         }
      }
      #endregion


      #region ValidatePond
      /// <summary>
      /// Validates a pond.
      /// </summary>
      /// <param name="pondRef">The pond id.</param>
      void ValidatePond( object pondRef )
      {
         if( pondRef == null || !DomainDataSet.Exists( ( int )pondRef ) )
         {
            throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.NoValidPond );
         }

         //
         // The associated pond must be active in the design alternative
         //
         int pondId = ( int )pondRef;

         int physicalAltId;
         int infiltrationAltId;
         int initialConditionAltId;
         int activeTopologyAltId;

         // The subclass supplies the design alternative IDs; only the active topology alternative
         // is used to test the pond.
         GetDesignAltIds( out physicalAltId, out infiltrationAltId, out initialConditionAltId, out activeTopologyAltId );

         IField activeTopologyField
            = DomainDataSet.FieldManager
            .AlternativeField( "HMIActiveTopologyIsActive", ( int )AlternativeType.HMIActiveTopologyAlternative, ( int )DomainElementType.PondElementManager, activeTopologyAltId );

         bool active = ( bool )activeTopologyField.GetValue( pondId );
         if( !active )
         {
            // The pond's label is read only to put it in the exception message.
            IField labelField = DomainDataSet.DomainElementManager( ( int )DomainElementType.PondElementManager ).ModelingElementField( "Label" );
            string pondLabel = ( string )labelField.GetValue( pondId );

            throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.InactiveDesignPond, pondLabel );
         }
      }
      #endregion


      #region ValidatePondElevationVolumeResults
      /// <summary>
      /// Validates that the inputted pond configuration produces acceptable results according to PondMaker's validation problem statement.
      /// </summary>
      /// <param name="elevationsFeet">The input pond's max water surface elevation array.</param>
      /// <param name="volumesCubicFeet">The input pond's volume array.</param>
      void ValidatePondElevationVolumeResults( double[] elevationsFeet, double[] volumesCubicFeet )
      {
         // One point or none cannot form a curve. When the PondMaker volume type is None the more
         // specific PondVolumeTypeSetToNoVolume is thrown; otherwise
         // PondElevationVolumeCurveInvalid.
         if( elevationsFeet.Length <= 1 )
         {
            ISupportElementManager seManager = DomainDataSet.SupportElementManager( (int)SupportElementType.PondMaker );
            IField volumeTypeField = seManager.SupportElementField( "VolumeType" );
            VolumeType volumeType = ( VolumeType )volumeTypeField.GetValue( PondMakerID );

            if( volumeType == VolumeType.None )
            {
               throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.PondVolumeTypeSetToNoVolume );
            }

            throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.PondElevationVolumeCurveInvalid );
         }

         // Each step must rise strictly in both volume and elevation, with volume checked before
         // elevation at each index. The loop length comes from the volume array, so both arrays
         // must have the same length. For example, volumes {0, 500, 500, 900} fail at index 2 with
         // PondVolumeNotIncreasing, because interior repeats are not trimmed.
         for( int index = 1; index < volumesCubicFeet.Length; index++ )
         {
            if( volumesCubicFeet[index] <= volumesCubicFeet[index - 1] )
            {
               throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.PondVolumeNotIncreasing );
            }

            if( elevationsFeet[index] <= elevationsFeet[index - 1] )
            {
               throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.PondElevationNotIncreasing );
            }
         }
      }
      #endregion


      #region ValidateInitialWaterSurfaceElevation
      /// <summary>
      /// Lets subclasses check that an initial water elevation lies between the first and last
      /// curve elevations, both ends included. With elevations running from 100 to 104, 99.9 throws
      /// InitialWaterElevationBelowPond and 104.1 throws InitialWaterElevationAbovePond. Expects a
      /// non-empty ascending array, as ValidatePondElevationVolumeResults enforces.
      /// </summary>
      protected void ValidateInitialWaterSurfaceElevation( double[] elevationsFeet, double initialWaterElevation )
      {
         double pondStart = elevationsFeet[0];
         double pondEnd = elevationsFeet[elevationsFeet.Length - 1];

         if( initialWaterElevation < pondStart )
         {
            throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.InitialWaterElevationBelowPond );
         }

         if( initialWaterElevation > pondEnd )
         {
            throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.InitialWaterElevationAbovePond );
         }
      }
      #endregion


      #region Get Functions

      /// <summary>
      /// Reads the scenario's Label field for use in exception messages.
      /// </summary>
      string GetScenarioLabel( int scenarioId )
      {
         IField field = DomainDataSet.ScenarioManager.ModelingElementField( "Label" );
         return ( string )field.GetValue( scenarioId );
      }

      /// <summary>
      /// Linear interpolation - Interpolates a Y value for a given X, using the specified Xs and Ys for reference.
      /// </summary>
      /// <param name="x">The array of X values.</param>
      /// <param name="y">The array of Y values.</param>
      /// <param name="x1">The X value for which to interpolate a Y.</param>
      /// <returns>The interpolated Y value.</returns>
      protected double Interpolate( double[] x, double[] y, double x1 )
      {
         double retval = 0;
         double temp = 0;

         // The second output of Linear is discarded, and only the interpolated Y value is
         // returned.
         Interpolation.Interpolator.Linear( x, y, x1, ref retval, ref temp );

         return retval;
      }

      /// <summary>
      /// Filters out duplicated end points at the beginning and end of the input elevations and volumes lists.
      /// </summary>
      /// <param name="elevations">The input elevations.</param>
      /// <param name="volumes">The input volumes.</param>
      void FilterOutDuplicateEndPoints( ref double[] elevations, ref double[] volumes )
      {
         // With zero or one point there is no neighbour to compare, so both arrays are left
         // unchanged.
         if( volumes.Length <= 1 )
         {
            return;
         }

         // Works on list copies and removes from both lists together, so elevation and volume
         // entries stay paired. Both arrays are replaced at the end.
         List<double> elevationsList = new List<double>( elevations );
         List<double> volumesList = new List<double>( volumes );

         bool repeat;
         // Leading pass: while the first two volumes are equal the first point is dropped, so the
         // highest elevation of a flat start is kept.
         do
         {
            repeat = false;
            if( volumesList[0] == volumesList[1] )
            {
               volumesList.RemoveAt( 0 );
               elevationsList.RemoveAt( 0 );
               repeat = true;
            }
         } while( repeat && volumesList.Count > 1 );

         // Trailing pass: while the last two volumes are equal the last point is dropped, so the
         // lowest elevation of a flat end is kept. For example, volumes {0, 0, 500, 1200, 1200}
         // with elevations {98, 99, 100, 101, 102} become {0, 500, 1200} and {99, 100, 101}.
         if( volumesList.Count > 1 )
         {
            do
            {
               repeat = false;
               if( volumesList[volumesList.Count - 1] == volumesList[volumesList.Count - 2] )
               {
                  volumesList.RemoveAt( volumesList.Count - 1 );
                  elevationsList.RemoveAt( elevationsList.Count - 1 );
                  repeat = true;
               }
            } while( repeat && volumesList.Count > 1 );
         }

         elevations = elevationsList.ToArray();
         volumes = volumesList.ToArray();
      }
      #endregion


      #region ValidateStepXHasResults

      #region ValidateStep1HasResults
      /// <summary>
      /// Validates that a routing run has been performed with the inputted pond configuration successfully.
      /// </summary>
      /// <param name="worksheetCollection">The input <see cref="ICollectionFieldListManager"/> pond results worksheet collection.</param>
      void ValidateStep1HasResults( ICollectionFieldListManager worksheetCollection )
      {
         // The target peak outflow has its own exception code, so a missing target is reported
         // apart from missing inflow values. The target outflow volume is not checked here.
         IUnitizedField[] initialNaNResults = new IUnitizedField[] { ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_TargetPeakOutflow" ) };

         IUnitizedField[] initialWorkingUnitsResults = new IUnitizedField[] {
            ( IUnitizedField )worksheetCollection.Field("PondMakerWorksheetCollection_PeakPondInflow"),
            ( IUnitizedField )worksheetCollection.Field("PondMakerWorksheetCollection_TotalInflowVolume") };

         // NaN marks a value that has not been computed yet. Rows are scanned in order, and the
         // first NaN found throws with that field's label.
         for( int worksheetIndex = 0; worksheetIndex < worksheetCollection.Count; worksheetIndex++ )
         {
            for( int step1ResultsIndex = 0; step1ResultsIndex < initialNaNResults.Length; step1ResultsIndex++ )
            {
               double unitizedEditFieldValue = initialNaNResults[step1ResultsIndex].GetDoubleValue( worksheetIndex );

               if( double.IsNaN( unitizedEditFieldValue ) )
               {
                  throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.MissingTargetResultsStep1, initialNaNResults[step1ResultsIndex].Label );
               }
            }

            for( int step1ResultsIndex = 0; step1ResultsIndex < initialWorkingUnitsResults.Length; step1ResultsIndex++ )
            {
               double unitizedEditFieldValue = initialWorkingUnitsResults[step1ResultsIndex].GetDoubleValue( worksheetIndex );
               if( double.IsNaN( unitizedEditFieldValue ) )
               {
                  throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.MissingResultsStep1, initialWorkingUnitsResults[step1ResultsIndex].Label );
               }
            }
         }
      }
      #endregion


      #region ValidateStep2HasResults
      /// <summary>
      /// Validates that an initial water surface elevation estimate step has been performed in addition to everything needed in <see cref="ValidateStep1HasResults"/>.
      /// </summary>
      /// <param name="worksheetCollection">The input <see cref="ICollectionFieldListManager"/> pond results worksheet collection.</param>
      void ValidateStep2HasResults( ICollectionFieldListManager worksheetCollection )
      {
         // Step one is checked across all rows first, so its failures take precedence over this
         // step's.
         ValidateStep1HasResults( worksheetCollection );

         // Estimated storage is the value that UpdateEstimatedPondStorage writes.
         IUnitizedField[] initialWorkingUnitsResults =
            new IUnitizedField[] { ( IUnitizedField )worksheetCollection.Field( "PondMakerWorksheetCollection_EstimatedStorage" ) };

         for( int worksheetIndex = 0; worksheetIndex < worksheetCollection.Count; worksheetIndex++ )
         {
            for( int step1ResultsIndex = 0; step1ResultsIndex < initialWorkingUnitsResults.Length; step1ResultsIndex++ )
            {
               double unitizedEditFieldValue = initialWorkingUnitsResults[step1ResultsIndex].GetDoubleValue( worksheetIndex );
               if( double.IsNaN( unitizedEditFieldValue ) )
               {
                  throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.MissingResultsStep2, initialWorkingUnitsResults[step1ResultsIndex].Label );
               }
            }
         }
      }
      #endregion


      #region ValidateStep3HasResults
      /// <summary>
      /// Validates that an estimated max water surface elevation step has been performed in addition to everything needed in <see cref="ValidateStep1HasResults"/> 
      /// and <see cref="ValidateStep2HasResults"/>.
      /// </summary>
      /// <param name="worksheetCollection">The input <see cref="ICollectionFieldListManager"/> pond results worksheet collection.</param>
      void ValidateStep3HasResults( ICollectionFieldListManager worksheetCollection )
      {
         ValidateStep2HasResults( worksheetCollection );

         // Estimated maximum water surface elevation and freeboard are the values that
         // UpdateEstimatedWaterLevel writes. A NaN in either throws MissingResultsStep3.
         IUnitizedField[] nonNullFields = new IUnitizedField[]{
            ( IUnitizedField )worksheetCollection.Field("PondMakerWorksheetCollection_EstimatedMaxWaterSurfaceElevation"),
            ( IUnitizedField )worksheetCollection.Field("PondMakerWorksheetCollection_EstimatedFreeboardDepth"),
         };

         for( int worksheetIndex = 0; worksheetIndex < worksheetCollection.Count; worksheetIndex++ )
         {
            for( int step1ResultsIndex = 0; step1ResultsIndex < nonNullFields.Length; step1ResultsIndex++ )
            {
               double unitizedEditFieldValue = nonNullFields[step1ResultsIndex].GetDoubleValue( worksheetIndex );
               if( double.IsNaN( unitizedEditFieldValue ) )
               {
                  throw new PondMakerException( Syrofen.StormSewer.PondMakerExceptionEnum.MissingResultsStep3, nonNullFields[step1ResultsIndex].Label );
               }
            }
         }
      }
      #endregion


      #endregion
      #endregion
   }
}
