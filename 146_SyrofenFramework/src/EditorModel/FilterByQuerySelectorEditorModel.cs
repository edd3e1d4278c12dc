/*
 * Builds a two-field editor for picking a query that filters elements of one domain element type.
 * The first field chooses which query manager to use (project, shared or predefined). The second
 * lists that manager's queries whose domain element type matches, showing their labels and storing
 * their ids. The second list is rebuilt from the first field's current value, so the type field
 * must exist before the query list is read. For that reason the constructor stores its arguments
 * and then builds both fields in order itself, instead of using the empty
 * InitializeFieldDefinitions override.
 */
namespace Syrofen.Framework.EditorModel
{
    using System;
    using System.Collections;

    using Framework.Adapting;
    using Framework.Application;
    using Framework.Manager;
    using Framework.Support;

    using Support;
    using Syrofen.Support.Support;

    public class FilterByQuerySelectorEditorModel : SingleElementEditorModelBase
    {
        #region FilterByQuerySelectorEditorModel fields

        private int m_domainElementTypeId;
        private IDomainApplicationModel m_domainApplicationModel;
        #endregion

        #region FilterByQuerySelectorEditorModel methods

        public FilterByQuerySelectorEditorModel(int domainElementTypeId, object aoElement, IDomainApplicationModel domainApplicationModel)
            : base("FilterByQuerySelectorEditorModel", aoElement)
        {
            // Both values must be set before InitializeFieldDefinitionsImpl, whose query list
            // reads the application model and filters by this type id.
            m_domainElementTypeId = domainElementTypeId;
            m_domainApplicationModel = domainApplicationModel;
            InitializeFieldDefinitionsImpl();
        }

        public Hashtable GetQueryIDToElementMap()
        {
            IList list = GetAvailableQueries();
            Hashtable ht = new Hashtable(list.Count);
            foreach (IQueryElementNodeModel element in list)
            {
                // Hashtable.Add throws on a repeated key, so two available queries sharing an id
                // would make this fail.
                ht.Add(element.Id, element);
            }
            return ht;
        }

        public void RefreshAvailableQueries()
        {
            // When the query field offers at least one query, the first one is selected; with
            // none, the value stays as it was.
            if (0 < ((ChoiceFieldDefinition)FieldDefinitionNamed("QueryElementId")).Choices.Count)
            {
                ArrayList choiceList = (ArrayList)((ChoiceFieldDefinition)FieldDefinitionNamed("QueryElementId")).Choices;
                ((ChoiceFieldDefinition)FieldDefinitionNamed("QueryElementId")).Value = ((DictionaryEntryEx)choiceList[0]).Value;
            }
        }
        #endregion

        #region SingleElementEditorModel members

        protected override void InitializeFieldDefinitions()
        {
            // Method has no operation because we implement InitializeFieldDefinitionsImpl
            // to initialize our FieldDefinitions.
        }

        private void InitializeFieldDefinitionsImpl()
        {
            // 1) Query Manager Type Field
            IAttributeDefinition definition = new DisconnectedAttributeDefinition("QueryElementManagerType",
                typeof(int),
                null,
                Syrofen.Support.Units.Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "hfe.queryElementManagerType", null, null, -1);

            // Binds the manager type choice to the element's QueryElementManagerType property.
            IField field = new ObjectAttributeModel(definition, Element, "QueryElementManagerType");

            FieldDefinition fd;
            fd = new ChoiceFieldDefinition(this, field);
            ((ChoiceFieldDefinition)fd).PickOnly = true;
            ((ChoiceFieldDefinition)fd).ChoicesDelegate = new ChoicesDelegate(HandleQueryTypeList);
            ((ChoiceFieldDefinition)fd).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)fd).ChoiceValueMember = "Value";
            // The first choice from HandleQueryTypeList is the project entry, so the manager type
            // starts as Project.
            fd.Value = ((QueryElementManagerType)((DictionaryEntryEx)((ChoiceFieldDefinition)fd).Choices[0]).Value);
            this.FieldDefinitions.Add(fd);

            // 2) Query Selection Field.
            definition = new DisconnectedAttributeDefinition(
                 "QueryElementId",
                 typeof(int),
                 null,
                 Syrofen.Support.Units.Unit.None,
                 ChoiceValidaterFactory.Current.None(),
                 "hfe.selectedQuery", null, null, -1);

            // The selected query's id is written to the element's Id property.
            field = new ObjectAttributeModel(definition, Element, "Id");

