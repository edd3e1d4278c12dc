/*
 * Routes an inflow hydrograph through one pond without running a whole project, and answers
 * related questions about that pond: whether its outlet setup validates, what its outlet rating
 * curve is, and how much it stores at a given elevation. Validate, Calculate and
 * CalculateRatingCurve first find the pond's active outlet structure node from the pond ID. They
 * then wrap the pond in one PondRouteHHModelingElement and hand it to the engine named
 * "PondPackNumericalEngine", reading the engine's results file back through an HHResultsFileReader
 * where results are needed. Notifications from every call collect in one shared Messages list, and
 * rating curves and volume tables are cached per pond for the life of the instance. The active
 * scenario is read from the engine input on each use, and Calculate switches the data set's active
 * scenario to it only while the engine runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Calculations.HandH.Output.Hydraulics.OutletStructures;
using Syrofen.Calculations.HandH.Output.Hydraulics.Routing;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Hydraulics.VolumeElements;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;

namespace Syrofen.Calculations.HandH.Calculations.Hydraulics.Routing
{
  /// <summary>
  /// A Pond Route Calculator allows an application that wishes to implement
  /// all of the calculation aspects of routing a hydrograph through a basin
  /// to do so without having to execute an actual project.
  /// </summary>
  public class PondRouteCalculator : IPondRouteCalculator
  {

    #region Private Members

    /// <summary>
    /// Source of element managers, fields, engines and the scenario manager for every lookup in
    /// this class; set once by the constructor.
    /// </summary>
    private IDomainDataSet                      m_domainDataSet                 = null;
    /// <summary>
    /// Backing list for Messages, created on first access and never cleared in this class, so
    /// notifications from successive calls on the same instance accumulate.
    /// </summary>
    private List<IUserNotification>             m_listMessages                  = null;
    /// <summary>
    /// Backing cache for RatingCurveResults: one entry per pond ID, holding the rating curve as a
    /// list of points, or null when no curve could be computed.
    /// </summary>
    private IDictionary<int, IList>             m_ratingCurve                   = null;
    /// <summary>
    /// Supplies ActiveScenarioID; it is read again on every use rather than copied, so a later
    /// change to the engine input's active scenario is seen by the next call.
    /// </summary>
    private INumericalEngineInput               m_engineInput                   = null;
    
    #endregion



    #region Constructor(s)

    /// <summary>
    /// Stores the data set and engine input and creates the empty volume cache; the rating-curve
    /// cache and message list are created lazily on first access.
    /// </summary>
    public PondRouteCalculator( IDomainDataSet domainDataSet, INumericalEngineInput engineInput )
    {
      m_domainDataSet = domainDataSet;
      m_engineInput   = engineInput;

      // VolumeResults is keyed by the negated pond ID, the key GetVolumeResultsFor reads and
      // writes.
      VolumeResults   = new Dictionary<int, Syrofen.Hydraulics.VolumeElements.VolumeComponent>();
    }

    #endregion



    #region Public Methods

    /// <summary>
    /// This function is an attempt to put logic for every portion of Pond Pack in a common location that can be used by
    /// all interfaces (Input, GUI, and Context Menu)
    /// </summary>
    /// <returns>Returns a list of IUserNotification messages meant to inform changes in the input</returns>
    /// <param name="pondID">The ID of the pond to route</param>
    public IList<IUserNotification> Validate(int pondID)
    {

      // Results start as empty arrays and an empty rating curve, so callers see zero-length data
      // rather than null when validation stops early.
      PondRouteResults   prr = new PondRouteResults();
      prr.Outflow            = new double[0];
      prr.Elevation          = new double[0];
      prr.Volume             = new double[0];
      prr.OutletRatingCurve  = new OutletRatingCurve();
      ( (OutletRatingCurve) prr.OutletRatingCurve ).Elevation = new double[0];
      ( (OutletRatingCurve) prr.OutletRatingCurve ).Flow      = new double[0];

      IDomainElementManager hydDEM   = DomainDataSet.DomainElementManager( (int) DomainElementType.PondOutletStructureElementManager );
      IDomainElementManager pondDEM  = DomainDataSet.DomainElementManager( (int) DomainElementType.PondOutletStructureElementManager );

      // The lookup returns 0 when no active outlet structure names this pond as its upstream pond,
      // so the check below treats any non-positive ID as missing.
      int pondOutletStructureNodeID = GetOutletStructureNodeForPondID( pondID );

      // A pond with no connected outlet gets an Error notification tagged with the pond ID and
      // active scenario, and validation ends here.
      if ( pondOutletStructureNodeID <= 0 )
      {
        IUserNotification message = new CalculationUserNotification ( (int) UserNotificationSource.HandHHydraulicNetwork, NotificationLevel.Error,
          MessageKeys.PondOutletsNotFullyConnected.ToString(),
          "HydraulicsValidationSource",
          pondID, string.Empty, ActiveScenarioID );
        Messages.Add( message );
      }
      else
      {

        // The node's type decides how prr.HasControlStructure is set; the engine is validated only
        // when that flag ends up as 1.
        int nodeNumericTypeID = DomainDataSet.DomainElementTypeID( pondOutletStructureNodeID );

        if( nodeNumericTypeID == (int) DomainElementType.PondOutletStructureElementManager )
        {
          prr.HasControlStructure = 0;
        }
        else
        {
          HasControlStructure( pondOutletStructureNodeID, prr );
        }

        // Engine validation runs only for outlets that have a control structure; otherwise
        // Messages is returned with whatever it already holds.
        if ( prr.HasControlStructure == 1 )
        {
          // A null topology means the outlet has no outgoing link; GetOutletStructureTopologyData
          // has already added the notification, so it is returned at once.
          IOutletStructureTopologyData outLetStructureTopologyData = GetOutletStructureTopologyData( pondID, pondOutletStructureNodeID );
          if ( outLetStructureTopologyData == null )
          {
            return Messages;
          }

          // Sizes a dummy inflow hydrograph for a 0.05 time step over a duration of 24, the same
          // step and duration assigned to the modeling element below.
          int    rowCount        = MathLibrary.GetRowCount( 0, 0.05, 24, 6 ); 
          IScenario aScenario    = DomainDataSet.ScenarioManager.Element( ActiveScenarioID ) as IScenario;
         
          // The element carries the active scenario's label and uses the FRMCOMPUTE data type, the
          // same one Calculate uses for an actual route.
          PondRouteHHModelingElement hydMEPond = new PondRouteHHModelingElement( ActiveScenarioID, (int) DomainElementType.PondOutletStructureElementManager, DomainDataSet.ScenarioManager, aScenario.Label, string.Empty, DataType.FRMCOMPUTE );
          hydMEPond.PondID                      = pondID;
          hydMEPond.OutletStructureTopologyData = outLetStructureTopologyData;
          // The inflow array is left at all zeros; validation looks at the pond and outlet setup,
          // not at real inflow values.
          hydMEPond.InflowHydrograph            = new double[rowCount];
          hydMEPond.TimeStep                    = 0.05;
          hydMEPond.SimulationDuration          = 24;

          ModelingElementCollection hydModelingElements = new ModelingElementCollection();
          hydModelingElements.Add( hydMEPond );

          // The engine is fetched by name and cast to IStormSewerHHNumericalEngine so its Validate
          // method can be called.
          IStormSewerHHNumericalEngine ne   = DomainDataSet.NumericalEngine( "PondPackNumericalEngine" ) as IStormSewerHHNumericalEngine;
          try
          {
            // Fatal errors and warnings are both caught and turned into notifications, so Validate
            // reports problems instead of throwing; other exception types still propagate.
            ne.Validate( hydModelingElements );
          }
          catch ( EngineFatalErrorException ex )
          {
            Messages.AddRange( ex.UserNotifications );
          }
          catch ( EngineWarningsException ex )
          {
            Messages.AddRange( ex.UserNotifications );
          }
          finally
          {
            // The pond's result connection is closed whether or not validation threw, so no
            // connection stays open after Validate.
            ne.ResultDataConnection.Close( pondID );
          }
        }
      }

      // The shared Messages list is returned itself, not a copy, so it also holds notifications
      // from earlier calls on this instance.
      return Messages;
    }

    /// <summary>
    /// Performs the rout calculations for a pond.  NOTE:  When calculating a routed open outlet rating curve/routing with no control structure the ouput will have a 
    /// RatingCurveLength of zero.  UI will need to check for this.
    /// </summary>
    /// <returns>Returns the results of routing an inflow hydrograph through a basin</returns>
    /// <param name="pondID">The ID of the pond to route</param>
    /// <param name="inflow">Inflows to route, this is an array uniform inflow hydrograph</param>
    /// <param name="timeStep">The time step of an inflow calculation as well as the resulting pond route</param>
    /// <param name="duration">
    /// The duration of the pond route analysis 
    /// </param>
    public IPondRouteResults Calculate(int pondID, double[] inflow, double timeStep, double duration, double initialElevation )
    {
      // As in Validate, the results start empty so an early return below gives zero-length arrays
      // and an empty rating curve.
      PondRouteResults   prr = new PondRouteResults();
      prr.Outflow            = new double[0];
      prr.Elevation          = new double[0];
      prr.Volume             = new double[0];
      prr.OutletRatingCurve  = new OutletRatingCurve();
      ( (OutletRatingCurve) prr.OutletRatingCurve ).Elevation = new double[0];
      ( (OutletRatingCurve) prr.OutletRatingCurve ).Flow      = new double[0];

      // No check for a missing outlet is made here; a pond without an outlet ends at the null
      // topology check below, which also adds the notification.
      int               hydraulicStructureNodeID    = GetOutletStructureNodeForPondID( pondID );
      int               hydraulicStructureTypeID    = DomainDataSet.DomainElementTypeID( hydraulicStructureNodeID );
      IDomainElementManager elementManagerPond      = DomainDataSet.DomainElementManager( hydraulicStructureTypeID );

      // Sets prr.HasControlStructure from the outlet's PondOutletDataType: 1 when it is 0,
      // otherwise 0. For any other node type the flag is left as it was.
      HasControlStructure( hydraulicStructureNodeID, prr );

      PondRouteHHModelingElement routeModelingEntity;
      ModelingElementCollection hydModelingElements;
      INumericalEngine engine;

      // Without an outgoing link there is nothing to route through, so the still-empty results are
      // returned and Messages holds the reason.
      IOutletStructureTopologyData outLetStructureTopologyData = GetOutletStructureTopologyData( pondID, hydraulicStructureNodeID );
      if ( outLetStructureTopologyData == null )
      {
        return prr;
      }


      // Unlike Validate, the element is keyed by the pond ID under the pond element manager; it
      // carries the caller's inflow, time step, duration and starting water surface.
      routeModelingEntity = new PondRouteHHModelingElement( pondID, (int) DomainElementType.PondElementManager, DomainDataSet.DomainElementManager( (int) DomainElementType.PondElementManager ), String.Empty, String.Empty, DataType.FRMCOMPUTE);
      routeModelingEntity.PondID                        = pondID;
      routeModelingEntity.InflowHydrograph              = inflow;
      routeModelingEntity.TimeStep                      = timeStep;
      routeModelingEntity.SimulationDuration            = duration;
      routeModelingEntity.InitialElevation              = initialElevation;
      routeModelingEntity.OutletStructureTopologyData   = outLetStructureTopologyData;

      hydModelingElements = new ModelingElementCollection();
      hydModelingElements.Add( routeModelingEntity );

      engine   = DomainDataSet.NumericalEngine( "PondPackNumericalEngine" );

      try
      {
        // The scenario manager belongs to the shared data set, so its current active scenario is
        // saved and restored after the engine run.
        int saveID = DomainDataSet.ScenarioManager.ActiveScenarioID;
        try
        {
          // The engine runs in the scenario given by the engine input, which may differ from the
          // one the data set currently has active.
          DomainDataSet.ScenarioManager.ActiveScenarioID = ActiveScenarioID;
          engine.Run( hydModelingElements );
        }
        catch ( EngineWarningsException ex )
        {
          // Warnings are kept and routing continues to the result read; a fatal error or any other
          // exception propagates, though the outer finally still closes all result connections.
          Messages.AddRange( ex.UserNotifications );
        }
        finally
        {
          // Restores the saved scenario even when the run throws, so other users of the data set
          // see no change.
          DomainDataSet.ScenarioManager.ActiveScenarioID = saveID; 
        }

        // The run-level notification summary for the active scenario is appended on top of any
        // caught warnings.
        IUserNotification[] un = ( (StormSewerHHResultDataConnection) engine.ResultDataConnection ).GetRunUserNotificationsSummary( ActiveScenarioID );
        Messages.AddRange( un );

        // The engine writes its results to a file identified by the active scenario and the pond
        // ID, and the reader opens that file.
        string resultFilePath = ( (StormSewerHHResultDataConnection) engine.ResultDataConnection ).ResultFilename( ActiveScenarioID, pondID );
        IHHResultsFileReader reader = new HHResultsFileReader( resultFilePath, DomainDataSet );
        try
        {
          // If the file does not open, prr keeps the empty arrays it started with, and the reader
          // is still closed.
          if ( reader.Open() )
          {
            double[] volumes   = null;
            double[] elevation = null;
            double[] flows     = null;

            ITimeVariantFileSectionReader tvfsr = reader.GetSectionOfType( OutputSectionType.TimeVariantResults ) as ITimeVariantFileSectionReader;
            // Volume and elevation are both read as series over time for the pond element; there
            // is one value per output time step.
            volumes   = tvfsr.GetValuesOverTime( pondID, (int) DomainElementType.PondElementManager, TimeVariantFieldType.Volume );
            elevation = tvfsr.GetValuesOverTime( pondID, (int) DomainElementType.PondElementManager, TimeVariantFieldType.Elevation );

            // With no control structure, each elevation is replaced by initialElevation. For
            // example, an initial elevation of 100.0 with 481 output steps gives 481 values of
            // 100.0.
            if ( prr.HasControlStructure == 0 )
            {
              for( int i = 0; i < elevation.Length; i++ )
              {
                elevation[i] = initialElevation;
              }
            }
            else
            {
              // With a control structure, ControlInvert is set to the lowest crest or invert among
              // the composite structure's outlets.
              GetLowestControlElevation( hydraulicStructureNodeID, prr );
            }

            // The pond's routed outflow (its Flow field is the pond's inflow).
            flows     = tvfsr.GetValuesOverTime( pondID, (int) DomainElementType.PondElementManager, TimeVariantFieldType.Outflow );

            // The arrays from the reader are assigned directly; the elevation array may already
            // have been overwritten above.
            prr.Outflow   = flows;
            prr.Elevation = elevation;
            prr.Volume    = volumes;
         
            // The rating curve is read only for controlled outlets; otherwise it stays
            // zero-length, which callers must check for.
            if ( prr.HasControlStructure == 1 )
            {
              ReadOutletRatingCurveResults( engine.ResultDataConnection as StormSewerHHResultDataConnection, prr.OutletRatingCurve, hydraulicStructureNodeID, ActiveScenarioID );
            }
          }
        }
        finally
        {
          reader.Close();
        }
      }
      finally
      {
        // Closes every result connection the engine reports, plus those for the pond and the
        // active scenario, after both success and failure.
        CloseResults( pondID, engine );
      }

      return prr;
    }

    /// <summary>
    /// Calculate OutletRatingCurve results
    /// </summary>
    public IList CalculateRatingCurve( int pondID )
    {
      // Each pond is computed once per instance. Later calls return the cached list, including a
      // cached null, without running the engine again.
      if ( !RatingCurveResults.ContainsKey( pondID ) )
      {
        int pondOutletStructureNodeID   = GetOutletStructureNodeForPondID( pondID );
        // No active outlet for the pond is cached as null, so a later call returns null without
        // another search.
        if ( pondOutletStructureNodeID == 0 )
        {
          RatingCurveResults.Add( pondID, null );
          return null;
        }

        int nodeNumericTypeID           = DomainDataSet.DomainElementTypeID( pondOutletStructureNodeID );
        IDomainElementManager fallDEM   = DomainDataSet.DomainElementManager( nodeNumericTypeID );
        
        // The topology is taken from the outlet's outgoing link. If it has none, an incoming link
        // is used instead, so an outlet drawn in either direction still gets a link type.
        HmIDCollection outFallLink      = ( (IDomainDataSetSearch) DomainDataSet ).GetOutcomingLinkIDsFromNode( pondOutletStructureNodeID );

        if ( outFallLink.Count == 0 )
        {
          outFallLink = ( (IDomainDataSetSearch) DomainDataSet ).GetIncomingLinkIDsToNode( pondOutletStructureNodeID );
        }

        // An outlet with no links at all cannot be given a topology, so null is cached and
        // returned.
        if ( outFallLink.Count == 0 )
        {
          RatingCurveResults.Add( pondID, null );
          return null;
        }

        // Only the first link's element type is used; upstream, downstream and element IDs are
        // passed as 0 because the rating curve needs no routing connectivity.
        IOutletStructureTopologyData outLetStructureTopologyData =
          new OutletStructureTopologyData( true, false, GetOutletStructureNodeForPondID( pondID ), 0,
            0, (DomainElementType) DomainDataSet.DomainElementTypeID( outFallLink[0] ), pondID );

        IOutletRatingCurve outletRatingCurve      = new OutletRatingCurve();   
        ( (OutletRatingCurve) outletRatingCurve ).Elevation = new double[0];
        ( (OutletRatingCurve) outletRatingCurve ).Flow      = new double[0];

        IField outletDataTypeField                = fallDEM.DomainElementField( "PondOutletDataType", "Physical" );      
        // Only outlet structure nodes whose PondOutletDataType is 0 get a computed rating curve;
        // every other case caches null.
        if ( nodeNumericTypeID != (int) DomainElementType.PondOutletStructureElementManager )
        {
          RatingCurveResults.Add( pondID, null );
        }
        else if ( (int) outletDataTypeField.GetValue( pondOutletStructureNodeID ) == 0 )
        {

          // The outlet node refers to a composite outlet structure through this reference field; 0
          // or a missing element means no structure is set.
          ReferenceField structureReferenceField      = new ReferenceField( fallDEM.DomainElementField( "PondCompositeOutletType_CompositeOutletStrucuteID", "Physical" ) as IEditField );
          int structureNodeID                         = ( int )structureReferenceField.GetValue( pondOutletStructureNodeID );

          ISupportElementManager supportElementManager      = DomainDataSet.SupportElementManager( (int) SupportElementType.CompositeOutletStructureElementManager );

          // The engine runs only when the referenced composite structure exists in the data set;
          // otherwise null is cached.
          if ( structureNodeID > 0 && DomainDataSet.Exists( structureNodeID ) )
          {
            // The temporary element is keyed by the composite structure's ID under the support
            // element manager and uses the FRMOTRATEALL data type, which asks the engine for the
            // outlet rating.
            PondRouteHHModelingElement tempRouteObject        = new PondRouteHHModelingElement(
              structureNodeID, (int) DomainElementType.PondOutletStructureElementManager, supportElementManager, string.Empty, string.Empty, DataType.FRMOTRATEALL );
            tempRouteObject.OutletStructureTopologyData       = outLetStructureTopologyData;

            ModelingElementCollection hydModelingElements = new ModelingElementCollection();
            hydModelingElements.Add( tempRouteObject );

            INumericalEngine engine        = DomainDataSet.NumericalEngine( "PondPackNumericalEngine" );

            try
            {
              // Warnings are kept and the curve is still read; a fatal error propagates, and
              // nothing is cached for this pond, so a later call tries again.
              engine.Run( hydModelingElements );
            }
            catch ( EngineWarningsException ex )
            {
              Messages.AddRange( ex.UserNotifications );
            }
            // ReadOutletRatingCurveResults looks up the composite structure ID from the outlet
            // node itself and reads that structure's results file; its fourth argument does not
            // select the file.
            ReadOutletRatingCurveResults( engine.ResultDataConnection as StormSewerHHResultDataConnection, outletRatingCurve, pondOutletStructureNodeID, structureNodeID );
            // The curve is converted to a list of Point(elevation, flow), one per rating-table
            // row; an empty table gives an empty list, not null.
            RatingCurveResults.Add( pondID, ToPoints( outletRatingCurve ) );
          }
          else
          {
            RatingCurveResults.Add( pondID, null );
          }
        }
        else
        {
          RatingCurveResults.Add( pondID, null );
        }
      }

      // The dictionary lookup cannot fail here, because every path above adds an entry for pondID
      // before reaching this line.
      return RatingCurveResults[pondID];
    }

    /// <summary>
    /// Determines the volume of the pond at the specified elevation
    /// </summary>
    /// <param name="pondID">The ID of the pond to calculate with</param>
    /// <param name="elevation">The elevation at which to perform the calculation</param>
    /// <returns>Volume at the specified elevation</returns>
    public double PondVoumeAt(int pondID, double elevation)
    {
      // The volume cache is keyed by the negated pond ID; the first call for a pond runs the
      // engine to build its volume table.
      Syrofen.Hydraulics.VolumeElements.VolumeComponent volumeComponent = GetVolumeResultsFor( -pondID );
      // Rounds the volume in cubic feet to a whole number, with halves going away from zero:
      // 1234.5 becomes 1235 and -0.5 becomes -1.
      return Math.Round( volumeComponent.ComputeStorageVolumeInCubicFeetForElevation(  elevation ), 0, MidpointRounding.AwayFromZero );
    }

    /// <summary>
    /// Gets the elevation and flow in pond
    /// </summary>
    public void GetLowestControlElevation( int pondOutletStructureNoeID, IPondRouteResults results )
    {
      // The composite outlet structure ID is read from the outlet node's reference field; the
      // support manager's OutletStructureList field then gives that structure's collection of
      // individual outlets.
      DomainReferenceField compositOutletStructureReferenceField = new DomainReferenceField( DomainDataSet.FieldManager.DomainElementField( "PondCompositeOutletType_CompositeOutletStrucuteID", "Physical", "PondOutletStructure" ) as IEditField );
      int structureNodeID = (int) compositOutletStructureReferenceField.GetValue( pondOutletStructureNoeID );

      ISupportElementManager supportElementManager = DomainDataSet.SupportElementManager( (int) SupportElementType.CompositeOutletStructureElementManager );
      IField outletStructureListField = supportElementManager.SupportElementField( "OutletStructureList" );
      ICollectionFieldListManager supportStructureCollectionMgr = (ICollectionFieldListManager) outletStructureListField.GetValue( structureNodeID );

      // Each row in the collection is one outlet. Its type decides whether the row's elevation or
      // its culvert upstream invert is used as the control elevation.
      IField outletTypeField = supportStructureCollectionMgr.Field( "OutletStructureType" );
      IField elevationField = supportStructureCollectionMgr.Field( "OutletStructureList_Elevation" );
      IField upstreamInvertElevationField = supportStructureCollectionMgr.Field( "CulvertType_UpstreamInvert" );

      // Starting at double.MaxValue makes the first row's elevation win the first Math.Min. An
      // empty collection leaves this value untouched.
      double lowestElevation = double.MaxValue;

      // Look at each structure and obtain the lowest elevation
      for ( int i = 0; i < supportStructureCollectionMgr.Count; i++ )
      {
        OutletStructureType outletType = (OutletStructureType)outletTypeField.GetValue( i );

        // For culverts the upstream invert is the control elevation. For example, rows of weir
        // 101.5, culvert invert 100.2 and orifice 102.0 give 100.2.
        if ( outletType == OutletStructureType.Culvert )
        {
          lowestElevation = Math.Min( lowestElevation, (double)upstreamInvertElevationField.GetValue( i ) );
        }
        else
        {
          lowestElevation = Math.Min( lowestElevation, (double)elevationField.GetValue( i ) );
        }
      }

      // With no rows, ControlInvert is not written, so the results keep their earlier value.
      if ( lowestElevation < double.MaxValue )
      {
        ( (PondRouteResults) results ).ControlInvert = lowestElevation;
      }

    }

    /// <summary>
    /// Retrieves the ID of the pond outlet structure for the specified pond ID.
    /// </summary>
    /// <param name="pondID">The ID of the pond to calculate with.</param>
    /// <returns>The ID for the outlet structure</returns>
    public int GetPondOutletStructureID( int pondID )
    {
      // Reads the upstream pond ID of every outlet structure in one call, as a dictionary from
      // outlet element ID to pond ID.
      IField field = m_domainDataSet.DomainElementManager( (int)DomainElementType.PondOutletStructureElementManager ).DomainElementField( "Physical_UpstreamPondID", "Physical" );
      IDictionary dictionary = field.GetValues();
      IDictionaryEnumerator enumerator = dictionary.GetEnumerator();
      // Entries with a null pond ID are skipped. The scan stops at the first match in the
      // dictionary's enumeration order, so with duplicates only one outlet is returned.
      while ( enumerator.MoveNext() )
      {
        if ( enumerator.Value != null )
        {
          int val = (int)enumerator.Value;
          if ( val == pondID )
          {
            // Unlike GetOutletStructureNodeForPondID, this does not require an active topology and
            // reports no match as -1 rather than 0.
            return (int)enumerator.Key;
          }
        }
      }
      return -1;
    }

    #endregion Public Methods


    #region Private Methods


    private Syrofen.Hydraulics.VolumeElements.VolumeComponent GetVolumeResultsFor( int pondResultsID )
    {
      // pondResultsID arrives negated (PondVoumeAt passes -pondID) and is the cache key. Each pond
      // is computed once, and even a failed computation caches an empty ElevationVolume.
      if ( !VolumeResults.ContainsKey( pondResultsID ) )
      {

        IDomainElementManager pondDEM  = DomainDataSet.DomainElementManager( (int) DomainElementType.PondElementManager );

        // The engine is asked for the PondVolumeTable data type for the single pond, keyed by the
        // same negated ID that names the result file.
        IPondRouteHHModelingElement tempRouteObject = new PondRouteHHModelingElement( DataType.PondVolumeTable, pondDEM, (int)DomainElementType.PondElementManager, pondResultsID, pondResultsID, string.Empty, string.Empty );

        ModelingElementCollection hydModelingElements = new ModelingElementCollection();
        hydModelingElements.Add( tempRouteObject );

        IStormSewerHHNumericalEngine engine   = DomainDataSet.NumericalEngine( "PondPackNumericalEngine" ) as IStormSewerHHNumericalEngine;

        // success stays false when the engine throws a fatal error or warnings; both are added to
        // Messages and an empty volume table is cached below.
        bool success = false;
        try
        {
          engine.Run( hydModelingElements );
          success = true;
        }
        catch ( EngineFatalErrorException ex )
        {
          Messages.AddRange( ex.UserNotifications );
        }
        catch ( EngineWarningsException ex )
        {
          Messages.AddRange( ex.UserNotifications );
        }

        // Only a clean run reads the results file; any engine exception leads to the else branch
        // at the end.
        if ( success )
        {
          StormSewerHHResultDataConnection resultDataConnection = engine.ResultDataConnection as StormSewerHHResultDataConnection;
          // Open hmr and read the volumes
          string resultFilePath = resultDataConnection.ResultFilename( pondResultsID, pondResultsID );
          // The result file is looked up with the negated ID in both positions, matching the ID
          // given to the modeling element.
          IHHResultsFileReader reader = new HHResultsFileReader( resultFilePath, DomainDataSet );
          try
          {
            if ( reader.Open() )
            {
              // Field values are read with the real, positive pond ID, so the sign is dropped here
              // and put back in the finally block. For pond 7, the fields use 7 and the cache key
              // is -7.
              pondResultsID = Math.Abs( pondResultsID );
              IVolumeFileSectionReader sectionReader = reader.GetSectionOfType( OutputSectionType.Volumes ) as IVolumeFileSectionReader;
              IField useTypeField = pondDEM.DomainElementField( "VolumeType", "Physical" );

              // The pond's VolumeType decides whether the table comes from the engine's results
              // file or straight from the pond's own elevation tables.
              DynamicVolumeType volumeType = (DynamicVolumeType)useTypeField.GetValue( pondResultsID );

              Syrofen.Hydraulics.VolumeElements.VolumeComponent volumeTemp = null;

              // Any volume type not listed below leaves volumeTemp null, and it is replaced
              // afterwards with an empty ElevationVolume.
              switch ( volumeType )
              {
                // For storage indication, each row of the pipe volume results table gives an
                // elevation and its total volume.
                case DynamicVolumeType.StorageIndication:
                  volumeTemp = new Syrofen.Hydraulics.VolumeElements.ElevationVolume();
                  IPipeVolumeResultsTable pipeVolResults = sectionReader.ReadPipeVolumeResultsTable( pondResultsID );
                  for( int i = 0; i < pipeVolResults.Count; i++ )
                  {
                    double result = pipeVolResults[i].Elevation;
                    double result2 = pipeVolResults[i].TotalVolume;
                    ( volumeTemp as Syrofen.Hydraulics.VolumeElements.ElevationVolume ).AddPoint( result, result2 );
                  }
                  break;
                // Pipe, rigid and flexible volumes all read the general volume results table and
                // use each row's summed volume at its elevation.
                case DynamicVolumeType.PipeVolume:
                case DynamicVolumeType.RigidVolume:
                case DynamicVolumeType.FlexibleVolume:
                  volumeTemp = new Syrofen.Hydraulics.VolumeElements.ElevationVolume();
                  IVolumeResultsTable volumeResults = sectionReader.ReadVolumeResultsTable( pondResultsID );
                  for ( int i = 0; i < volumeResults.Count; i++ )
                  {
                    double result = volumeResults[i].Elevation;
                    double result2 = volumeResults[i].VolumeSum;
                    ( volumeTemp as Syrofen.Hydraulics.VolumeElements.ElevationVolume ).AddPoint( result, result2 );
                  }
                  break;
                // Elevation-area and elevation-volume ponds are built from the pond's own tables
                // rather than the engine's output, read in feet, acres and percent.
                case DynamicVolumeType.ElevationArea:
                  {
                    ICollectionFieldListManager areaCollection = GetCollection( volumeType, pondResultsID );
                    IUnitizedField elevationField  = areaCollection.Field( "ElevationAreaListItem_PondElevation" ) as IUnitizedField;
                    IUnitizedField areaField       = areaCollection.Field( "ElevationAreaListItem_PondArea" ) as IUnitizedField;
                    IUnitizedField voidSpaceField  = areaCollection.Field( "ElevationAreaListItem_VoidSpace" ) as IUnitizedField;

                    // The working units are fixed before reading, so the values come back in feet,
                    // acres and percent whatever units the user entered.
                    elevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                    areaField.WorkingUnitIndex      = UnitConversionManager.UnitIndex.Acres;
                    voidSpaceField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

                    volumeTemp = new Syrofen.Hydraulics.VolumeElements.ElevationArea();
                    for ( int i = 0; i < areaCollection.Count; i++ )
                    {
                      double elevationValue = elevationField.GetDoubleValue( i );
                      double areaValue      = areaField.GetDoubleValue( i );
                      double voidSpaceValue = voidSpaceField.GetDoubleValue( i );
                      ( volumeTemp as Syrofen.Hydraulics.VolumeElements.ElevationArea ).AddPoint( elevationValue, areaValue, voidSpaceValue );
                    }
                    break;
                  }
                case DynamicVolumeType.ElevationVolume:
                  {
                    ICollectionFieldListManager volumeCollection = GetCollection( volumeType, pondResultsID );
                    IUnitizedField elevationField  = volumeCollection.Field( "ElevationVolumeListItem_PondElevation" ) as IUnitizedField;
                    IUnitizedField volumeField     = volumeCollection.Field( "ElevationVolumeListItem_PondVolume" ) as IUnitizedField;
                    IUnitizedField voidSpaceField  = volumeCollection.Field( "ElevationVolumeListItem_VoidSpace" ) as IUnitizedField;

                    // Volumes are read in cubic feet, the unit the component takes and gives.
                    elevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                    volumeField.WorkingUnitIndex    = UnitConversionManager.UnitIndex.CubicFeet;
                    voidSpaceField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

                    volumeTemp = new Syrofen.Hydraulics.VolumeElements.ElevationVolume();
                    for ( int i = 0; i < volumeCollection.Count; i++ )
                    {
                      double elevationValue = elevationField.GetDoubleValue( i );
                      double volumeValue    = volumeField.GetDoubleValue( i );
                      double voidSpaceValue = voidSpaceField.GetDoubleValue( i );
                      ( volumeTemp as Syrofen.Hydraulics.VolumeElements.ElevationVolume ).AddPoint( elevationValue, volumeValue, voidSpaceValue );
                    }
                    break;
                  }

              }

              // Guarantees that a volume component is always cached, so PondVoumeAt never gets
              // null from the cache.
              if ( volumeTemp == null )
              {
                volumeTemp = new ElevationVolume();
              }

              // Negating the now-positive ID restores the cache key. For pond 7 the entry is
              // stored at -7, the key the return below looks up.
              VolumeResults.Add( -pondResultsID, volumeTemp );
            }
            else
            {
              // Here pondResultsID was never made positive, so it is still the negated cache key.
              VolumeResults.Add( pondResultsID, new ElevationVolume() );
            }
          }
          finally
          {
            // Restores the negative key in all paths, so the final lookup uses the same key as the
            // entry just added.
            pondResultsID = -Math.Abs( pondResultsID );
            reader.Close();
          }
        }
        else
        {
          // A failed engine run caches an empty ElevationVolume, so later calls for this pond
          // return it without running the engine again.
          VolumeResults.Add( pondResultsID, new ElevationVolume() );
        }
      }
      // Returns the cached component under the negated pond ID.
      return VolumeResults[pondResultsID];
    }

    /// <summary>
    /// Returns the pond's elevation-area or elevation-volume table as a collection; any other
    /// volume type returns null.
    /// </summary>
    private ICollectionFieldListManager GetCollection( DynamicVolumeType volumeType, int pondID )
    {
      IField field = null;
      switch ( volumeType )
      {
        case DynamicVolumeType.ElevationArea:
          field = DomainDataSet.FieldManager.DomainElementField( "ElevationAreaListItem", "Physical", "Pond" );
          break;
        case DynamicVolumeType.ElevationVolume:
          field = DomainDataSet.FieldManager.DomainElementField( "ElevationVolumeListItem", "Physical", "Pond" );
          break;
      }
      // field stays null for the other volume types, so the caller gets null instead of a
      // collection.
      if ( field != null )
      {
        return (ICollectionFieldListManager) field.GetValue( pondID );
      }
      return null;
    }

    /// <summary>
    /// Result connections can stay open for several IDs after a run, so every ID the connection
    /// reports is closed first.
    /// </summary>
    private void CloseResults( int pondID, INumericalEngine engine )
    {
      HmIDCollection ids = engine.ResultDataConnection.ResultConnectionIDs();
      for( int i = 0; i < ids.Count; i++ )
      {
        engine.ResultDataConnection.Close( ids[i] );
      }
      // The pond and active scenario connections are closed by ID as well, after the IDs listed by
      // the connection.
      engine.ResultDataConnection.Close( pondID );
      engine.ResultDataConnection.Close( ActiveScenarioID );
    }

    /// <summary>
    /// Writes 1 or 0 into results.HasControlStructure. A node that is not an outlet structure
    /// leaves the flag unchanged, so the caller's starting value remains.
    /// </summary>
    private void HasControlStructure( int pondOutletStructureNodeID, IPondRouteResults results )
    {
      int nodeNumericTypeID = DomainDataSet.DomainElementTypeID( pondOutletStructureNodeID );
      if ( nodeNumericTypeID == (int)DomainElementType.PondOutletStructureElementManager )
      {
        IDomainElementManager pondDEM = DomainDataSet.DomainElementManager( nodeNumericTypeID );
        IField outletDataTypeField = pondDEM.DomainElementField( "PondOutletDataType", "Physical" );
        int MyPondOutletDataType = (int)outletDataTypeField.GetValue( pondOutletStructureNodeID );
        // PondOutletDataType 0 marks an outlet defined by a composite outlet structure, which
        // counts as a control structure; any other value gives 0.
        if ( MyPondOutletDataType == 0 )
        {
          ( (PondRouteResults) results ).HasControlStructure = 1;
        }
        else
        {
          ( (PondRouteResults) results ).HasControlStructure = 0;
        }
      }
    }

    /// <summary>
    /// The topology of the pond's outlet structure, read from its outgoing link. An outlet with no
    /// outgoing link is reported and gives null. When there are several links, only the upstream,
    /// downstream and element IDs stay 0.
    /// </summary>
    private IOutletStructureTopologyData GetOutletStructureTopologyData( int pondID, int outletStructureNodeID )
    {
      // Only outgoing links are checked here; CalculateRatingCurve also falls back to incoming
      // links, but this method does not.
      HmIDCollection outFallLink      = ( (IDomainDataSetSearch) DomainDataSet ).GetOutcomingLinkIDsFromNode( outletStructureNodeID );
      int            upstreamNode     = 0;
      int            downstreamNode   = 0;
      int            domainElementID  = 0;

      // With exactly one link, the link's ID goes into upstreamNode, its topology start node
      // becomes the element ID, and its stop node becomes the downstream node.
      if ( outFallLink.Count == 1 )
      {
        upstreamNode      = outFallLink[0];
        DomainReferenceField startNodeIDField  = new DomainReferenceField( DomainDataSet.FieldManager.DomainElementField( "HMITopologyStartNodeID", DomainElementMetaType.StormSewerTop, DomainDataSet.DomainElementTypeID( upstreamNode ) ) as IEditField );
        DomainReferenceField endNodeIDField    = new DomainReferenceField( DomainDataSet.FieldManager.DomainElementField( "HMITopologyStopNodeID", DomainElementMetaType.StormSewerTop, DomainDataSet.DomainElementTypeID( upstreamNode ) ) as IEditField );

        domainElementID   = (int) startNodeIDField.GetValue( upstreamNode );
        downstreamNode    = (int) endNodeIDField.GetValue( upstreamNode );
      }
      // No outgoing link is reported as an unconnected outlet, and null tells callers to stop.
      if ( outFallLink.Count == 0 )
      {
        Messages.Add( new CalculationUserNotification ( (int) UserNotificationSource.HandHHydraulicNetwork, NotificationLevel.Error,
          MessageKeys.PondOutletsNotFullyConnected.ToString(),
          "HydraulicsValidationSource",
          pondID, string.Empty, ActiveScenarioID ) );
        return null;
      }
      // The link type always comes from the first link, even when several links leave the outlet.
      return new OutletStructureTopologyData( true, false, GetOutletStructureNodeForPondID( pondID ), 0,
        upstreamNode, (DomainElementType) DomainDataSet.DomainElementTypeID( outFallLink[0] ), pondID, domainElementID, downstreamNode );
    }

    /// <summary>
    /// Function will search elements of a specific domain element type for an outlet node
    /// </summary>
    /// <param name="pondID"></param>
    /// <returns>The element ID of the outlet node0</returns>
    private int GetOutletStructureNodeForPondID( int pondID )
    {
      // Returns the first active outlet structure whose upstream pond is pondID, or 0 if none
      // matches.
      int pondOutletStructureNodeID = GetOutletStructureNodeForPondIDImpl( pondID, (int)DomainElementType.PondOutletStructureElementManager );

      if ( pondOutletStructureNodeID > 0 )
      {
        return pondOutletStructureNodeID;
      }
      return GetOutletStructureNodeForPondIDImpl( pondID, (int)DomainElementType.PondOutletStructureElementManager );
    }

    /// <summary>
    /// The search keeps only elements of the given type whose active-topology flag is true and
    /// whose upstream pond ID equals pondID.
    /// </summary>
    private int GetOutletStructureNodeForPondIDImpl( int pondID, int pondOutletDomainElementType )    
    {
      IDomainElementManager pondDEM = DomainDataSet.DomainElementManager( pondOutletDomainElementType );

      FilterContextCollection isActiveTopologyFilters = new FilterContextCollection();

      IField isActiveTopologyField = pondDEM.DomainElementField( "HMIActiveTopologyIsActive", "HMIActiveTopology" );
      IField pondIDField = pondDEM.DomainElementField( "Physical_UpstreamPondID", "Physical" );

      isActiveTopologyFilters.Add( isActiveTopologyField, ComparisonOperator.EqualTo, true );
      isActiveTopologyFilters.Add( pondIDField, ComparisonOperator.EqualTo, pondID );

      HmIDCollection pondOutletIDs = null;
      int pondOutletStructureNodeID = 0;
      try
      {
        // With no sort context, the "first" ID when several outlets match is whichever the element
        // manager returns first.
        pondOutletIDs = (HmIDCollection)pondDEM.SelectElementIDs( new SortContextCollection(), isActiveTopologyFilters );
        if ( pondOutletIDs.Count > 0 )
        {
          pondOutletStructureNodeID = pondOutletIDs[0];
        }
      }
      finally
      {
        // The ID collection is disposed even if the selection throws; the chosen ID is copied out
        // before disposal.
        DisposeLibrary.SafeDispose( ref pondOutletIDs );
      }
      return pondOutletStructureNodeID;
    }

    /// <summary>
    /// Fills ratingCurve with the composite rating of the outlet's referenced structure; an outlet
    /// with no structure gets zero-length elevation and flow arrays.
    /// </summary>
    private void ReadOutletRatingCurveResults( StormSewerHHResultDataConnection rdc, IOutletRatingCurve ratingCurve, int pondOutletStructureNoeID, int scenarioID )
    {
      int nodeNumericTypeID = DomainDataSet.DomainElementTypeID( pondOutletStructureNoeID );
      int structureNodeID   = 0;
      // For a node of any other type, structureNodeID stays 0, which leads to the empty-curve
      // branch below.
      if ( nodeNumericTypeID == (int) DomainElementType.PondOutletStructureElementManager )
      {
        IDomainElementManager pondDEM                   = DomainDataSet.DomainElementManager( (int) DomainElementType.PondOutletStructureElementManager );
        ReferenceField structureReferenceField          = new ReferenceField( pondDEM.DomainElementField( "PondCompositeOutletType_CompositeOutletStrucuteID", "Physical" ) as IEditField );
        structureNodeID                                 = (int)structureReferenceField.GetValue( pondOutletStructureNoeID );
      }

      if ( structureNodeID == 0 )
      {
        ( (OutletRatingCurve) ratingCurve ).Elevation        = new double[0];
        ( (OutletRatingCurve) ratingCurve ).Flow             = new double[0];
        return;
      }

      // The composite structure's results are stored in a file named by its own ID in both
      // positions.
      string resultFilePath               = rdc.ResultFilename( structureNodeID, structureNodeID );
      IHHResultsFileReader reader         = new HHResultsFileReader( resultFilePath, DomainDataSet );
      try
      {
        if ( reader.Open() )
        {
          IOutletStructureFileSectionReader sectionReader     = reader.GetSectionOfType( OutputSectionType.OutletStructures ) as IOutletStructureFileSectionReader;
          // Only the first rating table returned is used. If the file does not open or no tables
          // are returned, ratingCurve keeps the contents it came in with.
          IList<IOutletStructureRatingTable> outletRatingTable = sectionReader.ReadCompositeRatingTable( structureNodeID );

          if( outletRatingTable.Count > 0 )
          {
            ( (OutletRatingCurve) ratingCurve ).Elevation        = new double[outletRatingTable[0].RatingCurve.Count];
            ( (OutletRatingCurve) ratingCurve ).Flow             = new double[outletRatingTable[0].RatingCurve.Count];

            // Elevation and flow are copied row by row, so Elevation[i] and Flow[i] always
            // describe the same rating point.
            for( int i = 0; i < outletRatingTable[0].RatingCurve.Count; i++ )
            {
              ratingCurve.Elevation[i] = outletRatingTable[0].RatingCurve[i].PondWaterSurfaceElevation;
              ratingCurve.Flow[i]      = outletRatingTable[0].RatingCurve[i].Flow;
            }
          }
        }
      }
      finally
      {
        reader.Close();
      }
    }

    /// <summary>
    /// Builds one Point per rating row, with elevation as the first coordinate and flow as the
    /// second; Flow must be at least as long as Elevation.
    /// </summary>
    private IList ToPoints( IOutletRatingCurve ratingCurve )
    {
      IList points = new ArrayList( ratingCurve.Elevation.Length );

      for ( int i = 0; i < ratingCurve.Elevation.Length; i++ )
      {
        Point p = new Point( ratingCurve.Elevation[i], ratingCurve.Flow[i] );

        points.Add( p );
      }
      return points;
    }


    /// <summary>
    /// Computes volume in cubic feet at an elevation from the pond's elevation-area table, after
    /// checking that the table has rows and is sorted by elevation.
    /// </summary>
    private double GetElevationAreaVolumeAt( int pondID, double elevation )
    {
      Syrofen.Hydraulics.VolumeElements.ElevationArea elevationArea = new Syrofen.Hydraulics.VolumeElements.ElevationArea();

      IDomainElementManager pondDEM              = DomainDataSet.DomainElementManager( (int) DomainElementType.PondElementManager );
      IField dataTypeField                       = pondDEM.DomainElementField( "ElevationAreaListItem", "Physical" );
      ICollectionFieldListManager mgr            = (ICollectionFieldListManager) dataTypeField.GetValue( pondID );

      List<IUserNotification> errors = new List< IUserNotification>();
      IUserNotification message = null;
      IUnitizedField elevationField = mgr.Field( "ElevationAreaListItem_PondElevation" ) as IUnitizedField;

      // An empty table and an unsorted table are both collected before throwing, so the user sees
      // every problem at once.
      if ( mgr.Count == 0 )
      {
        message = new CalculationUserNotification( (int)UserNotificationSource.LoadingHydrographsHhp, NotificationLevel.Error, "TableNoItems", "PreCalculationSource", pondID, String.Empty, ActiveScenarioID,
          new object[] {0, dataTypeField.Label.ToLowerInvariant() }, new Unit[] { Unit.None, Unit.None }, new String[2], -1 );
        errors.Add( message );
      }
      if ( !CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder( mgr, elevationField, null ) )
      {
        message = new CalculationUserNotification( (int)UserNotificationSource.LoadingHydrographsHhp, NotificationLevel.Error, "TableNotSorted", "PreCalculationSource", pondID, String.Empty, ActiveScenarioID,
          new object[] { elevationField.Label.ToLowerInvariant() }, new Unit[] { Unit.None }, new String[1], -1 );
        errors.Add( message );
      }

        // Any collected error aborts the calculation as a fatal engine error carrying all the
        // notifications.
        if( errors.Count > 0 )
        {
          throw new EngineFatalErrorException( errors.ToArray() );
        }
      IUnitizedField areaField                   = mgr.Field( "ElevationAreaListItem_PondArea" ) as IUnitizedField;
      IUnitizedField void_SpaceField             = mgr.Field( "ElevationAreaListItem_VoidSpace" ) as IUnitizedField;

      // Values are read in feet, acres and percent void space, the same units GetVolumeResultsFor
      // uses for elevation-area ponds.
      elevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      areaField.WorkingUnitIndex      = UnitConversionManager.UnitIndex.Acres;
      void_SpaceField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

      for( int i = 0; i < mgr.Count; i++ )
      {
        elevationArea.AddPoint( elevationField.GetDoubleValue( i ), areaField.GetDoubleValue( i ), void_SpaceField.GetDoubleValue( i ) );
      }

      // The volume is interpolated from the table points just added by ElevationArea.
      return elevationArea.ComputeStorageVolumeInCubicFeetForElevation( elevation );
    }

    /// <summary>
    /// Same checks as GetElevationAreaVolumeAt, but on the pond's elevation-volume table.
    /// </summary>
    private double GetElevationVolumeAt( int pondID, double elevation )
    {
      Syrofen.Hydraulics.VolumeElements.ElevationVolume elevationVolume = new Syrofen.Hydraulics.VolumeElements.ElevationVolume();

      IDomainElementManager pondDEM              = DomainDataSet.DomainElementManager( (int) DomainElementType.PondElementManager );
      IField dataTypeField                       = pondDEM.DomainElementField( "ElevationVolumeListItem", "Physical" );
      ICollectionFieldListManager mgr            = (ICollectionFieldListManager) dataTypeField.GetValue( pondID );

      List<IUserNotification> errors = new List< IUserNotification>();
      IUserNotification message = null;

      IUnitizedField elevationField = mgr.Field( "ElevationVolumeListItem_PondElevation" ) as IUnitizedField;
      
      // An empty table is reported with the key "TableNoItem" and the value 1 as its first
      // argument, and errors are collected before any throw.
      if ( mgr.Count == 0 )
      {
        message = new CalculationUserNotification( (int)UserNotificationSource.LoadingHydrographsHhp, NotificationLevel.Error, "TableNoItem", "PreCalculationSource", pondID, String.Empty, ActiveScenarioID,
          new object[] {1, dataTypeField.Label.ToLowerInvariant() }, new Unit[] { Unit.None, Unit.None }, new String[2], -1 );
        errors.Add( message );
      }
      if ( !CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder( mgr, elevationField, null ) )
      {
        message = new CalculationUserNotification( (int)UserNotificationSource.LoadingHydrographsHhp, NotificationLevel.Error, "TableNotSorted", "PreCalculationSource", pondID, String.Empty, ActiveScenarioID,
          new object[] { elevationField.Label.ToLowerInvariant() }, new Unit[] { Unit.None }, new String[1], -1 );
        errors.Add( message );
      }

      if ( errors.Count > 0 )
      {
        throw new EngineFatalErrorException( errors.ToArray() );
      }
      
      IUnitizedField volumeField                 = mgr.Field( "ElevationVolumeListItem_PondVolume" ) as IUnitizedField;
      IUnitizedField void_SpaceField             = mgr.Field( "ElevationVolumeListItem_VoidSpace" ) as IUnitizedField;

      elevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      // In this method the table volumes are read in acre-feet before being added to the
      // ElevationVolume.
      volumeField.WorkingUnitIndex    = UnitConversionManager.UnitIndex.AcreFeet;
      void_SpaceField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

      for ( int i = 0; i < mgr.Count; i++ )
      {
        elevationVolume.AddPoint( elevationField.GetDoubleValue( i ), volumeField.GetDoubleValue( i ), void_SpaceField.GetDoubleValue( i ) );
      }

      return elevationVolume.ComputeStorageVolumeInCubicFeetForElevation( elevation );    
    }


    /// <summary>
    /// Checks the pond's volume-function maximum depth, coefficient and constant; it returns true
    /// only when all three are greater than 0, and otherwise throws.
    /// </summary>
    private bool ValidateVolumeFunction( int ID )
    {
      List<IUserNotification> errors = new List< IUserNotification>();

      IUnitizedField maxDepthField = DomainDataSet.FieldManager.DomainElementField( "VolumeFunctionType_PondMaxDepth", "Physical", "Pond" ) as IUnitizedField;
      maxDepthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

      IUserNotification message = null;

      // Depth is read in feet, and a value of 0 counts as invalid, as does any negative value.
      if ( maxDepthField.GetDoubleValue( ID ) <= 0 )
      {
        message = new CalculationUserNotification( (int)UserNotificationSource.LoadingHydrographsHhp, NotificationLevel.Error, "VolumeFunctionInvertInvalid", "HydraulicsValidationSource", ID, String.Empty, ActiveScenarioID, 
          new object[] { maxDepthField.GetDoubleValue( ID ), 0.0 }, new Unit[] { Unit.Feet, Unit.Feet}, new string[] { ( (IDomainField) maxDepthField ).FieldType.NumericFormatterName, ( (IDomainField) maxDepthField ).FieldType.NumericFormatterName }, -1 );
        errors.Add( message );
      }


      // The coefficient and constant are read without setting a working unit and reported as
      // unitless.
      IUnitizedField cofefQField = DomainDataSet.FieldManager.DomainElementField( "VolumeFunctionType_PondCoeff", "Physical", "Pond" ) as IUnitizedField;
      IUnitizedField cofefPField = DomainDataSet.FieldManager.DomainElementField( "VolumeFunctionType_PondConstant", "Physical", "Pond" ) as IUnitizedField;
     
      if ( cofefQField.GetDoubleValue( ID ) <= 0 )
      {
        message = new CalculationUserNotification( (int)UserNotificationSource.LoadingHydrographsHhp, NotificationLevel.Error, "VolumeFunctionCoeffAInvalid", "HydraulicsValidationSource", ID, String.Empty, ActiveScenarioID, 
          new object[] { cofefQField.GetDoubleValue( ID ), 0.0 }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { ( (IDomainField) cofefQField ).FieldType.NumericFormatterName, ( (IDomainField) cofefQField ).FieldType.NumericFormatterName }, -1 );
        errors.Add( message );
      }
      if ( cofefPField.GetDoubleValue( ID ) <= 0 )
      {
        message = new CalculationUserNotification( (int)UserNotificationSource.LoadingHydrographsHhp, NotificationLevel.Error, "VolumeFunctionCoeffCInvalid", "HydraulicsValidationSource", ID, String.Empty, ActiveScenarioID, 
          new object[] { cofefPField.GetDoubleValue( ID ), 0.0 }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { ( (IDomainField) cofefPField ).FieldType.NumericFormatterName, ( (IDomainField) cofefPField ).FieldType.NumericFormatterName }, -1 );
        errors.Add( message );
      }

      // All failed checks are thrown together in one fatal error, so the return below is reached
      // only when every value is valid.
      if ( errors.Count > 0 )
      {
        throw new EngineFatalErrorException( errors.ToArray() );
      }

      return true;
    }

    /// <summary>
    /// Validates the pond's pipe geometry in feet and then computes the stored volume at the
    /// elevation with PipeVolume.
    /// </summary>
    private double GetPipeVolumeAt( int pondID, double elevation )
    {
      IDomainElementManager pondDEM    = DomainDataSet.DomainElementManager( (int) DomainElementType.PondElementManager );
      IUnitizedField upstreamElevation = pondDEM.DomainElementField( "PipeVolumeType_UpstreamInvert", "Physical" ) as IUnitizedField;
      IUnitizedField downStreamElevation= pondDEM.DomainElementField( "PipeVolumeType_DownstreamInvert", "Physical" ) as IUnitizedField;
      IUnitizedField pipeDiameter      = pondDEM.DomainElementField( "PipeVolumeType_PipeDiameter", "Physical" ) as IUnitizedField;
      IUnitizedField pipeLength        = pondDEM.DomainElementField( "PipeVolumeType_Length", "Physical" ) as IUnitizedField;

      // Fixing all four fields to feet means the checks and the final computation use one unit
      // whatever the user's display units are.
      upstreamElevation.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      downStreamElevation.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      pipeDiameter.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      pipeLength.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

      double upstream   = upstreamElevation.GetDoubleValue( pondID );
      double downstream = downStreamElevation.GetDoubleValue( pondID );
      double diameter   = pipeDiameter.GetDoubleValue( pondID );
      double length     = pipeLength.GetDoubleValue( pondID );


      IUserNotification message = null;
      List< IUserNotification> errors = new List< IUserNotification>( 3 );

      // A pipe may be level (equal inverts) but may not rise from upstream to downstream.
      if ( upstream < downstream )
      {
        message = new CalculationUserNotification( (int)UserNotificationSource.LoadingHydrographsHhp, NotificationLevel.Error, "PondUpstreamInvertLessDownstreamInvert", "PreCalculationSource", pondID, String.Empty, ActiveScenarioID, 
          new object[] { upstream, downstream }, new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "elevation", "elevation" }, -1 );
        errors.Add ( message );
      }
      // The length must be at least the drop between inverts, less a tolerance of 0.00044. With
      // inverts 105 and 100, a length of 4.9996 passes and 4.999 fails.
      if ( length < upstream - downstream - 0.00044 )
      {
        message = new CalculationUserNotification( (int)UserNotificationSource.LoadingHydrographsHhp, NotificationLevel.Error, "PondLengthLessDifferenceUpstreamDownstreamInverts", "PreCalculationSource", pondID, String.Empty, ActiveScenarioID, 
          new object[] { length, upstream - downstream - 0.00044 }, new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "length", "length" }, -1 );
        errors.Add ( message );
      }
      // A diameter of 0 or less is rejected.
      if ( diameter <= 0 )
      {
        message = new CalculationUserNotification( (int)UserNotificationSource.LoadingHydrographsHhp, NotificationLevel.Error, "PondDiameterInvalid", "PreCalculationSource", pondID, String.Empty, ActiveScenarioID, 
          new object[] { diameter, 0.0 }, new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "diameter", "diameter" }, -1 );
        errors.Add ( message );
      }

      // Every failed check is reported together in one fatal error before any volume is computed.
      if ( errors.Count > 0 )
      {
        throw new EngineFatalErrorException( errors.ToArray() );
      }

      // The field values are read again here in feet, so they are the same numbers that were just
      // checked.
      return new PipeVolume().ComputeVolumeAt( elevation, upstreamElevation.GetDoubleValue( pondID ), downStreamElevation.GetDoubleValue( pondID ), pipeDiameter.GetDoubleValue( pondID ), pipeLength.GetDoubleValue( pondID ) );
    }

    #endregion Private Mehods

    #region Private Properties

    /// <summary>
    /// Returns the data set given to the constructor; every lookup in this class goes through it.
    /// </summary>
    private IDomainDataSet DomainDataSet
    {
      get
      {
        return m_domainDataSet;
      }
    }

    /// <summary>
    /// Contain the Rating Curves Calculation Results, Elevation and Volume data.
    /// </summary>
    private IDictionary<int, IList> RatingCurveResults
    {
      // Created on first use; it holds one rating-curve entry per pond for the life of the
      // instance, and null entries are allowed.
      get
      {
        if ( m_ratingCurve == null )
        {
          m_ratingCurve = new Dictionary<int, IList>();
        }
        return m_ratingCurve;
      }
    }

    /// <summary>
    /// Read from the engine input each time, so every call uses the engine input's current active
    /// scenario.
    /// </summary>
    private int ActiveScenarioID
    {
      get
      {
        return m_engineInput.ActiveScenario; 
      }
    }

    /// <summary>
    /// Contains the UI results for the model to be routed
    /// </summary>
    private IDictionary<int, Syrofen.Hydraulics.VolumeElements.VolumeComponent> VolumeResults { get; set; }
    
    #endregion

    /// <summary>
    /// Messages collected while validating and calculating.
    /// </summary>
    public List<IUserNotification> Messages
    {
      // Created on first access and shared by all methods; nothing in this class removes entries.
      get
      {
        if ( m_listMessages == null )
        {
          m_listMessages = new List<IUserNotification>();
        }
        return m_listMessages;
      }
    }
  }
}
