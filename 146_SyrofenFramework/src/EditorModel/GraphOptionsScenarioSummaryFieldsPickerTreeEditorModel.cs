/*
 * Supplies a checkbox tree for picking which summary fields a graph plots, built fresh on each
 * request from one fixed field collection. The tree has three levels: a single scenario root whose
 * identifier is the scenario manager, at most one folder named after the first field's category,
 * and one leaf per available field. GetChildTreeNodeModels and GetHasChildren must agree, because
 * asking for the children of a field node throws. Before deferring to the base expansion check,
 * GetInitiallyExpanded records as collapsed each folder whose label matches no category of the
 * graph's checked fields.
 */
namespace Syrofen.Framework.EditorModel
{
    using System;
    using System.Collections;

    using Syrofen.Framework.Application;
    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Manager;
    using Syrofen.Support.Support;
    using Syrofen.Support.User;

    public class GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel : GraphOptionsFieldsPickerTreeEditorModel
    {
        /// <summary>
        /// Used only as the identifier of the root node, which GetInitiallyExpanded casts back to
        /// IModelingElementManager, so it must also implement that interface.
        /// </summary>
        private IScenarioManager m_ScenarioManager;
        private IDictionary m_fieldsList;
        /// <summary>
        /// The single source of fields for the folder and its leaves; the folder appears only when
        /// this collection holds at least one field.
        /// </summary>
        private FieldCollection m_AvailableFieldsCollection;

        public GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel(IMessageHandler aimessagehandler,
            NumericPresentationManager npm, FieldCollection availableFieldsCollection, IScenarioManager scenarioManager,
            GraphDefaultsManager commonGraphFields, GraphDefaultsManager graphDefaultsManager)
            : base(aimessagehandler, npm, commonGraphFields, graphDefaultsManager)
        {
            this.m_ScenarioManager = scenarioManager;
            this.m_AvailableFieldsCollection = availableFieldsCollection;
        }

        #region Overrides of GraphOptionsFieldsPickerTreeEditorModel

        /// <summary>
        /// Returns the labels of all available fields sorted ascending: labels Flow, Area, Depth
        /// come back as Area, Depth, Flow.
        /// </summary>
        public override string[] GetFieldsList(int scenarioId)
        {
            string[] fieldarray = new string[this.m_AvailableFieldsCollection.Count];
            ArrayList fieldlist = new ArrayList(this.m_AvailableFieldsCollection.Count);

            foreach (Syrofen.Support.Support.IField field in this.m_AvailableFieldsCollection)
            {
                fieldlist.Add(field.Label);
            }

            fieldlist.Sort();

            for (int i = 0; i < fieldlist.Count; i++)
            {
                fieldarray[i] = ((string)fieldlist[i]);
            }

            return fieldarray;
        }

        /// <summary>
        /// Only field leaves report no children; the root and the folder always report true, even
        /// when the root ends up with no folder.
        /// </summary>
        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            if (anodeModel.Type == (int)TreeNodeType.Field)
                return false;

            return true;
        }

        /// <summary>
        /// Builds a table from each key of the graph's CheckedFields to the category labels of that
        /// entry's fields, localized, passed through TrimCategoryLabel and kept without repeats.
        /// Each root is then looked up by its manager's domain element type id, or by -1 when the
        /// manager is not an IDomainElementManager, and a missing entry counts as no categories.
        /// </summary>
        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            IDictionary fieldsList = new Hashtable();

            // recreate the list of checked fields with element type category added
            IDictionaryEnumerator fieldEnumerator = this.GraphElement.CheckedFields.GetEnumerator();

            while (fieldEnumerator.MoveNext())
            {
                int scenarioID = (int)fieldEnumerator.Key;
                ArrayList categories = new ArrayList();
                FieldCollection fieldcollection = new FieldCollection();
                fieldcollection = (FieldCollection)fieldEnumerator.Value;

                FieldCollection.IFieldCollectionEnumerator fieldcollEnumerator = fieldcollection.GetEnumerator();

                while (fieldcollEnumerator.MoveNext())
                {
                    IDomainField fieldtocheck = (IDomainField)fieldcollEnumerator.Current;

                    string category = TrimCategoryLabel(TextManager.Current[fieldtocheck.FieldType.Category]);
                    if (!categories.Contains(category))
                    {
                        categories.Add(category);
                    }
                }

                fieldsList.Add(scenarioID, categories);
            }

