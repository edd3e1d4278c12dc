/*
 * Backs a query-builder form that edits, checks and runs the SQL filter of one query element
 * against a domain data set and scenario. The constructors choose the data set, falling back to
 * the current project's data set and active scenario when none is given. The field list,
 * unique-values list and select-by-attribute editor models are created on first access.
 * RefreshListViewWithNewField passes the field selected in the field list to the unique-values
 * list, which NewNumericFormatterEditorModel then reads. The SQL text is stored by
 * CommitSQLStatement, checked by ValidateSQlStatement against a name-to-field map, and run by
 * RunQuery to report a count, while form settings are saved and loaded through
 * FormSettingsManager.
 */
using System;
using System.Globalization;
using Syrofen.Support;
using Syrofen.Framework.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Storage;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Form model for the query builder; Dispose releases whichever child editor models were
    /// created.
    /// </summary>
    public class QueryBuilderFormModel : PreInitializedSyrofenFormModel
    {
        /// <summary>
        /// Query whose SQL statement, element type id and alternative ids drive every field lookup,
        /// validation and run.
        /// </summary>
        Syrofen.Framework.Manager.DomainQueryElement m_queryElement;

        QueryFieldListViewEditorModel m_editorModelQueryFieldList;
        QueryUniqueValuesListViewEditorModel m_editorModelQueryUniqueValuesList;
        string m_tableName;
        /// <summary>
        /// Set only by the select-by-attribute constructor and exposed read-only through
        /// IsSelectByAttribute.
        /// </summary>
        bool m_boolIsSelectByAttribute;
        QueryBuilderSettingsStorageElement m_storageElementQueryBuilder;
        QuerySelectByAttributeEditorModel m_editorModelSelectByAttribute;
        IDomainProject m_CurrentProject;
        int m_CurrentScenarioId;
        IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Selects support-element managers over domain-element managers throughout; only the
        /// data-set constructor can set it to true.
        /// </summary>
        bool m_boolSupportElement;
        /// <summary>
        /// Treats the query as targeting domain elements, not support elements.
        /// </summary>
        public QueryBuilderFormModel(Syrofen.Framework.Manager.DomainQueryElement aqueryElement, IDomainDataSet domainDataSet)
            : this(aqueryElement, domainDataSet, false)
        { }
        /// <summary>
        /// A null data set means the current project's data set and active scenario are used; when
        /// a data set is passed, m_CurrentProject is left unset.
        /// </summary>
        public QueryBuilderFormModel(Syrofen.Framework.Manager.DomainQueryElement aqueryElement, IDomainDataSet domainDataSet, bool isSupportElement)
            :
                base("QueryBuilderFormModel")
        {
            m_boolSupportElement = isSupportElement;
            m_queryElement = aqueryElement;
            if (domainDataSet == null)
            {
                m_CurrentProject = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
                m_domainDataSet = m_CurrentProject.DomainDataSet;
                m_CurrentScenarioId = m_CurrentProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
            }
            else
                if (domainDataSet != null)
                {
                    m_CurrentScenarioId = domainDataSet.ScenarioManager.ActiveScenarioID;
                    m_domainDataSet = domainDataSet;
                }
        }
        /// <summary>
        /// A null project replaces both the project and the passed scenarioId with the current
        /// project and its active scenario; this path never sets the support-element flag, so it
        /// stays false.
        /// </summary>
        public QueryBuilderFormModel(Syrofen.Framework.Manager.DomainQueryElement aqueryElement, IDomainProject domainProject, int scenarioId)
            :
                base("QueryBuilderFormModel")
        {
            m_queryElement = aqueryElement;
            m_CurrentProject = domainProject;
            m_CurrentScenarioId = scenarioId;
            if (m_CurrentProject == null)
            {
                m_CurrentProject = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
                m_CurrentScenarioId = m_CurrentProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
            }
            m_domainDataSet = m_CurrentProject.DomainDataSet;
        }
        /// <summary>
        /// A table name given here is returned by TableName as is, so the localized default label
        /// is never built.
        /// </summary>
        public QueryBuilderFormModel(Syrofen.Framework.Manager.DomainQueryElement aqueryElement, string atableName, IDomainProject domainProject, int scenarioId)
            :
                this(aqueryElement, domainProject, scenarioId)
        {
            m_tableName = atableName;
        }
        public QueryBuilderFormModel(Syrofen.Framework.Manager.DomainQueryElement aqueryElement, bool isSelectByAttribute, IDomainProject domainProject, int scenarioId)
            :
                this(aqueryElement, domainProject, scenarioId)
        {
            m_boolIsSelectByAttribute = isSelectByAttribute;
        }

        #region Actions
        public void ResetColumns()
        {
            // Reaching the model through the property creates it first if needed, so this works
            // before any other access.
            QueryUniqueValuesListViewEditorModel.ResetColumns();
        }
        /// <summary>
        /// Copies the validate-on-OK choice into the settings element before WriteFormSettings
        /// persists it.
        /// </summary>
        public void SaveQuerySettings(bool validateOnOK)
        {
            InitializeFormSettings();
            QueryBuilderSettings.ValidateOnOK = validateOnOK;
            // The settings element is registered only when the manager's count is exactly 1; at
            // any other count it is not registered here.
            if (FormSettingsManager.Count == 1)
                FormSettingsManager.Register(QueryBuilderSettings);

            WriteFormSettings();
        }

        public QueryBuilderSettingsStorageElement LoadQuerySettings()
        {
            InitializeFormSettings();

            if (FormSettingsManager.Count == 1)
                FormSettingsManager.Register(QueryBuilderSettings);

            // Close sits in a finally block so the manager is closed even when Read throws.
            try
            {
                FormSettingsManager.Read(QueryBuilderSettings);
            }
            finally
            {
                FormSettingsManager.Close();
            }
            return QueryBuilderSettings;
        }

        /// <summary>
        /// Returns null when the unique-values list has no field or a field without units, since no
        /// formatter applies then.
        /// </summary>
        public NumericFormatterEditorModel NewNumericFormatterEditorModel()
        {
            NumericFormatter lnumericFormatter = NumericFormatterFor();

            if (lnumericFormatter != null)
            {
                return FrameworkHelperLibrary.NewNumericFormatterEditorModel(lnumericFormatter.Name, CurrentNumericPresentationManager);
            }
            return null;
        }

       /// <summary>
       /// Each child model is disposed only if it was created and then nulled, before the base
       /// class is disposed.
       /// </summary>
       public override void Dispose()
        {
            if (m_editorModelQueryFieldList != null)
                m_editorModelQueryFieldList.Dispose();

            m_editorModelQueryFieldList = null;

            if (m_editorModelSelectByAttribute != null)
                m_editorModelSelectByAttribute.Dispose();

            m_editorModelSelectByAttribute = null;

            if (m_editorModelQueryUniqueValuesList != null)
                m_editorModelQueryUniqueValuesList.Dispose();

            m_editorModelQueryUniqueValuesList = null;

            base.Dispose();
        }
        public void CommitSQLStatement(string aSQLStatement)
        {
            // The project marked dirty is the application's current project, not m_CurrentProject.
            QueryElement.SQLStatement = aSQLStatement;
            ((ProjectBase)ProjectApplicationModel.ProjectManager.CurrentProject).MakeDirty();
        }

        public void ValidateSQlStatement()
        {
            // A null or empty statement throws with the localized "QueryNotProvided" text before
            // any validation work is done.
            if (QueryElement.SQLStatement == null || QueryElement.SQLStatement == "" || QueryElement.SQLStatement == String.Empty)
            {
                throw new ApplicationException(TextManager.Current["QueryNotProvided"]);
            }
            // The statement is placed in a filter context together with the name-to-field map, so
            // the element manager can resolve the names it uses.
            FilterContextCollection lfilterContextCollection = new FilterContextCollection();
            lfilterContextCollection.AdditionalFilterSQL = QueryElement.SQLStatement;
            InitializeFilterStringToFieldMap(lfilterContextCollection);
            if (!IsSupportElement)
            {
                // Support and domain elements are validated by different managers for the same
                // type id.
                DomainDataSet.DomainElementManager(QueryElement.DomainElementTypeId).Validate(lfilterContextCollection);
            }
            else
            {
                DomainDataSet.SupportElementManager(QueryElement.DomainElementTypeId).Validate(lfilterContextCollection);
            }
        }

        public void RefreshListViewWithNewField()
        {
            // Clearing the field, resetting columns, then setting the selected field makes the
            // unique-values list rebuild its columns for the new field.
            RefreshListViewWithNewField(false);
            QueryUniqueValuesListViewEditorModel.ResetColumns();
            RefreshListViewWithNewField(true);
        }

        public void RefreshListViewWithNewField(bool aboolRefresh)
        {
            if (aboolRefresh)
            {
                // Reads the field at the field list's current position; nothing here checks that a
                // row is selected.
                IField lfield = QueryFieldListViewEditorModel.GetFieldAt(QueryFieldListViewEditorModel.Position);
                QueryUniqueValuesListViewEditorModel.Field = lfield;
            }
            else
            {
                QueryUniqueValuesListViewEditorModel.Field = null;
            }
        }

        public bool HasUniqueValues()
        {
            // Checks the field currently selected in the field list.
            IField lfield = QueryFieldListViewEditorModel.GetFieldAt(QueryFieldListViewEditorModel.Position);

            return QueryUniqueValuesListViewEditorModel.HasUniqueValues(lfield);
        }

        public string RunQuery(IMessageHandler ahandler)
        {
            string errorString = string.Empty;
            // Execute returns the matching id collection, or null with the reason written to
            // errorString.
            HmIDCollection lhmIDCollection = QueryElement.Execute(DomainDataSet,CurrentNumericPresentationManager, ahandler, out errorString);

            string lstring = string.Empty;

            if (lhmIDCollection != null)
            {
                // The total that the returned count is reported against.
                int count = 0;
                if (!IsSupportElement)
                {
                    IDomainElementType idomainElementType = DomainDataSet.DomainDataSetType().DomainElementType(QueryElement.DomainElementTypeId);
                    count = DomainDataSet.DomainElementManager(QueryElement.DomainElementTypeId).Count;

                    // For element types that have sub-element types, the total is the number of
                    // element ids rather than the manager's Count.
                    if (idomainElementType.SubElementTypes().Count > 0)
                        count = DomainDataSet.DomainElementManager(QueryElement.DomainElementTypeId).ElementIDs().Count;
                }
                else
                    count = DomainDataSet.SupportElementManager(QueryElement.DomainElementTypeId).Count;

                // Builds a localized message from the returned count and the total; e.g. 12
                // matches out of 340 elements passes "12" and "340" as invariant-culture strings.
                lstring = TextManager.Current["hfa.QueryBuilderRunQueryCollectionCountOfDomainElementManagerCountElementsReturned", lhmIDCollection.Count.ToString(CultureInfo.InvariantCulture), count.ToString(CultureInfo.InvariantCulture), TextManager.Current["elementsreturned"]];

                // The id collection is released here because only its count is needed.
                if (lhmIDCollection is IDisposable)
                    ((IDisposable)lhmIDCollection).Dispose();
            }
            else
                if (!string.IsNullOrEmpty(errorString))
                    throw new ApplicationException(errorString);

            return lstring;
        }
        #endregion

        #region Helpers
        void InitializeFilterStringToFieldMap(FilterContextCollection afcc)
        {
            // Regular fields are used when both alternative ids are below 1; otherwise the
            // alternative's fields are used.
            if (QueryElement.AlternativeId < 1 && QueryElement.AlternativeTypeId < 1)
            {
                FieldCollection lfieldCollection = GetFieldsFor(QueryElement.DomainElementTypeId);
                // The map is keyed by field name, so a result field added below replaces a
                // supported field with the same name.
                foreach (IField f in lfieldCollection)
                    afcc.AdditionalFilterStringToFieldsMap[f.Name] = f;

                lfieldCollection = GetResultFieldsFor(QueryElement.DomainElementTypeId);
                foreach (IField f in lfieldCollection)
                    afcc.AdditionalFilterStringToFieldsMap[f.Name] = f;
            }
            else
            {
                FieldCollection fieldCollection = DomainDataSet.FieldManager.AlternativeFields(QueryElement.AlternativeTypeId, QueryElement.DomainElementTypeId, QueryElement.AlternativeId);
                for (int j = 0; j < fieldCollection.Count; j++)
                {
                    afcc.AdditionalFilterStringToFieldsMap[fieldCollection[j].Name] = fieldCollection[j];
                }
                // "IsLocal" is added only if the alternative fields did not already provide it.
                if (!afcc.AdditionalFilterStringToFieldsMap.Contains("IsLocal"))
                    afcc.AdditionalFilterStringToFieldsMap["IsLocal"] = DomainDataSet.FieldManager.AlternativeField("IsLocal", QueryElement.AlternativeTypeId, QueryElement.DomainElementTypeId, QueryElement.AlternativeId);
            }
        }

        FieldCollection GetFieldsFor(int elementTypeID)
        {
            if (!IsSupportElement)
            {
                return DomainDataSet.DomainElementManager(elementTypeID).SupportedFields();
            }
            return DomainDataSet.SupportElementManager(elementTypeID).SupportedFields();
        }
        FieldCollection GetResultFieldsFor(int elementTypeID)
        {
            if (!IsSupportElement)
            {
                return DomainDataSet.DomainElementManager(elementTypeID).SupportedResultFields();
            }
            // Support elements have no result fields, so an empty collection keeps the caller's
            // loop a no-op.
            return new FieldCollection();
                
        }

        NumericFormatter NumericFormatterFor()
        {
            IField lfield = QueryUniqueValuesListViewEditorModel.Field;

            // Only unitized fields have a numeric formatter; the field is then cast to
            // IDomainField to read its formatter name.
            if (lfield == null || !(lfield is IUnitizedField))
            {
                return null;
            }

            return CurrentNumericPresentationManager[((IDomainField)lfield).FieldType.NumericFormatterName];
        }
       #endregion

        #region AppModel_Helpers

        IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }

        int CurrentScenarioId
        {
            get 
            {
                return m_CurrentScenarioId;
            }
        }

        /// <summary>
        /// Created on first use and reused, so save and load work on the same element.
        /// </summary>
        QueryBuilderSettingsStorageElement QueryBuilderSettings
        {
            get
            {
                if (m_storageElementQueryBuilder == null)
                    m_storageElementQueryBuilder = new QueryBuilderSettingsStorageElement();

                return m_storageElementQueryBuilder;
            }
        }
        #endregion

        #region Public Properties
        public bool IsSelectByAttribute
        {
            get { return m_boolIsSelectByAttribute; }
        }

        public IApplicationModel AppModel
        {
            get { return ApplicationModel; }

        }

        public Syrofen.Framework.Manager.DomainQueryElement QueryElement
        {
            get 
            { 
                return m_queryElement; 
            }
        }

        public ModelingElementType ModelingElementType
        {
            get
            {
                // Mirrors the support-element flag for callers outside this class.
                if (!m_boolSupportElement)
                    return ModelingElementType.DomainElement;
                return ModelingElementType.SupportElement;
            }
        }
        bool IsSupportElement
        {
            get
            {
                return m_boolSupportElement;
            }
        }

        /// <summary>
        /// Created on first access and cached; it stays null when the element type does not exist
        /// in the data set or the alternative ids match neither branch.
        /// </summary>
        public QueryFieldListViewEditorModel QueryFieldListViewEditorModel
        {
            get
            {
                IDomainDataSet ldomainDataSet = DomainDataSet;

                if (m_editorModelQueryFieldList == null)
                {
                    // Here a regular query needs both alternative ids below 0 and an alternative
                    // needs both above 0; e.g. ids of 0 and 0 match neither branch, so no model is
                    // created.
                    if (QueryElement.AlternativeId < 0 && QueryElement.AlternativeTypeId < 0)
                    {
                        if (!IsSupportElement)
                        {
                            if (ldomainDataSet.DomainDataSetType().DomainElementTypeExists(QueryElement.DomainElementTypeId))
                            {
                                IDomainElementManager ldomainElementManager = ldomainDataSet.DomainElementManager(QueryElement.DomainElementTypeId);

                                m_editorModelQueryFieldList = new QueryFieldListViewEditorModel(ldomainElementManager, CurrentNumericPresentationManager);
                            }
                        }
                        else
                        {
                            if (ldomainDataSet.DomainDataSetType().SupportElementTypeExists(QueryElement.DomainElementTypeId))
                            {
                                ISupportElementManager lsupportElementManager = ldomainDataSet.SupportElementManager(QueryElement.DomainElementTypeId);

                                m_editorModelQueryFieldList = new QueryFieldListViewEditorModel(lsupportElementManager, CurrentNumericPresentationManager);
                            }
                        }
                    }
                    else
                        if (QueryElement.AlternativeId > 0 && QueryElement.AlternativeTypeId > 0)
                        {
                            FieldCollection altFields = ldomainDataSet.FieldManager.AlternativeFields(QueryElement.AlternativeTypeId, QueryElement.DomainElementTypeId, QueryElement.AlternativeId);
                            //Always add the IsLocal lookup field
                            altFields.Add(ldomainDataSet.FieldManager.AlternativeField("IsLocal", QueryElement.AlternativeTypeId, QueryElement.DomainElementTypeId, QueryElement.AlternativeId));
                            // Alternative queries get an empty result-field collection.
                            m_editorModelQueryFieldList = new QueryFieldListViewEditorModel(altFields, new FieldCollection(), CurrentNumericPresentationManager);
                        }
                }
                return m_editorModelQueryFieldList;
            }
        }

        public QueryUniqueValuesListViewEditorModel QueryUniqueValuesListViewEditorModel
        {
            get
            {
                if (m_editorModelQueryUniqueValuesList == null)
                {
                    // The model is tied to the element type, the scenario and that scenario's
                    // active time step at the moment of first access.
                    int lElementTypeId = QueryElement.DomainElementTypeId;
                    IScenario lScenario;
                    lScenario = (IScenario)DomainDataSet.ScenarioManager.Element(CurrentScenarioId);
                    int lTimestep = lScenario.ActiveTimeStep;
                    
                    m_editorModelQueryUniqueValuesList = new QueryUniqueValuesListViewEditorModel(CurrentNumericPresentationManager, lElementTypeId, CurrentScenarioId, lTimestep, DomainDataSet);
                }
                return m_editorModelQueryUniqueValuesList;
            }
        }

        public string TableName
        {
            get
            {
                if (m_tableName == null)
                {
                    // Converts the element type id to a DomainElementType name, localizes it, and
                    // inserts it into the table-label text.
                    m_tableName = TextManager.Current["hfa.QueryBuilderFormLabelDomainElementTableLabel", TextManager.Current[((DomainElementType)QueryElement.DomainElementTypeId).ToString()]];
                }

                return m_tableName;
            }
        }
        public QuerySelectByAttributeEditorModel QuerySelectByAttributeEditorModel
        {
            get
            {
                if (m_editorModelSelectByAttribute == null)
                {
                    // Created on first access and cached until Dispose.
                    m_editorModelSelectByAttribute = new QuerySelectByAttributeEditorModel();
                }
                return m_editorModelSelectByAttribute;
            }
        }

        #endregion

    }
}
