/*
 * Drives a checkbox tree for choosing which scenarios a graph plots: an active-scenario node comes
 * first, followed by those tree elements passed in whose ElementAt lookup succeeds. Checked state
 * lives in two structures that SetCheckedBasic keeps in step: a hashtable used for lookups, and
 * the ID collection handed in by InitializeSelectedScenarioIDs and returned by
 * GetSelectedScenarioIDs. Expansion state is read from and written to the CollapsedNodes of the
 * graph element set through InitializeGraphElement, keyed by ID paths. Both initializers must run
 * before the view asks for checked or expanded state, or those calls reach null fields. Adding,
 * removing, renaming and editing nodes are all refused.
 */
namespace Syrofen.Framework.EditorModel
{
    using System;
    using System.Collections;

    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Manager;
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using Syrofen.Framework.Application;

    public class GraphOptionsScenarioPickerTreeEditorModel : ScenarioTreeEditorModel
    {
        /// <summary>
        /// Target graph whose CollapsedNodes holds the expansion state; null until
        /// InitializeGraphElement is called.
        /// </summary>
        private GraphElement graphElement;
        /// <summary>
        /// Checked scenario identifiers used as keys with the value true; only key membership
        /// matters, and GetChecked reads it.
        /// </summary>
        private IDictionary selectedScenarioIDs = new Hashtable();
        /// <summary>
        /// The collection the caller passed in; kept in step with selectedScenarioIDs so that
        /// GetSelectedScenarioIDs reports the current checks.
        /// </summary>
        private HmIDCollection scenarioIDs;

        public GraphOptionsScenarioPickerTreeEditorModel(ITreeElementManager atreeManager, IMessageHandler aimh,
            IScenarioEventChannel scenarioeventchannel, IProjectEventChannel projecteventchannel,
            ModelingElementEventChannel modelingeventchannel, IDomainApplicationModel appmodel, 
            IFeatureTransactionManager featureTransactionManager)
            : base(atreeManager, aimh, scenarioeventchannel, projecteventchannel, modelingeventchannel, appmodel, featureTransactionManager)
        {
        }

        #region Model

        #region Properties

        public override bool SupportsCheckBoxes
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Methods

        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
        {
            return false;
        }

        public override bool AllowRemove(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override bool AllowEdit(ITreeNodeModel anodeModel)
        {
            return false;
        }

        /// <summary>
        /// Every node, whether active or stored, gets image index 2.
        /// </summary>
        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            return 2;
        }

        public override string Label
        {
            get
            {
                // This fixed text is also the first segment of every expansion path built by
                // GetPathRecursive.
                return "GraphSeriesScenarios";
            }
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            // The active scenario node is a leaf here, so it reports no children and is never
            // expanded into.
            if (aparentNodeModel is ActiveScenarioTreeNodeModel)
            {
                return new ITreeNodeModel[0];
            }
            else
            {
                return base.GetChildTreeNodeModels(aparentNodeModel);
            }
        }

        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            if (anodeModel is ActiveScenarioTreeNodeModel)
            {
                return false;
            }
            else
            {
                return base.GetHasChildren(anodeModel);
            }
        }

        public override string GetLabel(ITreeNodeModel anodeModel)
        {
            if (anodeModel is ActiveScenarioTreeNodeModel)
            {
                return ((ActiveScenarioTreeNodeModel)anodeModel).Label;
            }
            else
            {
                return base.GetLabel(anodeModel);
            }
        }

        #endregion

        #endregion

        #region Controller

        #region Methods

        public override void ExpandAll()
        {
            SetExpandedRecursive(true);
        }

        public override void CollapseAll()
        {
            SetExpandedRecursive(false);
        }

        public override int Commit()
        {
            return 1;
        }

        #endregion

        #endregion

        #region Implementation-Methods

        /// <summary>
        /// Builds the roots in display order: the active scenario node first, then each tree
        /// element whose ID ElementAt resolves, created at level 0. Elements that ElementAt can't
        /// find are dropped, so there can be fewer roots than atreeElements.Count plus one.
        /// </summary>
        protected override ITreeNodeModel[] NewRootTreeNodeModels(ModelingElementCollection atreeElements)
        {
            ArrayList rootNodeModels = new ArrayList();

            // Active scenario
            rootNodeModels.Add(NewActiveScenarioTreeNodeModel());

            // Stored scenarios
            for (int n = 0; n < atreeElements.Count; n++)
            {
                if (ElementAt(atreeElements[n].Id) != null)
                {
                    rootNodeModels.Add(NewTreeNodeModel(atreeElements[n], 0));
                }
            }

            return (ITreeNodeModel[])rootNodeModels.ToArray(typeof(ITreeNodeModel));
        }

