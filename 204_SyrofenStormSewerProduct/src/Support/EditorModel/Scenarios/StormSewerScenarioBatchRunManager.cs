/*
 * Feeds the storm sewer scenario batch-run grid. SupportedFields declares four fields once and
 * caches them in the base Fields and FieldMap. AddColumns appends a solver column to the base
 * DataTable, and ReloadDataTable refills one row per ID with that ID, its label, an unchecked flag
 * and a solver name. The solver name comes from StormSewerProductBatchRunSolverTypeField, which
 * asks the composite numerical engine for the ID's active engine and turns its type name into
 * localized text. "StormSewerProductBatchRunSolverTypeField" is the field name, the column name
 * and the IField Name, so all three must change together.
 */
namespace Syrofen.StormSewerProduct.Support.EditorModel.Scenarios {

    using System;
    using System.Collections;
    using System.Data;

    using Syrofen.Domain;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    public class StormSewerScenarioBatchRunManager : ScenarioBatchRunManagerBase {

        public StormSewerScenarioBatchRunManager(IDomainDataSet domainDataSet)
            : base(domainDataSet) { }

        public override FieldCollection SupportedFields() {
            // Fields doubles as the cache. It is built only while null, so later calls return the
            // same collection and never add to FieldMap a second time.
            if (base.Fields == null) {
                base.Fields = new FieldCollection();

                //////ElementID
                IAttributeDefinition attribDef = new DisconnectedAttributeDefinition("ElementID", typeof(int),
                    string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ElementID", string.Empty,
                    string.Empty, 0);
                IField field = new ScenarioBatchRunManagerAttributeModel(attribDef, this, "ElementID");
                base.Fields.Add(field);
                base.FieldMap.Add(field.Name, field);

                //////Label
                attribDef = new DisconnectedAttributeDefinition("Label", typeof(string), string.Empty, Unit.None,
                    ChoiceValidaterFactory.Current.None(), "Label", string.Empty, string.Empty, string.Empty);
                field = new ScenarioBatchRunManagerAttributeModel(attribDef, this, "Label");
                base.Fields.Add(field);
                base.FieldMap.Add(field.Name, field);

                //////Active Numerical Solver
                attribDef = new DisconnectedAttributeDefinition("StormSewerProductBatchRunSolverTypeField",
                    typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                    "StormSewerProductBatchRunSolverTypeField", string.Empty, string.Empty,
                    string.Empty);
                // This name matches the column added in AddColumns and the Name of
                // StormSewerProductBatchRunSolverTypeField.
                field = new ScenarioBatchRunManagerAttributeModel(attribDef, this, "StormSewerProductBatchRunSolverTypeField");
                base.Fields.Add(field);
                base.FieldMap.Add(field.Name, field);

                //////IsChecked
                attribDef = new DisconnectedAttributeDefinition("IsChecked", typeof(bool), string.Empty, Unit.None,
                    ChoiceValidaterFactory.Current.None(), "ScenarioBatchRunManager.IsChecked", string.Empty, string.Empty, false);
                field = new ScenarioBatchRunManagerAttributeModel(attribDef, this, "IsChecked");
                base.Fields.Add(field);
                base.FieldMap.Add(field.Name, field);
            }
            return base.Fields;
        }

        #region Overrides ScenarioBatchRunManagerBase

        protected override void AddColumns(DataTable dt) {
            dt.Columns.Add(new DataColumn("StormSewerProductBatchRunSolverTypeField", typeof(string)));
            // The new column is the last one, so Count - 1 addresses it. Its empty-string default
            // fills new rows that get no solver value.
            dt.Columns[dt.Columns.Count - 1].DefaultValue = string.Empty;
        }

        protected override void ReloadDataTable() {
            try {
                // BeginLoadData suspends notifications, index upkeep and constraints during the
                // bulk load. The finally restores them with EndLoadData even if a label or solver
                // lookup throws.
                DataTable.BeginLoadData();
                // Every reload starts from an empty table, so rows for IDs that ElementIDs() no
                // longer returns disappear.
                DataTable.Rows.Clear();
                IField labelField =
                    ScenarioManager.ModelingElementField("Label");
                // Created fresh on each reload. Each GetValue call below queries the numerical
                // engine again.
                IField solverField = new StormSewerProductBatchRunSolverTypeField(DomainDataSet);
                HmIDCollection elementIds = ElementIDs();
                for (int indexId = 0; indexId < elementIds.Count; indexId++) {
                    int elementID = elementIds[indexId];
                    string label = (string)labelField.GetValue(elementID);
                    string solver = (string)solverField.GetValue(elementID);

                    // Values are positional and must follow the table's column order, with the
                    // solver text last because AddColumns appends that column. The flag starts
                    // false on every reload, so earlier check marks are not kept.
                    object[] rowValues = { elementID, label, false, solver };
                    // Passing true accepts each row at once, so freshly loaded rows start
                    // Unchanged rather than Added.
                    DataTable.LoadDataRow(rowValues, true);
                }
            } finally {
                DataTable.EndLoadData();
            }
        }

        #endregion
    }

