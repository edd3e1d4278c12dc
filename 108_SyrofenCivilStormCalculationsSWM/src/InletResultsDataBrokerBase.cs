/*
 * Base for inlet result brokers that dispatches GetValue and GetValuesOverTime to two-node or
 * one-node abstract methods when the main reader is open and the element is a mapped node.
 * Subclasses also get shared helpers: the scenario's routing method, the efficiency gate, the
 * split of a catch basin ID into outlet and surface node IDs, a surface node's total inflow and
 * two lazily built gutter solvers. The constructor resolves every field handle once.
 * CanComputeEfficiency then switches the active alternative on the shared alternative fields
 * before each read, so those fields carry the last scenario checked.
 */
using System;
using SupportInletTypeEnum = Syrofen.Calculations.Dynamic.InputCreator.SupportInletTypeEnum;
using InletLocationEnum = Syrofen.Domain.StormSewer.InletLocation;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Calculations.SWMM5;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain.ModelingObjects;


using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Data broker base class for inlet results, this class provides insulation to the SWMM solver for type specific
    /// data (type specific with respect to one node vs. two node).
    /// </summary>
    public abstract class InletResultsDataBrokerBase : SWMMResultRecordDataBrokerBase
    {
        #region DataMembers(s)

        /// <summary>
        /// Both solvers start null and are built the first time their property is read.
        /// </summary>
        private GutterResultSolver _GutterResultSolver;
        private GutterResultSolverFromDepth _GutterResultSolverFromDepth;
        /// <summary>
        /// Holds the SwmmRoutingMethod calculation option; GetCurrentRoutingMethod reads it by
        /// calculation options ID.
        /// </summary>
        private Support.Support.IField _SwmmRoutingMethodField;

        /// <summary>
        /// These are physical-alternative fields read per catch basin in CanComputeEfficiency.
        /// Their ActiveAlternativeID is overwritten on each call, so a read depends on the scenario
        /// passed there last.
        /// </summary>
        private IAlternativeField _InletTypeField;
        private IAlternativeField _CatalogInletType_InletIDField;
        /// <summary>
        /// This is a support-element field keyed by catalog inlet ID rather than by catch basin ID.
        /// It is not an alternative field, so no active alternative is set on it.
        /// </summary>
        private Syrofen.Support.Support.IField _CatalogInletTypeField;
        private IAlternativeField _InletLocationField;

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Handles results retrieval for two node inlets
        /// </summary>
        protected abstract double TwoNodeGetValue( int cbID, int scenarioID, string fieldTypeName, int timeStep, SWMMResultReader reader );

        /// <summary>
        /// Handles results retrieval for one node inlets
        /// </summary>
        protected abstract double OneNodeGetValue( int cbID, int scenarioID, string fieldTypeName, int timeStep, SWMMResultReader reader );

        /// <summary>
        /// Gets the values for the given inlet and scenario over time
        /// </summary>
        /// <param name="cbID">Catch basin ID, this ID maps to either a either node or a link depending on the 
        /// type of results file read in</param>
        protected abstract double[] TwoNodeGetValuesOverTime( int cbID, int scenarioID, string fieldTypeName, SWMMResultReader reader );

        /// <summary>
        /// Gets the values over time for the given one node inlet ID for the given scenario
        /// </summary>
        protected abstract double[] OneNodeGetValuesOverTime( int elementID, int scenarioID, string fieldTypeName, SWMMResultReader reader );

        #endregion

        /// <summary>
        /// Resolves all field handles once, so the per-value methods do no lookups by name. The
        /// casts to IAlternativeField require the field manager to return that interface for these
        /// three names.
        /// </summary>
        public InletResultsDataBrokerBase( SWMMResultDataConnection resultDataConnection, string resultRecordName )
            : base( resultDataConnection, resultRecordName )
        {
            _SwmmRoutingMethodField = resultDataConnection.DomainDataSet.ScenarioManager
                .CalculationOptionsManager( "IxsalioProductEngine" )
                .CalculationOptionsField( "SwmmRoutingMethod" );

            // Alternative fields are read with the scenario's physical alternative made
            // active first. CanComputeEfficiency does this before every read.
            _InletLocationField = (IAlternativeField)resultDataConnection.DomainDataSet.FieldManager
                .AlternativeField( "InletLocation", (int)AlternativeType.PhysicalAlternative, 
                (int)DomainElementType.CatchBasinElementManager, 0 );

            _InletTypeField = (IAlternativeField)resultDataConnection.DomainDataSet.FieldManager
                .AlternativeField( "InletType", (int)AlternativeType.PhysicalAlternative,
                (int)DomainElementType.CatchBasinElementManager, 0 );

            _CatalogInletType_InletIDField = (IAlternativeField)resultDataConnection.DomainDataSet.FieldManager
                .AlternativeField( "CatalogInletType_InletID", 
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.CatchBasinElementManager, 0 );

            // Reads the inlet type of a catalog inlet support element, given the catalog inlet ID
            // stored on the catch basin.
            _CatalogInletTypeField = resultDataConnection.DomainDataSet
                .SupportElementManager( (int)SupportElementType.InletElementManager )
                .SupportElementField( "InletType" );
        }

        #region SWMMResultRecordDataBrokerBase Members

        /// <summary>
        /// Retrieves the value for an inlet node or link, using the two node retrieval when the inlet
        /// is mapped to both a link and a surface node, otherwise the one node retrieval.
        /// </summary>
        public override object GetValue( int elementID, int scenarioID, 
            string fieldTypeName, int timeStep )
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader( 
                scenarioID );

            // An element that is not a mapped node yields NaN here, even when it is a mapped link.
            if ( reader.IsOpen() && SWMMResultDataConnection.IsMappedNode( elementID, scenarioID )  )
            {
                if ( IsTwoNode( elementID, scenarioID ) )
                {
                    return TwoNodeGetValue( elementID, scenarioID,
                        fieldTypeName, timeStep, reader );
                }
                else
                {
                    return OneNodeGetValue( elementID, scenarioID,
                        fieldTypeName, timeStep, reader );
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// Works in two steps: the scenario gives its IxsalioProductEngine calculation options ID,
        /// then that ID gives the stored SwmmRoutingMethod value, which is unboxed as int and cast
        /// to the enum.
        /// </summary>
        protected CivilStormDynamicEngine_SwmmRoutingMethodEnum GetCurrentRoutingMethod( int scenarioID )
        {
            
            int calcOptionID = GetCalcOptionIDForScenarioID(scenarioID);
            int swmmRoutingMethodInt = (int)_SwmmRoutingMethodField.GetValue(calcOptionID);
            return ( CivilStormDynamicEngine_SwmmRoutingMethodEnum )swmmRoutingMethodInt;
        }

        private int GetCalcOptionIDForScenarioID(int scenarioID)
        {
            // Casts the scenario manager element to IScenario and returns the ID of its
            // IxsalioProductEngine calculation options.
            IScenario scenario = (IScenario)this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            return scenario.CalculationOptionsID("IxsalioProductEngine");
        }

        /// <summary>
        /// Gets the values over time for the catch basin/ inlet node.
        /// </summary>
        public override Array GetValuesOverTime( int elementID, int scenarioID,
            string fieldTypeName )
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(
                scenarioID );

            if ( reader.IsOpen() && SWMMResultDataConnection.IsMappedNode( elementID, scenarioID ) )
            {
                if ( IsTwoNode( elementID, scenarioID ) )
                {
                    return TwoNodeGetValuesOverTime( elementID, scenarioID, 
                        fieldTypeName, reader );
                }
                else
                {
                    return OneNodeGetValuesOverTime( elementID, scenarioID,
                        fieldTypeName, reader );
                }
            }

            // A closed reader or an unmapped element gives NaNDoubleArray for the scenario instead
            // of a series.
            return NaNDoubleArray( scenarioID );
        }

        /// <summary>
        /// Two-node means the ID is a mapped link and its negation is a mapped node: ID 42 needs
        /// link 42 and node -42.
        /// </summary>
        protected bool IsTwoNode( int elementID, int scenarioID )
        {
            return ( SWMMResultDataConnection.IsMappedLink( elementID, scenarioID )
                && SWMMResultDataConnection.IsMappedNode( -elementID, 
                scenarioID ) );
        }

        /// <summary>
        /// Sets the scenario's physical alternative on the three inlet fields, then reads by the
        /// absolute ID, so a negative surface node ID resolves to the catch basin itself. Returns
        /// true when the inlet location is Node. It returns false only for a custom inlet whose
        /// catalog ID is set and whose catalog inlet type is neither Sag_DOT nor Sag_IDOT; every
        /// other case returns true, including a null catalog ID.
        /// </summary>
        protected bool CanComputeEfficiency( int scenarioID, int surfaceNodeID )
        {
            int modelConfigAlternativeID = GetAlternativeIDFromScenarioID( scenarioID,
                 AlternativeType.PhysicalAlternative );

            _InletTypeField.ActiveAlternativeID = modelConfigAlternativeID;
            _InletLocationField.ActiveAlternativeID = modelConfigAlternativeID;
            _CatalogInletType_InletIDField.ActiveAlternativeID = modelConfigAlternativeID;

            surfaceNodeID = Math.Abs( surfaceNodeID );
            InletLocationEnum inletLocation = (InletLocationEnum)_InletLocationField.GetValue( surfaceNodeID );
            if ( inletLocation == InletLocationEnum.Node )
            {
                return true;
            }

            InletTypeEnum inletType = (InletTypeEnum)_InletTypeField.GetValue( surfaceNodeID );
            if ( inletType == InletTypeEnum.CustomInlet )
            {
                object objCatalogInletID = _CatalogInletType_InletIDField.GetValue( surfaceNodeID );
                if ( objCatalogInletID != null )
                {
                    int catalogInletID = (int)objCatalogInletID;
                    SupportInletTypeEnum catalogInletType =
                        (SupportInletTypeEnum)_CatalogInletTypeField.GetValue( catalogInletID );
                    bool hasAssumedEfficiency = catalogInletType
                        == SupportInletTypeEnum.Sag_DOT || 
                        catalogInletType == SupportInletTypeEnum.Sag_IDOT;
                    return hasAssumedEfficiency;
                }
            }

            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Two-node split: catch basin 42 gives outlet link 42 and surface node -42, the same pair
        /// IsTwoNode checks.
        /// </summary>
        protected void GetElementIDsFromCatchBasinID( 
            int catchBasinID, out int outletID, out int surfaceNodeID )
        {
            // catch basin ID = conduit ID in the two node case
            outletID = catchBasinID;
            surfaceNodeID = -catchBasinID;
        }

        /// <summary>
        /// Maps the surface node to its index for the scenario and reads all node values at that
        /// step. Only the value bound to totalInflow, the fifth out argument, is kept; the rest are
        /// discarded.
        /// </summary>
        protected double GetTotalInflow( SWMMResultReader reader, int surfaceNodeID, int scenarioID, int timeStepIndex )
        {
            float elev, initDepth, finalDepth, tricnflow, totalInflow, discharge;
            float[] inflows;


            int nodeIndex = SWMMResultDataConnection.NodeIndex(surfaceNodeID, scenarioID);

            reader.DynamicResults.NodeResult.GetValues( nodeIndex, timeStepIndex,
                out elev, out initDepth, out finalDepth, out discharge, out totalInflow, out tricnflow, out inflows );

            return totalInflow;
        }

        #endregion

        #region Data/ field broker members

        /// <summary>
        /// Built from the domain data set on first access and reused afterwards; nothing here
        /// resets it.
        /// </summary>
        internal GutterResultSolver GutterResultSolver
        {
            get
            {
                if ( _GutterResultSolver == null )
                {
                    _GutterResultSolver = new GutterResultSolver( ResultDataConnection.DomainDataSet );
                }

                return _GutterResultSolver;
            }
        }

        /// <summary>
        /// Built on first access and then reused in the same way as GutterResultSolver.
        /// </summary>
        internal GutterResultSolverFromDepth GutterResultSolverFromDepth
        {
            get
            {
                if ( _GutterResultSolverFromDepth == null )
                {
                    _GutterResultSolverFromDepth = new GutterResultSolverFromDepth( ResultDataConnection.DomainDataSet );
                }

                return _GutterResultSolverFromDepth;
            }
        }
        #endregion
    }
}