        /// <summary>
        /// Identifiers are cast to int, so every checkable node must carry an int identifier.
        /// Checking writes to both sets. The Contains guards keep the ID collection free of
        /// duplicates and skip removing an ID that is absent: unchecking 5 twice leaves the
        /// collection unchanged after the first call.
        /// </summary>
        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
            if(aboolchecked)
            {
                selectedScenarioIDs[anodeModel.Identifier] = true;

                if(!scenarioIDs.Contains((int)anodeModel.Identifier))
                {
                    scenarioIDs.Add((int)anodeModel.Identifier);
                }
            }
            else
            {
                selectedScenarioIDs.Remove(anodeModel.Identifier);

                if (scenarioIDs.Contains((int)anodeModel.Identifier))
                {
                    scenarioIDs.Remove((int)anodeModel.Identifier);
                }
            }
        }

        #endregion

        #region Properties

        public GraphElement GraphElement
        {
            get { return graphElement; }
        }

        #endregion

        #region Public Methods

        public HmIDCollection GetSelectedScenarioIDs()
        {
            return scenarioIDs;
        }

        /// <summary>
        /// Stores the given collection and rebuilds the lookup from it; for IDs {3, 8}, GetChecked
        /// returns true for nodes 3 and 8 and false for all others.
        /// </summary>
        public void InitializeSelectedScenarioIDs(HmIDCollection scenarioIDs)
        {
            this.scenarioIDs = scenarioIDs;
            selectedScenarioIDs.Clear();

            for (int n = 0; n < scenarioIDs.Count; n++)
            {
                selectedScenarioIDs[scenarioIDs[n]] = true;
            }
        }

        /// <summary>
        /// A node starts expanded unless its ID path is recorded as collapsed, so a graph with an
        /// empty CollapsedNodes opens fully expanded.
        /// </summary>
        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            string path = GetPathRecursive((ScenarioTreeNodeModel)anodeModel);
            return !GraphElement.CollapsedNodes.Contains(path);
        }

        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return selectedScenarioIDs.Contains(anodeModel.Identifier);
        }

        /// <summary>
        /// Adds the path when collapsing and removes it when expanding, each only when needed, so
        /// this method records a path at most once.
        /// </summary>
        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            string path = GetPathRecursive((ScenarioTreeNodeModel)anodeModel);

            if(aboolexpanded && GraphElement.CollapsedNodes.Contains(path))
            {
                GraphElement.CollapsedNodes.Remove(path);
            }
            else if(!aboolexpanded && !GraphElement.CollapsedNodes.Contains(path))
            {
                GraphElement.CollapsedNodes.Add(path);
            }
        }

        public void InitializeGraphElement(GraphElement graphElement)
        {
            this.graphElement = graphElement;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Walks every root and its descendants, then raises a single Reset with an empty node list
        /// so the view reloads once rather than once per node.
        /// </summary>
        private void SetExpandedRecursive(bool aboolexpanded)
        {
            ITreeNodeModel[] rootNodeModels = GetRootTreeNodeModels();

            for (int n = 0; n < rootNodeModels.Length; n++)
            {
                SetExpandedRecursive(rootNodeModels[n], aboolexpanded);
            }

            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
        }

        /// <summary>
        /// Recurses only where GetHasChildren is true, so the active scenario node is updated but
        /// never descended into.
        /// </summary>
        private void SetExpandedRecursive(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            SetExpanded(anodeModel, aboolexpanded);

            if (GetHasChildren(anodeModel))
            {
                ITreeNodeModel[] childNodeModels = GetChildTreeNodeModels(anodeModel);

                for (int n = 0; n < childNodeModels.Length; n++)
                {
                    SetExpandedRecursive(childNodeModels[n], aboolexpanded);
                }
            }
        }

        /// <summary>
        /// Builds the path from the node's ancestor chain. The last entry of GetParentNodeModelPath
        /// is the direct parent, which is recursed into; a node without a parent starts from Label.
        /// For node 7 under root 3 the result is GraphSeriesScenarios/3/7. Parents are cast to
        /// ScenarioTreeNodeModel, so every ancestor must be of that type.
        /// </summary>
        private string GetPathRecursive(ScenarioTreeNodeModel anodeModel)
        {
            string path = String.Empty;
            ITreeNodeModel[] treeNodeModels = GetParentNodeModelPath(anodeModel);

            ITreeNodeModel parentNodeModel = (treeNodeModels.Length == 0 ? null : treeNodeModels[treeNodeModels.Length - 1]);
            path = (parentNodeModel == null ? Label : GetPathRecursive((ScenarioTreeNodeModel)parentNodeModel));
            path += "/" + anodeModel.Identifier.ToString();

            return path;
        }

        #endregion
    }
}
