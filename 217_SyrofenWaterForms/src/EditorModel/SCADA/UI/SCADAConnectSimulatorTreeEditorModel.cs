/*
 * Presents the SCADA Connect simulator's options as a tree with six fixed root categories: daily
 * demand adjustments, control overrides, pipe breaks, fires, shutdowns and power outages. Most
 * tree operations cast the node to SCADAConnectSimulatorTreeNodeModelBase and hand the work to it.
 * The roots are built lazily, and only when an options property grid model exists. The constructor
 * subscribes to project, element, scenario and number-format events, and Dispose detaches them.
 * Each handler then chooses one of three actions: rebuild the whole tree through ResetTree, reset
 * every root, or re-notify the view for particular roots or their children, while keeping the
 * current selection. Flags that callers set (DoingActionLocally, IsEditing, ResetAll and the
 * adding flags) change how the handlers react, and Commit writes node edits before the editor and
 * options models.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.Support.SCADA.UI;
using Syrofen.Water.Forms.EditorModel.SCADA;

namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
    /// <summary>
    /// An editor model for SCADA Connect multiple scenario management.
    /// </summary>
    public class SCADAConnectSimulatorTreeEditorModel : TreeEditorModelBaseEx
    {
        /// <summary>
        /// The six index constants give each category's position in RootNodes and must match the
        /// order of the Add calls in GetRootTreeNodeModels. If either side is reordered, every
        /// handler that indexes RootNodes will reset or refresh the wrong category.
        /// </summary>
        private const int DAILYDEMANDADJUSTMENTSNODEINDEX = 0;
        private const int CONTROLOVERRIDESNODEINDEX = 1;
        private const int PIPEBREAKSNODEINDEX = 2;
        private const int FIREDEMANDSNODEINDEX = 3;
        private const int SHUTDOWNNODEINDEX = 4;
        private const int OUTAGENODEINDEX = 5;
        /// <summary>
        /// Set once in the constructor and used both to subscribe there and to unsubscribe in
        /// Dispose, so both reach the same event channels even after the project handlers replace
        /// Project.
        /// </summary>
        private IDomainApplicationModel m_domainApplicationModel;
        /// <summary>
        /// Kept so ResetTree and the calculation-options handler can request a new options property
        /// grid model with the same owner-form callback the constructor used.
        /// </summary>
        private GetOwnerFormDelegate m_ownerFormDelegate;

        #region constructor
        public SCADAConnectSimulatorTreeEditorModel(IDomainProject project, SCADAWaterSimulatorFormModel scadaConnectSimulatorFormModel, Syrofen.Mapping.Support.IFeatureManager featureManager, Syrofen.Mapping.Support.ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper, IMessageHandler messageHandler, GetOwnerFormDelegate ownerFormDelegate)
            : base(messageHandler)
        {
            FeatureManager = featureManager;
            Project = project;
            SelectFromDrawingAssistanceFormHelper = selectFromDrawingAssistanceFormHelper;
            m_domainApplicationModel = Project.ProjectManager.ApplicationModel as IDomainApplicationModel;
            m_ownerFormDelegate = ownerFormDelegate;
            SCADAConnectSimulatorFormModel = scadaConnectSimulatorFormModel;
            SCADAConnectSimulatorEditorModel = SCADAConnectSimulatorFormModel.SCADAConnectSimulatorEditorModel;
            // The options model is first requested with no previous model. Whether it comes back
            // null decides whether GetRootTreeNodeModels builds the six roots or an empty list,
            // and an empty list makes most handlers return early.
            SCADAPropertyGridEditorModel = SCADAConnectSimulatorFormModel.GetSCADAConnectSimulatorProperties(null, ownerFormDelegate) as SCADAConnectSimulatorOptionsPropertyGridEditorModel;

            // Each subscription made here is removed in Dispose by an equal delegate. A new
            // subscription needs a matching removal there, or the publisher keeps calling this
            // instance after disposal.
            DomainApplicationModel.ProjectManager.ProjectOpened += new ProjectEventHandler(ProjectManager_ProjectOpened);
            DomainApplicationModel.ProjectManager.ProjectChanged += new ProjectEventHandler(ProjectManager_ProjectChanged);
            DomainApplicationModel.ProjectManager.ProjectClosed += new ProjectEventHandler(ProjectManager_ProjectClosed);

            DomainApplicationModel.DomainElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(DomainElementEventChannel_ElementsChanged);
            DomainApplicationModel.SupportElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(SupportElementEventChannel_ElementsChanged);
            DomainApplicationModel.ModelingElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(ModelingElementEventChannel_ElementsChanged);

            DomainApplicationModel.ScenarioEventChannel.AfterScenarioChanged += new Syrofen.Framework.Support.AfterScenarioChangedEventHandler(ScenarioEventChannel_AfterScenarioChanged);

            // The format subscription is tied to the current Project, not the application model,
            // so the project opened, changed and closed handlers move it when Project changes.
            if (Project != null && Project.NumericPresentationManager != null)
                Project.NumericPresentationManager.FormatChanged += new FormatChangeHandler(NumericPresentationManager_FormatChanged);
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Each of the six events is raised only by its matching On... method, with this instance
        /// as sender and EventArgs.Empty as arguments.
        /// </summary>
        public event EventHandler SelectPipeBreakRequested;
        public event EventHandler SelectShutdownRequested;
        public event EventHandler SelectFireDemandRequested;
        public event EventHandler SelectControlOverrideRequested;
        public event EventHandler SelectDemandAdjustmentRequested;
        public event EventHandler SelectPowerOutageRequested;

        /// <summary>
        /// The null check skips the call when nothing is subscribed, because invoking a null event
        /// delegate would throw; the other five On... methods follow the same pattern.
        /// </summary>
        public void OnSelectPipeBreakRequested()
        {
            if (SelectPipeBreakRequested != null)
                SelectPipeBreakRequested(this, EventArgs.Empty);
        }
        public void OnSelectShutdownRequested()
        {
            if (SelectShutdownRequested != null)
                SelectShutdownRequested(this, EventArgs.Empty);
        }
        public void OnSelectFireDemandRequested()
        {
            if (SelectFireDemandRequested != null)
                SelectFireDemandRequested(this, EventArgs.Empty);
        }
        public void OnSelectControlOverrideRequested()
        {
            if (SelectControlOverrideRequested != null)
                SelectControlOverrideRequested(this, EventArgs.Empty);
        }

        public void OnSelectDemandAdjustmentRequested()
        {
            if (SelectDemandAdjustmentRequested != null)
                SelectDemandAdjustmentRequested(this, EventArgs.Empty);
        }

        public void OnSelectPowerOutageRequested()
        {
            if (SelectPowerOutageRequested != null)
                SelectPowerOutageRequested(this, EventArgs.Empty);
        }
        #endregion

        #region public methods

        /// <summary>
        /// Maps the node type to its fixed root index and calls Reset on that root. A type outside
        /// the six cases leaves parentNode null and does nothing. RootNodes is indexed directly, so
        /// GetRootTreeNodeModels must already have built the six roots.
        /// </summary>
        public void ResetNode(SCADAConnectNodeType nodeType)
        {
            ITreeNodeModel parentNode = null;

            switch (nodeType)
            {
                case SCADAConnectNodeType.DailyDemandAdjustments:
                    parentNode = RootNodes[DAILYDEMANDADJUSTMENTSNODEINDEX];
                    break;
                case SCADAConnectNodeType.ControlOverrides:
                    parentNode = RootNodes[CONTROLOVERRIDESNODEINDEX];
                    break;
                case SCADAConnectNodeType.PipeBreaks:
                    parentNode = RootNodes[PIPEBREAKSNODEINDEX];
                    break;
                case SCADAConnectNodeType.Fires:
                    parentNode = RootNodes[FIREDEMANDSNODEINDEX];
                    break;
                case SCADAConnectNodeType.Shutdowns:
                    parentNode = RootNodes[SHUTDOWNNODEINDEX];
                    break;
                case SCADAConnectNodeType.PowerOutages:
                    parentNode = RootNodes[OUTAGENODEINDEX];
                    break;
            }
            if (parentNode != null)
            {
                // The cast relies on every root being a SCADAConnectSimulatorTreeNodeModelBase, as
                // the other overrides here also assume.
                SCADAConnectSimulatorTreeNodeModelBase node2Refresh = (SCADAConnectSimulatorTreeNodeModelBase)parentNode;
                node2Refresh.Reset();
            }
        }

        /// <summary>
        /// Uses the same type-to-index mapping as ResetNode, but instead of resetting the root it
        /// passes it to the node-based RefreshNode, which notifies the view at that root's path.
        /// </summary>
        public void RefreshNode(SCADAConnectNodeType nodeType, Syrofen.Framework.Adapting.TreeNodeChangedType changeType, bool preserveSelection)
        {
            ITreeNodeModel parentNode = null;

            switch (nodeType)
            {
                case SCADAConnectNodeType.DailyDemandAdjustments:
                    parentNode = RootNodes[DAILYDEMANDADJUSTMENTSNODEINDEX];
                    break;
                case SCADAConnectNodeType.ControlOverrides:
                    parentNode = RootNodes[CONTROLOVERRIDESNODEINDEX];
                    break;
                case SCADAConnectNodeType.PipeBreaks:
                    parentNode = RootNodes[PIPEBREAKSNODEINDEX];
                    break;
                case SCADAConnectNodeType.Fires:
                    parentNode = RootNodes[FIREDEMANDSNODEINDEX];
                    break;
                case SCADAConnectNodeType.Shutdowns:
                    parentNode = RootNodes[SHUTDOWNNODEINDEX];
                    break;
                case SCADAConnectNodeType.PowerOutages:
                    parentNode = RootNodes[OUTAGENODEINDEX];
                    break;
            }
            if (parentNode != null)
                RefreshNode(parentNode, changeType, preserveSelection);
        }

        /// <summary>
        /// Raises a tree change at the node's path. When preserveSelection is true, the selection
        /// is cleared before the notification and restored afterwards, so the node selected before
        /// the change is selected again after it. With false, the selection is left to whatever the
        /// notification does.
        /// </summary>
        public void RefreshNode(ITreeNodeModel node, Syrofen.Framework.Adapting.TreeNodeChangedType changeType, bool preserveSelection)
        {
            ITreeNodeModel selNode = SelectedNodeModel;
            if (preserveSelection)
                SelectedNodeModel = null;

            OnTreeNodeChanged(GetNodeModelPath(node), changeType);

            if (preserveSelection)
                SelectedNodeModel = selNode;
        }

        /// <summary>
        /// Lets the parent root supply its own add command, so each category can offer a different
        /// add action. The call goes through the parent, so a parent node is required.
        /// </summary>
        public override Syrofen.Framework.Support.ICommandItem CommandItemForAdd( ITreeNodeModel aparentNodeModelOrNull )
        {
            return ((SCADAConnectSimulatorTreeNodeModelBase)aparentNodeModelOrNull).CommandItemForAdd( aparentNodeModelOrNull );
        }

        /// <summary>
        /// Commit returns 0 and writes nothing when either the options model or the simulator
        /// editor model is missing. Otherwise it commits in a fixed order and returns 1.
        /// </summary>
        public override int Commit()
        {
            if (SCADAPropertyGridEditorModel == null)
                return 0;

            if (SCADAConnectSimulatorEditorModel == null)
                return 0;

            // Roots are fetched, and built if needed, before anything is committed, so each root's
            // pending edits are written first and the editor and options models commit afterwards.
            ITreeNodeModel[] rnTreeNodeModels = GetRootTreeNodeModels();
            for (int irnIndex = 0; irnIndex < rnTreeNodeModels.Length; irnIndex++)
                ((SCADAConnectSimulatorTreeNodeModelBase)rnTreeNodeModels[irnIndex]).Commit();

            // The simulator editor model is committed after the node edits and before the options
            // property grid model.
            SCADAConnectSimulatorEditorModel.Commit();

            if (SCADAPropertyGridEditorModel != null)
                SCADAPropertyGridEditorModel.Commit();

            // After everything is written, each root is reset so its label and children are
            // recomputed from the committed data, not from the state it held before.
            for (int inRootIndex = 0; inRootIndex < rnTreeNodeModels.Length; inRootIndex++)
            {
                SCADAConnectSimulatorTreeNodeModelBase node2Refresh = (SCADAConnectSimulatorTreeNodeModelBase)rnTreeNodeModels[inRootIndex];
                node2Refresh.Reset();
            }

            return 1;
        }

        /// <summary>
        /// Cleans up after an instance of SCADAConnectSimulatorTreeEditorModel when it is no longer needed.
        /// </summary>
        public override void Dispose()
        {
            DomainApplicationModel.ProjectManager.ProjectOpened -= new ProjectEventHandler(ProjectManager_ProjectOpened);
            DomainApplicationModel.ProjectManager.ProjectChanged -= new ProjectEventHandler(ProjectManager_ProjectChanged);
            DomainApplicationModel.ProjectManager.ProjectClosed -= new ProjectEventHandler(ProjectManager_ProjectClosed);

            DomainApplicationModel.DomainElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(DomainElementEventChannel_ElementsChanged);
            DomainApplicationModel.SupportElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(SupportElementEventChannel_ElementsChanged);
            DomainApplicationModel.ModelingElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(ModelingElementEventChannel_ElementsChanged);

            DomainApplicationModel.ScenarioEventChannel.AfterScenarioChanged -= new Syrofen.Framework.Support.AfterScenarioChangedEventHandler(ScenarioEventChannel_AfterScenarioChanged);

            if (Project != null && Project.NumericPresentationManager != null)
                Project.NumericPresentationManager.FormatChanged -= new FormatChangeHandler(NumericPresentationManager_FormatChanged);

            base.Dispose();
        }


        /// <summary>
        /// The checked state belongs to the node itself; SetCheckedBasic writes it through the same
        /// cast.
        /// </summary>
        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return ((SCADAConnectSimulatorTreeNodeModelBase)anodeModel).GetChecked();
        }

        /// <summary>
        /// Builds RootNodes on first use and after ResetTree has cleared it. With no options model
        /// the list stays empty. That empty list stops the element handlers early through their
        /// count checks.
        /// </summary>
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            if (this.RootNodes == null)
            {
                if (SCADAPropertyGridEditorModel == null)
                {
                    this.RootNodes = new List<ITreeNodeModel>();
                }
                else
                {
                    this.RootNodes = new List<ITreeNodeModel>();
                    // The order of these six Add calls is the order the index constants assume;
                    // each root gets this tree model and the project.
                    this.RootNodes.Add(new DailyDemandAdjustmentsTreeNodeModel(SCADAConnectNodeType.DailyDemandAdjustments, this.Project, this, null));
                    this.RootNodes.Add(new ControlOverridesTreeNodeModel(SCADAConnectNodeType.ControlOverrides, this.Project, this, null));
                    this.RootNodes.Add(new PipeBreaksTreeNodeModel(SCADAConnectNodeType.PipeBreaks, this.Project, this, null));
                    this.RootNodes.Add(new FireResponsesTreeNodeModel(SCADAConnectNodeType.Fires, this.Project, this, null));
                    this.RootNodes.Add(new ShutdownsTreeNodeModel(SCADAConnectNodeType.Shutdowns, this.Project, this, null));
                    this.RootNodes.Add(new PowerOutagesTreeNodeModel(SCADAConnectNodeType.PowerOutages, this.Project, this, null));
                }
            }
            // List.ToArray returns a new array, so callers cannot add or remove roots through the
            // result.
            return this.RootNodes.ToArray();
        }

        /// <summary>
        /// Reads the simulator element's baseline scenario field and returns 0 for a null or
        /// non-positive value. For example, a stored 0 or -1 gives 0 and a stored 15 gives 15;
        /// GetActiveCalculationOptionsId treats 0 as having no baseline.
        /// </summary>
        public int GetBaselineScenarioID()
        {
            IDomainDataSet dds = Project.DomainDataSet;
            ISupportElementManager scgMgr = dds.SupportElementManager((int)SupportElementType.SCADAConnectSimulator);
            IField BaseScenarioField = scgMgr.SupportElementField("SCADAConnectSimulator_BaselineScenario");
            object obj = BaseScenarioField.GetValue(SCADAConnectSimulatorEditorModel.ElementId);

            if (obj == null && !(obj is int))
                return 0;

            int BaseScenario = (int)obj;

            if (BaseScenario <= 0)
                return 0;

            return BaseScenario;
        }

        /// <summary>
        /// Looks up the baseline scenario and returns its EpaNetEngine calculation options id, or 0
        /// when GetBaselineScenarioID reports no baseline.
        /// </summary>
        public int GetActiveCalculationOptionsId()
        {
            int BaseScenario = GetBaselineScenarioID();
            if (BaseScenario <= 0)
                return 0;

            IDomainDataSet dds = Project.DomainDataSet;
            IScenario scenario = dds.ScenarioManager.Element(BaseScenario) as IScenario;
            int calcOptionsID = scenario.CalculationOptionsID("EpaNetEngine");
            
            return calcOptionsID;
        }

        /// <summary>
        /// Initial expansion is read from the project's expanded-state manager, which SetExpanded
        /// also writes. Because that state is held on the project, it is unaffected when RootNodes
        /// is cleared and rebuilt.
        /// </summary>
        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            return SCADAConnectSimulatorTreeState.GetExpanded(anodeModel as TreeNodeModelBaseEx);
        }
        #endregion

        #region public properties
        public IDomainProject Project { get; private set; }
        /// <summary>
        /// Returns the application model captured in the constructor, not one looked up from the
        /// current Project.
        /// </summary>
        public IDomainApplicationModel DomainApplicationModel { get { return m_domainApplicationModel; } }

        public SCADAWaterSimulatorFormModel SCADAConnectSimulatorFormModel { get; private set; }
        public SCADAConnectSimulatorEditorModel SCADAConnectSimulatorEditorModel { get; private set; }
        /// <summary>
        /// Replaced by ResetTree and by the calculation-options handler, and set to null by the
        /// project handlers so that the next ResetTree requests a new one.
        /// </summary>
        public SCADAConnectSimulatorOptionsPropertyGridEditorModel SCADAPropertyGridEditorModel { get; private set; }

        /// <summary>
        /// Null until GetRootTreeNodeModels runs, and null again after ResetTree. The handlers
        /// check it for null or zero count before indexing.
        /// </summary>
        private List<ITreeNodeModel> RootNodes { get; set; }

        /// <summary>
        /// Always reports clean; Commit writes whatever the node models hold, regardless of this
        /// flag.
        /// </summary>
        public override bool IsDirty { get { return false; } }

        /// <summary>
        /// The top level view name of scd tree.
        /// </summary>
        public override string Label { get { return TextManager.Current["SCADAConnectOperations"]; } }

        /// <summary>
        /// Check boxes are handled through GetChecked and SetCheckedBasic. Drag and drop is off,
        /// which is why DropElementBasic does nothing.
        /// </summary>
        public override bool SupportsCheckBoxes { get { return true; } }
        public override bool SupportsDragDrop { get { return false; } }

        /// <summary>
        /// Gets the FeatureManager for the application.
        /// </summary>
        public Syrofen.Mapping.Support.IFeatureManager FeatureManager { get; private set; }

        /// <summary>
        /// When true, the support-element handler ignores events entirely. The calculation-options
        /// branch still resets the affected root but sends no view notification and leaves the
        /// selection alone.
        /// </summary>
        public bool DoingActionLocally { get; set; }

        /// <summary>
        /// When true, the modeling-element handler returns at once, so calculation-options,
        /// scenario and selection-set changes cause no tree updates.
        /// </summary>
        public bool IsEditing { get; set; }

        /// <summary>
        /// When true, any calculation-options attribute change on the shown options element takes
        /// the refresh-all branch, however few attributes changed.
        /// </summary>
        public bool ResetAll { get; set; }

        /// <summary>
        /// Read only on the next calculation-options refresh that notifies the view. Instead of
        /// keeping the old selection, the last child of the refreshed root is selected, and the
        /// flag is cleared.
        /// </summary>
        public bool IsAddingFireOrBreak { get; set; }

        /// <summary>
        /// Works like IsAddingFireOrBreak, but selects the child at NewDemandAdjustmentNodeIndex
        /// and resets it. For example, index 2 with three children selects the third child, while
        /// index 3 with three children keeps the earlier selection. The flag is cleared either way.
        /// </summary>
        public bool IsAddingDemandAdjustment { get; set; }
        public int NewDemandAdjustmentNodeIndex { get; set; }
        #endregion

        #region private methods
        /// <summary>
        /// The parent root creates the new child for the given type; the base class decides when
        /// this is called.
        /// </summary>
        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
        {
            return ((SCADAConnectSimulatorTreeNodeModelBase)aparentNodeModel).Add(atype);
        }

        /// <summary>
        /// Empty because SupportsDragDrop is false.
        /// </summary>
        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
        }

        /// <summary>
        /// The node removes itself and reports through its return value whether removal happened.
        /// </summary>
        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            return ((SCADAConnectSimulatorTreeNodeModelBase)anodeModel).Remove();
        }

        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
            ((SCADAConnectSimulatorTreeNodeModelBase)anodeModel).SetChecked(aboolchecked);
        }

        /// <summary>
        /// Expansion is stored in the project's state manager, not on the node, so
        /// GetInitiallyExpanded can restore it for rebuilt roots.
        /// </summary>
        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            SCADAConnectSimulatorTreeState.SetExpanded(anodeModel as TreeNodeModelBaseEx, aboolexpanded);
        }

        /// <summary>
        /// Assigns the label directly and always reports success. ValidateLabel accepts any text,
        /// so even an empty label reaches the node.
        /// </summary>
        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
           ((SCADAConnectSimulatorTreeNodeModelBase)anodeModel).Label = alabel;    
           return true;
        }

        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
        {
            return true;
        }

        /// <summary>
        /// Roots are only the six fixed categories, so no new root can be added.
        /// </summary>
        protected override bool AllowNewRoot
        {
            get { return false; }
        }


        #endregion

        #region private event handlers
        /// <summary>
        /// Re-notifies every child of each given node, not the node itself, using RefreshNode
        /// without preserving the selection. The selection captured beforehand is restored once, at
        /// the end.
        /// </summary>
        private void RefreshNodes( IList<ITreeNodeModel> nodesToRefresh, Syrofen.Framework.Adapting.TreeNodeChangedType changeType)
        {
            ITreeNodeModel selNode = SelectedNodeModel;

            try
            {
                for (int nodeIndex = 0; nodeIndex < nodesToRefresh.Count; nodeIndex++)
                {
                    ITreeNodeModel[] childTreeNodeModels = GetChildTreeNodeModels(nodesToRefresh[nodeIndex]);
                    for (int fNodeIndex = 0; fNodeIndex < childTreeNodeModels.Length; fNodeIndex++)
                        RefreshNode(childTreeNodeModels[fNodeIndex], changeType, false);
                }
            }
            finally
            {
                // Restoring in finally puts the original selection back even when a notification
                // throws partway through the list.
                SelectedNodeModel = selNode;
            }
        }

        /// <summary>
        /// TreeWasReset lets a handler that has just rebuilt the tree make the next ResetTree call
        /// skip its rebuild. The flag is always cleared on exit, so only one call is skipped. For
        /// example, after a baseline scenario change sets the flag, a following active-scenario
        /// update leaves the tree alone and clears the flag.
        /// </summary>
        private void ResetTree()
        {
            if (!TreeWasReset)
            {
                // Passes the current options model, which is null after the project handlers, so
                // the form model returns the one the rebuilt roots will see.
                SCADAPropertyGridEditorModel = SCADAConnectSimulatorFormModel.GetSCADAConnectSimulatorProperties( SCADAPropertyGridEditorModel, m_ownerFormDelegate ) as SCADAConnectSimulatorOptionsPropertyGridEditorModel;
                // Clearing RootNodes makes the next GetRootTreeNodeModels build new roots from the
                // new options model.
                RootNodes = null;
                // An empty path with the default change type is the same whole-tree notification
                // the refresh-all branch of the modeling handler sends.
                OnTreeNodeChanged(new ITreeNodeModel[0], default(TreeNodeChangedType));
            }
            TreeWasReset = false;
        }
        #endregion

        /// <summary>
        /// Ignores events from other projects, events with no element ids, and events that arrive
        /// before the roots exist, since every branch below indexes RootNodes.
        /// </summary>
        private void DomainElementEventChannel_ElementsChanged(object sender, Syrofen.Framework.Support.DomainElementsChangedEventArgs e)
        {
            if (e.Project != Project)
                return;

            if (e.ElementIds == null || e.ElementIds.Count == 0)
                return;

            if (RootNodes == null || RootNodes.Count == 0)
                return;

            // Removal or restoration of pipe-break data affects three categories, hydrant tests
            // and flow test boundaries affect fires, and the listed SCADA Connect signal, sampler
            // and override types affect control overrides.
            if (e.ElementChangeType == ElementChangeType.ElementsRemoved || e.ElementChangeType == ElementChangeType.ElementsRestored)
            {
                if (e.ElementTypeID == (int)DomainElementType.PipeBreakData)
                {
                    // Each list passed to RefreshNodes names roots whose children are re-notified,
                    // not the roots themselves.
                    RefreshNodes(new List<ITreeNodeModel> { RootNodes[PIPEBREAKSNODEINDEX], RootNodes[CONTROLOVERRIDESNODEINDEX], RootNodes[SHUTDOWNNODEINDEX] }, TreeNodeChangedType.All);
                }
                else if (e.ElementTypeID == (int)DomainElementType.HydrantTest || e.ElementTypeID == (int)DomainElementType.FlowTestBoundary)
                {
                    RefreshNodes(new List<ITreeNodeModel> { RootNodes[FIREDEMANDSNODEINDEX] }, TreeNodeChangedType.All);
                }
                else
                {
                    switch ((DomainElementType)e.ElementTypeID)
                    {
                        case DomainElementType.SCADAConnectSignal:
                        case DomainElementType.ScadaElementManager:
                        case DomainElementType.SCADAConnectDemandSampler:
                        case DomainElementType.SCADAConnectPumpOrValveSampler:
                        case DomainElementType.SCADAConnectTankLevelSampler:
                        case DomainElementType.SCADAConnectFakeSampler:
                        case DomainElementType.SCADAConnectControlOverride:
                        case DomainElementType.PipeBreakData:
                            RefreshNodes(new List<ITreeNodeModel> { RootNodes[CONTROLOVERRIDESNODEINDEX] }, TreeNodeChangedType.All);
                            break;
                    }
                }
            }

            // Only events carrying attribute ids can be label changes; elements removed without
            // attributes stop here.
            if (e.AttributeIds == null || e.AttributeIds.Count == 0)
                return;

            // Also refresh node label if it changed
            IField labelField = Project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, e.ElementTypeID);
            // The label field is looked up for the event's element type. When it changed, the
            // control override, pipe break, fire and shutdown roots are refreshed. Daily demand
            // adjustments and power outages are not.
            if (e.AttributeIds.Contains(labelField.Id))
            {
                IList<ITreeNodeModel> nodesToRefresh = new List<ITreeNodeModel>();
                nodesToRefresh.Add(RootNodes[CONTROLOVERRIDESNODEINDEX]);
                nodesToRefresh.Add(RootNodes[PIPEBREAKSNODEINDEX]);
                nodesToRefresh.Add(RootNodes[FIREDEMANDSNODEINDEX]);
                nodesToRefresh.Add(RootNodes[SHUTDOWNNODEINDEX]);
                
                RefreshNodes(nodesToRefresh, TreeNodeChangedType.All);
            }
        }

        /// <summary>
        /// Ignored while DoingActionLocally is set and for other projects. The baseline-scenario
        /// check comes before the RootNodes check, so a baseline change rebuilds the tree even when
        /// no roots exist yet.
        /// </summary>
        private void SupportElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            if (DoingActionLocally)
                return;

            if (e.Project != Project)
                return;

            if (e.ElementTypeID == (int)SupportElementType.SCADAConnectSimulator)
            {
                if (e.AttributeIds != null && e.AttributeIds.Count > 0)
                {
                    //Changed Baseline Scenario
                    ISupportElementManager manger = Project.DomainDataSet.SupportElementManager((int)SupportElementType.SCADAConnectSimulator);
                    IField BaseScenarioField = manger.SupportElementField("SCADAConnectSimulator_BaselineScenario");

                    //Changed Inside of Scenario
                    ICalculationOptionsManager calcManager = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
                    IField CalcOptionsOverrideField = calcManager.CalculationOptionsField("ControlOverridesCollection");
                    IField CalcOptionsDemAdjField = calcManager.CalculationOptionsField("SCADANormalDemandAdjustmentsCollection");
                    IField CalcOptionsFireField = calcManager.CalculationOptionsField("QuickAddFireDemandCollection");
                    IField CalcOptionsPBField = calcManager.CalculationOptionsField("PipeBreakCollection");
                    IField CalcOptionsPumpShtField = calcManager.CalculationOptionsField("ShutdownCollection");

                    // TreeWasReset is forced to false so this ResetTree always rebuilds. It is
                    // then set to true so the next ResetTree call from another handler skips once.
                    if (e.AttributeIds.Contains(BaseScenarioField.Id))
                    {
                        if (TreeWasReset)
                        {
                            TreeWasReset = false;
                        }
                        ResetTree();
                        TreeWasReset = true;
                    }
                }
            }

            if (RootNodes == null || RootNodes.Count == 0)
                return;

            // The label field is looked up with ModelingElementType.Pump for both pump data and
            // demand samplers. A match refreshes only the daily demand adjustments children.
            if (e.ElementTypeID == (int)DomainElementType.PumpData || e.ElementTypeID == (int)DomainElementType.SCADAConnectDemandSampler)
            {
                // Also refresh node label if it changed
                IField labelField = Project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Pump, e.ElementTypeID);
                if (e.AttributeIds != null && e.AttributeIds.Contains(labelField.Id))
                {
                    RefreshNodes( new ITreeNodeModel[] { RootNodes[DAILYDEMANDADJUSTMENTSNODEINDEX] }, TreeNodeChangedType.All );
                }
            }

            // Removing or restoring pump data or demand samplers also refreshes the daily demand
            // adjustment children, since those entries can refer to them.
            if (e.ElementChangeType == ElementChangeType.ElementsRemoved || e.ElementChangeType == ElementChangeType.ElementsRestored)
            {
                if (e.ElementTypeID == (int)DomainElementType.PumpData || e.ElementTypeID == (int)DomainElementType.SCADAConnectDemandSampler)
                {
                    RefreshNodes(new ITreeNodeModel[] { RootNodes[DAILYDEMANDADJUSTMENTSNODEINDEX] }, TreeNodeChangedType.All);
                }
            }
        }

        /// <summary>
        /// Only a rename or update of the active scenario leads to ResetTree, and that call is
        /// still skipped once if TreeWasReset is set.
        /// </summary>
        private void ScenarioEventChannel_AfterScenarioChanged(object sender, AfterScenarioChangedEventArgs e)
        {
            if (e.ScenarioChangeType == ScenarioChangeType.Renamed || e.ScenarioChangeType == ScenarioChangeType.Update)
            {
                if (e.ScenarioID == Project.DomainDataSet.ScenarioManager.ActiveScenarioID)
                {
                    ResetTree();
                }
            }
        }

        /// <summary>
        /// Handles three kinds of modeling element: calculation options, the active scenario, and
        /// selection sets. Nothing happens while IsEditing is set or for other projects.
        /// </summary>
        private void ModelingElementEventChannel_ElementsChanged(object sender, Syrofen.Framework.Support.DomainElementsChangedEventArgs e)
        {
            if (IsEditing)
                return;

            if (e.Project != Project)
                return;

            //Solely responsible for checking for Active SCADA connect changes except for when the scenario gets switched
            if (e.ElementTypeID == (int)ModelingElementType.CalculationOptions)
            {
                //This makes sure that SCADAPropertyGridEditorModel gets properly reset 
                //when the user decides to go to the SCADA connect simulator options without changing scenarios.
                if (SCADAPropertyGridEditorModel == null)
                    SCADAPropertyGridEditorModel = SCADAConnectSimulatorFormModel.GetSCADAConnectSimulatorProperties(SCADAPropertyGridEditorModel, m_ownerFormDelegate) as SCADAConnectSimulatorOptionsPropertyGridEditorModel;


                // Acts only when the changed calculation options include the element shown in the
                // options model and the event lists changed attributes.
                if (SCADAPropertyGridEditorModel != null
                    && e.ElementIds.Contains(SCADAPropertyGridEditorModel.ElementId) //if inside of SCADA Connect
                    && e.AttributeIds != null && e.AttributeIds.Count > 0)
                {
                    //Things that will reset entire tree
                    ICalculationOptionsManager calcManager = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
                    IField CalcOptionsTypeField = calcManager.CalculationOptionsField("CalculationType");

                    //OnType
                    IField CalcOptionsOverrideTypeField = calcManager.CalculationOptionsField("ControlOverridesType");
                    IField calcOptionsOverrideCollectionField = calcManager.CalculationOptionsField("ControlOverridesCollection");
                    IField CalcOptionsDemAdjTypeField = calcManager.CalculationOptionsField("SCADANormalDemandAdjustmentsType");
                    IField calcOptionsDemAdjCollectionField = calcManager.CalculationOptionsField("SCADANormalDemandAdjustmentsCollection");
                    IField CalcOptionsDemAdUnitTypeField = calcManager.CalculationOptionsField("SCADAUnitDemandAdjustmentsType");
                    IField calcOptionsDemAdJUnitCollectionField = calcManager.CalculationOptionsField("SCADAUnitDemandAdjustmentsCollection");
                    IField CalcOptionsFireTypeField = calcManager.CalculationOptionsField("QuickFireDemandType");
                    IField calcOptionsFireCollectionField = calcManager.CalculationOptionsField("QuickAddFireDemandCollection");
                    IField CalcOptionsPBTypeField = calcManager.CalculationOptionsField("PipeBreakType");
                    IField calcOptionsPBCollectionField = calcManager.CalculationOptionsField("PipeBreakCollection");
                    IField CalcOptionsPumpShtTypeField = calcManager.CalculationOptionsField("ShutdownType");
                    IField calcOptionsPumpShtCollectionField = calcManager.CalculationOptionsField("ShutdownCollection");
                    IField CalcOptionsPowerOutageTypeField = calcManager.CalculationOptionsField("PowerOutageType");
                    IField calcOptionsPowerOutageCollectionField = calcManager.CalculationOptionsField("PowerOutageCollection");

                    SCADAConnectSimulatorTreeNodeModelBase nodeToRefresh = null;
                    TreeNodeChangedType refreshType = default(TreeNodeChangedType);

                    bool moveChildren = false;

                    // A calculation type change rebuilds the whole tree and leaves TreeWasReset
                    // false, so the next ResetTree call is not skipped.
                    if (e.AttributeIds.Contains(CalcOptionsTypeField.Id))
                    {
                        if (TreeWasReset)
                        {
                            TreeWasReset = false;
                        }
                        ResetTree();
                        TreeWasReset = false;
                        return;
                    }
                    else if (RootNodes.Count > 0)
                    {
                        // RootNodes is only counted here, so this branch needs the roots to have
                        // been built at least once.
                        bool refreshAll = ResetAll;

                        // Refresh-all is also chosen when these six attributes all change in one
                        // event. For example, an event carrying only PipeBreakCollection falls
                        // through to the pipe breaks branch instead.
                        if (e.AttributeIds.Contains(CalcOptionsOverrideTypeField.Id)
                                    && e.AttributeIds.Contains(CalcOptionsDemAdjTypeField.Id)
                                    && e.AttributeIds.Contains(CalcOptionsDemAdUnitTypeField.Id)
                                    && e.AttributeIds.Contains(calcOptionsFireCollectionField.Id)
                                    && e.AttributeIds.Contains(calcOptionsPBCollectionField.Id)
                                    && e.AttributeIds.Contains(calcOptionsPumpShtCollectionField.Id))
                        {
                            refreshAll = true;
                        }

                        // Resets every root, sends one whole-tree notification and restores the
                        // earlier selection. With nodeToRefresh left null, the single-root
                        // handling below is skipped.
                        if (refreshAll) 
                        {
                            ITreeNodeModel currentSelectedNode = SelectedNodeModel;
                            SelectedNodeModel = null;
                            for (int i = 0; i < RootNodes.Count; i++)
                            {
                                ((SCADAConnectSimulatorTreeNodeModelBase)RootNodes[i]).Reset();
                            }
                            OnTreeNodeChanged(new ITreeNodeModel[0], default(TreeNodeChangedType));
                            SelectedNodeModel = currentSelectedNode;
                            nodeToRefresh = null;
                        }
                            //Things that will reset only their node
                        else if (e.AttributeIds.Contains(calcOptionsOverrideCollectionField.Id) || e.AttributeIds.Contains( CalcOptionsOverrideTypeField.Id) )  //ControlOverrides
                        {
                            // The branches are tested in order and the first match wins. For
                            // example, if control override and fire collections change in one
                            // event, only the control overrides root is refreshed.
                            nodeToRefresh = RootNodes[CONTROLOVERRIDESNODEINDEX] as SCADAConnectSimulatorTreeNodeModelBase;
                            if (e.AttributeIds.Contains(CalcOptionsOverrideTypeField.Id))
                            {
                                // A type change marks the refresh as Moved and asks for every
                                // child to be notified too. A change to the collection alone keeps
                                // the default change type and notifies only the root.
                                refreshType = TreeNodeChangedType.Moved;
                                moveChildren = true;
                            }
                        }
                        else if (e.AttributeIds.Contains(calcOptionsDemAdjCollectionField.Id) || e.AttributeIds.Contains(CalcOptionsDemAdjTypeField.Id) || e.AttributeIds.Contains(CalcOptionsDemAdUnitTypeField.Id) || e.AttributeIds.Contains(calcOptionsDemAdJUnitCollectionField.Id))//Daily Demand Adjustments
                        {
                            nodeToRefresh = RootNodes[DAILYDEMANDADJUSTMENTSNODEINDEX] as SCADAConnectSimulatorTreeNodeModelBase;
                            if (e.AttributeIds.Contains(CalcOptionsDemAdjTypeField.Id) || e.AttributeIds.Contains(CalcOptionsDemAdUnitTypeField.Id))
                            {
                                refreshType = TreeNodeChangedType.Moved;
                                moveChildren = true;
                            }
                        }
                        else if (e.AttributeIds.Contains(calcOptionsFireCollectionField.Id) || e.AttributeIds.Contains(CalcOptionsFireTypeField.Id)) //Fire Demands
                        {
                            nodeToRefresh = RootNodes[FIREDEMANDSNODEINDEX] as SCADAConnectSimulatorTreeNodeModelBase;
                            if (e.AttributeIds.Contains(CalcOptionsFireTypeField.Id))
                            {
                                refreshType = TreeNodeChangedType.Moved;
                                moveChildren = true;
                            }
                        }
                        else if (e.AttributeIds.Contains(calcOptionsPBCollectionField.Id) || e.AttributeIds.Contains(CalcOptionsPBTypeField.Id)) //PipeBreaks
                        {
                            nodeToRefresh = RootNodes[PIPEBREAKSNODEINDEX] as SCADAConnectSimulatorTreeNodeModelBase;
                            if (e.AttributeIds.Contains(CalcOptionsPBTypeField.Id))
                            {
                                refreshType = TreeNodeChangedType.Moved;
                                moveChildren = true;
                            }
                        }
                        else if (e.AttributeIds.Contains(calcOptionsPumpShtCollectionField.Id) || e.AttributeIds.Contains(CalcOptionsPumpShtTypeField.Id)) //Pump Shutoff Cases
                        {
                            nodeToRefresh = RootNodes[SHUTDOWNNODEINDEX] as SCADAConnectSimulatorTreeNodeModelBase;
                            if (e.AttributeIds.Contains(CalcOptionsPumpShtTypeField.Id))
                            {
                                refreshType = TreeNodeChangedType.Moved;
                                moveChildren = true;
                            }
                        }
                        else if (e.AttributeIds.Contains(calcOptionsPowerOutageCollectionField.Id) || e.AttributeIds.Contains(CalcOptionsPowerOutageTypeField.Id)) //OutageCollection
                        {
                            nodeToRefresh = RootNodes[OUTAGENODEINDEX] as SCADAConnectSimulatorTreeNodeModelBase;
                            if (e.AttributeIds.Contains(CalcOptionsPowerOutageTypeField.Id))
                            {
                                refreshType = TreeNodeChangedType.Moved;
                                moveChildren = true;
                            }
                        }
                    }

                    // Reset always runs; the view notification and selection handling below happen
                    // only when DoingActionLocally is false.
                    if (nodeToRefresh != null)
                    {
                        nodeToRefresh.Reset(); //recalculate it's label.
                        if (DoingActionLocally == false)
                        {
                            ITreeNodeModel selectThisNode = this.SelectedNodeModel;
                            // The selection is cleared before the notification and then set to
                            // selectThisNode, which by default is the previous selection.
                            SelectedNodeModel = null;
                            OnTreeNodeChanged(GetNodeModelPath(nodeToRefresh), refreshType);
                            if (IsAddingFireOrBreak)
                            {
                                //Needs to only happen the the Node was refreshed because of adding a Fire or a Break.

                                ITreeNodeModel[] childTreeNodeModels = GetChildTreeNodeModels(nodeToRefresh);
                                if (childTreeNodeModels.Length > 0)
                                {
                                    // The newest fire or break is taken to be the last child; with
                                    // no children the previous selection is kept.
                                    selectThisNode = childTreeNodeModels[childTreeNodeModels.Length - 1];
                                }
                                IsAddingFireOrBreak = false;
                            }
                            else if (IsAddingDemandAdjustment)
                            {
                                //Needs to only happen the the Node was refreshed because of adding a Demand Adjustment.

                                ITreeNodeModel[] childTreeNodeModels = GetChildTreeNodeModels(nodeToRefresh);
                                if (childTreeNodeModels.Length > 0)
                                {
                                    // The index check keeps a stale NewDemandAdjustmentNodeIndex
                                    // from reading past the child list.
                                    if (NewDemandAdjustmentNodeIndex < childTreeNodeModels.Length)
                                    { 
                                    selectThisNode = childTreeNodeModels[NewDemandAdjustmentNodeIndex];
                                    ((SCADAConnectSimulatorTreeNodeModelBase)selectThisNode).Reset();
                                    }
                                }
                                IsAddingDemandAdjustment = false;
                            }
                            else if (moveChildren && refreshType != default(TreeNodeChangedType))
                            {
                                // Only reached for type changes that were not part of an add. Each
                                // child is notified with Moved after its root.
                                ITreeNodeModel[] childTreeNodeModels = GetChildTreeNodeModels(nodeToRefresh);
                                for (int fNodeIndex = 0; fNodeIndex < childTreeNodeModels.Length; fNodeIndex++)
                                    OnTreeNodeChanged(GetNodeModelPath(childTreeNodeModels[fNodeIndex]), refreshType);
                            }
                            SelectedNodeModel = selectThisNode;
                        }
                    }
                }
            }
            else if (e.ElementTypeID == (int)ModelingElementType.Scenario)
            {
                // Only the active scenario counts. A full rebuild happens when the EpaNetEngine
                // engine type's id appears among the changed attributes, and it sets TreeWasReset
                // so the next ResetTree skips once; any other change to the active scenario is
                // ignored.
                if (e.ElementIds.Contains(Project.DomainDataSet.ScenarioManager.ActiveScenarioID))
                {
                    Syrofen.Domain.INumericalEngineType etype = Project.DomainDataSet.DomainDataSetType().NumericalEngineType("EpaNetEngine");
                    //Things that will reset entire tree
                    if (e.AttributeIds != null && e.AttributeIds.Contains(etype.Id))
                    {
                        if (TreeWasReset)
                        {
                            TreeWasReset = false;
                        }
                        ResetTree();
                        TreeWasReset = true;
                        return;
                    }
                    else //Selected scenario doesn't affect SCADA Connect Simulator
                    {
                        return;
                    }
                }
            }
            else if (e.ElementTypeID == (int)ModelingElementType.SelectionSet)
            {
                //Reset only the Daily Demands Tree.
                // Also refresh node label if it changed
                IField labelField = Project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SelectionSet, e.ElementTypeID);
                // A selection set label change refreshes only the daily demand adjustment
                // children, and only after the roots have been built.
                if (e.AttributeIds != null && e.AttributeIds.Contains(labelField.Id) && RootNodes != null && RootNodes.Count > 0)
                {
                    RefreshNodes(new ITreeNodeModel[] { RootNodes[DAILYDEMANDADJUSTMENTSNODEINDEX] }, TreeNodeChangedType.All);
                }
            }
        }
        
        /// <summary>
        /// Takes the opened project, subscribes to its format changes, and drops the options model
        /// so ResetTree requests a new one. The rebuild is still skipped if TreeWasReset was left
        /// set.
        /// </summary>
        private void ProjectManager_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            Project = apea.Project as IDomainProject;
            Project.NumericPresentationManager.FormatChanged += new FormatChangeHandler(NumericPresentationManager_FormatChanged);

            SCADAPropertyGridEditorModel = null;
            ResetTree();
        }

        /// <summary>
        /// Acts only when the project really differs. The format subscription moves from the old
        /// project to the new one, and TreeWasReset is forced false so the rebuild always happens.
        /// </summary>
        private void ProjectManager_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            if( Project != apea.Project )
            {
                if (Project != null && Project.NumericPresentationManager != null)
                    Project.NumericPresentationManager.FormatChanged -= new FormatChangeHandler(NumericPresentationManager_FormatChanged);

                Project = apea.Project as IDomainProject;
                
                if(Project != null && Project.NumericPresentationManager != null)
                    Project.NumericPresentationManager.FormatChanged += new FormatChangeHandler(NumericPresentationManager_FormatChanged);

                SCADAPropertyGridEditorModel = null;
                TreeWasReset = false;
                ResetTree();
            }
        }

        /// <summary>
        /// Unsubscribes from the current project's format changes and then takes whatever project
        /// the event carries.
        /// </summary>
        private void ProjectManager_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            if (Project != null && Project.NumericPresentationManager != null)
                Project.NumericPresentationManager.FormatChanged -= new FormatChangeHandler(NumericPresentationManager_FormatChanged);

            Project = apea.Project as IDomainProject;

            SCADAPropertyGridEditorModel = null;
            ResetTree();
        }

        /// <summary>
        /// Re-notifies every child of every root so the view redraws its nodes after a number
        /// format change.
        /// </summary>
        private void NumericPresentationManager_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshNodes( RootNodes, TreeNodeChangedType.All );
        }

        private Syrofen.Mapping.Support.ISelectFromDrawingAssistanceFormHelper SelectFromDrawingAssistanceFormHelper { get; set; }

        /// <summary>
        /// Expanded state is kept on the project itself, which requires Project to be a
        /// WaterProjectBase.
        /// </summary>
        private SCADAConnectSimulatorTreeExpandedStateManager SCADAConnectSimulatorTreeState
        {
            get
            {
                return ((WaterProjectBase)Project).SCADAConnectSimulatorTreeExpandState;
            }
        }

        //Helps keep TreeView from resetting everytime
        private bool TreeWasReset { get; set; }
    }
}