    /// <summary>
    /// Field providing the label of the active numerical solver of a scenario.
    /// </summary>
    public class StormSewerProductBatchRunSolverTypeField : IField {
        public StormSewerProductBatchRunSolverTypeField(IDomainDataSet domainDataSet) {
            m_domainDataSet = domainDataSet;
        }

        #region IField Members

        public object GetValue(int id) {
            return GetActiveSolver(id);
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <returns></returns>
        public IDictionary GetValues(HmIDCollection ids) {
            // The dictionary is presized to ids.Count. A repeated ID just overwrites its own
            // entry, so the result can hold fewer entries than ids.Count.
            IHmIDToObjectDictionary dic = DictionaryLibrary.NewHmIDToObjectDictionary(ids.Count);
            for (int i = 0; i < ids.Count; i++) {
                dic[ids[i]] = GetValue(ids[i]);
            }
            return dic;
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <returns></returns>
        public IDictionary GetValues() {
            HmIDCollection ids = DomainDataSet.ScenarioManager.ElementIDs();
            return GetValues(ids);
        }

        /// <summary>
        /// Id is fixed at 1, and the Label, Notes and Category setters discard their values, so
        /// this field has no editable state.
        /// </summary>
        public int Id { get { return 1; } }
        public string Label { get { return TextManager.Current[Name]; } set { } }
        public string Name { get { return "StormSewerProductBatchRunSolverTypeField"; } }
        public string Notes { get { return string.Empty; } set { } }
        public string Category { get { return string.Empty; } set { } }

        /// <summary>
        /// Determines the FieldDataType.  Dirty flagging relies on this information.
        /// </summary>
        /// <value>An enumeration of FieldDataType.</value>
        public FieldDataType FieldDataType {
            get { return FieldDataType.Text; }
        }
        #endregion
        #region Methods - Private

        private object GetActiveSolver(int id) {
            // The engine registered as "IxsalioProductEngine" is expected to be composite. Its
            // active sub-engine for the given ID decides the text.
            ICompositeNumericalEngine tmpNumericalEngine = DomainDataSet.NumericalEngine("IxsalioProductEngine")
                as ICompositeNumericalEngine;
            string engine = tmpNumericalEngine.GetActiveNumericalEngine(id).NumericalEngineTypeName;

            // Only the engine type name is compared. Example: "GVFEngine" returns the text for
            // hmiactivesubnumericalengine_gvfengine. "CivilStormDynamicEngine" and any unlisted
            // name both fall through to the civil storm dynamic text.
            switch (engine) {
                case "SwmmEngine":
                    return TextManager.Current["hmiactivesubnumericalengine_swmmengine"];
                case "GVFPressureEngine":
                    return TextManager.Current["hmiactivesubnumericalengine_gvfpressureengine"];
                case "GVFEngine":
                    return TextManager.Current["hmiactivesubnumericalengine_gvfengine"];
                case "CivilStormDynamicEngine":
                default:
                    return TextManager.Current["hmiactivesubnumericalengine_civilstormdynamicengine"];
            }
        }
        #endregion
        #region Properties

        private IDomainDataSet DomainDataSet {
            get { return m_domainDataSet; }
        }

        #endregion
        #region State

        private IDomainDataSet m_domainDataSet;
        #endregion
    }
}