            ITreeNodeModel[] rootNodes = GetRootTreeNodeModels();
            foreach (ITreeNodeModel rootnode in rootNodes)
            {
                int rootNodeType = -1;
                IModelingElementManager rootNodeModelManager = (IModelingElementManager)rootnode.Identifier;
                if (rootNodeModelManager is IDomainElementManager)
                {
                    rootNodeType = ((IDomainElementManager)rootNodeModelManager).DomainElementType().Id;
                }

                ArrayList selectedCategories = new ArrayList();
                // If the table has no entry for this type, no category counts as selected.
                selectedCategories = (ArrayList)fieldsList[rootNodeType];
                if (selectedCategories == null)
                    selectedCategories = new ArrayList();

                ITreeNodeModel[] childNodeModels;
                childNodeModels = GetChildTreeNodeModels(rootnode);
                for (int n = 0; n < childNodeModels.Length; n++)
                {
                    ITreeNodeModel nodeModel = childNodeModels[n];
                    string elementLabel = ((GraphOptionsTreeNodeModel)nodeModel).Label;

                    // Determine if element is in the list of selected elements.
                    // If not collapse it when modal form appears.
                    if (!(selectedCategories.Contains(elementLabel)))
                    {
                        string path = GetPathRecursive((GraphOptionsTreeNodeModel)childNodeModels[n]);
                        this.GraphElement.CollapsedNodes.Add(path);
                    }
                }
            }

            // The final answer comes from the base class and reflects the collapses just recorded,
            // both for the folder nodes and for the node asked about.
            return base.GetInitiallyExpanded(anodeModel);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a new single root on every call, labeled with the localized scenario text and
        /// with no parent.
        /// </summary>
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            ArrayList rootNodeModels = new ArrayList();

            // Active scenario
            ITreeNodeModel atnm = new GraphOptionsTreeNodeModel((int)TreeNodeType.Scenario,
                this.m_ScenarioManager, TextManager.Current["scenario"], null);
            rootNodeModels.Add(atnm);

            return (ITreeNodeModel[])rootNodeModels.ToArray(typeof(ITreeNodeModel));
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            ITreeNodeModel[] childNodeModels = null;

            // Only folder and scenario nodes have children; a field node, or any other type, falls
            // to the default and throws IndexOutOfRangeException.
            switch ((TreeNodeType)aparentNodeModel.Type)
            {
                case TreeNodeType.FieldsFolder:
                    childNodeModels = NewFieldNodesFor(aparentNodeModel, m_AvailableFieldsCollection);

                    break;
                case TreeNodeType.Scenario:
                    childNodeModels = NewFieldsFoldersFor(aparentNodeModel);

                    break;
                default:
                    throw new IndexOutOfRangeException();
            }

            return childNodeModels;
        }

        public override string Label
        {
            get
            {
                return "GraphSeriesFields";
            }
        }

        /// <summary>
        /// Returns 1 for result fields, 0 for other fields, and 2 for the root and folder nodes,
        /// whose identifiers are not fields.
        /// </summary>
        public override int GetIndexOfImage(Syrofen.Framework.Adapting.ITreeNodeModel anodeModel)
        {
            if ((anodeModel.Identifier) is IField)
            {
                if ((anodeModel.Identifier) is IResultField)
                {
                    return 1;
                }

                return 0;
            }

            return 2;
        }

        /// <summary>
        /// Returns an empty array when no fields are available, which also keeps
        /// GetCategoryKeyFromFieldCollection from reading an empty collection.
        /// </summary>
        private ITreeNodeModel[] NewFieldsFoldersFor(ITreeNodeModel parentNodeModel)
        {
            ArrayList fieldsFolderNodeModels = new ArrayList();
            if (this.m_AvailableFieldsCollection.Count > 0)
                fieldsFolderNodeModels.Add(new GraphOptionsTreeNodeModel((int)TreeNodeType.FieldsFolder,
                    this.m_AvailableFieldsCollection,
                    TextManager.Current[GetCategoryKeyFromFieldCollection(m_AvailableFieldsCollection)],
                    parentNodeModel));

            return (ITreeNodeModel[])fieldsFolderNodeModels.ToArray(typeof(ITreeNodeModel));
        }

        /// <summary>
        /// Takes only the first field's category, as the text key for the folder label; the
        /// collection must be non-empty and its first entry an IDomainField.
        /// </summary>
        private string GetCategoryKeyFromFieldCollection(FieldCollection fieldCollection)
        {
            FieldCollection.IFieldCollectionEnumerator fieldEnumerator = fieldCollection.GetEnumerator();
            fieldEnumerator.MoveNext();
            return ((IDomainField)fieldEnumerator.Current).FieldType.Category;
        }

        /// <summary>
        /// Creates one leaf per field in collection order, each with the field itself as identifier
        /// and its label as node label; n fields give n leaves under the same parent.
        /// </summary>
        private ITreeNodeModel[] NewFieldNodesFor(ITreeNodeModel parentNodeModel, FieldCollection fields)
        {
            ITreeNodeModel[] fieldNodeModels = new ITreeNodeModel[fields.Count];

            for (int n = 0; n < fields.Count; n++)
            {
                IField field = fields[n];
                fieldNodeModels[n] = new GraphOptionsTreeNodeModel((int)TreeNodeType.Field, field, field.Label, parentNodeModel);
            }

            return fieldNodeModels;
        }
        #endregion

    }
}
