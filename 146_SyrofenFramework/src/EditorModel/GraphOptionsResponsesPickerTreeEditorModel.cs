/*
 * Drives a checkbox tree for picking the responses a graph series uses. The tree lists a single
 * root node with no children. Checking or unchecking a node updates both a dictionary of selected
 * IDs and the caller's list of response IDs. InitializeSelectedResponseIDs and
 * InitializeGraphElement must run before the tree is shown, since the check and expansion members
 * read the dictionary, list and GraphElement they set. Expansion state lives in the graph element
 * as a set of collapsed-node path strings, and adding, removing, renaming and dragging are refused
 * or throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.EditorModel
{
    public class GraphOptionsResponsesPickerTreeEditorModel : TreeEditorModelBase
    {
        public GraphOptionsResponsesPickerTreeEditorModel(IMessageHandler aimh, IDomainProject ownerProject, IScenario ownerScenario)
            : base(aimh)
        {
            OwnerProject = ownerProject;
            OwnerScenario = ownerScenario;
        }

        public GraphElement GraphElement { get; private set; }

        public override bool SupportsDragDrop { get { return false; } }
        public override bool IsDirty { get { return false; } }
        public override bool SupportsCheckBoxes { get { return true; } }
        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull) { return false; }
        public override bool AllowRemove(ITreeNodeModel anodeModel) { return false; }
        public override bool AllowLabelEdit(ITreeNodeModel anodeModel) { return false; }
        public override bool AllowEdit(ITreeNodeModel anodeModel) { return false; }

        /// <summary>
        /// The image comes from the node's type: 0 for a plain ResponseTreeNodeModel, 1 for an
        /// ActiveResponseTreeNodeModel.
        /// </summary>
        public override int GetIndexOfImage(ITreeNodeModel anodeModel) { return (anodeModel as ResponseTreeNodeModel).ImageIndex; }
        /// <summary>
        /// Label also serves as the first segment of every expansion path that GetPathRecursive
        /// builds.
        /// </summary>
        public override string Label { get { return "GraphSeriesResponses"; } }

        protected Dictionary<int, bool> SelectedResponseIDs { get; set; }
        protected List<int> ResponseIDs { get; set; }

        /// <summary>
        /// Built once on first read by the virtual InitResponseManager, so a derived class can
        /// supply its own map of response IDs to labels.
        /// </summary>
        protected IDictionary<int, string> ResponseManager
        {
            get
            {
                if (null == m_ResponseManager)
                {
                    m_ResponseManager = InitResponseManager();
                }

                return m_ResponseManager;
            }
        }

        protected IDomainProject OwnerProject { get; private set; }
        protected IScenario OwnerScenario { get; private set; }
        private ITreeNodeModel NoResponseTreeNodeModel { get; set; }
        

        private IDictionary<int, string> m_ResponseManager;

        /// <summary>
        /// Calls SetChecked on each root; with this model's single childless root, that reaches
        /// every node the tree lists.
        /// </summary>
        public void SetCheckAll(bool setToChecked)
        {
            ITreeNodeModel[] treeNodeModels = GetRootTreeNodeModels();
            foreach (ITreeNodeModel rootNode in treeNodeModels)
            {
                SetChecked(rootNode, setToChecked);
            }
        }

        public string GetOwnerScenarioDisplayLabel()
        {
            return ModelingElementManagerWrapper.DisplayLabel(OwnerScenario.Id, OwnerScenario.Label, OwnerProject.Options.ElementIdentifierFormat);
        }

        public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
        {
            return false;
        }

        /// <summary>
        /// Walks up through ParentTreeNodeModel, inserting each node at the front so the result
        /// runs root first. For example, a node parented to the no-response root yields [root,
        /// node]. Every node must be a ResponseTreeNodeModel or the cast throws.
        /// </summary>
        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
        {
            ArrayList ArrayList = new ArrayList();

            for (ITreeNodeModel node = anodeModel; node != null; node = ((ResponseTreeNodeModel)(node)).ParentTreeNodeModel)
            {
                ArrayList.Insert(0, node);
            }

            return (ITreeNodeModel[])ArrayList.ToArray(typeof(ITreeNodeModel));
        }

        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            ITreeNodeModel[] rootTreeNodeModels = new ITreeNodeModel[1];
            // The lone root is the cached no-response node, so repeated calls return the same
            // instance.
            rootTreeNodeModels[0] = RootNoResponseTreeNodeModel();
            return rootTreeNodeModels;
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            return new ITreeNodeModel[0] {};
        }

        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override string GetLabel(ITreeNodeModel anodeModel)
        {
            ResponseTreeNodeModel responseTreeNodeModel = (ResponseTreeNodeModel)anodeModel;
            return responseTreeNodeModel.DisplayLabel;
        }

        public void ExpandAll()
        {
            SetExpandedRecursive(true);
        }

        public void CollapseAll()
        {
            SetExpandedRecursive(false);
        }

        /// <summary>
        /// Check changes are written into the dictionary, the list and the graph element as they
        /// happen, so no separate save is needed here.
        /// </summary>
        public override int Commit()
        {
            return 1;
        }

        /// <summary>
        /// The list is kept by reference and edited later by SetCheckedBasic, so the caller sees
        /// check changes in it. Duplicate IDs in the list collapse to one dictionary key.
        /// </summary>
        public void InitializeSelectedResponseIDs(List<int> responseIDs)
        {
            ResponseIDs = responseIDs;
            SelectedResponseIDs = new Dictionary<int, bool>();

            for (int responseIDCounter = 0; responseIDCounter < responseIDs.Count; responseIDCounter++)
            {
                SelectedResponseIDs[responseIDs[responseIDCounter]] = true;
            }
        }

        /// <summary>
        /// A node starts expanded unless its path is in the graph element's collapsed set. For
        /// example, the root, with identifier 0, has the path "GraphSeriesResponses/0".
        /// </summary>
        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            string path = GetPathRecursive((ResponseTreeNodeModel)anodeModel);
            return !GraphElement.CollapsedNodes.Contains(path);
        }

        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            // Identifier is unboxed to int, so nodes must carry int identifiers or the cast
            // throws.
            return SelectedResponseIDs.ContainsKey((int)anodeModel.Identifier);
        }

        /// <summary>
        /// Only collapsed state is stored: expanding removes the path and collapsing adds it. The
        /// containment checks keep the set free of duplicate paths.
        /// </summary>
        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            string path = GetPathRecursive((ResponseTreeNodeModel)anodeModel);

            if (aboolexpanded && GraphElement.CollapsedNodes.Contains(path))
            {
                GraphElement.CollapsedNodes.Remove(path);
            }
            else if (!aboolexpanded && !GraphElement.CollapsedNodes.Contains(path))
            {
                GraphElement.CollapsedNodes.Add(path);
            }
        }

        public void InitializeGraphElement(GraphElement graphElement)
        {
            // Sets the series label format to the element, response and field parameter names
            // joined by " - ", replacing any format the graph element already had.
            graphElement.SeriesLabelFormat = GraphSeriesLabelFormatParameterNames.ElementLabel + " - " +
                                             GraphSeriesLabelFormatParameterNames.ResponseLabel + " - " +
                                             GraphSeriesLabelFormatParameterNames.FieldLabel;
            GraphElement = graphElement;
        }

        protected void SetExpandedRecursive(bool aboolexpanded)
        {
            ITreeNodeModel[] trmrootnodes = GetRootTreeNodeModels();

            for (int intindex = 0; intindex < trmrootnodes.Length; intindex++)
            {
                SetExpandedRecursive(trmrootnodes[intindex], aboolexpanded);
            }

            // After every node is updated, one Reset change with an empty node array is raised so
            // the view reloads the whole tree.
            OnTreeNodeChanged(new ITreeNodeModel[] { }, TreeNodeChangedType.Reset);
        }

        protected void SetExpandedRecursive(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            SetExpanded(anodeModel, aboolexpanded);

            if (GetHasChildren(anodeModel))
            {
                ITreeNodeModel[] trmroots = GetChildTreeNodeModels(anodeModel);

                for (int intindex = 0; intindex < trmroots.Length; intindex++)
                {
                    SetExpandedRecursive(trmroots[intindex], aboolexpanded);
                }
            }
        }

        protected string GetPathRecursive(ResponseTreeNodeModel anodeModel)
        {
            string path = String.Empty;
            ITreeNodeModel[] parentpath = GetParentNodeModelPath(anodeModel);

            // GetParentNodeModelPath here returns only the node itself, so the last entry equals
            // the node and parent becomes null. The path is therefore Label + "/" + identifier,
            // for example "GraphSeriesResponses/5".
            ITreeNodeModel parent = (parentpath.Length > 0 ? parentpath[parentpath.Length - 1] : null);
            if (parent == anodeModel)
            {
                parent = null;
            }
            path = parent == null ? Label : GetPathRecursive((ResponseTreeNodeModel)parent);
            path = path + "/" + anodeModel.Identifier;
            return path;
        }

        protected virtual bool IsResponseMode()
        {
            return false;
        }

        protected ITreeNodeModel NewResponseTreeNodeModel(int nodeID, string label)
        {
            // The ID is used as both type and identifier, and the parent is the no-response root,
            // so GetNodeModelPathBasic returns two entries for these nodes.
            return new ResponseTreeNodeModel(nodeID, nodeID, label, (ResponseTreeNodeModel)RootNoResponseTreeNodeModel());
        }

        protected ITreeNodeModel NewActiveResponseTreeNodeModel(int nodeID, string label)
        {
            return new ActiveResponseTreeNodeModel(nodeID, nodeID, label, (ResponseTreeNodeModel)RootNoResponseTreeNodeModel());
        }

        protected ITreeNodeModel RootNoResponseTreeNodeModel()
        {
            if (null == NoResponseTreeNodeModel)
            {
                // The root uses 0 as type and identifier, the same key that InitResponseManager
                // maps to the no-response label.
                NoResponseTreeNodeModel = new ResponseTreeNodeModel(0, 0, TextManager.Current["NoActiveResponse"], null);
            }

            return NoResponseTreeNodeModel;
        }

        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
            // Checking sets the ID in the dictionary and appends it to ResponseIDs only if absent;
            // unchecking removes it from both.
            int nodevalue = (int)anodeModel.Identifier;
            if (aboolchecked)
            {
                SelectedResponseIDs[nodevalue] = true;

                if (!ResponseIDs.Contains(nodevalue))
                {
                    ResponseIDs.Add(nodevalue);
                }
            }
            else
            {
                SelectedResponseIDs.Remove(nodevalue);

                if (ResponseIDs.Contains(nodevalue))
                {
                    ResponseIDs.Remove(nodevalue);
                }
            }
        }

        protected ITreeElement ElementAt(int aid)
        {
            return null;
        }

        protected int GetParentID(int achildId)
        {
            if (achildId == -1)
            {
                return 0;
            }

            if (ElementAt(achildId) != null)
            {
                return ElementAt(achildId).ParentID;
            }

            return 0;
        }

        /// <summary>
        /// The starting map holds only ID 0 with the no-response text; derived classes can override
        /// this to add entries.
        /// </summary>
        virtual protected IDictionary<int, string> InitResponseManager()
        {
            IDictionary<int, string> manager = new Dictionary<int, string>();
            manager.Add(new KeyValuePair<int, string>(0, TextManager.Current["NoResponse"]));

            return manager;
        }

        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull) { return null; }

        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype) { throw new NotSupportedException(); }
        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel) { throw new NotSupportedException(); }
        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel) { throw new NotSupportedException(); }
        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel) { throw new NotSupportedException(); }
        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror) { throw new NotSupportedException(); }

        /// <summary>
        /// Returns a one-element array holding the node itself, which is what ends GetPathRecursive
        /// after one level.
        /// </summary>
        protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
        {
            List<ITreeNodeModel> list = new List<ITreeNodeModel>();

            list.Add(anodeModel);

            return list.ToArray();
        }
    }
}
