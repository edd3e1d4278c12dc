/*
 * Drives the import of one kind of parsed element into a domain data set. ImportDomainElements
 * walks the manager's elements, and for each one it creates a domain element, writes its geometry,
 * lets the subclass write the rest through SetElementData, and then hands the element's messages
 * to the validation manager. The element being imported is held in a field that the SetValue
 * helpers and CurrentElement read, so those helpers only make sense during that per-element
 * sequence. The domain element manager, the label field and other fields are looked up by DomType
 * on first use and cached for the importer's lifetime.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Import
{
    public abstract class FenleLixDomainElementImporter<T> where T : FenleLixElement
    {
        private IDomainElementManager _DomainElementManager;
        private IEditField _LabelField;
        /// <summary>
        /// Cache of fields keyed by field name alone, so a later call with the same name gets the
        /// field that was first looked up, whatever altType it passes.
        /// </summary>
        private Dictionary<string, Syrofen.Support.Support.IEditField> _FieldMap = new Dictionary<string, Syrofen.Support.Support.IEditField>();
        /// <summary>
        /// Set for each element in ImportDomainElements. Its ID is filled in by CreateElement, and
        /// every later write uses that ID as the record key.
        /// </summary>
        private T _CurrentElement;
        private IDomainDataSet _DataSet;
        private IProgressIndicator _ProgressIndicator;

        private FenleLixImportValidationManager _ValidatorManager;


        public FenleLixDomainElementImporter(IDomainDataSet dataSet, IProgressIndicator indicator, FenleLixImportValidationManager validatorManager)
        {
            _ValidatorManager = validatorManager;   
            _DataSet = dataSet;
            _ProgressIndicator = indicator;
        }

        /// <summary>
        /// Substitutes a progress indicator that does nothing, for callers that report no progress.
        /// </summary>
        public FenleLixDomainElementImporter(IDomainDataSet dataSet)
        {
            _ProgressIndicator = new NullProgressIndicator();
            _DataSet = dataSet;
        }


        /// <summary>
        /// Each element gets its own progress task. The steps run in this order because
        /// CreateElement assigns the ID that the geometry, the subclass data and the validation
        /// messages are all written against.
        /// </summary>
        public void ImportDomainElements(FenleLixElementManager<T> elementManager)
        {
            foreach (T element in elementManager.GetElements())
	        {
                _ProgressIndicator.AddTask("Importing: " + element.Label);
                _ProgressIndicator.IncrementTask();
                _ProgressIndicator.BeginTask(1);

                _CurrentElement = element;
                CreateElement();
                SetGeometryData();
                SetElementData();   //Abstract hook method
                ApplyValidationMessages();
                _ProgressIndicator.EndTask();
            }
        }

        private void ApplyValidationMessages()
        {
            // Messages are keyed by the new element's ID, with DomType cast to int as the element
            // type.
            _ValidatorManager.ApplyMessages(CurrentElement.MessagesGenerated, CurrentElement.ID, (int)DomType);
        }

        private void SetGeometryData()
        {
            // Geometry goes to the HMIGeometry field of the geometry alternative, and the subclass
            // decides what object is stored there.
            SetValue("HMIGeometry", AlternativeType.HmiDataSetGeometryAlternative, GetElementGeometryData());
        }

        protected abstract object GetElementGeometryData();

        private IDomainElementManager DomainElementManager
        {
            get
            {
                // Fetched on first use and then cached, because the manager depends on the DomType
                // that the subclass supplies.
                if (_DomainElementManager == null)
                {
                    _DomainElementManager = _DataSet.DomainElementManager((int)DomType);
                }
                return _DomainElementManager;
            }
        }

        private IEditField LabelField
        {
            get
            {
                if (_LabelField == null)
                {
                    _LabelField = DomainElementManager.ModelingElementField("Label") as IEditField;
                }
                return _LabelField;
            }
        }

        private void CreateElement()
        {
            // Add returns the new element's ID, which is stored back on the source element so that
            // later writes and validation messages refer to it.
            _CurrentElement.ID = DomainElementManager.Add();
            LabelField.SetValue(_CurrentElement.ID, _CurrentElement.Label);
            // New elements are marked active in the active topology alternative.
            this.SetValue("HMIActiveTopologyIsActive", AlternativeType.HMIActiveTopologyAlternative, true);
        }
        protected void SetValue(string fieldName, AlternativeType altType, object value)
        {
            GetDomainElementField(fieldName, altType).SetValue(_CurrentElement.ID, value);
        }
        /// <summary>
        /// The default unit (None) is taken to mean the value is already in storage units, so it
        /// is written without conversion.
        /// </summary>
        protected void SetValue(string fieldName, AlternativeType altType, Syrofen.Support.Units.UnitConversionManager.UnitIndex unit, double value)
        {
            if (unit == default(Syrofen.Support.Units.UnitConversionManager.UnitIndex))
            {
                SetValue(fieldName, altType, value);
            }
            else
            {
                // Sets the working unit on the cached field before writing, so the value is taken
                // in that unit. The setting stays on the cached field object for later writes.
                Syrofen.Domain.IUnitizedField field = GetDomainElementField(fieldName, altType) as IUnitizedField;
                field.WorkingUnitIndex = unit;
                (field as IEditField).SetValue(_CurrentElement.ID, value);
            }
        }

        protected IEditField GetDomainElementField(string fieldName, AlternativeType altType)
        {
            if (_FieldMap.ContainsKey(fieldName))
            {
                return _FieldMap[fieldName];
            }
            else
            {
                IEditField field = _DataSet.FieldManager.DomainElementField(fieldName, (int)altType, (int)DomType) as IEditField;
                _FieldMap.Add(fieldName, field);
                return field;
            }
        }

        protected T CurrentElement
        {
            get { return _CurrentElement; }
        }


        protected abstract DomainElementType DomType { get; }

        protected abstract void SetElementData();
    }
}
