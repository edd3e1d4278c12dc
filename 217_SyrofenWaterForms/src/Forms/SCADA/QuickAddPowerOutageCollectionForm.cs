/*
 * A modeless form that edits a collection of power outages in a grid bound to the form model's
 * collection field definition. The toolstrip adds a row and at once runs the model's
 * element-select command for it, deletes the selected rows, or zooms to the current element. When
 * rows are added or the collection is reset, the form model redraws the outage, pipe shutdown and
 * fire demand highlights. OK commits the element editor model. Cancel discards edits and reopens
 * them on both the table and element models, and sets a flag that the closing handler reads to
 * refresh the SCADA highlight.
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
using Syrofen.Water.Forms.Drawing.SCADA;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Framework;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Water.Forms.Forms.SCADA
{
	public partial class QuickAddPowerOutageCollectionForm : SyrofenModelessForm
	{
		#region Constructors

		public QuickAddPowerOutageCollectionForm( SyrofenFormModel aformModel )
					:base( aformModel )
		{
			InitializeComponent();
		}

		#endregion

		#region FormBase

		/// <summary>
		/// Showing the form brings it to the front, and hiding it hands focus back to the owner
		/// window. Both happen only when this form's Owner equals the model's OwnerWindow.
		/// </summary>
		protected override void LockDownForm( bool aenable )
		{
			if( aenable )
			{
                Show();
                if (QuickAddPowerOutageFormModel.OwnerWindow.Equals(Owner))
                {
                    FormLibrary.BringToFrontAndFocus(this);
                }
			}
			else
			{
                Hide();
                if (QuickAddPowerOutageFormModel.OwnerWindow.Equals(Owner))
                {
                    FormLibrary.BringToFrontAndFocus(QuickAddPowerOutageFormModel.OwnerWindow);
                }
			}
		}


		#endregion

		#region Overriden Form Interface Methods

		protected override void InitializeBindings()
		{
			quickAddPowerOutageCollectionControl.CollectionDomainFieldDefinition = QuickAddPowerOutageFormModel.CollectionFieldDefinition;

			// These buttons start enabled only if the bound collection already has rows. After
			// that, PositionChanged keeps them in step with the current row.
			toolStripButtonDelete.Enabled = (quickAddPowerOutageCollectionControl.CollectionTableModel.Count > 0);
			toolStripButtonZoomTo.Enabled = ( quickAddPowerOutageCollectionControl.CollectionTableModel.Count > 0 );

			// The button and the form share one help id, so both open the same help topic.
			InitializeHelpEx( buttonHelp, FormModel.HelpId );
			InitializeHelpEx( this, FormModel.HelpId );
		}

		protected override void InitializeEvents()
		{
			quickAddPowerOutageCollectionControl.FlexGridControl.FlexGridRowHeaderDoubleClick +=FlexGridControl_FlexGridRowHeaderDoubleClick;
			quickAddPowerOutageCollectionControl.ItemsChanged += CollectionTableModel_ItemsChanged;
		}

		protected override void DisposeEvents()
		{
			quickAddPowerOutageCollectionControl.ItemsChanged -= CollectionTableModel_ItemsChanged;
		}

		protected override void InitializeVisually()
		{
			// Image indexes follow the order of the Add calls: new is 0, delete is 1 and zoomin is
			// 2. Reordering these calls changes the icon each button shows.
			ImageList toolStripImageList = new ImageList();
			toolStripImageList.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "new" ] );			// new
			toolStripImageList.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "delete" ] );
			toolStripImageList.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "zoomin" ] );

			toolStripQuickAddPowerOutage.ImageList = toolStripImageList;
			toolStripButtonNew.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonZoomTo.ImageIndex = 2;

			this.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "outage" ];
		}

		protected override void InitializeText()
		{
			toolStripButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "tooltipNew" ];
			toolStripButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "tooltipDelete" ];
			toolStripButtonZoomTo.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "tooltipZoomOutages" ];

			// Each button's caption is looked up by the button's Name.
			buttonOK.Text = Syrofen.Support.Support.TextManager.Current[ buttonOK.Name ];
			buttonCancel.Text = Syrofen.Support.Support.TextManager.Current[ buttonCancel.Name ];
			buttonHelp.Text = Syrofen.Support.Support.TextManager.Current[ buttonHelp.Name ];

			Text = QuickAddPowerOutageFormModel.Label;
		}

		#endregion

		/// <summary>
		/// The new row is added first, and only then is its element-select command built and run. A
		/// table model that is not an IDomainElementEditorModel raises InvalidCastException after
		/// the row has already been added.
		/// </summary>
		void AddRowAndSelectElements()
		{
			ITableEditorModel tableModel = quickAddPowerOutageCollectionControl.CollectionTableModel;

			tableModel.AddNew();

			if( !( tableModel is IDomainElementEditorModel ) )
			{
				throw new InvalidCastException();
			}
            
			// This direct cast throws if the model is not a PowerOutageCollectionTableModel, even
			// though the check above passed.
			ICommandItem newOutageElementsSelectCommand = ((PowerOutageCollectionTableModel)tableModel).NewPowerOutageElementsSelectCommand( null , this );

			IShowFormCommandItem showFormCommandItem = newOutageElementsSelectCommand as IShowFormCommandItem;
			if( showFormCommandItem != null )
			{
				// A command that shows a form gets this window as its parent before it runs.
				showFormCommandItem.ParentForm = FindForm();
			}

			newOutageElementsSelectCommand.Execute();
		}

		#region Properties

		/// <summary>
		/// This is null when FormModel is not a QuickAddPowerOutageCollectionFormModel.
		/// </summary>
		QuickAddPowerOutageCollectionFormModel QuickAddPowerOutageFormModel => FormModel as QuickAddPowerOutageCollectionFormModel;
        /// <summary>
        /// Only the Cancel button sets this flag. It stays false for OK and for any other way of
        /// closing.
        /// </summary>
        bool IsCancelled { get; set; }

		#endregion

		#region Windows Form Event Handlers

		protected override void SyrofenForm_Load( object sender, EventArgs e )
		{
			// Settings are loaded before the base load logic runs, and they are saved again before
			// the base close logic.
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
            if (IsCancelled)
            {
                // Only a cancelled close asks the model to refresh the SCADA highlight, and it
                // does so before the base closing logic runs.
                QuickAddPowerOutageFormModel.RefreshSCADAHighlightOnFormClosing();
            }

            base.SyrofenForm_Closing(sender, e);
        }

		private void buttonOK_Click( object sender, EventArgs e )
		{
			// The grid handles its leave step before the element model commits, and the form
			// closes only after the commit.
			quickAddPowerOutageCollectionControl.HandleLeave();
			QuickAddPowerOutageFormModel.ElementEditorModel.Commit();
			Close();
		}

		private void buttonCancel_Click( object sender, EventArgs e )
		{
            // The flag is read in SyrofenForm_Closing, so it must be set before Close() is called.
            IsCancelled = true;
			// Each model cancels and then begins a new edit. This drops the pending changes but
			// leaves both models in edit mode, with the table model reset before the element
			// model.
			quickAddPowerOutageCollectionControl.CollectionTableModel.CancelEdit();
			quickAddPowerOutageCollectionControl.CollectionTableModel.BeginEdit();
			QuickAddPowerOutageFormModel.ElementEditorModel.CancelEdit();
			QuickAddPowerOutageFormModel.ElementEditorModel.BeginEdit();
			Close();
		}

		#endregion

		#region CollectionFieldDefinitionControl Event Handlers

		private void toolStripButtonNew_Click( object sender, EventArgs e )
		{
			// An open cell edit is ended first, so the new row is not added while a cell is still
			// being edited.
			if( quickAddPowerOutageCollectionControl.FlexGridControl.Grid.IsCurrentCellInEditMode )
			{
				quickAddPowerOutageCollectionControl.FlexGridControl.Grid.EndEdit();
			}

			AddRowAndSelectElements();
		}

		private void toolStripButtonDelete_Click( object sender, EventArgs e )
		{
			quickAddPowerOutageCollectionControl.FlexGridControl.DeleteSelectedItems();
		}

		private void FlexGridControl_FlexGridRowHeaderDoubleClick( object aobject, FlexGridRowEventArgs e )
		{
		}

        private void CollectionTableModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            // Only added or reset items redraw the highlights. Removals and other change types do
            // nothing here.
            switch (e.ItemChangeType)
            {
                case ItemChangeType.ItemsAdded:
                case ItemChangeType.ItemsReset:
                    CollectionElementTableEditorModelBase tableModel =
                        quickAddPowerOutageCollectionControl.CollectionTableModel as
                            CollectionElementTableEditorModelBase;

                    ICollectionFieldListManager fieldManager = tableModel.CollectionFieldListManager;
                    QuickAddPowerOutageFormModel.RefreshPowerOutagesHighlight(fieldManager);
                    QuickAddPowerOutageFormModel.RefreshPipeShutdownHighlight();
                    QuickAddPowerOutageFormModel.RefreshFireDemandsHightlight();
                    break;
            }
        }

		private void toolStripButtonZoomTo_Click( object sender, EventArgs e )
		{
			// The table model is passed as an IElementEditorModel, which is null if it does not
			// implement that interface.
			QuickAddPowerOutageFormModel.ZoomToElement( quickAddPowerOutageCollectionControl.CollectionTableModel as IElementEditorModel );
		}

		private void quickAddPowerOutageCollectionControl_PositionChanged( object aobject, PositionEventArgs apea )
		{
			// A position of -1 means there is no current row and disables both buttons. A position
			// of 0 or more enables them.
			toolStripButtonDelete.Enabled = apea.Position > -1;
			toolStripButtonZoomTo.Enabled = apea.Position > -1;
		}

		#endregion
	}
}
