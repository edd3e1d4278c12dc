/*
 * Presents one gutter link's gutter sections as a read-only list whose field lookups merge three
 * sources: per-row input data, per-row result data and result statistics. Field routes a name by
 * its prefix. When result rows are missing, or their count differs from the input rows, result and
 * statistics names resolve to placeholder fields that give one default (false or NaN) for every
 * id, so result columns can be asked for before a run. The cross-section lookups read this list's
 * GutterSectionCollection_CrossSectionIndex column to find a row's cross-section data on the
 * domain's gutter section field.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Adapting
{
    public class GutterSectionDataCollectionFieldListManager : ICollectionFieldListManager, IOrderedListManager, IListManager
    {
        #region Construction

        /// <summary>
        /// Uses the given result rows as they are; nothing in this class reloads them later.
        /// </summary>
        public GutterSectionDataCollectionFieldListManager(ICollectionFieldListManager inputData, ICollectionFieldListManager resultStats, ICollectionFieldListManager currentResults, int elementID, int scenarioID)
        {
            _ScenarioID = scenarioID;
            _InputData = inputData;
            _ResultsStatsData = resultStats;
            _ElementID = elementID;
            _ResultData = currentResults;
        }

        /// <summary>
        /// Takes the time-variant result field instead and calls Update at once, so result rows
        /// load now if the scenario already has results.
        /// </summary>
        public GutterSectionDataCollectionFieldListManager(ICollectionFieldListManager inputData, ICollectionFieldListManager resultStats, IResultTimeVariantField field, int elementID, int scenarioID)
        {
            _ScenarioID = scenarioID;
            _InputData = inputData;
            _ResultsStatsData = resultStats;
            _ElementID = elementID;
            _ResultDataField = field;
            Update();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the cross-section data rows for the gutter section at position. A negative
        /// position means no row is chosen: index -1 is used and that field's empty list manager
        /// comes back. Otherwise the row's CrossSectionIndex value picks the cross-section field,
        /// and its value for this element is cast to a list manager. Example: position 2 whose
        /// index column holds 1 yields the data of cross section 1 of this element.
        /// </summary>
        public ICollectionFieldListManager GetCrossSectionData(IDomainDataSet domainDataSet, int position)
        {
            IGutterSectionCollectionField gutterSectionField = domainDataSet.FieldManager.DomainElementField("GutterSectionCollection", "HmiDataSetGeometry", "GutterLink") as IGutterSectionCollectionField;
            IField crossSectionIndexField = Field("GutterSectionCollection_CrossSectionIndex");
            int crossSectionIndex = position < 0 ? -1 : (int)crossSectionIndexField.GetValue(position);
            IGutterCrossSectionDataCollectionField crossSectionDataField = gutterSectionField.GetGutterCrossSectionDataFor(_ElementID, crossSectionIndex);

            if (position < 0)
            {
                return crossSectionDataField.GetEmptyCollectionFieldListManager();
            }

            return (ICollectionFieldListManager)crossSectionDataField.GetValue(_ElementID);
        }

        /// <summary>
        /// Same lookup as GetCrossSectionData, but it returns the cross-section field itself; a
        /// negative position again asks for index -1.
        /// </summary>
        public IGutterCrossSectionDataCollectionField GetGutterCrossSectionDataField(IDomainDataSet domainDataSet, int position)
        {
            IGutterSectionCollectionField gutterSectionField = domainDataSet.FieldManager.DomainElementField("GutterSectionCollection", "HmiDataSetGeometry", "GutterLink") as IGutterSectionCollectionField;
            IField crossSectionIndexField = Field("GutterSectionCollection_CrossSectionIndex");

            if (position > -1)
            {
                int crossSectionIndex = (int)crossSectionIndexField.GetValue(position);
                return gutterSectionField.GetGutterCrossSectionDataFor(_ElementID, crossSectionIndex);
            }

            return gutterSectionField.GetGutterCrossSectionDataFor(_ElementID, -1);
        }

        /// <summary>
        /// Loads result rows only while none are held and the scenario has results. Once rows are
        /// set, later calls keep them and do not refresh.
        /// </summary>
        public void Update()
        {
            if (_ResultData == null && _ResultDataField.HasResults(_ScenarioID))
            {
                _ResultData = _ResultDataField.GetValue(_ElementID) as ICollectionFieldListManager;
            }
        }

        /// <summary>
        /// The row count comes from the input data alone, whatever the result rows hold.
        /// </summary>
        public int Count
        {
            get { return _InputData.Count; }
        }

        public int Add()
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public void Delete(int id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Routes by name prefix: GutterSectionsResults names go to GetResultField,
        /// GutterSectionStatisics names to GetResultsStatsFields, and any other name to the input
        /// data. Example: GutterSectionsResults_Flow takes the result path.
        /// </summary>
        public IField Field(string name)
        {
            if (name.StartsWith("GutterSectionsResults"))
            {
                return GetResultField(name);
            }

            if (name.StartsWith("GutterSectionStatisics"))
            {
                return GetResultsStatsFields(name);
            }

            return _InputData.Field(name);
        }

        public int Insert(int position)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Result fields are included only when _ResultData is non-null.
        /// </summary>
        public FieldCollection SupportedFields()
        {
            // Result fields are listed whenever _ResultData is set, even if its row count differs
            // from the input. In that case Field still returns placeholders for those names.
            FieldCollection fields = new FieldCollection(_InputData.SupportedFields());
            if (_ResultData != null)
            {
                fields.AddRange(_ResultData.SupportedFields());
            }
            fields.AddRange(_ResultsStatsData.SupportedFields());
            return fields;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Statistics come from _ResultsStatsData only when HasResults is true, and that test looks
        /// at _ResultData, not at the statistics manager. Otherwise each known statistics name gets
        /// a placeholder carrying its data type, category and storage unit. An unknown name throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private IField GetResultsStatsFields(string name)
        {
            if (HasResults())
            {
                return _ResultsStatsData.Field(name);
            }

            switch (name)
            {
                case "GutterSectionStatisics_SpreadConstraintEverViolated":
                    return new NullField(name, FieldDataType.Boolean, false, "ResultsStatsCategory");
                case "GutterSectionStatisics_DepthConstraintEverViolated":
                    return new NullField(name, FieldDataType.Boolean, false, "ResultsStatsCategory");
                case "GutterSectionStatisics_TimeToMax":
                    return new NullUnitizedField(name, "ResultsStatsCategory", UnitConversionManager.UnitIndex.Hours);
                case "GutterSectionStatisics_SpreadDesignConstraintUsed":
                    return new NullUnitizedField(name, "DesignCategory", UnitConversionManager.UnitIndex.Meters);
                case "GutterSectionStatisics_DepthDesignConstraintUsed":
                    return new NullUnitizedField(name, "DesignCategory", UnitConversionManager.UnitIndex.Meters);
                case "GutterSectionStatisics_MaxDepth":
                    return new NullUnitizedField(name, "ResultsStatsCategory", UnitConversionManager.UnitIndex.Meters);
                case "GutterSectionStatisics_MaxSpread":
                    return new NullUnitizedField(name, "ResultsStatsCategory", UnitConversionManager.UnitIndex.Meters);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Mirrors GetResultsStatsFields for the per-row result columns. Example: with 5 input rows
        /// and 4 result rows, GutterSectionsResults_Depth resolves to a placeholder that reports
        /// NaN metres for every id.
        /// </summary>
        private IField GetResultField(string name)
        {
            if (HasResults())
            {
                return _ResultData.Field(name);
            }

            switch (name)
            {
                case "GutterSectionsResults_Depth":
                    return new NullUnitizedField(name, "ResultsCategory", UnitConversionManager.UnitIndex.Meters);
                case "GutterSectionsResults_Distance":
                    return new NullUnitizedField(name, "ResultsCategory", UnitConversionManager.UnitIndex.Meters);
                case "GutterSectionsResults_Elevation":
                    return new NullUnitizedField(name, "ResultsCategory", UnitConversionManager.UnitIndex.Meters);
                case "GutterSectionsResults_Flow":
                    return new NullUnitizedField(name, "ResultsCategory", UnitConversionManager.UnitIndex.CubicMetersPerSecond);
                case "GutterSectionsResults_Spread":
                    return new NullUnitizedField(name, "ResultsCategory", UnitConversionManager.UnitIndex.Meters);
                case "GutterSectionsResults_Velocity":
                    return new NullUnitizedField(name, "ResultsCategory", UnitConversionManager.UnitIndex.MetersPerSecond);
                // Both violation flags share one placeholder form: a Boolean field that defaults
                // to false.
                case "GutterSectionsResults_DepthConstraintViolatedAtTime":
                case "GutterSectionsResults_SpreadConstraintViolatedAtTime":
                    return new NullField(name, FieldDataType.Boolean, false, "ResultsCategory");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Results count as present only when there is a result row for every input row; any count
        /// mismatch falls back to placeholders.
        /// </summary>
        private bool HasResults()
        {
            return _ResultData != null && _ResultData.Count == _InputData.Count;
        }

        #endregion

        #region Fields

        private int _ScenarioID;
        private int _ElementID;
        /// <summary>
        /// Set only by the second constructor; Update reads results from it.
        /// </summary>
        private IResultTimeVariantField _ResultDataField;
        private ICollectionFieldListManager _InputData;
        /// <summary>
        /// Null until it is given or loaded by Update.
        /// </summary>
        private ICollectionFieldListManager _ResultData;
        private ICollectionFieldListManager _ResultsStatsData;

        #endregion

        #region Nested Types

        /// <summary>
        /// Placeholder that reports DefaultValue for every id and throws on writes and bulk reads.
        /// The label uses the field name as its text key, the notes use the name plus _Def, and the
        /// category is localized too.
        /// </summary>
        private class NullField : IEditField, IField
        {
            public NullField(string fieldName, FieldDataType dataType, object defaultValue, string category)
            {
                Name = fieldName;
                DefaultValue = defaultValue;
                FieldDataType = dataType;
                Label = Localize(fieldName);
                Notes = Localize(fieldName + "_Def");
                Category = Localize(category);
            }

            private string Localize(string text)
            {
                return TextManager.Current[text, new string[0]];
            }

            public FieldDataType FieldDataType { get; private set; }

            public object DefaultValue { get; private set; }

            public int Id
            {
                // No real field id backs a placeholder, so -1 is reported.
                get { return -1; }
            }

            public string Name { get; private set; }

            public string Label { get; set; }

            public string Notes { get; set; }

            public string Category { get; set; }

            public object GetValue(int id)
            {
                return DefaultValue;
            }

            public IDictionary GetValues()
            {
                throw new NotSupportedException();
            }

            public IDictionary GetValues(HmIDCollection ids)
            {
                throw new NotSupportedException();
            }

            public void SetValue(int id, object value)
            {
                throw new NotSupportedException();
            }

            public void SetValues(SetValuesOperation operation, object value)
            {
                throw new NotSupportedException();
            }
        }

        private class NullUnitizedField : NullField, IUnitizedField, IField
        {
            /// <summary>
            /// Unitized placeholders are Real fields defaulting to NaN, and their working unit
            /// starts equal to the storage unit.
            /// </summary>
            public NullUnitizedField(string fieldName, string category, UnitConversionManager.UnitIndex storageUnit)
                : base(fieldName, FieldDataType.Real, double.NaN, category)
            {
                StorageUnitIndex = storageUnit;
                WorkingUnitIndex = storageUnit;
            }

            public UnitConversionManager.UnitIndex WorkingUnitIndex { get; set; }

            public UnitConversionManager.UnitIndex StorageUnitIndex { get; private set; }

            /// <summary>
            /// The cast holds because the base constructor stored a double.
            /// </summary>
            public double GetDoubleValue(int id)
            {
                return (double)DefaultValue;
            }
        }

        #endregion
    }
}
