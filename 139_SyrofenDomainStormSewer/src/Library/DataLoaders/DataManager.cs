/*
 * Gives data loaders one entry point into a data set for a single scenario. It resolves the
 * scenario's alternatives and calculation options, creates elements, and reads and writes support,
 * system and calculation-option values. It also keeps a map from domain element type and field
 * label to a field wrapper. Loaders first register fields through the AddField methods, which
 * choose a wrapper by read method, and then read or write through GetValue and SetValue, which
 * look the wrapper up in that map. GetDomainElementValue and SetDomainElementValue register a
 * single-read wrapper on demand before use.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
    public class DataManager {

        /// <summary>
        /// The calculation options record the scenario uses for the engine named in the
        /// constructor. Both the calc-options read and the calc-options write target this one ID.
        /// </summary>
        private int _CalcOptionsID;

        public int ScenarioID {
            get { return _ScenarioID; }
        }
        private int _ScenarioID;

        private IScenario _Scenario;
        private IDomainDataSet _DataSet;

        /// <summary>
        /// Two-level cache: domain element type, then field label, leading to the wrapper that
        /// serves that field. Entries are only ever added, never replaced or removed, so the first
        /// registration of a label for a type wins.
        /// </summary>
        private Dictionary<DomainElementType, Dictionary<string, FieldWrapperBase>> _FieldData = new Dictionary<DomainElementType, Dictionary<string, FieldWrapperBase>>();

        public DataManager(IDomainDataSet dataSet, int scenarioID) {
            _DataSet = dataSet;
            _ScenarioID = scenarioID;

            // The scenario is looked up once, and alternative IDs are later taken from it through
            // GetAlternativeID.
            _Scenario = (IScenario)_DataSet.ScenarioManager.Element(scenarioID);
            _CalcOptionsID = _Scenario.CalculationOptionsID("IxsalioProductEngine");
        }

        /// <summary>
        /// Reads a system-record field of the given alternative type, for the alternative this
        /// scenario uses.
        /// </summary>
        public object GetSystemAlternativeValue(AlternativeType alternativeType, string fieldName) {
            int altID = GetAlternativeID(alternativeType);
            return _DataSet.FieldManager.SystemRecordField(fieldName, (int)alternativeType).GetValue(altID);
        }


        public object GetCalcOptionsValue(string fieldName) {
            return _DataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField(fieldName).GetValue(_CalcOptionsID);
        }
        /// <summary>
        /// The options field must implement IEditField, otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public void SetCalcOptionsValue(string fieldName, object value) {
            Syrofen.Support.Support.IEditField optionsField = (Syrofen.Support.Support.IEditField)_DataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField(fieldName);
            optionsField.SetValue(_CalcOptionsID, value);
        }

        /// <summary>
        /// Adds a new element of the type, writes its Label field and returns the new ID. The label
        /// field must be editable for the cast to succeed.
        /// </summary>
        public int CreateDomainElement(DomainElementType domType, string label) {
            var domManager = _DataSet.DomainElementManager((int)domType);
            int newId = domManager.Add();
            Syrofen.Support.Support.IEditField labelField = (Syrofen.Support.Support.IEditField)domManager.ModelingElementField("Label");
            labelField.SetValue(newId, label);
            return newId;
        }

        /// <summary>
        /// Follows the same steps as CreateDomainElement, but against the support element manager
        /// for the type.
        /// </summary>
        public int CreateSupportElement(SupportElementType supportType, string label) {
            var supportManager = _DataSet.SupportElementManager((int)supportType);
            int newId = supportManager.Add();
            Syrofen.Support.Support.IEditField labelField = (Syrofen.Support.Support.IEditField)supportManager.ModelingElementField("Label");
            labelField.SetValue(newId, label);
            return newId;
        }

        /// <summary>
        /// Selects the IDs of the type that pass every given filter, using an empty sort context.
        /// Passing no filters builds the filter collection from an empty array.
        /// </summary>
        public IHmIDDelayedCollection GetFilteredElements(DomainElementType domType, params Syrofen.Support.Support.FilterContext[] filters) {
            var domManager = _DataSet.DomainElementManager((int)domType);
            IHmIDDelayedCollection elements = domManager.SelectElementIDs(new SortContextCollection(), new FilterContextCollection(filters));
            return elements;
        }

        /// <summary>
        /// Throws KeyNotFoundException if the type or label was never registered. Register the
        /// field first with an AddField method, or use GetDomainElementValue, which registers it on
        /// demand.
        /// </summary>
        public object GetValue(DomainElementType domType, string field, int id) {

            var value = _FieldData[domType][field].GetValue(id);

            return value;
        }

        public Syrofen.Support.Support.IField DomainElementField(string fieldName, string alternativeTypeName, string domainElementTypeName) {
            return _DataSet.FieldManager.DomainElementField(fieldName, alternativeTypeName, domainElementTypeName);
        }

        /// <summary>
        /// Uses the same lookup rule as GetValue. Whether the write works depends on the wrapper:
        /// AlterReadFieldWrapper throws NotSupportedException.
        /// </summary>
        public void SetValue(DomainElementType domType, string field, int id, object value) {
            var fieldWrapper = _FieldData[domType][field];
            fieldWrapper.SetValue(id, value);
        }

        /// <summary>
        /// Domain and support labels go through different search calls. The data set must implement
        /// IDomainDataSetSearch for the cast to succeed.
        /// </summary>
        public string GetLabelForDomainElement(int domID) {
            var searcher = (IDomainDataSetSearch)_DataSet;
            return searcher.GetLabelForDomainElementID(domID);
        }
        public string GetLabelForSupportElement(int supportID) {
            var searcher = (IDomainDataSetSearch)_DataSet;
            return searcher.GetLabel(supportID);
        }

        public Syrofen.Support.Support.HmIDCollection GetElementIds(DomainElementType domType) {
            var domManager = _DataSet.DomainElementManager((int)domType);
            return domManager.ElementIDs();
        }

        /// <summary>
        /// Registers one field with a single-read wrapper and sets the given working unit on it.
        /// </summary>
        public void AddFieldToDataMap(AlternativeType altType, DomainElementType domType, UnitConversionManager.UnitIndex unit, string fieldLabel) {
            LoadOneDataIndividual(altType, domType, fieldLabel, unit);
        }

        public void AddResultFieldToDataMap(string fieldLabel, string resultRecord,string engine, DomainElementType domType, UnitConversionManager.UnitIndex workingUnit = UnitConversionManager.UnitIndex.None) {
            LoadOneResultDataIndividual(engine, domType, resultRecord, fieldLabel, workingUnit);
        }

        /// <summary>
        /// Picks the wrapper kind from the read method. All shares one alternative record reader
        /// among all labels. Subset gives each label a wrapper that reads all its values at once.
        /// Single reads the field per ID on every call. Any other method value registers nothing.
        /// </summary>
        public void AddFieldsToDataMap(AlternativeType altType, DomainElementType domType, LoaderReadMethod method, params string[] fields) {

            switch (method) {
                case LoaderReadMethod.All:
                    LoadDataFromAlternativeReader(altType, domType, fields);
                    break;
                case LoaderReadMethod.Subset:
                    LoadDataBulk(altType, domType, fields);
                    break;
                case LoaderReadMethod.Single:
                    LoadDataIndividual(altType, domType, fields);
                    break;
            }
        }

        /// <summary>
        /// A unit other than None is assigned to the field's WorkingUnitIndex before the read, and
        /// in that case the field must implement IUnitizedField.
        /// </summary>
        public object GetSupportElementValue(SupportElementType supportType, int id, string fieldName, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None) {
            var field = GetSupportElementField(supportType, fieldName);
            if (unit != UnitConversionManager.UnitIndex.None) {
                ((IUnitizedField)field).WorkingUnitIndex = unit;
            }

            return field.GetValue(id);
        }

        /// <summary>
        /// Follows the same unit rule as GetSupportElementValue. The field must be editable for the
        /// write.
        /// </summary>
        public void SetSupportElementValue(SupportElementType supportType, int id, string fieldName, object value, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None) {
            var field = GetSupportElementField(supportType, fieldName) as Syrofen.Support.Support.IEditField;
            if (unit != UnitConversionManager.UnitIndex.None) {
                ((IUnitizedField)field).WorkingUnitIndex = unit;
            }
            field.SetValue(id, value);
        }


        /// <summary>
        /// Enum.ToObject converts the stored type number as it is, even when the enum has no member
        /// with that value.
        /// </summary>
        public DomainElementType GetDomainElementTypeForID(int id) {
            return (DomainElementType)Enum.ToObject(typeof(DomainElementType), _DataSet.DomainElementTypeID(id));
        }

        /// <summary>
        /// Registers a single-read wrapper on first use, so values can be read without registering
        /// first. The unit only takes effect when this call does the registering; a label that is
        /// already registered keeps its earlier wrapper and unit.
        /// </summary>
        public object GetDomainElementValue(DomainElementType domType, int id, string fieldName, AlternativeType altType, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None) {
            if (!FieldExists(domType, altType, fieldName)) {
                LoadOneDataIndividual(altType, domType, fieldName, unit);
            }
            return GetValue(domType, fieldName, id);
        }

        public void SetDomainElementValue(DomainElementType domType, int id, string fieldName, AlternativeType altType, object value, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None) {
            if (!FieldExists(domType, altType, fieldName)) {
                LoadOneDataIndividual(altType, domType, fieldName, unit);
            }
            SetValue(domType, fieldName, id, value);
        }

        /// <summary>
        /// Checks by domain type and field name only. altType is not part of the key, so a label
        /// registered under one alternative type counts as present for any other.
        /// </summary>
        private bool FieldExists(DomainElementType domType, AlternativeType altType, string fieldName) {
            bool isCached = _FieldData.ContainsKey(domType) && _FieldData[domType].ContainsKey(fieldName);
            return isCached;
        }


        /// <summary>
        /// Gives each label its own alternative field, wrapped for bulk reading, with no working
        /// unit set.
        /// </summary>
        protected void LoadDataBulk(AlternativeType altType, DomainElementType domType, params string[] fields) {
            foreach (string fieldLabel in fields) {
                var field = GetAlternativeField(fieldLabel, altType, domType);
                AddFieldDictionaryToMap(fieldLabel, domType, new BulkReadFieldWrapper(field));
            }
        }

        /// <summary>
        /// Builds one reader for the whole label list and shares it among all the wrappers; each
        /// wrapper later asks it for its own label.
        /// </summary>
        protected void LoadDataFromAlternativeReader(AlternativeType altType, DomainElementType domType, params string[] fieldLabels) {
            var reader = GetAlternativeRecordDataReader(domType, altType, fieldLabels);
            foreach (string fieldLabel in fieldLabels) {
                AddFieldDictionaryToMap(fieldLabel, domType, new AlterReadFieldWrapper(fieldLabel, reader));
            }
        }


        /// <summary>
        /// Registers each label with no working unit.
        /// </summary>
        protected void LoadDataIndividual(AlternativeType altType, DomainElementType domType, params string[] fields) {
            foreach (string fieldLabel in fields) {
                LoadOneDataIndividual(altType, domType, fieldLabel, UnitConversionManager.UnitIndex.None);
            }
        }

        private void LoadOneDataIndividual(AlternativeType altType, DomainElementType domType, string fieldLabel, UnitConversionManager.UnitIndex workingUnit = UnitConversionManager.UnitIndex.None) {
            var field = GetAlternativeField(fieldLabel, altType, domType, workingUnit);
            AddFieldDictionaryToMap(fieldLabel, domType, new SingleReadFieldWrapper(field));
        }

        /// <summary>
        /// Result fields come from the named engine and result record rather than from an
        /// alternative. None and UnitlessUnit skip the unit cast, so only fields given a real unit
        /// need to implement IUnitizedField.
        /// </summary>
        private void LoadOneResultDataIndividual(string engine, DomainElementType domType, string resultRecord, string fieldLabel, UnitConversionManager.UnitIndex workingUnit = UnitConversionManager.UnitIndex.None) {
            var field = _DataSet.FieldManager.ResultField(fieldLabel, engine, resultRecord);
            switch (workingUnit) {
                case UnitConversionManager.UnitIndex.None:
                case UnitConversionManager.UnitIndex.UnitlessUnit:
                    break;
                default:
                    ((IUnitizedField)field).WorkingUnitIndex = workingUnit;
                    break;
            }

            AddFieldDictionaryToMap(fieldLabel, domType, new SingleReadFieldWrapper(field));
        }

        /// <summary>
        /// Resolves the field for this scenario's alternative of the type. For example, None
        /// returns the field as delivered, while any other unit except UnitlessUnit is first
        /// assigned to WorkingUnitIndex.
        /// </summary>
        public Syrofen.Support.Support.IField GetAlternativeField(string fieldName, AlternativeType altType, DomainElementType domType, UnitConversionManager.UnitIndex workingUnit = UnitConversionManager.UnitIndex.None) {
            var field = _DataSet.FieldManager.AlternativeField(fieldName, (int)altType, (int)domType, GetAlternativeID(altType));
            switch (workingUnit) {
                case UnitConversionManager.UnitIndex.None:
                case UnitConversionManager.UnitIndex.UnitlessUnit:
                    break;
                default:
                    ((IUnitizedField)field).WorkingUnitIndex = workingUnit;
                    break;
            }
            return field;
        }

        /// <summary>
        /// Returns the ID of the alternative of the given type that the scenario uses.
        /// </summary>
        protected int GetAlternativeID(AlternativeType altType) {
            return _Scenario.AlternativeID((int)altType);
        }

        /// <summary>
        /// Adds the wrapper unless the label already exists for the type. A duplicate is dropped
        /// without notice and the first wrapper stays. The inner dictionary for a type is created
        /// along with its first field.
        /// </summary>
        private void AddFieldDictionaryToMap(string fieldLabel, DomainElementType domType, FieldWrapperBase fieldWrapper) {

            if (_FieldData.ContainsKey(domType)) {
                var fieldDict = _FieldData[domType];
                if (!fieldDict.ContainsKey(fieldLabel)) {
                    fieldDict.Add(fieldLabel, fieldWrapper);
                }
            } else {
                var fieldDict = new Dictionary<string, FieldWrapperBase>();
                fieldDict.Add(fieldLabel, fieldWrapper);
                _FieldData.Add(domType, fieldDict);
            }
        }



        /// <summary>
        /// Walks from the scenario's alternative, to its record for the domain type, to a reader
        /// limited to the listed fields.
        /// </summary>
        private IAlternativeRecordDataReader GetAlternativeRecordDataReader(DomainElementType domType, AlternativeType altType, string[] fields) {
            int altID = GetAlternativeID(altType);
            IAlternative alt = (IAlternative)_DataSet.AlternativeManager((int)altType).Element(altID);
            IAlternativeRecord record = alt.AlternativeRecord((int)domType);
            IAlternativeRecordDataReader reader = record.GetDataReader(fields);
            return reader;
        }

        /// <summary>
        /// Reads a system-record field for the scenario's alternative of the type, with the same
        /// steps as GetSystemAlternativeValue.
        /// </summary>
        public object GetSystemValue(AlternativeType altType, string systemFieldLabel) {
            var field = _DataSet.FieldManager.SystemRecordField(systemFieldLabel, (int)altType);
            var value = field.GetValue(GetAlternativeID(altType));
            return value;
        }

        /// <summary>
        /// Maps each label to its field. A label listed twice makes ToDictionary throw
        /// ArgumentException.
        /// </summary>
        public IDictionary<string, Syrofen.Support.Support.IField> GetSupportElementFields(SupportElementType elType, params string[] fieldLabels) {
            return fieldLabels.ToDictionary(fieldLabel => fieldLabel, fieldLabel => GetSupportElementField(elType, fieldLabel));
        }

        private Syrofen.Support.Support.IField GetSupportElementField(SupportElementType supportType, string fieldLabel) {
            return _DataSet.FieldManager.SupportElementField(fieldLabel, (int)supportType);
        }
    }
}
