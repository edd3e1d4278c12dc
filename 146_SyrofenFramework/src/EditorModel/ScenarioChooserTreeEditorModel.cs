/*
 * Shows the scenario hierarchy as a tree with check boxes so a caller can pick scenarios, and
 * reports the picked ids. Expanded and checked flags are kept by node identifier in two
 * TreeExpandedStateManager instances, the second used as a checked-state store. Node models can
 * therefore be rebuilt on every call without losing state. Bulk check, uncheck and expand
 * operations walk the tree recursively through GetChildTreeNodeModels. SetCheckedBasic, the
 * override that stores check flags, refuses to check nodes whose ImageIndex is above zero.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    public class ScenarioChooserTreeEditorModel : TreeEditorModelBaseEx
    {
        #region Properties

        /// <summary>
        /// Source of the base scenarios that are listed as roots.
        /// </summary>
        private IDomainDataSet DomainDataSet { get; set; }

        /// <summary>
        /// Handed to every node model. When true, nodes derive ImageIndex from their results state,
        /// and that index in turn blocks checking.
        /// </summary>
        private bool CheckScenarioState { get; set; }

        private TreeExpandedStateManager TreeExpandedStateManager { get; set; }

        /// <summary>
        /// Stores checked flags through its expanded-state methods: SetExpanded records a node's
        /// checked flag and GetExpanded reads it back.
        /// </summary>
        private TreeExpandedStateManager TreeCheckStateManager { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Passes null to the base; the tree content and both state stores come only from these
        /// arguments.
        /// </summary>
        public ScenarioChooserTreeEditorModel(
            IDomainDataSet domainDataSet,
            bool checkScenarioState,
            TreeExpandedStateManager treeExpandedStateManager,
            TreeExpandedStateManager treeCheckStateManager)
            : base(null)
        {
            DomainDataSet = domainDataSet;
            CheckScenarioState = checkScenarioState;

            TreeExpandedStateManager = treeExpandedStateManager;
            TreeCheckStateManager = treeCheckStateManager;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Answers from the check-state store alone, without walking the tree.
        /// </summary>
        public bool HasCheckedScenarios()
        {
            return TreeCheckStateManager.Count > 0;
        }

        /// <summary>
        /// Walks the whole tree from fresh root node models and returns the checked ids
        /// depth-first, each parent before its descendants.
        /// </summary>
        public int[] GetCheckedScenarioIDs()
        {
            return GetCheckedIdentifiers(GetRootTreeNodeModels());
        }
        #endregion

        #region ITreeEditorModel Members

        public override int Commit()
        {
            return 0;
        }

        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            // no new scenarios should be creatable from the this tree
            return null;
        }

        /// <summary>
        /// Reads the flag from the check-state store by node identifier, so it survives rebuilding
        /// the node models.
        /// </summary>
        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return this.TreeCheckStateManager.GetExpanded(anodeModel.Identifier);
        }

        /// <summary>
        /// Builds new node models on each call, one per base scenario with no parent. Children are
        /// produced by the node models themselves.
        /// </summary>
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            IScenarioManager l_scenariomanager = DomainDataSet.ScenarioManager;
            ModelingElementCollection l_modelingelementcollection = l_scenariomanager.BaseElements();
            ITreeNodeModel[] l_arrayReturnValue = new TreeNodeModelBaseEx[l_modelingelementcollection.Count];

            for (int i = 0; i < l_modelingelementcollection.Count; i++)
            {
               l_arrayReturnValue[i] = new ScenarioChooserTreeNodeModel(null, l_modelingelementcollection[i] as IScenario, CheckScenarioState);
            }
            return l_arrayReturnValue;
        }

        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            return TreeExpandedStateManager.GetExpanded(anodeModel.Identifier);
        }

        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            TreeExpandedStateManager.SetExpanded(anodeModel.Identifier, aboolexpanded);
        }

        /// <summary>
        /// Checks every node in the tree; nodes with ImageIndex above zero are left unchecked by
        /// SetCheckedBasic.
        /// </summary>
        public void CheckAllValidScenarios()
        {
            SetCheckedState(GetRootTreeNodeModels(), true);
        }

        /// <summary>
        /// Checks only the direct children of the selected node, not the node itself or deeper
        /// levels, and does nothing without a selection.
        /// </summary>
        public void CheckChildren()
        {
            if (SelectedNodeModel == null)
            {
                return;
            }

            if (GetHasChildren(SelectedNodeModel))
            {
                ITreeNodeModel[] childNodeModels = GetChildTreeNodeModels(SelectedNodeModel);

                foreach (ITreeNodeModel childNodeModel in childNodeModels)
                {
                    SetChecked(childNodeModel, true);
                }
            }
        }

        /// <summary>
        /// Checks the selected node and all of its descendants.
        /// </summary>
        public void CheckHierarchy()
        {
            if (SelectedNodeModel == null)
            {
                return;
            }

            SetChecked(SelectedNodeModel, true);

            if (GetHasChildren(SelectedNodeModel))
            {
                SetCheckedState(GetChildTreeNodeModels(SelectedNodeModel), true);
            }
        }

        public void UncheckAllScenarios()
        {
            SetCheckedState(GetRootTreeNodeModels(), false);
        }
        
        /// <summary>
        /// Unchecks only the direct children of the selected node, mirroring CheckChildren.
        /// </summary>
        public void UncheckChildren()
        {
            if (SelectedNodeModel == null)
            {
                return;
            }

            if (GetHasChildren(SelectedNodeModel))
            {
                ITreeNodeModel[] childNodeModels = GetChildTreeNodeModels(SelectedNodeModel);

                foreach (ITreeNodeModel childNodeModel in childNodeModels)
                {
                    SetChecked(childNodeModel, false);
                }
            }
        }
		
        public void UncheckHierarchy()
        {
            if (SelectedNodeModel == null)
            {
                return;
            }

            SetChecked(SelectedNodeModel, false);

            if (GetHasChildren(SelectedNodeModel))
            {
                SetCheckedState(GetChildTreeNodeModels(SelectedNodeModel), false);
            }
        }
		
        /// <summary>
        /// Marks every node expanded in the store, then raises Reset with no nodes so the view
        /// rereads the state.
        /// </summary>
        public void ExpandAll()
        {
            SetExpandState(GetRootTreeNodeModels(), true);
            OnTreeNodeChanged(new ITreeNodeModel[] { }, TreeNodeChangedType.Reset);
        }

        /// <summary>
        /// Collapses the tree by resetting the expanded-state store to its defaults rather than
        /// walking the tree.
        /// </summary>
        public void CollapseAll()
        {
            TreeExpandedStateManager.ResetDefaults();
            OnTreeNodeChanged(new ITreeNodeModel[] { }, TreeNodeChangedType.Reset);
        }

        public override bool SupportsCheckBoxes
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsDragDrop
        {
            get
            {
                return false;
            }
        }

        public override string Label
        {
            get
            {
                return "Scenario Chooser";
            }
        }

        public override bool IsDirty
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region ITreeEditorModelBase overrides
        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
        {
            return null;
        }
        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
            // no op
        }

        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            return false;
        }

        /// <summary>
        /// Checking is refused when ImageIndex is above zero. With CheckScenarioState on,
        /// ScenarioChooserTreeNodeModel returns 1 for a scenario without results, and 2 for
        /// snapshot analyses and GVFEngine. Unchecking is always stored.
        /// </summary>
        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
            var scenarioNode = anodeModel as TreeNodeModelBaseEx;
            if (aboolchecked && scenarioNode.ImageIndex > 0)
            {
                return;
            }

            TreeCheckStateManager.SetExpanded(anodeModel.Identifier, aboolchecked);
        }

        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
            return false;
        }

        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
        {
            return true;
        }

        protected override bool AllowNewRoot
        {
            get
            {
                return false;
            }
        }     
        #endregion

        #region Helpers

        /// <summary>
        /// Depth-first recursive collection; the list's initial capacity is only the number of
        /// nodes at this level.
        /// </summary>
        private int[] GetCheckedIdentifiers(ITreeNodeModel []nodes)
        {
            var checkedIds = new List<int>(nodes.Length);

            foreach (var node in nodes)
            {
                if (GetChecked(node))
                {
                    checkedIds.Add((int)node.Identifier);
                }

                if (GetHasChildren(node))
                {
                    checkedIds.AddRange(GetCheckedIdentifiers(GetChildTreeNodeModels(node)));
                }
            }

            return checkedIds.ToArray();
        }

        /// <summary>
        /// Sets the flag on each node before recursing into its children.
        /// </summary>
        private void SetExpandState(ITreeNodeModel[] nodes, bool expanded)
        {
            foreach (var node in nodes)
            {
                TreeExpandedStateManager.SetExpanded(node.Identifier, expanded);
                if (GetHasChildren(node))
                {
                    SetExpandState(GetChildTreeNodeModels(node), expanded);
                }
            }
        }

        /// <summary>
        /// Applies the flag through SetChecked to each node, then to all of its descendants.
        /// </summary>
        private void SetCheckedState(ITreeNodeModel[] nodes, bool isChecked)
        {
            foreach (var node in nodes)
            {
                SetChecked(node, isChecked);
                if (GetHasChildren(node))
                {
                    var childNodeModels = GetChildTreeNodeModels(node);
                    SetCheckedState(childNodeModels, isChecked);
                }
            }
        }
        #endregion
    }
}