            fd = new ChoiceFieldDefinition(this, field);
            ((ChoiceFieldDefinition)fd).PickOnly = true;
            ((ChoiceFieldDefinition)fd).ChoicesDelegate = new ChoicesDelegate(HandleQueryList);
            ((ChoiceFieldDefinition)fd).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)fd).ChoiceValueMember = "Value";
            // The choices come from HandleQueryList, which reads the manager type field added
            // above; with no matching queries, the value falls back to the definition's default.
            IList list = ((ChoiceFieldDefinition)fd).Choices;
            if (0 < list.Count)
            {
                fd.Value = ((DictionaryEntryEx)list[0]).Value;
            }
            else
            {
                fd.Value = fd.DefaultValue;
            }
            this.FieldDefinitions.Add(fd);
        }

        protected override string[] ElementProperties
        {
            get
            {
                return new string[] { "Id", "QueryElementManagerType" };
            }
        }
        #endregion
        #region FilterByQuerySelectorEditorModel helper methods

        private IList GetAvailableQueries()
        {
            // All three managers and their element lists are fetched on every call, though only
            // the one matching the chosen type is used.
            QueryElementManager predefinedQueryElementManager = m_domainApplicationModel.PredefinedQueryManager;
            QueryElementManager projectQueryElementManager = ((IDomainProject)m_domainApplicationModel.ProjectManager.CurrentProject).ProjectQueryManager;
            QueryElementManager sharedQueryElementManager = m_domainApplicationModel.SharedQueryManager;

            ArrayList queryElementArrayList = new ArrayList();

            IList predefinedQueries = predefinedQueryElementManager.Elements();
            IList projectQueries = projectQueryElementManager.Elements();
            IList sharedQueries = sharedQueryElementManager.Elements();

            QueryElementManagerType qemType = (QueryElementManagerType)((ChoiceFieldDefinition)FieldDefinitionNamed("QueryElementManagerType")).Value;

            // A type value outside the three cases leaves the list empty.
            switch (qemType)
            {
                case QueryElementManagerType.Shared:
                    queryElementArrayList.AddRange(GetAvailableQueries(sharedQueries));
                    break;
                case QueryElementManagerType.Predefined:
                    queryElementArrayList.AddRange(GetAvailableQueries(predefinedQueries));
                    break;
                case QueryElementManagerType.Project:
                    queryElementArrayList.AddRange(GetAvailableQueries(projectQueries));
                    break;
            }
            return queryElementArrayList;
        }

        private IList HandleQueryList(IFieldDefinition fieldDefinition, int id)
        {
            // FieldDefinition is unused because we're interested in the query selector only.
            return BuildQueryLabelToIDList();
        }

        private IList HandleQueryTypeList(IFieldDefinition fieldDefinition, int id)
        {
            // FieldDefinition is unused because we're interested in the query selector only.
            ArrayList list = new ArrayList();
            // The order of these entries decides which one is first, and the constructor uses the
            // first as the starting manager type.
            list.Add(
                NewFactoryChoiceListElement(TextManager.Current["hfe.ProjectQuery"], QueryElementManagerType.Project));
            list.Add(
                NewFactoryChoiceListElement(TextManager.Current["hfe.SharedQuery"], QueryElementManagerType.Shared));
            list.Add(
                NewFactoryChoiceListElement(TextManager.Current["hfe.PreDefinedQuery"], QueryElementManagerType.Predefined));
            return list;
        }

        private object NewFactoryChoiceListElement(object aoKey, object aoValue)
        {
            return new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.Key);
        }

        private ArrayList GetAvailableQueries(IList queryCollection)
        {
            ArrayList availableQueries = new ArrayList();
            foreach (IQueryElementNodeModel element in queryCollection)
            {
                // Only domain queries for this editor's element type are kept; other query node
                // kinds and queries for other types are skipped.
                if (element is DomainQueryElement && ((DomainQueryElement)element).DomainElementTypeId == m_domainElementTypeId)
                {
                    availableQueries.Add(element);
                }
            }
            return availableQueries;
        }

        private ArrayList BuildQueryLabelToIDList()
        {
            IList availableQueries = GetAvailableQueries();
            ArrayList queryLabelToIDMap = new ArrayList(availableQueries.Count);
            foreach (IQueryElementNodeModel element in availableQueries)
            {
                // Each entry shows the label and carries the id, matching the Key display member
                // and Value member set on the query field.
                queryLabelToIDMap.Add(new DictionaryEntryEx(element.Label, element.Id, DictionaryEntryExStringType.Key));
            }
            return queryLabelToIDMap;
        }
        #endregion
    }
}
