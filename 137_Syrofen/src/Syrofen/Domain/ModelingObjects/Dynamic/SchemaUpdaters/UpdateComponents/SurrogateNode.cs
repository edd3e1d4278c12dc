using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public abstract class SurrogateNode
    {
        /// <summary>
        /// Read inside InitializeFields during base construction, so an override must return a
        /// constant and must not depend on state that a subclass constructor sets.
        /// </summary>
        protected abstract string ElevationFieldLabel { get; }

        // Fields
        private IEditField _LabelField;
        private IEditField _GeometryField;
        private IAlternativeField _IsActiveField;
        private IAlternativeField _ElevationField;
        /// <summary>
        /// Starts as the pump station's geometry. SetGeometry only writes it when
        /// CreateNodeAndPopulate runs, so any change through the GeometryPoint setter has to happen
        /// before that call.
        /// </summary>
        private GeometryPoint _GeometryPoint;
        private IDomainDataSet _DataSet;
        private DomainElementType _DomainElementType;
        private PumpStationData _SourcePumpStation;
        private int _ID;

        // Constructor
        public SurrogateNode( PumpStationData sourcePumpStation, 
                              IDomainDataSet dataSet, 
                              DomainElementType domType )
        {
            _SourcePumpStation = sourcePumpStation;
            _DataSet = dataSet;
            _DomainElementType = domType;
            _GeometryPoint = sourcePumpStation.Geometry;
            // This virtual call runs before any derived constructor body. Overrides can use
            // DataSet and the element type, but not values that a subclass constructor assigns
            // afterwards.
            InitializeFields();
        }

        protected virtual void InitializeFields()
        {
            _LabelField = (IEditField)_DataSet.FieldManager.ModelingElementField( 
                                       "Label",
                                       ModelingElementType.DomainElement,
                                       (int)_DomainElementType);

            _GeometryField = (IEditField)_DataSet.FieldManager.DomainElementField( "HMIGeometry" ,
                                                                                   (int)AlternativeType.HmiDataSetGeometryAlternative,
                                                                                   (int)_DomainElementType );

            _ElevationField = (IAlternativeField)_DataSet.FieldManager.AlternativeField(ElevationFieldLabel,
                                                                                        (int)AlternativeType.PhysicalAlternative, (int)_DomainElementType,
                                                                                        0);

            _IsActiveField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive",
                                                                                        (int)AlternativeType.HMIActiveTopologyAlternative, (int)_DomainElementType,
                                                                                        0);
        }

        protected IDomainDataSet DataSet
        {
            get { return _DataSet; }
        }

        // Initialize

        public void CreateNodeAndPopulate()
        {
            InitializeNode();
            PopulateData();
        }

        private void InitializeNode()
        {
            IDomainElementManager domainManager = _DataSet.DomainElementManager((int)_DomainElementType);
            // Add returns the new element's ID. Every later SetValue is keyed by this ID, which is
            // why InitializeNode must run before PopulateData.
            _ID = domainManager.Add();
            _LabelField.SetValue( _ID, GetNodeLabel() );

            SetGeometry();
        }

        protected virtual void SetGeometry()
        {
            _GeometryField.SetValue(_ID, _GeometryPoint);
        }

        private string GetNodeLabel()
        {
            // The label is the station label with "_Surrogate" appended; for example "PS-7"
            // becomes "PS-7_Surrogate".
            return _SourcePumpStation.Label + "_Surrogate";
        }

        // Data

        private void PopulateData()
        {
            PopulatePhysicalData();
            PopulateActiveTopologyData();
        }

        private void PopulatePhysicalData()
        {
            List<int> physAltIDs = _SourcePumpStation.GetSupportedPhysicalAlternativeIDs();

            foreach (int altID in physAltIDs)
            {
                // The alternative field writes into whichever alternative is active, so each
                // alternative ID is selected first. The record is then made local for this
                // element, so the value set below is stored in that alternative itself.
                _ElevationField.ActiveAlternativeID = altID;

                if (_ElevationField.AlternativeRecord().IsLocal(_ID) == false)
                {
                    _ElevationField.AlternativeRecord().MakeLocal(_ID);
                }

                PumpStationPhysicalAlternativeData data = _SourcePumpStation.GetAlternativeData(altID);
                // Runs once per supported physical alternative, after the elevation field has been
                // pointed at altID, so overrides that write other fields must set their own
                // ActiveAlternativeID.
                SetPhysicalData(altID, data);
            }
        }

        protected virtual void SetPhysicalData(int altID, PumpStationPhysicalAlternativeData data)
        {
            ((IEditField)_ElevationField).SetValue(_ID, data.Elevation);
        }

        private void PopulateActiveTopologyData()
        {
            List<int> topAltIDs = _SourcePumpStation.GetSupportedActiveTopologyIDs();

            foreach (int altID in topAltIDs)
            {
                // Uses the same select-then-make-local pattern as PopulatePhysicalData, this time
                // over the station's active-topology alternatives.
                _IsActiveField.ActiveAlternativeID = altID;

                if (_IsActiveField.AlternativeRecord().IsLocal(_ID) == false)
                {
                    _IsActiveField.AlternativeRecord().MakeLocal(_ID);
                }

                ((IEditField)_IsActiveField).SetValue(_ID, _SourcePumpStation.GetIsActive(altID));
            }
        }

        // Properties
        public int ID
        {
            get { return _ID; }
        }

        protected PumpStationData SourcePumpStation
        {
            get { return _SourcePumpStation; }
        }

        protected IEditField GeometryField
        {
            get { return _GeometryField; }
        }

        public GeometryPoint GeometryPoint
        {
            get { return _GeometryPoint; }
            set { _GeometryPoint = value; }
        }

    }
}
