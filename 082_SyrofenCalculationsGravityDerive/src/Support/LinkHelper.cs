/*
 * Computes gravity-link geometry under the alternatives of a scenario: the start and stop inverts,
 * the length used for slope, and the slope itself. Inverts come either from the link's own
 * physical fields or, when the link is set to follow a node, from a NodeHelper chosen by that
 * node's domain type. Length is either a user value, a scaled plan length or a 3D length, and the
 * last two are rounded by a data-set setting. Subclasses supply the link type whose physical
 * fields are registered, plus the rise and full-flow area of the section.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support;
using ConduitShapeType = Syrofen.Framework.Support.ConduitShapeType;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.GravityDerived.Support
{
    public abstract class LinkHelper : DomainElementHelper
    {
        protected abstract DomainElementType LinkType
        {
            get;
        }

        Dictionary<DomainElementType, NodeHelper> _nodeHelpers = new Dictionary<DomainElementType, NodeHelper>();

        private IField _Use3dLengthField;
        private IUnitizedField _RoundingValueField;

        public LinkHelper(IDomainDataSet dataSet)
            : base(dataSet)
        {
            // Calls the virtual InitializeFields, so a subclass override runs before the subclass
            // constructor body and can rely only on constants such as LinkType.
            InitializeFields();
        }

        protected override void InitializeFields()
        {
            // Topology and geometry fields are registered for every link; the physical ones are
            // registered under the subclass's LinkType.
            AddField( "HMITopologyStartNodeID", 
                AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.BaseLinkElementManager ); 
            AddField( "HMITopologyStopNodeID", 
                AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.BaseLinkElementManager ); 
            AddField( "HMIGeometryScaledLength", 
                AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.BaseLinkElementManager );
            AddField( "HMIGeometry",
                    AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.BaseLinkElementManager );
            AddField( "Physical_UpstreamInvert", AlternativeType.PhysicalAlternative, LinkType );
            AddField( "Physical_DownstreamInvert", AlternativeType.PhysicalAlternative, LinkType );
            AddField( "Physical_SetInvertToUpstream", AlternativeType.PhysicalAlternative, LinkType );
            AddField( "Physical_SetInvertToDownstream", AlternativeType.PhysicalAlternative, LinkType );
            AddField( "Physical_IsUserDefinedLength", AlternativeType.PhysicalAlternative, LinkType );
            AddField( "Physical_UserDefinedLength", AlternativeType.PhysicalAlternative, LinkType );

            // Both settings are data-set-wide and are read with DataSet.Id as the element ID.
            _RoundingValueField = (IUnitizedField)DataSet.FieldManager.DomainDataSetField( "HmRoundToNearest" );
            _Use3dLengthField = DataSet.FieldManager.DomainDataSetField( "HmUse3DLength" );
        }

        public void GetBoundingInverts(int elementID, out double startInvert, out double stopInvert )
        {
            // Resolves the active scenario's alternatives and delegates to the protected overload.
            IScenario activeScenario = (Syrofen.Domain.IScenario)DataSet.ScenarioManager.Element( DataSet.ScenarioManager.ActiveScenarioID );
            int topologyAltId = activeScenario.AlternativeID( (int)AlternativeType.HMIDataSetTopologyAlternative );
            int physicalAltId = activeScenario.AlternativeID( (int)AlternativeType.PhysicalAlternative );
            int geometryAltId = activeScenario.AlternativeID( (int)AlternativeType.HmiDataSetGeometryAlternative );
            GetBoundingInverts( elementID, physicalAltId, topologyAltId, out startInvert, out stopInvert );
        }

        public virtual double GetSlope(int elementID, int scenarioID)
        {
            IScenario scenario = (IScenario)DataSet.ScenarioManager.Element( scenarioID );
            int topologyAltId = scenario.AlternativeID( (int)AlternativeType.HMIDataSetTopologyAlternative );
            int physicalAltId = scenario.AlternativeID( (int)AlternativeType.PhysicalAlternative );
            int geometryAltId = scenario.AlternativeID( (int)AlternativeType.HmiDataSetGeometryAlternative );

            // A conduit whose shape is the virtual type has no slope, so NaN is returned before
            // any invert or length is read.
            if( IsVirtualLink( elementID ) ) return double.NaN;

            double startInvert, stopInvert;
            GetBoundingInverts( elementID, physicalAltId, topologyAltId, out startInvert, out stopInvert );

            double length = GetUnifiedLength( elementID, geometryAltId, physicalAltId, topologyAltId );
            // Zero length would divide by zero, so any length within 1e-9 of zero yields NaN.
            if(MathLibrary.EqualsWithinAbsoluteTolerance(length, 0, 1e-9) )
                return double.NaN;        

            // The result is positive when the start is higher. Example: inverts 100.0 and 99.0
            // over a length of 50 give (100 − 99) / 50 = 0.02; IsReversed returning −1 flips the
            // sign.
            return (IsReversed( elementID ) * (startInvert - stopInvert) / length);
        }

        /// <summary>
        /// A user-defined length wins and is returned unrounded. Otherwise the data-set switch
        /// chooses between the 3D length and the scaled plan length, and the chosen length is then
        /// rounded.
        /// </summary>
        public virtual double GetUnifiedLength(int elementID, int geomID, int physID, int topoID)
        {
            double length;
            if( IsUserDefinedLength( elementID, physID ) )
                return (double)GetValue( elementID, "Physical_UserDefinedLength", physID );

            if( GetUse3dLength() )
            {
                length = Get3dLength( elementID, geomID, physID, topoID );
            }
            else
            {
                length = (double)GetValue( elementID, "HMIGeometryScaledLength", geomID );
            }

            // Sets the working unit before reading, so the rounding value is returned in that
            // unit.
            _RoundingValueField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)63;
            double roundingValue = (double)_RoundingValueField.GetValue( DataSet.Id );
            // A rounding value of zero turns rounding off.
            if( roundingValue == 0 ) return length;

            // round length to the nearest multiple of the rounding value
            double numRoundValues = length / roundingValue;
            // Convert.ToInt32 rounds halves to the even integer. Example: length 12.4 with
            // rounding 0.5 gives 24.8, which rounds to 25, so the result is 12.5; length 1.25
            // gives 2.5, which rounds to 2, so the result is 1.0.
            int iNum = Convert.ToInt32( numRoundValues );
            return iNum * roundingValue;
        }

        protected virtual bool IsUserDefinedLength( int elementID, int physID )
        {
            return (bool)GetValue( elementID, "Physical_IsUserDefinedLength", physID );
        }

        /// <summary>
        /// Returns the hypotenuse of the plan polyline length and the invert drop. Example: a plan
        /// length of 40 with inverts 10 and 40 gives √(1600 + 900) = 50.
        /// </summary>
        protected double Get3dLength(int elementID, int geomID, int physID, int topoID)
        {
            GeometryPoint[] geom = (GeometryPoint[])GetValue( elementID, "HMIGeometry", geomID);

            double length = MathLibrary.CalculatePolylineLength( geom );
            double startInvert, stopInvert;
            GetBoundingInverts( elementID, physID, topoID, out startInvert, out stopInvert );
            return Math.Pow( Math.Pow( length, 2 ) + Math.Pow( (stopInvert - startInvert), 2 ), .5 );
        }

        protected bool GetUse3dLength()
        {
            return (bool)_Use3dLengthField.GetValue( DataSet.Id ); ;
        }

        /// <summary>
        /// Multiplier applied to the slope in GetSlope; the base returns 1, so the slope sign
        /// follows start minus stop.
        /// </summary>
        protected virtual int IsReversed(int elementID)
        {
            return 1;
        }

        /// <summary>
        /// Each end is handled the same way. If topology holds no node ID, the invert is 0. If
        /// GetSetInvert accepts the node, the node supplies its own invert through a NodeHelper.
        /// Otherwise the link's own invert field is read.
        /// </summary>
        protected virtual void GetBoundingInverts(int elementID, int physID, int topologyID, out double startInvert, out double stopInvert)
        {
            object upstreamNodeID = GetValue(elementID, "HMITopologyStartNodeID", topologyID);
            if (upstreamNodeID != null)
            {
                int upstreamNodeIDInt = (int)upstreamNodeID;
                // Passes the link's upstream flag field, which GetSetInvert reads only for node
                // types that let the user choose.
                bool startSetInvert = GetSetInvert( upstreamNodeIDInt, elementID, "Physical_SetInvertToUpstream", physID);
                if (startSetInvert)
                {
                    startInvert = GetBoundingNodeInvert(upstreamNodeIDInt, physID);
                }
                else
                {
                    startInvert = (double)GetValue( elementID, "Physical_UpstreamInvert", physID);
                }
            }
            else
                startInvert = 0;

            object  downstreamNodeID = GetValue(elementID, "HMITopologyStopNodeID", topologyID);
            if( downstreamNodeID != null)
            {
                int downstreamNodeIDInt = (int)downstreamNodeID;
                bool stopSetInvert = GetSetInvert( downstreamNodeIDInt, elementID, "Physical_SetInvertToDownstream", physID );
                if ( stopSetInvert )
                {
                    stopInvert = GetBoundingNodeInvert( downstreamNodeIDInt, physID );
                    // Returns right after the stop invert is set; startInvert was assigned above,
                    // so both out values are set on every path.
                    return;
                }
                else
                {
                    stopInvert = ( double )GetValue( elementID, "Physical_DownstreamInvert", physID );
                }
            }
            else
                stopInvert = 0;
        }

        /// <summary>
        /// elementID here is the node's ID; its domain type picks the helper whose GetInvert
        /// supplies the invert.
        /// </summary>
        protected double GetBoundingNodeInvert(int elementID, int physID)
        {
            DomainElementType domType = (DomainElementType)DataSet.DomainElementTypeID( elementID );
            NodeHelper nodeHelper = GetNodeHelper( domType );

            return nodeHelper.GetInvert(elementID, physID);
        }

        /// <summary>
        /// Returns the entry in _nodeHelpers when one exists for the type, otherwise the result of
        /// InitializeNodeHelper, which this method does not store.
        /// </summary>
        protected NodeHelper GetNodeHelper(DomainElementType domType)
        {
            NodeHelper nodeHelper = null;
            if (_nodeHelpers.ContainsKey(domType)) nodeHelper = _nodeHelpers[domType];
            else nodeHelper = InitializeNodeHelper(domType);
            return nodeHelper;
        }

        protected bool IsVirtualLink( int linkID )
        {
            bool isVirtual = false;
            if( DataSet.DomainElementTypeID( linkID ) == (int)DomainElementType.ConduitElementManager )
            {
                // Only conduits can be virtual; the shape is read from the conduit manager's
                // physical ConduitShape field.
                isVirtual = (ConduitShapeType.VirtualType == ( ConduitShapeType )(DataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager ).DomainElementField( "ConduitShape", "Physical" ).GetValue( linkID )));
            }

            return isVirtual;
        }

        /// <summary>
        /// There are three outcomes. Pressure junctions, Gsr and yard drains always force the node
        /// invert. The listed structure types defer to the link's flag field. Any other node type
        /// keeps the link's own invert. Every type that can return true here has a case in
        /// InitializeNodeHelper, and GetBoundingNodeInvert relies on that.
        /// </summary>
        protected bool GetSetInvert( int nodeID, int linkID, string field, int physID )
        {
            switch( (DomainElementType)DataSet.DomainElementTypeID( nodeID ) )
            {
                case DomainElementType.PressureJunctionElementManager:
                case DomainElementType.Gsr:
                case DomainElementType.YardDrain:
                    return true;

                case DomainElementType.IdahoJunctionElementManager:
                case DomainElementType.ManholeElementManager:
                case DomainElementType.OutfallElementManager:
                case DomainElementType.WetWellElementManager:
                case DomainElementType.DividingWeir:
                case DomainElementType.TapNodeElementManager:
                case DomainElementType.UserDefinedGripElement:
                    return (bool)GetValue( linkID, field, physID );

                default:
                    return false;
            }
        }

        /// <summary>
        /// Builds a helper that names the field holding the node's invert and the element type it
        /// is registered under; a type with no case yields null.
        /// </summary>
        protected virtual NodeHelper InitializeNodeHelper(DomainElementType domType)
        {
            NodeHelper nodeHelper = null;
            switch (domType)
            {
                case DomainElementType.IdahoJunctionElementManager:
                case DomainElementType.ManholeElementManager:
                case DomainElementType.OutfallElementManager:
                case DomainElementType.DividingWeir:
                    // These node types read their invert through fields registered under the base
                    // node manager.
                    nodeHelper = new BasicNodeHelper(DataSet, "Physical_InvertElevation", DomainElementType.BaseNodeElementManager);
                    break;
                case DomainElementType.UserDefinedGripElement:
                    nodeHelper = new BasicNodeHelper(DataSet, "Physical_InvertElevation", DomainElementType.UserDefinedGripElement);
                    break;
                case DomainElementType.StormInflow:
                    nodeHelper = new BasicNodeHelper(DataSet, "Physical_InvertElevation", DomainElementType.StormInflow);
                    break;
                case DomainElementType.SanitaryInflow:
                    nodeHelper = new BasicNodeHelper(DataSet, "Physical_InvertElevation", DomainElementType.StormInflow);
                    break;
                case DomainElementType.AirValveElementManager:
                    nodeHelper = new BasicNodeHelper(DataSet, "Physical_AirValveElevation", DomainElementType.AirValveElementManager);
                    break;
                case DomainElementType.PressureJunctionElementManager:
                    nodeHelper = new BasicNodeHelper(DataSet, "Physical_PressureJunctionElevation", DomainElementType.PressureJunctionElementManager);
                    break;
                case DomainElementType.Gsr:
                case DomainElementType.YardDrain:
                    nodeHelper = new BasicNodeHelper(DataSet, "Physical_InvertElevation", DomainElementType.CatchBasinElementManager);
                    break;
                case DomainElementType.WetWellElementManager:
                    // Wet wells and tap nodes do not use a plain invert field, so they have their
                    // own helpers.
                    nodeHelper = new WetWellNodeHelper( DataSet );
                    break;
                case DomainElementType.TapNodeElementManager:
                    nodeHelper = new TapNodeHelper(DataSet);
                    break;
            }
            return nodeHelper;
        }

        /// <summary>
        /// Implemented per link type; the pressure pipe computes both from its diameter.
        /// </summary>
        public abstract double GetFullFlowArea( int elementID, int physID, int scenarioID );
        public abstract double GetLinkRise( int elementID, int physID, int scenarioID );

        protected IUnitizedField RoundingValueField
        {
            get { return _RoundingValueField; }
        }

        protected IField Use3dLengthField
        {
            get { return _Use3dLengthField; }
        }
    }
}
