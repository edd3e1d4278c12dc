/*
 * Writes pump mementos into a domain data set as new standard pump elements. The constructor
 * resolves each field once. SetPumpData then adds one element per memento and stores the returned
 * ID on it, and only after that writes per-alternative values keyed by that ID. Physical values go
 * into each physical alternative the memento carries, and on and off elevations go into the
 * operational alternative mapped from it. Initial status goes into the alternatives the splitter
 * pairs with it, and the active flag into each active topology alternative. SetSplitter has to be
 * called before SetPumpData because the physical pass reads the splitter.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class PumpDataSetter
    {
        #region Private Properties

        private IEditField _LabelField;
        private IEditField _GeometryField;
        private IAlternativeField _IsActiveField;
        private IAlternativeField _OnElevationField;
        private IAlternativeField _OffElevationField;
        private IAlternativeField _ElevationField;
        private IAlternativeField _InitialSettingsField;
        private IAlternativeField _PumpDefinitionIDField;
        private IAlternativeField _GroundElevationField;
        /// <summary>
        /// The list handed to SetPumpData, kept as is rather than copied, so CreatePumps writes IDs
        /// into the caller's mementos.
        /// </summary>
        private List<PumpMemento> _Pumps;
        private IDomainDataSet _DataSet;
        /// <summary>
        /// Maps each physical alternative ID to the operational alternative that receives on and
        /// off elevations. Every physical alternative ID on a memento must be a key here, or the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        private Dictionary<int, int> _PhysToOperationalMap;
        /// <summary>
        /// Set only through SetSplitter. For a physical alternative ID it gives pairs whose
        /// NewAltID values each receive the pump's initial status.
        /// </summary>
        private AlternativeSplitter _PhysInitialSettingsSplitter;

        #endregion

        #region Constructors

        public PumpDataSetter(IDomainDataSet dataSet, Dictionary<int, int> physToOperationalMap)
        {
            _DataSet = dataSet;
            _PhysToOperationalMap = physToOperationalMap;
            InitalizeFields();
        }

        /// <summary>
        /// Each lookup result is cast straight to the interface the setter writes through, so a
        /// field that does not implement it fails here with InvalidCastException instead of during
        /// writing.
        /// </summary>
        private void InitalizeFields()
        {
            // Standard Fields
            _LabelField = (IEditField)_DataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)DomainElementType.StandardPumpElementManager);
            _GeometryField = (IEditField)_DataSet.FieldManager.DomainElementField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.StandardPumpElementManager);

            // Alternative Fields
            _ElevationField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.StandardPumpElementManager, 0);
            _PumpDefinitionIDField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("Physical_PumpDefinitionID", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.StandardPumpElementManager, 0);
            _GroundElevationField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.StandardPumpElementManager, 0);
            _OnElevationField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("Operational_OnElevation", (int)AlternativeType.OperationalAlternative, (int)DomainElementType.StandardPumpElementManager, 0);
            _OffElevationField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("Operational_OffElevation", (int)AlternativeType.OperationalAlternative, (int)DomainElementType.StandardPumpElementManager, 0);
            _InitialSettingsField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("PumpStatus", (int)AlternativeType.InitialSettingsAlternative, (int)DomainElementType.StandardPumpElementManager, 0);
            _IsActiveField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.StandardPumpElementManager, 0);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Order matters: CreatePumps must run before the loop because every later SetValue is
        /// keyed by the ID it assigns to each memento.
        /// </summary>
        public void SetPumpData(List<PumpMemento> pumps)
        {
            _Pumps = pumps;
            CreatePumps();
            foreach (PumpMemento pump in pumps)
            {
                SetPumpPhysicalAlternativeData(pump);
                SetPumpActiveTopologyData(pump);
            }
        }

        /// <summary>
        /// Adds one element per memento through the pump element manager, then writes the label and
        /// geometry against the new ID without selecting any alternative.
        /// </summary>
        private void CreatePumps()
        {
            var mgr = _DataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
            foreach (var m in _Pumps)
            {
                m.ID = mgr.Add();
                _LabelField.SetValue(m.ID, m.Label);
                _GeometryField.SetValue(m.ID, m.Geometry);
            }
        }

        /// <summary>
        /// Every field is pointed at its target alternative before any value is read or written.
        /// Example: if physical alternative 10 maps to operational 20, then elevation, definition
        /// and ground elevation are written with 10 active, while on and off elevations are written
        /// with 20 active.
        /// </summary>
        private void SetPumpPhysicalAlternativeData(PumpMemento pump)
        {
            var ids = pump.GetSupportedPhysicalAlternativeIds();
            foreach (var id in ids)
            {
                _ElevationField.ActiveAlternativeID = id;
                _PumpDefinitionIDField.ActiveAlternativeID = id;
                _GroundElevationField.ActiveAlternativeID = id;
                var opID = _PhysToOperationalMap[id];
                _OnElevationField.ActiveAlternativeID = opID;
                _OffElevationField.ActiveAlternativeID = opID;

                var data = pump.GetPumpAltData(id);

                // Where the pump's record in the active alternative is not local yet, MakeLocal is
                // called before the value is set.
                if (!_ElevationField.AlternativeRecord().IsLocal(pump.ID)) { _ElevationField.AlternativeRecord().MakeLocal(pump.ID); }
                if (!_OnElevationField.AlternativeRecord().IsLocal(pump.ID)) { _OnElevationField.AlternativeRecord().MakeLocal(pump.ID); }

                ((IEditField)_ElevationField).SetValue(pump.ID, data.Elevation);
                ((IEditField)_PumpDefinitionIDField).SetValue(pump.ID, data.PumpDefinitionID);
                ((IEditField)_GroundElevationField).SetValue(pump.ID, data.GroundElevation);
                ((IEditField)_OffElevationField).SetValue(pump.ID, data.OffElevation);
                ((IEditField)_OnElevationField).SetValue(pump.ID, data.OnElevation);

                // Initial status is written only for physical alternatives the splitter knows.
                // Each pair's NewAltID receives the same status, stored as its int value.
                if (_PhysInitialSettingsSplitter.ContainsFromAltID(id))
                {
                    var pairs = _PhysInitialSettingsSplitter.GetPairs(id);
                    foreach (var pair in pairs)
                    {
                        _InitialSettingsField.ActiveAlternativeID = pair.NewAltID;
                        if (!_InitialSettingsField.AlternativeRecord().IsLocal(pump.ID)) { _InitialSettingsField.AlternativeRecord().MakeLocal(pump.ID); }
                        ((IEditField)_InitialSettingsField).SetValue(pump.ID, (int)data.InitialStatus);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the memento's flag into each active topology alternative it carries, making the
        /// record local first where needed.
        /// </summary>
        private void SetPumpActiveTopologyData(PumpMemento pump)
        {
            var ids = pump.GetSupportedActiveAlternativeIds();
            foreach (var id in ids)
            {
                _IsActiveField.ActiveAlternativeID = id;
                if (!_IsActiveField.AlternativeRecord().IsLocal(pump.ID)) { _IsActiveField.AlternativeRecord().MakeLocal(pump.ID); }
                ((IEditField)_IsActiveField).SetValue(pump.ID, pump.GetIsActive(id));
            }
        }

        /// <summary>
        /// Must be called before SetPumpData; until then the splitter field is unset when the
        /// physical pass calls ContainsFromAltID.
        /// </summary>
        public void SetSplitter(AlternativeSplitter splitter)
        {
            _PhysInitialSettingsSplitter = splitter;
        }

        #endregion
    }
}
