/*
 * Reads every control in the data set and keeps those that amount to a simple pump on/off rule.
 * Each kept control becomes a PumpData record holding the pump ID, on/off status, comparison
 * direction and a control elevation. The constructor resolves all field handles up front, and
 * CycleThroughAllControls then walks the controls one at a time. For each control the action
 * checks run before the condition checks, because the condition code finds the pump's upstream
 * node through the pump ID that the action checks store. Every check writes into the shared
 * _CurrentPumpData, so a rejected control leaves a half-filled record that is simply dropped.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
    internal class PumpControlToOnOffElevationConverter
    {
        #region Fields (9) 

        IField _DownstreamLinkField;
        IField _StartNodeField;
        IField _StopNodeField;
        IField _TankBaseElevationField;
        /// <summary>
        /// Field handles keyed by field name; GetControlValue, GetActionValue and GetConditionValue
        /// index these, so a label not registered by the Initialize methods throws
        /// KeyNotFoundException, which IsValidControl turns into a rejected control.
        /// </summary>
        Dictionary<string, IField> _ControlFields;
        Dictionary<string, IField> _ActionFields;
        Dictionary<string, IField> _ConditionFields;
        IDomainDataSet _DataSet;
        /// <summary>
        /// The control being checked; each validation step reads from and writes into it, so its
        /// contents only mean something during one iteration of CycleThroughAllControls.
        /// </summary>
        PumpData _CurrentPumpData;
        /// <summary>
        /// Maps control ID to its accepted record; entries are added and never removed, so one
        /// CycleThroughAllControls call per instance is expected, since Dictionary.Add throws on a
        /// control ID that is already present.
        /// </summary>
        Dictionary<int, PumpData> _ValidPumpControls = new Dictionary<int, PumpData>( );

        #endregion Fields 

        #region Constructors (1) 

        internal PumpControlToOnOffElevationConverter( IDomainDataSet dataSet )
        {
            _DataSet = dataSet;
            InitializeFields( );
        }

        #endregion Constructors 

        #region Methods (14) 

        // Private Methods (11) 

        private void InitializeFields()
        {
            InitializePumpFields( );
            InitializeTankFields( );
            InitializeControls( );
            InitializeActions( );
            InitializeConditions( );
        }

        private void InitializeTankFields()
        {
            // Base elevation of the tank, added to a tank-level condition value to turn the level
            // into an absolute elevation.
            _TankBaseElevationField = _DataSet.FieldManager.DomainElementField( "Physical_TankBaseElevation", (int) DomainElementType.BaseNodeElementManager, (int) DomainElementType.WetWellElementManager );
        }

        private void InitializePumpFields()
        {
            // The downstream link tells GetUpstreamNodeID which neighbouring link to skip; the
            // start and stop node fields read the far end of the link that is used instead.
            _DownstreamLinkField = _DataSet.FieldManager.DomainElementField( "HMITopologyDownstreamLinkID", (int) DomainElementType.BaseLinkElementManager, (int) DomainElementType.PumpElementManager );
            _StartNodeField = _DataSet.FieldManager.DomainElementField( "HMITopologyStartNodeID", (int) DomainElementType.BaseLinkElementManager, (int) DomainElementType.ConduitElementManager );
            _StopNodeField = _DataSet.FieldManager.DomainElementField( "HMITopologyStopNodeID", (int) DomainElementType.BaseLinkElementManager, (int) DomainElementType.ConduitElementManager );
        }

        private void InitializeControls()
        {
            _ControlFields = new Dictionary<string, IField>( );
            InitializeField( SupportElementType.IdahoControlElementManager, "IdahoControl_ControlAction", _ControlFields );
            InitializeField( SupportElementType.IdahoControlElementManager, "IdahoControl_ControlCondition", _ControlFields );
        }

        private void InitializeActions()
        {
            _ActionFields = new Dictionary<string, IField>( );
            InitializeField( SupportElementType.IdahoControlActionElementManager, "ControlActionType", _ActionFields );
            InitializeField( SupportElementType.IdahoControlActionElementManager, "SimpleActionType_Element", _ActionFields );
            InitializeField( SupportElementType.IdahoControlActionElementManager, "ElementType", _ActionFields );
            InitializeField( SupportElementType.IdahoControlActionElementManager, "PumpAttribute", _ActionFields );
            InitializeField( SupportElementType.IdahoControlActionElementManager, "ActionPumpStatus", _ActionFields );                        
        }

        private void InitializeConditions()
        {
            _ConditionFields = new Dictionary<string, IField>( );
            InitializeField( SupportElementType.IdahoControlConditionElementManager, "ConditionType", _ConditionFields );
            InitializeField( SupportElementType.IdahoControlConditionElementManager, "SimpleConditionType", _ConditionFields );
            InitializeField( SupportElementType.IdahoControlConditionElementManager, "ControlConditionElementType", _ConditionFields );
            InitializeField( SupportElementType.IdahoControlConditionElementManager, "ElementType_Element", _ConditionFields );
            InitializeField( SupportElementType.IdahoControlConditionElementManager, "ElementType_TankLevel", _ConditionFields );
            InitializeField( SupportElementType.IdahoControlConditionElementManager, "ElementType_HydraulicGrade", _ConditionFields );
            InitializeField( SupportElementType.IdahoControlConditionElementManager, "NodeAttribute", _ConditionFields );
            InitializeField( SupportElementType.IdahoControlConditionElementManager, "TankAttribute", _ConditionFields );
            InitializeField( SupportElementType.IdahoControlConditionElementManager, "CompareOperator", _ConditionFields );            
        }

        private void InitializeField( SupportElementType elType, string fieldName, Dictionary<string, IField> map)
        {
            // Resolves the field on the given support element type and stores it under its name;
            // registering the same name twice makes Dictionary.Add throw.
            map.Add( fieldName, _DataSet.SupportElementManager( (int) elType ).SupportElementField( fieldName ) );
        }

        private object GetControlValue( int elementID, string fieldLabel )
        {
            return _ControlFields[fieldLabel].GetValue( elementID );
        }

        private object GetActionValue( int elementID, string fieldLabel )
        {
            return _ActionFields[fieldLabel].GetValue( elementID );
        }

        private object GetConditionValue( int elementID, string fieldLabel )
        {
            return _ConditionFields[fieldLabel].GetValue( elementID );
        }

        // Internal Methods (3) 

        internal Dictionary<int, PumpData> CycleThroughAllControls()
        {
            HmIDCollection controlIDs = _DataSet.SupportElementManager( (int) SupportElementType.IdahoControlElementManager ).ElementIDs();
            foreach (int controlID in controlIDs)
            {
                // A fresh record per control, so nothing set while checking the previous control
                // carries over.
                _CurrentPumpData = new PumpData(controlID);
                if (IsValidControl())
                {
                    _ValidPumpControls.Add( controlID, _CurrentPumpData );
                }
            }

            // Only controls that passed every check are in the map, and the same dictionary
            // instance is returned to the caller.
            return _ValidPumpControls;
        }

        private bool IsValidControl()
        {
            try
            {
                // Short-circuit order matters: HasValidAction sets PumpID, which HasValidCondition
                // needs to find the control node, and the two set Status and IsGreaterThan, which
                // IsValid compares. Any exception, such as a cast on a null field value, rejects
                // the control instead of stopping the loop.
                return HasValidAction() && HasValidCondition() && _CurrentPumpData.IsValid();
            }
            catch
            {
                return false;
            }
        }

        private bool HasValidCondition()
        {
            int? conditionID = (int?)GetControlValue( _CurrentPumpData.ControlID, "IdahoControl_ControlCondition" );
            // All four checks must pass in this order: IsValidElementCondition stores
            // ControlNodeID and HasCorrectConditionCompare stores IsGreaterThan before the node or
            // tank branch computes ControlElevation. A condition on any other element type falls
            // through to false.
            if( conditionID != null 
                && IsSimpleCondition( conditionID.Value )
                && IsValidElementCondition( conditionID.Value )
                && HasCorrectConditionCompare( conditionID.Value ) )
            {
                if( IsNodeCondition( conditionID.Value ) )
                {
                    return CheckNodeData( conditionID.Value );
                }
                else if( IsTankCondition( conditionID.Value ) )
                {
                    return CheckTankCondition( conditionID.Value );
                }
            }

            return false;
        }

        private bool IsSimpleCondition(int conditionID)
        {
            var type = (ConditionTypeEnum) GetConditionValue( conditionID, "ConditionType" );
            return type == ConditionTypeEnum.SimpleConditionType;
        }

        private bool IsValidElementCondition(int conditionID)
        {
            var type = (SimpleConditionTypeEnum) GetConditionValue( conditionID, "SimpleConditionType" );
            // Only element conditions qualify, and only when the watched element is the pump's own
            // upstream node; a condition on node 12 is kept when the pump's upstream node is also
            // 12, and rejected otherwise.
            if(type == SimpleConditionTypeEnum.ElementType )
            {
                int? pumpControlNodeID = GetPumpControlNode();
                if(pumpControlNodeID != null)
                {
                    // Stored before the IDs are compared; CheckTankCondition later reads it to
                    // look up the tank base elevation.
                    _CurrentPumpData.ControlNodeID = pumpControlNodeID.Value;
                    int? nodeID = (int?) GetConditionValue( conditionID, "ElementType_Element" );
                    return nodeID != null && pumpControlNodeID.Value == nodeID.Value;
                }
            }

            return false;
        }

        private int? GetPumpControlNode()
        {
            // Looks for the node on the pump's far side from its downstream link. It first
            // searches the IDs from GetIncomingLinkIDsToNode, taking the start node of a link
            // other than the downstream one. If that yields null, it searches
            // GetOutcomingLinkIDsFromNode and takes the stop node. A null downstream link returns
            // null, which rejects the condition.
            IDomainDataSetSearch search = (IDomainDataSetSearch) _DataSet;
            int? downstreamLink = (int?) _DownstreamLinkField.GetValue( _CurrentPumpData.PumpID.Value );
            if(downstreamLink != null)
            {
                HmIDCollection outLinks = search.GetIncomingLinkIDsToNode( _CurrentPumpData.PumpID.Value );
                int? nodeID = GetUpstreamNodeID( outLinks, downstreamLink.Value, _StartNodeField );
                if(nodeID == null )
                {
                    HmIDCollection inLinks = search.GetOutcomingLinkIDsFromNode( _CurrentPumpData.PumpID.Value );
                    nodeID = GetUpstreamNodeID( inLinks, downstreamLink.Value, _StopNodeField );
                }

                return nodeID;
            }

            return null;
        }

        private int? GetUpstreamNodeID( HmIDCollection links, int downstreamLinkID, IField boundaryField )
        {
            // Returns at the first link that differs from the downstream link, even when that
            // link's boundary value is null; later links are not tried.
            foreach(int link in links)
            {
                if(link != downstreamLinkID)
                {
                    return (int?) boundaryField.GetValue(link);
                }
            }

            return null;
        }        

        private bool IsNodeCondition(int conditionID )
        {
            // Node conditions are recognised by the BaseIdahoNodeElementManager type;
            // IsTankCondition checks for IdahoTankElementManager in the same field.
            return (int) GetConditionValue( conditionID, "ControlConditionElementType" ) == (int) DomainElementType.BaseIdahoNodeElementManager;
        }

        private bool CheckNodeData( int conditionID )
        {
            var attribute = (NodeAttributeEnum) GetConditionValue( conditionID, "NodeAttribute" );
            // Only a hydraulic-grade node condition yields an elevation; its grade value becomes
            // ControlElevation unchanged.
            if( attribute == NodeAttributeEnum.NodeHydraulicGradeType  )
            {
                _CurrentPumpData.ControlElevation = (double) GetConditionValue( conditionID, "ElementType_HydraulicGrade" );
                return true;
            }

            return false;
        }

        private bool IsTankCondition( int conditionID )
        {
            return (int) GetConditionValue( conditionID, "ControlConditionElementType" ) == (int) DomainElementType.IdahoTankElementManager;
        }

        private bool CheckTankCondition( int conditionID)
        {
            var attribute = (TankAttributeEnum) GetConditionValue( conditionID, "TankAttribute" );
            if(attribute == TankAttributeEnum.TankHydraulicGradeType)
            {
                _CurrentPumpData.ControlElevation = (double) GetConditionValue( conditionID, "ElementType_HydraulicGrade" );
                return true;
            }
            else if( attribute == TankAttributeEnum.TankLevelType )
            {
                // A tank level is relative to the tank base, so it is converted to an elevation: a
                // level of 3.5 on a tank whose base elevation is 100.0 gives ControlElevation
                // 103.5.
                double waterLevel = (double) GetConditionValue( conditionID, "ElementType_TankLevel" );
                var baseElevation = (double) _TankBaseElevationField.GetValue( _CurrentPumpData.ControlNodeID );
                _CurrentPumpData.ControlElevation = waterLevel + baseElevation;
                return true;
            }

            return false;
        }

        private bool HasCorrectConditionCompare( int conditionID )
        {
            var compare = (CompareOperatorEnum) GetConditionValue( conditionID, "CompareOperator" );
            // Greater-than and greater-or-equal set IsGreaterThan true; less-than and
            // less-or-equal set it false. Any other operator rejects the condition, because
            // IsValid needs this direction to pair with the pump status.
            switch( compare )
            {
                case CompareOperatorEnum.GreaterThanType:
                case CompareOperatorEnum.GreaterThanEqualType:
                {
                    _CurrentPumpData.IsGreaterThan = true;
                    return true;
                }

                case CompareOperatorEnum.LessThanType:
                case CompareOperatorEnum.LessThanEqualType:
                {
                    _CurrentPumpData.IsGreaterThan = false;
                    return true;
                }

                default: return false;
            }
        }
        private bool HasValidAction()
        {
            int? actionID = (int?)GetControlValue( _CurrentPumpData.ControlID, "IdahoControl_ControlAction" );
            // The action must be simple, must act on a pump element with a non-null pump ID, and
            // must set pump status; IsActionPump stores PumpID and IsActionPumpStatus stores
            // Status as side effects.
            return actionID != null && IsSimpleAction( actionID.Value ) && IsActionPump( actionID.Value ) && IsActionPumpStatus( actionID.Value );
        }

        private bool IsSimpleAction(int actionID)
        {
            var action = (ControlActionTypeEnum) GetActionValue( actionID, "ControlActionType" );
            return action == ControlActionTypeEnum.SimpleActionType;
        }

        private bool IsActionPump(int actionID)
        {
            var element = (DomainElementType) GetActionValue( actionID, "ElementType" );
            if( element == DomainElementType.PumpElementManager )
            {
                _CurrentPumpData.PumpID = (int?) GetActionValue( actionID, "SimpleActionType_Element" );
                return _CurrentPumpData.PumpID.HasValue;
            }

            return false;
        }

        private bool IsActionPumpStatus(int actionID)
        {
            var attribute = (PumpAttributeEnum) GetActionValue( actionID, "PumpAttribute" );
            if( attribute == PumpAttributeEnum.ActionPumpStatusType )
            {
                _CurrentPumpData.Status = (PumpStatusEnum) GetActionValue( actionID, "ActionPumpStatus" );
                return true;
            }

            return false;
        }

        #endregion Methods 

        /// <summary>
        /// Record for one accepted control: which pump, whether it switches on or off, and at what
        /// elevation. ControlNodeID stays -1 until an upstream node has been found.
        /// </summary>
        internal class PumpData
        {
            internal PumpData(int controlID)
            {
                ControlID = controlID;
            }

            internal int ControlID;
            internal int? PumpID;
            internal int ControlNodeID = -1;
            internal double ControlElevation;
            internal PumpStatusEnum Status;
            internal bool IsGreaterThan;

            internal bool IsValid()
            {
                // Keeps only consistent rules, where a rising comparison turns the pump on and a
                // falling one turns it off; a grade >= 10 with status On is kept, while a grade >
                // 10 with status Off is dropped.
                return (IsGreaterThan && Status == PumpStatusEnum.PumpOnType) ||
                        (!IsGreaterThan && Status == PumpStatusEnum.PumpOffType);
            }
        }
    }
}
