/*
 * Drives the report-definition tree editor. It exposes one root node built from the report
 * definition and builds the Add menu for the selected node. Each menu choice goes through
 * GetParentNode into the base AddElement call, and AddElementBasic asks the node model to add that
 * section type or, during Duplicate, to copy the selected node. Moves, duplicates and removals are
 * handled by the ReportTreeNodeModelBase nodes, and after a move or duplicate this model raises
 * tree-changed and selection-changed notifications on the parent's path. A private dirty flag is
 * set by the editing paths and MakeDirty, and cleared by Commit and Open.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Reporting.Presentation.Forms.ReportDefinitionPresenter;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
	public class ReportTreeEditorModel : TreeEditorModelBaseEx
	{
		/// <summary>
		/// Backs IsDirty. Adds, removals, moves, duplicates and MakeDirty set it; Commit and Open
		/// clear it.
		/// </summary>
		private bool m_isDirty;

		/// <summary>
		/// The two product flags only shape the menu built by CommandItemForAdd. npm and
		/// domainProject are handed to the root node model.
		/// </summary>
		public ReportTreeEditorModel(IMessageHandler messageHandler, IReportDefinitionElement reportDefinition, NumericPresentationManager npm, bool isWaterProduct, bool isTransientProduct, IDomainProject domainProject)
			: base(messageHandler)
		{
			this.ReportDefinition = reportDefinition;
			this.NumericPresentationManager = npm;
			this.IsWaterProduct = isWaterProduct;
			this.IsTransientProduct = isTransientProduct;
			this.DomainProject = domainProject;
		}

		public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
		{
            // The menu depends on the parent's type, so a null parent throws
            // InvalidOperationException.
            if (aparentNodeModelOrNull == null)
            {
                throw new InvalidOperationException();
            }

           // Any parent that is neither the root nor a scenario section gets this composite back
           // with no items.
           CompositeCommandItem ccmditem = new CompositeCommandItem(TextManager.Current["AddSection"]);
           // The root can hold scenarios, graphs, data tables and layout sections such as section
           // title, project properties, page break and blank line.
           if (aparentNodeModelOrNull.Type == ReportTreeNodeModelBase.ROOT_TYPE)
           {
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.Scenario.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddScenario)));
               ccmditem.CommandItems.Add(new CommandItem("-"));
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.Graph.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddGraph)));
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.DataTable.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddDataTable)));
               ccmditem.CommandItems.Add(new CommandItem("-"));
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.SectionTitle.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddSectionTitle)));
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.ProjectProperties.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddProjectProperties)));
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.PageBreak.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddPageBreak)));
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.BlankLine.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddBlankSection)));
           }
           else if (aparentNodeModelOrNull.Type == SectionTreeNodeModel.SCENARIO_SECTION_TYPE)
           {
               // For transient products, transient result sections are grouped in their own
               // submenu, placed first and followed by a separator.
               if (IsTransientProduct)
               {
                   CompositeCommandItem trcommand = new CompositeCommandItem(TextManager.Current["transientResultsSectionToolStripMenuItem"]);

                   // These labels are looked up with NODE_LABEL2 appended to the section type
                   // name, not NODE_LABEL.
                   trcommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.TRVProfile.ToString() + ReportDefinitionPresenterResources.NODE_LABEL2], new SimpleCommand(AddTRVProfile)));
                   trcommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.TRVProfileTable.ToString() + ReportDefinitionPresenterResources.NODE_LABEL2], new SimpleCommand(AddTRVProfileTable)));
                   trcommand.CommandItems.Add(new CommandItem("-"));
                   trcommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.TRVTimeHistoryGraph.ToString() + ReportDefinitionPresenterResources.NODE_LABEL2], new SimpleCommand(AddTRVTimeHistoryGraph)));
                   trcommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.TRVTimeHistoryTable.ToString() + ReportDefinitionPresenterResources.NODE_LABEL2], new SimpleCommand(AddTRVTimeHistoryTable)));
                   trcommand.CommandItems.Add(new CommandItem("-"));
                   trcommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.TRVExtendedNodeDataGraph.ToString() + ReportDefinitionPresenterResources.NODE_LABEL2], new SimpleCommand(AddTRVExtendedNodeGraph)));
                   trcommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.TRVExtendedNodeDataTable.ToString() + ReportDefinitionPresenterResources.NODE_LABEL2], new SimpleCommand(AddTRVExtendedNodeTable)));

                   ccmditem.CommandItems.Add(trcommand);
                   ccmditem.CommandItems.Add(new CommandItem("-"));

               }
               // Compared with the root menu, scenario children add flex tables and map views and
               // leave out project properties.
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.Graph.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddGraph)));
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.DataTable.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddDataTable)));
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.FlexTable.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddFlextable)));
				ccmditem.CommandItems.Add(new CommandItem("-"));
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.MapView.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddMapView)));
               ccmditem.CommandItems.Add(new CommandItem("-"));
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.SectionTitle.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddSectionTitle)));
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.PageBreak.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddPageBreak)));
               ccmditem.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.BlankLine.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddBlankSection)));
               ccmditem.CommandItems.Add(new CommandItem("-"));

               CompositeCommandItem summaryCommand = new CompositeCommandItem(TextManager.Current["summarySectionToolStripMenuItem"]);
               summaryCommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.ScenarioSummary.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddScenarioSummary)));
               summaryCommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.HydraulicSummary.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddHydraulicSummary)));
               
               // The water quality summary is offered only for water products.
               if (IsWaterProduct)
               {
                   summaryCommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.WaterQualitySummary.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddWaterQuality)));
               }
               summaryCommand.CommandItems.Add(new CommandItem("-"));
				summaryCommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.NetworkInventory.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddNetworkInventory)));
               summaryCommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.PressurePipeInventory.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddPressurePipeInventory)));
               // Water products get lateral and transient network inventories. Other products get
               // conduit and lateral inventories, so lateral inventory appears in both cases but
               // at a different position.
               if (IsWaterProduct)
               {
				   summaryCommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.LateralInventory.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddLateralInventory)));
                  summaryCommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.TransientNetworkInventory.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddTransientNetworkInventory)));

               }
               else
               {
                  summaryCommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.ConduitInventory.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddConduitInventory)));
                  summaryCommand.CommandItems.Add(new CommandItem(TextManager.Current[SectionType.LateralInventory.ToString() + ReportDefinitionPresenterResources.NODE_LABEL], new SimpleCommand(AddLateralInventory)));

               }

               ccmditem.CommandItems.Add(summaryCommand);
           }

			return ccmditem;
		}

		/// <summary>
		/// Does nothing when no node is selected. Otherwise it notifies with the selected node's
		/// path and the caller's change type.
		/// </summary>
		public void RefreshSelectedNode(TreeNodeChangedType changeType)
		{
			if (SelectedNodeModel != null)
				OnTreeNodeChanged(GetNodeModelPath(SelectedNodeModel), changeType);
		}

		/// <summary>
		/// Always false, in line with SupportsCheckBoxes.
		/// </summary>
		public override bool GetChecked(ITreeNodeModel anodeModel)
		{
			return false;
		}

		public override ITreeNodeModel[] GetRootTreeNodeModels()
		{
            // Without a report definition the tree has no roots. ExpandAll and CollapseAll read
            // this result at index 0, so they expect a definition to be open.
            if (ReportDefinition == null)
            {
                return new ITreeNodeModel[0];
            }

			// A new root node model is created on every call, wrapping the current definition with
			// a null parent.
			return new ITreeNodeModel[] { new ReportTreeNodeModel(ReportTreeNodeModelBase.ROOT_TYPE, ReportDefinition, null, NumericPresentationManager, DomainProject) };
		}

		public override int Commit()
		{
			m_isDirty = false;
			// Nothing is written here; the dirty flag is only cleared. Convert.ToInt32(true) is 1.
			return Convert.ToInt32(true);
		}

		public void MakeDirty()
		{
			m_isDirty = true;
		}

		/// <summary>
		/// The direct cast throws InvalidCastException for a node that is not a
		/// ReportTreeNodeModelBase.
		/// </summary>
		public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
		{
			((ReportTreeNodeModelBase)anodeModel).Expanded = aboolexpanded;
		}

		#region shift Up/Down

		public bool AllowShiftUp()
		{
			// Delegates to the selected node. For a section node this is true unless it is the
			// first section of its parent.
			return (SelectedNodeModel as ReportTreeNodeModelBase).AllowShiftUp();
		}

		public bool ShiftUp()
		{
			// With no selection this returns before the try, so no notifications are raised and
			// the dirty flag is left as it was.
			if (SelectedNodeModel == null)
			{
				return false;
			}
			ReportTreeNodeModelBase selectedNodeModelBase = SelectedNodeModel as ReportTreeNodeModelBase;

			try
			{
				return selectedNodeModelBase.ShiftUp();
			}
			finally
			{
				// The finally block runs even when the shift returns false or throws. The parent's
				// path is refreshed, the same node is reselected and the model is marked dirty
				// whatever the result.
				OnTreeNodeChanged(GetNodeModelPath(selectedNodeModelBase.Parent), TreeNodeChangedType.LabelChanged);
				OnTreeNodeSelectionChanged(selectedNodeModelBase, null);
				m_isDirty = true;
			}
		}

		public bool AllowShiftDown()
		{
			// For a section node this is true unless it is the last section of its parent.
			return (SelectedNodeModel as ReportTreeNodeModelBase).AllowShiftDown();
		}

		/// <summary>
		/// Same as ShiftUp but moves the other way, including the unconditional notifications and
		/// dirty marking in the finally block.
		/// </summary>
		public bool ShiftDown()
		{
			if (SelectedNodeModel == null)
			{
				return false;
			}
			ReportTreeNodeModelBase selectedNodeModelBase = SelectedNodeModel as ReportTreeNodeModelBase;
			try
			{
				return selectedNodeModelBase.ShiftDown();
			}
			finally
			{
				OnTreeNodeChanged(GetNodeModelPath(selectedNodeModelBase.Parent), TreeNodeChangedType.LabelChanged);
				OnTreeNodeSelectionChanged(selectedNodeModelBase, null);
				m_isDirty = true;
			}
		}
		#endregion

		/// <summary>
		/// Expands the root's direct children and then the root. The loop does not visit deeper
		/// levels.
		/// </summary>
		public void ExpandAll()
		{
			ITreeNodeModel[] rootNodes = GetRootTreeNodeModels();
			foreach(ITreeNodeModel child in GetChildTreeNodeModels(rootNodes[0]))
			{
				SetExpanded(child, true);
			}
			SetExpanded(rootNodes[0], true);
			
			// After the expanded flags are set, the change notification is raised with an empty
			// node path.
			OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.LabelChanged);
		}

		/// <summary>
		/// Same as ExpandAll, but clears the expanded flag on the root's direct children and the
		/// root.
		/// </summary>
		public void CollapseAll()
		{
			ITreeNodeModel[] rootNodes = GetRootTreeNodeModels();
			foreach (ITreeNodeModel child in GetChildTreeNodeModels(rootNodes[0]))
			{
				SetExpanded(child, false);
			}
			SetExpanded(rootNodes[0], false);
			OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.LabelChanged);
		}

		public void AddSection(SectionType sectionType)
		{
			// Public counterpart of the menu handlers. GetParentNode picks the target node in the
			// same way.
			AddElement(GetParentNode(), (int) sectionType);
		}

		public bool CanDuplicate()
		{
			// The selection is cast directly, so a selected ReportTreeNodeModelBase is expected.
			return ((ReportTreeNodeModelBase)SelectedNodeModel).CanDuplicate();
		}

		public void Duplicate()
		{
				try
				{
					// NodeToDuplicate is set before AddElement so that AddElementBasic returns a
					// copy of this node instead of a new section. The finally block clears it so
					// later adds work normally, even if the add throws.
					NodeToDuplicate = SelectedNodeModel;
					// The selected node's own type is passed as the type, and GetParentNode picks
					// the parent.
					if (AddElement(GetParentNode(), NodeToDuplicate.Type))
					{
						// The notifications run only when AddElement returns true. AddElementBasic
						// has already set the dirty flag.
						ReportTreeNodeModelBase selectedNodeModelBase = SelectedNodeModel as ReportTreeNodeModelBase;

						OnTreeNodeChanged(GetNodeModelPath(selectedNodeModelBase.Parent), TreeNodeChangedType.LabelChanged);
						OnTreeNodeSelectionChanged(selectedNodeModelBase, null);
						m_isDirty = true;
					}
				}
				finally
				{
					NodeToDuplicate = null;
				}
		}

		public void Open(IReportDefinitionElement reportDefinition)
		{
			// Swaps in another definition and clears the dirty flag. GetRootTreeNodeModels builds
			// its root from the new definition on its next call.
			m_isDirty = false;
			ReportDefinition = reportDefinition;

			OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.LabelChanged);
		}

		public override bool IsDirty
		{
			get { return m_isDirty; }
		}

		public override string Label
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets a value indicating if treeview should show the check boxes
		/// </summary>
		/// <value>true if treeview should show check boxes</value>
		public override bool SupportsCheckBoxes
		{
			get { return false;}
		}

		public override bool SupportsDragDrop
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Replaced by Open. While it is null, the tree has no root.
		/// </summary>
		private IReportDefinitionElement ReportDefinition { get; set; }

		private NumericPresentationManager NumericPresentationManager { get; set; }

		private bool IsWaterProduct { get; set; }

		private bool IsTransientProduct { get; set; }

		/// <summary>
		/// Gets or sets the Node to Duplicate.
		/// </summary>
		private ITreeNodeModel NodeToDuplicate { get; set; }

		/// <summary>
		/// The finally block marks the model dirty whether the add succeeds, returns null or
		/// throws.
		/// </summary>
		protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
		{
			try
			{
				// While Duplicate runs, NodeToDuplicate is set, and the node duplicates itself;
				// aparentNodeModel and atype are not used on this path.
				if(NodeToDuplicate != null)
				{
					return ((ReportTreeNodeModelBase)NodeToDuplicate).Duplicate();
                    
				}
				// atype carries a SectionType value that the add handlers pass as int; it is cast
				// back here.
				return ((ReportTreeNodeModelBase)aparentNodeModel).Add((SectionType) atype);
			}
			finally
			{
				m_isDirty = true;
			}
		}

		/// <summary>
		/// Drops do nothing, and SupportsDragDrop also returns false.
		/// </summary>
		protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
		{
		}

		protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
		{
			// The flag is set before the removal, so it stays set even if Remove returns false or
			// throws. The node is passed to its own Remove; a section node forwards that call to
			// its parent.
			m_isDirty = true;
			return ((ReportTreeNodeModelBase)anodeModel).Remove(anodeModel as ReportTreeNodeModelBase);
		}

		protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
		{
		}

		protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
		{
			// Label edits are refused here by returning false, although ValidateLabel accepts
			// every label.
			return false;
		}

		protected override bool AllowNewRoot
		{
			get
			{
				return false;
			}
		}

		protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
		{
			return true;
		}

		private IDomainProject DomainProject { get; set; }


		/// <summary>
		/// Expects a selected node. Root and scenario nodes can hold sections, so a selected root
		/// or scenario is its own target; any other node gives its parent. For example, with a
		/// graph under a scenario selected, a new page break is added to that scenario, not to the
		/// graph.
		/// </summary>
		private ITreeNodeModel GetParentNode()
		{
			ITreeNodeModel parentNode = null;
			if(SelectedNodeModel.Type == ReportTreeNodeModelBase.ROOT_TYPE ||
				SelectedNodeModel.Type == SectionTreeNodeModel.SCENARIO_SECTION_TYPE)
			{
				parentNode = SelectedNodeModel;
			}
			else
			{
				parentNode = (SelectedNodeModel as ReportTreeNodeModelBase).Parent;
			}
			return parentNode;
		}

		/// <summary>
		/// Each handler from here on is bound to a menu item in CommandItemForAdd and adds one
		/// SectionType under the node that GetParentNode picks.
		/// </summary>
		private void AddSectionTitle()
		{
			AddElement(GetParentNode(), (int)SectionType.SectionTitle);
		}

		private void AddProjectProperties()
		{
			AddElement(GetParentNode(), (int)SectionType.ProjectProperties);
		}

		private void AddPageBreak()
		{
			AddElement(GetParentNode(), (int)SectionType.PageBreak);
		}

		private void AddBlankSection()
		{
			AddElement(GetParentNode(), (int)SectionType.BlankLine);
		}

		private void AddGraph()
		{
			AddElement(GetParentNode(), (int)SectionType.Graph);
		}

		private void AddDataTable()
		{
			AddElement(GetParentNode(), (int)SectionType.DataTable);
		}

		private void AddScenario()
		{
			AddElement(GetParentNode(), (int)SectionType.Scenario);
		}

		private void AddFlextable()
		{
			AddElement(GetParentNode(), (int)SectionType.FlexTable);
		}

		private void AddScenarioSummary()
		{
			AddElement(GetParentNode(), (int)SectionType.ScenarioSummary);
		}

		private void AddHydraulicSummary()
		{
			AddElement(GetParentNode(), (int)SectionType.HydraulicSummary);
		}

		private void AddMapView()
		{
			AddElement(GetParentNode(), (int)SectionType.MapView);
		}

		private void AddNetworkInventory()
		{
			AddElement(GetParentNode(), (int)SectionType.NetworkInventory);
		}

		private void AddPressurePipeInventory()
		{
			AddElement(GetParentNode(), (int)SectionType.PressurePipeInventory);
		}

		private void AddConduitInventory()
		{
			AddElement(GetParentNode(), (int)SectionType.ConduitInventory);
		}

		private void AddLateralInventory()
		{
			AddElement(GetParentNode(), (int)SectionType.LateralInventory);
		}

		private void AddTransientNetworkInventory()
		{
			AddElement(GetParentNode(), (int)SectionType.TransientNetworkInventory);
		}

		private void AddWaterQuality()
		{
			AddElement(GetParentNode(), (int)SectionType.WaterQualitySummary);
		}

        private void AddTRVProfile()
		{
			AddElement(GetParentNode(), (int)SectionType.TRVProfile);
		}

        private void AddTRVProfileTable()
		{
			AddElement(GetParentNode(), (int)SectionType.TRVProfileTable);
		}

        private void AddTRVTimeHistoryGraph()
		{
			AddElement(GetParentNode(), (int)SectionType.TRVTimeHistoryGraph);
		}

        private void AddTRVTimeHistoryTable()
		{
			AddElement(GetParentNode(), (int)SectionType.TRVTimeHistoryTable);
		}

        private void AddTRVExtendedNodeGraph()
		{
			AddElement(GetParentNode(), (int)SectionType.TRVExtendedNodeDataGraph);
		}

        private void AddTRVExtendedNodeTable()
		{
			AddElement(GetParentNode(), (int)SectionType.TRVExtendedNodeDataTable);
		}
	}
}
