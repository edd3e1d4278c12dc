/*
 * Writes pump on and off elevations into operational alternatives from the controls that
 * PumpControlToOnOffElevationConverter accepts. MapControls converts the controls once, and if any
 * were accepted it visits each operational alternative in turn. When an alternative names a
 * control set that exists, only the accepted controls listed in that set are used; otherwise every
 * accepted control is used. Each pump's control elevation goes to the on or off field depending on
 * its status, and OnOffsGenerated tells whether any alternative received values.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
    internal class PumpOperationalMap
    {
        #region Fields (11) 
        List<PumpControlToOnOffElevationConverter.PumpData> _AllPumpsWithControls;
        List<PumpControlToOnOffElevationConverter.PumpData> _CurrentPumpsWithControls;
        IDomainDataSet _DataSet;
        /// <summary>
        /// Control ID to accepted pump record, filled by ConvertControls; the later steps only read
        /// from it.
        /// </summary>
        Dictionary<int, PumpControlToOnOffElevationConverter.PumpData> _ControlToPumpDataMap;                        
        IField _ControlSetIDField;
        IAlternativeField _OnField;
        IAlternativeField _OffField;
        IField _ControlSetCollectionCountField;
        IField _ControlsCollectionField;
        PumpControlToOnOffElevationConverter _ControlConverter;
        /// <summary>
        /// Becomes true once any alternative has at least one pump to write, and is never reset.
        /// </summary>
        bool _OnOffsGenerated;
        #endregion Fields 

        #region Constructors (1) 

        internal PumpOperationalMap( IDomainDataSet dataSet )
        {
            _DataSet = dataSet;
            _ControlConverter = new PumpControlToOnOffElevationConverter( dataSet );
            InitializeFields( );
        }

        #endregion Constructors 

        #region Methods (10) 

        // Private Methods (7) 

        private void InitializeFields()
        {
            IFieldManager fieldManager = _DataSet.FieldManager;
            _ControlSetIDField = fieldManager.SystemRecordField( "Operational_IdahoControlSetID", "Operational" );
            _OnField = (IAlternativeField)fieldManager.AlternativeField( "Operational_OnElevation", (int) AlternativeType.OperationalAlternative, (int) DomainElementType.PumpElementManager, 0 );
            _OffField = (IAlternativeField)fieldManager.AlternativeField( "Operational_OffElevation", (int) AlternativeType.OperationalAlternative, (int) DomainElementType.PumpElementManager, 0 );
            _ControlSetCollectionCountField = fieldManager.SupportElementField( "LogicalControlCollectionCount", (int) SupportElementType.IdahoLogicalControlSetElementManager );
            _ControlsCollectionField = fieldManager.SupportElementField( "LogicalControlCollection", (int) SupportElementType.IdahoLogicalControlSetElementManager );
        }

        // Internal Methods (3) 

        internal void MapControls()
        {            
            ConvertControls();
            // With no accepted controls there is nothing to write, so no alternative is visited
            // and OnOffsGenerated stays false.
            if( _ControlToPumpDataMap.Count > 0 )
            {
                CycleThroughOperationalAlts();
            }
        }

        private void ConvertControls()
        {

            _ControlToPumpDataMap = _ControlConverter.CycleThroughAllControls();
        }

        private void CycleThroughOperationalAlts()
        {
            HmIDCollection opAlts = _DataSet.AlternativeManager( (int) AlternativeType.OperationalAlternative ).ElementIDs();
            foreach(int opID in opAlts)
            {
                FindPumpsForAlternative(opID);
                if(_CurrentPumpsWithControls.Count > 0 )
                {
                    _OnOffsGenerated = true;
                    SetOnOffValuesForAlternative(opID);
                }
            }
        }

        private void FindPumpsForAlternative(int opID)
        {
            int? controlSetID = (int?)_ControlSetIDField.GetValue( opID );
            // A missing ID, or one naming a control set that does not exist, falls back to all
            // accepted controls rather than to none.
            if(controlSetID != null && _DataSet.SupportElementManager( (int) SupportElementType.IdahoLogicalControlSetElementManager ).Exists( controlSetID.Value ) )
            {
                FindPumpsForControlSet( controlSetID.Value );
            }
            else
            {
                _CurrentPumpsWithControls = AllPumpsWithControls;
            }
        }

        private void FindPumpsForControlSet(int controlSetID)
        {
            int collectionCount = (int) _ControlSetCollectionCountField.GetValue( controlSetID );
            _CurrentPumpsWithControls = new List<PumpControlToOnOffElevationConverter.PumpData>( collectionCount );
            if( collectionCount > 0 )
            {
                ICollectionFieldListManager collectionManager = (ICollectionFieldListManager) _ControlsCollectionField.GetValue( controlSetID );
                IField logicalControlField = collectionManager.Field( "LogicalControlCollection_IdahoLogicalControlID" );
                // Rows are read by index 0 to count-1 through the control ID column, and rows
                // whose ID is null or whose control was not accepted are skipped; a set listing
                // controls 4, 7 and 9, where only 7 was accepted, yields one pump.
                for(int i = 0; i < collectionCount; i++)
                {
                    int? controlID = (int?) logicalControlField.GetValue(i);
                    if(controlID != null && _ControlToPumpDataMap.ContainsKey( controlID.Value ) )
                    {
                        _CurrentPumpsWithControls.Add( _ControlToPumpDataMap[controlID.Value] );
                    }
                }            
            }
        }

        private void SetOnOffValuesForAlternative(int opID)
        {
            // Both fields are pointed at this alternative before anything is written.
            _OnField.ActiveAlternativeID = opID;
            _OffField.ActiveAlternativeID = opID;
            IAlternativeRecord record = _OffField.AlternativeRecord();
            foreach(var pump in _CurrentPumpsWithControls )
            {
                // The pump is made local in the record taken from the off field before its value
                // is set; PumpID always has a value here, because IsActionPump rejects controls
                // without one.
                record.MakeLocal( pump.PumpID.Value );
                // A control that turns the pump on supplies its on elevation; any other status,
                // which after conversion can only be off, supplies the off elevation.
                if(pump.Status == PumpStatusEnum.PumpOnType)
                {
                    ( (IEditField) _OnField ).SetValue( pump.PumpID.Value, pump.ControlElevation );
                }
                else
                {
                    ( (IEditField) _OffField ).SetValue( pump.PumpID.Value, pump.ControlElevation );
                }
            }
        }

        // Internal Methods (1) 

        internal bool OnOffsGenerated
        {
            get
            {                
                return _OnOffsGenerated;
            }
        }

        #endregion Methods 

        #region Properties (2) 

        private List<PumpControlToOnOffElevationConverter.PumpData> AllPumpsWithControls
        {
            get
            {
                // Built from the accepted records the first time an alternative without a usable
                // control set needs it; after that, the same list instance is reused for every
                // such alternative.
                if(_AllPumpsWithControls == null)
                {
                    _AllPumpsWithControls = new List<PumpControlToOnOffElevationConverter.PumpData>( _ControlToPumpDataMap.Values );
                }

                return _AllPumpsWithControls;
            }
        }
        #endregion Properties 
    }
}
