/*
 * Shows the fire demand rows of a collection field definition, taken from the form model, in an
 * editable grid with New, Delete and Zoom To buttons. The base form's overrides bind the grid,
 * hook the grid and table-model events, and fill icons and localized text. New adds a row and lets
 * the form model pick its element on the drawing. Added, removed or reset rows redraw the
 * drawing's highlights. OK commits the form model's element editor. Cancel rolls back both the
 * table model and that editor, reopens editing, and has the highlights restored while the form
 * closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Forms.SCADA
{
	/// <summary>
	/// The SCADA simulator's quick-add fire demand list (its caller is
	/// SCADAConnectSimulatorOptionsPropertyGridEditorModel, its form model
	/// QuickAddFireDemandCollectionFormModel; laid out as its power outage sibling): the options'
	/// fire demand rows in a grid, New (a row whose node is picked on the drawing), Delete, Zoom To,
	/// OK and Cancel.
	/// </summary>
	public partial class QuickAddFireDemandCollectionForm : SyrofenModelessForm
	{
		#region Constructors

		/// <summary>
		/// Builds the designer controls; the model given to the base is what
		/// QuickAddFireDemandFormModel casts back to its own type.
		/// </summary>
		public QuickAddFireDemandCollectionForm( SyrofenFormModel aformModel )
					:base( aformModel )
		{
			InitializeComponent();
		}

		#endregion

		#region FormBase

		/// <summary>
		/// Focus moves only when this form's Owner equals the model's OwnerWindow. Showing then
		/// brings this form to the front, and hiding hands focus to that owner window.
		/// </summary>
		protected override void LockDownForm( bool aenable )
		{
			if( aenable )
			{
				Show();
				if (QuickAddFireDemandFormModel.OwnerWindow.Equals(Owner))
				{
					FormLibrary.BringToFrontAndFocus(this);
				}
			}
			else
			{
				Hide();
				if (QuickAddFireDemandFormModel.OwnerWindow.Equals(Owner))
				{
					FormLibrary.BringToFrontAndFocus(QuickAddFireDemandFormModel.OwnerWindow);
				}
			}
		}

		#endregion

		#region Overriden Form Interface Methods

		protected override void InitializeBindings()
		{
			quickAddFireDemandCollectionControl.CollectionDomainFieldDefinition = QuickAddFireDemandFormModel.CollectionFieldDefinition;

			// With no rows (Count 0), Delete and Zoom To start disabled; after that,
			// PositionChanged keeps both in step.
			toolStripButtonDelete.Enabled = (quickAddFireDemandCollectionControl.CollectionTableModel.Count > 0);
			toolStripButtonZoomTo.Enabled = ( quickAddFireDemandCollectionControl.CollectionTableModel.Count > 0 );

			// The help id is registered on both the Help button and the form itself.
			InitializeHelpEx( buttonHelp, FormModel.HelpId );
			InitializeHelpEx( this, FormModel.HelpId );
		}

		protected override void InitializeEvents()
		{
			// A row header double-click zooms just like the Zoom To button; only the ItemsChanged
			// hook is removed again in DisposeEvents.
			quickAddFireDemandCollectionControl.FlexGridControl.FlexGridRowHeaderDoubleClick += FlexGridControl_FlexGridRowHeaderDoubleClick;
			quickAddFireDemandCollectionControl.CollectionTableModel.ItemsChanged += CollectionTableModel_ItemsChanged;
		}

		protected override void DisposeEvents()
		{
			quickAddFireDemandCollectionControl.CollectionTableModel.ItemsChanged -= CollectionTableModel_ItemsChanged;
		}

		protected override void InitializeVisually()
		{
			// Icons are added in the order new, delete, zoom in, and ImageIndex values 0, 1 and 2
			// below rely on that order; inserting an icon means renumbering them.
			ImageList toolStripImageList = new ImageList();
			toolStripImageList.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "new" ] );
			toolStripImageList.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "delete" ] );
			toolStripImageList.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "zoomin" ] );

			toolStripQuickAddFireDemand.ImageList = toolStripImageList;
			toolStripButtonNew.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonZoomTo.ImageIndex = 2;
		}

		protected override void InitializeText()
		{
			// Tooltips use fixed text keys, while the captions below are looked up by each
			// button's Name, so renaming a button in the designer changes its text key.
			toolStripButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "tooltipNew" ];
			toolStripButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "tooltipDelete" ];
			toolStripButtonZoomTo.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "tooltipZoomCenter" ];

			buttonOK.Text = Syrofen.Support.Support.TextManager.Current[ buttonOK.Name ];
			buttonCancel.Text = Syrofen.Support.Support.TextManager.Current[ buttonCancel.Name ];
			buttonHelp.Text = Syrofen.Support.Support.TextManager.Current[ buttonHelp.Name ];

			// The window title is the collection field's label, not a text key.
			Text = QuickAddFireDemandFormModel.CollectionFieldDefinition.Label;
		}

		#endregion

		/// <summary>
		/// Adds a row and picks its node on the drawing; a pick that ends with nothing chosen takes
		/// the row away again (the form model's DoSinglePick).
		/// </summary>
		void AddRowAndSelectElement()
		{
			// AddNew runs before the pick, so the row exists when DoSinglePick is given the same
			// table model as an IDomainElementEditorModel; if the model lacks that interface, the
			// exception comes after the row was added.
			ITableEditorModel tableModel = quickAddFireDemandCollectionControl.CollectionTableModel;

			tableModel.AddNew();

			IDomainElementEditorModel deem = tableModel as IDomainElementEditorModel;
			if( deem == null )
			{
				throw new InvalidCastException();
			}

			QuickAddFireDemandFormModel.DoSinglePick( deem, new SelectFromDrawingAssistanceFormHelper() );
		}

		#region Properties

		/// <summary>
		/// Uses an as cast, so a form model of another type yields null, and every member that
		/// reads this property then throws NullReferenceException.
		/// </summary>
		QuickAddFireDemandCollectionFormModel QuickAddFireDemandFormModel => FormModel as QuickAddFireDemandCollectionFormModel;
		/// <summary>
		/// Set only by the Cancel button, and read in SyrofenForm_Closing.
		/// </summary>
		bool IsCancelled { get; set; }

		#endregion

		#region Windows Form Event Handlers

		protected override void SyrofenForm_Load( object sender, EventArgs e )
		{
			// Stored settings are applied before the base load runs; SyrofenForm_Closed saves them
			// again before the base close handling.
			LoadFormSettings();

			base.SyrofenForm_Load( sender, e );
		}

		protected override void SyrofenForm_Closed( object sender, EventArgs e )
		{
			SaveFormSettings();

			base.SyrofenForm_Closed( sender, e );
		}

		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			// Only a Cancel restores the SCADA highlights here; OK, or closing any other way,
			// skips this call.
			if (IsCancelled)
			{
				QuickAddFireDemandFormModel.RefreshSCADAHighlightOnFormClosing();
			}

			base.SyrofenForm_Closing(sender, e);
		}

		private void buttonOK_Click( object sender, EventArgs e )
		{
			// HandleLeave makes the grid finish its pending edit before the form model's element
			// editor commits.
			quickAddFireDemandCollectionControl.HandleLeave();
			QuickAddFireDemandFormModel.ElementEditorModel.Commit();
			Close();
		}

		private void buttonCancel_Click( object sender, EventArgs e )
		{
			// The flag is set before Close so SyrofenForm_Closing sees it. Each model cancels its
			// edits and then begins a fresh edit, table model first, so both are left open for
			// editing again.
			IsCancelled = true;
			quickAddFireDemandCollectionControl.CollectionTableModel.CancelEdit();
			quickAddFireDemandCollectionControl.CollectionTableModel.BeginEdit();
			QuickAddFireDemandFormModel.ElementEditorModel.CancelEdit();
			QuickAddFireDemandFormModel.ElementEditorModel.BeginEdit();
			Close();
		}

		#endregion

		#region CollectionFieldDefinitionControl Event Handlers

		private void toolStripButtonNew_Click( object sender, EventArgs e )
		{
			// A cell still in edit mode is ended first, so its edit is finished before AddNew adds
			// the next row.
			if( quickAddFireDemandCollectionControl.FlexGridControl.Grid.IsCurrentCellInEditMode )
			{
				quickAddFireDemandCollectionControl.FlexGridControl.Grid.EndEdit();
			}

			AddRowAndSelectElement();
		}

		private void toolStripButtonDelete_Click( object sender, EventArgs e )
		{
			// Removes the grid's selected rows; highlights are redrawn in
			// CollectionTableModel_ItemsChanged when the table model reports the removal.
			quickAddFireDemandCollectionControl.FlexGridControl.DeleteSelectedItems();
		}

		private void FlexGridControl_FlexGridRowHeaderDoubleClick( object aobject, FlexGridRowEventArgs e )
		{
			// Same call as Zoom To; the as cast hands ZoomToSelectedElement null if the table
			// model is of another type.
			QuickAddFireDemandFormModel.ZoomToSelectedElement( quickAddFireDemandCollectionControl.CollectionTableModel as CollectionElementTableEditorModelBase );
		}

		/// <summary>
		/// Added, removed or reset rows redraw the fire demand markers from the grid's rows, and the
		/// other quick-add layers with them.
		/// </summary>
		private void CollectionTableModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			// Only added, removed and reset rows redraw; every other change type falls through and
			// does nothing.
			switch (e.ItemChangeType)
			{
				case ItemChangeType.ItemsAdded:
				case ItemChangeType.ItemsRemoved:
				case ItemChangeType.ItemsReset:
					// The as cast is dereferenced at once, so the table model must be a
					// CollectionElementTableEditorModelBase here. Fire demands are redrawn from
					// its list manager first, then the pipe break, pipe shutdown and power outage
					// layers.
					ICollectionFieldListManager fieldManager = (quickAddFireDemandCollectionControl.CollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
					QuickAddFireDemandFormModel.RefreshFireDemandsHightlight(fieldManager);
					QuickAddFireDemandFormModel.RefreshPipeBreakHighlight();
					QuickAddFireDemandFormModel.RefreshPipeShutdownHighlight();
					QuickAddFireDemandFormModel.RefreshPowerOutageHighlight();
					break;
			}
		}

		private void toolStripButtonZoomTo_Click( object sender, EventArgs e )
		{
			QuickAddFireDemandFormModel.ZoomToSelectedElement( quickAddFireDemandCollectionControl.CollectionTableModel as CollectionElementTableEditorModelBase );
		}

		private void quickAddFireDemandCollectionControl_PositionChanged( object aobject, PositionEventArgs apea )
		{
			// A position of -1 disables both buttons; any row index, such as 0 for the first row,
			// enables both.
			toolStripButtonDelete.Enabled = apea.Position > -1;
			toolStripButtonZoomTo.Enabled = apea.Position > -1;
		}

		#endregion
	}
}
