/*
 * Edits a list of conduit control structures, with a list view and a property grid side by side in
 * a split container. Each way to insert, either the drop-down insert menu or the list's context
 * menu, ends in Add with a structure type. Add creates a row, sets its type, resets the position,
 * commits and reloads the grid. The grid is rebuilt when the list position changes or its items
 * change in any way other than an addition. Form settings are loaded on load and saved after
 * close, and pending list edits are committed while closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewerProduct.Application.Components.Hydraulics;
using Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics;

namespace Syrofen.StormSewerProduct.Forms.Components.Hydraulics
{
	public class ConduitControlStructureEditorForm : SyrofenForm
	{
		/// <summary>
		/// Keys looked up in the text manager for menu captions; the InsertFunc caption labels a
		/// parent item that only holds the US and SI entries.
		/// </summary>
		private const string InsertOrifice = "InsertOrifice";
		private const string InsertWeir = "InsertWeir";
		private const string InsertRatingCurve = "InsertRatingCurve";
		private const string InsertFunc = "InsertFunc";
		private const string InsertFuncUS = "InsertFuncUS";
		private const string InsertFuncSI = "InsertFuncSI";

		#region Case 20888

		/// <summary>
		/// Replaced on every RefreshPropertyGrid call whose position is not -1, so it always
		/// belongs to the last element shown.
		/// </summary>
		private ConduitControlStructurePropertyGridEditorModel _propertyGridEditorModel;

		#endregion

		#region Constructors

		public ConduitControlStructureEditorForm(SyrofenFormModel formModel) 
			: base(formModel)
		{
			InitializeComponent();
		}

		#endregion

		#region Properties

		public ConduitControlStructureEditorFormModel ControlStructureEditorFormModel
		{
			// The cast throws if the form was built with a different model type.
			get { return (ConduitControlStructureEditorFormModel) base.FormModel; }
		}

		#endregion

		#region IBindableControl Methods

		protected override void InitializeBindings()
		{
			base.InitializeBindings();

			// Same help topic id as the one opened by the list's help button handler.
			base.InitializeHelpEx(this, "60018");

			// The list control is handed the insert menu built below, so its insert choices match
			// those added to the context menu.
			conduitControlStructuresListViewControl.LoadUserControl(
					ControlStructureEditorFormModel.ConduitControlStructureControlModel,
					NewInsertMenu());

			// Shows the row current at binding time; a position of -1 leaves the grid empty.
			RefreshPropertyGrid(ControlStructureEditorFormModel.ConduitControlStructureControlModel.
				ConduitControlStructureListViewEditorModel.Position);
		}

		protected override void InitializeText()
		{
			Text = base.FormModel.Label;
		}

		protected override void InitializeVisually()
		{
			Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["conduitcontrolstructure"];
		}

		protected override void InitializeEvents()
		{
			conduitControlStructuresListViewControl.HelpClicked += controlStructuresListViewControl_HelpClicked;

			// Hooked so ListViewControl_MenuRequested can swap the list's default "New" item for
			// typed insert items.
			conduitControlStructuresListViewControl.ListViewControl.MenuRequested += ListViewControl_MenuRequested;

		}

		protected override void DisposeEvents()
		{
			// Only the two handlers added in InitializeEvents are removed; the PositionChanged and
			// ItemsChanged handlers attached in InitializeComponent stay attached.
			conduitControlStructuresListViewControl.HelpClicked -= controlStructuresListViewControl_HelpClicked;
			conduitControlStructuresListViewControl.ListViewControl.MenuRequested -= ListViewControl_MenuRequested;
		}

		#endregion

		/// <summary>
		/// Three items insert directly, and a fourth item with no click action opens a submenu with
		/// the US and SI simplified orifice variants.
		/// </summary>
		ToolStripDropDownMenu NewInsertMenu()
		{
			var menu = new ToolStripDropDownMenu();

			var item = new ToolStripMenuItem(
					Syrofen.Support.Support.TextManager.Current[InsertOrifice],
					GetIcon("orifice").ToBitmap(),
					GetInsertAction(CsControlStructureEnum.OrificeStructure));
			menu.Items.Add(item);

			item = new ToolStripMenuItem(
					Syrofen.Support.Support.TextManager.Current[InsertWeir],
					GetIcon("weirsubmergence").ToBitmap(),
					GetInsertAction(CsControlStructureEnum.WeirStructure));
			menu.Items.Add(item);

			item = new ToolStripMenuItem(
					Syrofen.Support.Support.TextManager.Current[InsertRatingCurve],
					GetIcon("ratingtable").ToBitmap(),
					GetInsertAction(CsControlStructureEnum.CsOutletRatingCurveType));
			menu.Items.Add(item);

			item = new ToolStripMenuItem(
					Syrofen.Support.Support.TextManager.Current[InsertFunc],
					GetIcon("report").ToBitmap());
			menu.Items.Add(item);
			item.DropDownItems.Add(new ToolStripMenuItem(
					Syrofen.Support.Support.TextManager.Current[InsertFuncUS],
					null,
					GetInsertAction(CsControlStructureEnum.SimplifiedOrificeStructureUS)));
			item.DropDownItems.Add(new ToolStripMenuItem(
					Syrofen.Support.Support.TextManager.Current[InsertFuncSI],
					null,
					GetInsertAction(CsControlStructureEnum.SimplifiedOrificeStructureSI)));

			return menu;
		}

		private Icon GetIcon(string resourceName)
		{
			return (Icon)Syrofen.Support.Support.GraphicResourceManager.Current[resourceName];
		}

		private void controlStructuresListViewControl_HelpClicked(object sender, EventArgs e)
		{
			HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "60018");
		}

		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			// Saved settings are loaded before the base load handler runs.
			base.LoadFormSettings();

			base.SyrofenForm_Load(sender, e);
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The commit runs before the base handler, even if closing is later cancelled through
			// e.
			ControlStructureEditorFormModel.ConduitControlStructureControlModel.ConduitControlStructureListViewEditorModel.Commit();

			base.SyrofenForm_Closing(sender, e);
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			// Settings are saved after the form has closed, before the base closed handler runs.
			base.SaveFormSettings();

			base.SyrofenForm_Closed(sender, e);
		}

		/// <summary>
		/// Runs on every context menu request and builds all five items even when they go unused.
		/// If the first item is not the localized "New" caption, the menu is left as it is.
		/// </summary>
		private void ListViewControl_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
		{
			var insertOrifice = new MenuItem(
					Syrofen.Support.Support.TextManager.Current[InsertOrifice],
					GetInsertAction(CsControlStructureEnum.OrificeStructure));
			var insertWeir = new MenuItem(
					Syrofen.Support.Support.TextManager.Current[InsertWeir],
					GetInsertAction(CsControlStructureEnum.WeirStructure));
			var insertRating = new MenuItem(
					Syrofen.Support.Support.TextManager.Current[InsertRatingCurve],
					GetInsertAction(CsControlStructureEnum.CsOutletRatingCurveType));
			var insertFuncUS = new MenuItem(
					Syrofen.Support.Support.TextManager.Current[InsertFuncUS],
					GetInsertAction(CsControlStructureEnum.SimplifiedOrificeStructureUS));
			var insertFuncSI = new MenuItem(
					Syrofen.Support.Support.TextManager.Current[InsertFuncSI],
					GetInsertAction(CsControlStructureEnum.SimplifiedOrificeStructureSI));

			if (e.ContextMenu.MenuItems.Count > 0 &&
					e.ContextMenu.MenuItems[0].Text == Syrofen.Support.Support.TextManager.Current["hfwfc.menu.New"])
			{
				var oldFirstItem = e.ContextMenu.MenuItems[0];
				// The new items go to the end and the old first item is then removed, so they
				// follow any other existing items rather than taking the first slot.
				e.ContextMenu.MenuItems.Add(insertOrifice);
				e.ContextMenu.MenuItems.Add(insertWeir);
				e.ContextMenu.MenuItems.Add(insertRating);
				e.ContextMenu.MenuItems.Add(insertFuncUS);
				e.ContextMenu.MenuItems.Add(insertFuncSI);
				e.ContextMenu.MenuItems.Remove(oldFirstItem);
			}
		}

		/// <summary>
		/// Each menu item gets its own closure over structureType; sender and event args are
		/// ignored.
		/// </summary>
		private EventHandler GetInsertAction(CsControlStructureEnum structureType)
		{
			return (source, e) => Add(structureType);
		}

		private void Add(CsControlStructureEnum structType)
		{
			// AddNew returns the index of the new row, which is used for the position and the grid
			// refresh below.
			int newPosition = ControlStructureEditorFormModel.ConduitControlStructureControlModel.ConduitControlStructureListViewEditorModel.AddNew();
			var field = ControlStructureEditorFormModel.ConduitControlStructureControlModel.ConduitControlStructureListViewEditorModel.BindingFieldDefinitionNamed("CsControlStructure");

			// setting the value will trigger a switch in the control structure object
			field.Value = structType;

			// Assuming that position hasn't changed, announce that "position has changed" to reload the property grid
			ControlStructureEditorFormModel.ConduitControlStructureControlModel.ConduitControlStructureListViewEditorModel.Position = -1;
			ControlStructureEditorFormModel.ConduitControlStructureControlModel.ConduitControlStructureListViewEditorModel.Position = newPosition;
			// The commit follows setting the type and position, so the stored row already carries
			// its structure type.
			ControlStructureEditorFormModel.ConduitControlStructureControlModel.ConduitControlStructureListViewEditorModel.Commit();

			// An explicit refresh is needed because the ItemsChanged handler skips additions.
			RefreshPropertyGrid(newPosition);
		}

		void RefreshPropertyGrid(int position)
		{
			// With -1 (no selection) the grid keeps its previous model.
			if (position > -1)
			{

				#region Case 20888

				// A fresh grid model is fetched each time rather than reusing
				// _propertyGridEditorModel.
				_propertyGridEditorModel = ControlStructureEditorFormModel.ConduitControlStructureControlModel.GetPropertyGridEditorModel();
				
				int id = ControlStructureEditorFormModel.ConduitControlStructureControlModel.ConduitControlStructureListViewEditorModel.ElementId;

				// The grid position is looked up by the list's current element id, not copied from
				// the list index.
				_propertyGridEditorModel.Position = _propertyGridEditorModel.GetPositionFromId(id);

				#endregion

				propertyGridControl.ElementEditorModel = _propertyGridEditorModel;
				// Called after the new model is assigned so the grid redraws with it.
				propertyGridControl.RefreshControls();
			}
		}

		private void conduitControlStructuresListViewControl_PositionChanged(object aobject, PositionEventArgs apea)
		{
			RefreshPropertyGrid(apea.Position);
		}


		private void conduitControlStructuresListViewControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			// Additions are skipped here because Add refreshes the grid itself with the new row's
			// position.
			if (e.ItemChangeType != ItemChangeType.ItemsAdded)
			{
				RefreshPropertyGrid(conduitControlStructuresListViewControl.ListViewControl.ListViewModel.Position);
			}
		}

		private void propertyGridControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
		}

		#region Windows Form Designer generated code
		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer components container is disposed here; everything else is left to
			// the base class.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region InitializeComponent

		/// <summary>
		/// Puts the list in Panel1 and the grid in Panel2, wires the list's PositionChanged and
		/// ItemsChanged handlers, and takes sizes and placement from the form's resources.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConduitControlStructureEditorForm));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.conduitControlStructuresListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
			this.propertyGridControl = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.conduitControlStructuresListViewControl);
			this.splitContainer1.Panel2.Controls.Add(this.propertyGridControl);
			// 
			// conduitControlStructuresListViewControl
			// 
			this.conduitControlStructuresListViewControl.CanEditDelegate = null;
			this.conduitControlStructuresListViewControl.ClearContextMenu = true;
			resources.ApplyResources(this.conduitControlStructuresListViewControl, "conduitControlStructuresListViewControl");
			this.conduitControlStructuresListViewControl.SyrofenContainerControlModel = null;
			this.conduitControlStructuresListViewControl.IncludeEditContextMenuItem = true;
			this.conduitControlStructuresListViewControl.IsDuplicable = true;
			this.conduitControlStructuresListViewControl.IsEditable = false;
			this.conduitControlStructuresListViewControl.IsGraphable = false;
			this.conduitControlStructuresListViewControl.IsReportable = false;
			this.conduitControlStructuresListViewControl.IsSynchronizableObject = false;
			this.conduitControlStructuresListViewControl.Name = "conduitControlStructuresListViewControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.conduitControlStructuresListViewControl, ((bool)(resources.GetObject("conduitControlStructuresListViewControl.ShowHelp"))));
			this.conduitControlStructuresListViewControl.SupportsBatchLibraryImport = false;
			this.conduitControlStructuresListViewControl.SupportsComputations = false;
			this.conduitControlStructuresListViewControl.SupportsHelpButton = false;
			this.conduitControlStructuresListViewControl.SupportsImport = false;
			this.conduitControlStructuresListViewControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.conduitControlStructuresListViewControl_PositionChanged);
			this.conduitControlStructuresListViewControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.conduitControlStructuresListViewControl_ItemsChanged);
			// 
			// propertyGridControl
			// 
			this.propertyGridControl.AllowModelChange = true;
			this.propertyGridControl.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
			resources.ApplyResources(this.propertyGridControl, "propertyGridControl");
			this.propertyGridControl.ElementEditorModel = null;
			this.propertyGridControl.HasUserDefinedAmbiguousSelectionLabel = false;
			this.propertyGridControl.IgnoreEqualCheck = false;
			this.propertyGridControl.Name = "propertyGridControl";
			this.propertyGridControl.PropertyGridHelpVisible = true;
			this.propertyGridControl.PropertyGridToolbarVisible = true;
			this.propertyGridControl.ShowCustomizations = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.propertyGridControl, ((bool)(resources.GetObject("propertyGridControl.ShowHelp"))));
			this.propertyGridControl.ShowToolbar = false;
			this.propertyGridControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.propertyGridControl_ItemsChanged);
			// 
			// ConduitControlStructureEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Name = "ConduitControlStructureEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
		/// <summary>
		/// Created in InitializeComponent; the list drives which element the property grid shows.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl conduitControlStructuresListViewControl;
		private Syrofen.Framework.Windows.Forms.Components.PropertyGridControl propertyGridControl;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.SplitContainer splitContainer1;
	}
}
