/*
 * Lets the user edit rating-table setup rows in a grid, then computes the rating table and opens a
 * separate result form. The grid is bound to the setup model taken from the worksheet element
 * editor model. Its ItemsChanged event is subscribed in the constructor and removed in Dispose,
 * and each change reruns the duplicate-row check, which reports through the status strip. Toolbar
 * buttons add a row or remove the current one. For single cells in columns that use the dynamic
 * numeric formatter definition, a units item is added to the cell menu and opens the numeric
 * formatter editor.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Images;
using SelectionMode = Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl.SelectionMode;

namespace Syrofen.FlowMaster.Forms
{
	public class RatingTableSetupForm : FlowMasterForm
	{
		#region Member Variables
		private Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlRatingTable;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Form m_MdiParent;
		private Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlSectionDefinitions;
		private RatingTableSetupElementEditorModel m_tablemodel;
		private FlowMasterElementEditorModel m_worksheetElementEditorModel;
		private ArrayList m_FieldValues;
		private System.Windows.Forms.ToolStrip xpToolBarRatingTable;
		private System.Windows.Forms.ToolStripButton barItemInsert;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton barItemDelete;
		private System.Windows.Forms.StatusStrip statusBarAdvRatingTableSetup;
		private System.Windows.Forms.ToolStripStatusLabel statusBarAdvPanelRatingTableSetup;
		private System.Windows.Forms.ContextMenu m_ContextMenu = null;
		private System.ComponentModel.IContainer components = null;
		//Creating Context Menu items right here
		private MenuItem m_CutMenuItem = new MenuItem("Cut");
		private MenuItem m_CopyMenuItem = new MenuItem("Copy");
		private MenuItem m_PasteMenuItem = new MenuItem("Paste");
		#endregion


		#region Construction
		public RatingTableSetupForm(SyrofenFormModel formModel, FlowMasterElementEditorModel amodel, ArrayList attributeValues, Form aMdiParent, ITreeNodeModel nodeModel)
			: base( formModel, nodeModel )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			InitializeHelp( buttonHelp, formModel.HelpFile ); 
			// Uses the same topic number that OpenHelp passes to HelpDocument.ShowHelp, so both
			// help routes open one topic.
			helpProviderSyrofenForm.SetHelpKeyword(buttonHelp, 25160.ToString());

			m_worksheetElementEditorModel = amodel;
			m_tablemodel = amodel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel;

            // Dispose removes this subscription; otherwise the model's event would keep a
            // reference to the closed form.
            m_tablemodel.ItemsChanged += new ItemsChangedEventHandler(m_tablemodel_ItemsChanged);

			m_FieldValues = attributeValues;
			flexGridControlRatingTable.TableModel = m_tablemodel;

			xpToolBarRatingTable.ImageList = ToolbarMenuImages.Images;
			
			// Both indexes refer to ToolbarMenuImages.Images, the list assigned just above.
			barItemInsert.ImageIndex = 29;
			barItemDelete.ImageIndex = 30;
			// The cast to IEditLabeled throws InvalidCastException if the current element does not
			// implement it; HandleElementsChanged rebuilds the same caption.
			this.Text = TextManager.Current["fmRatingTableSetup"] + " : " + ((IEditLabeled) m_worksheetElementEditorModel.CurrentElement).Label;
			m_MdiParent = aMdiParent;
		
			// Progress is reset to 0 and given its description before the progress form is created
			// on the same rating table editor model.
			m_worksheetElementEditorModel.RatingTableElementEditorModel.ProgressValue = 0;
			m_worksheetElementEditorModel.RatingTableElementEditorModel.ProgressDescription = TextManager.Current["fmCalculatingRatingTable"];
			EyeCandyProgressForm progressForm = new EyeCandyProgressForm( m_worksheetElementEditorModel.RatingTableElementEditorModel );
			progressForm.Owner = this;
			
		}


		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RatingTableSetupForm));
			this.flexGridControlRatingTable = new Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.xpToolBarRatingTable = new System.Windows.Forms.ToolStrip();
			this.barItemInsert = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.barItemDelete = new System.Windows.Forms.ToolStripButton();
			this.statusBarAdvRatingTableSetup = new System.Windows.Forms.StatusStrip();
			this.statusBarAdvPanelRatingTableSetup = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_ContextMenu = new ContextMenu();
			this.xpToolBarRatingTable.SuspendLayout();
			this.statusBarAdvRatingTableSetup.SuspendLayout();
			this.SuspendLayout();
			// 
			// flexGridControlRatingTable
			// 
			this.flexGridControlRatingTable.AllowGlobalEdit = true;
			this.flexGridControlRatingTable.AllowQueryBasedFiltering = false;
			this.flexGridControlRatingTable.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.flexGridControlRatingTable.ApplicationModel = null;
			this.flexGridControlRatingTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlRatingTable.CausesValidation = false;
			this.flexGridControlRatingTable.IsDockingWindow = false;
			this.flexGridControlRatingTable.ListViewMode = false;
			this.flexGridControlRatingTable.Location = new System.Drawing.Point(0, 28);
			this.flexGridControlRatingTable.Name = "flexGridControlRatingTable";
			this.flexGridControlRatingTable.QueryModelingElementType = Syrofen.Domain.ModelingElementType.SupportElement;
			this.flexGridControlRatingTable.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlRatingTable, false);
			this.flexGridControlRatingTable.Size = new System.Drawing.Size(474, 222);
			this.flexGridControlRatingTable.SupportsColumnTooltips = false;
			this.flexGridControlRatingTable.TabIndex = 2;
			this.flexGridControlRatingTable.TableModel = null;
			this.flexGridControlRatingTable.FlexGridCellMenuRequested += new FlexGridRowMenuRequestedHandler(this.flexGridControlRatingTable_FlexGridCellMenuRequested);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonOK.Location = new System.Drawing.Point(12, 256);
			this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, false);
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonCancel.Location = new System.Drawing.Point(93, 256);
			this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, false);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonHelp
			// 
			this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonHelp.Location = new System.Drawing.Point(174, 256);
			this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, false);
			this.buttonHelp.Size = new System.Drawing.Size(75, 23);
			this.buttonHelp.TabIndex = 5;
			this.buttonHelp.Text = "Help";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// xpToolBarRatingTable
			// 
			this.xpToolBarRatingTable.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.xpToolBarRatingTable.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.barItemInsert,
            this.toolStripSeparator1,
            this.barItemDelete});
			this.xpToolBarRatingTable.Location = new System.Drawing.Point(0, 0);
			this.xpToolBarRatingTable.Name = "xpToolBarRatingTable";
			this.xpToolBarRatingTable.Size = new System.Drawing.Size(474, 25);
			this.xpToolBarRatingTable.TabIndex = 6;
			this.xpToolBarRatingTable.Text = "toolStrip1";
			// 
			// barItemInsert
			// 
			this.barItemInsert.Image = ((System.Drawing.Image)(resources.GetObject("barItemInsert.Image")));
			this.barItemInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.barItemInsert.Name = "barItemInsert";
			this.barItemInsert.Size = new System.Drawing.Size(64, 22);
			this.barItemInsert.Text = "[Insert]";
			this.barItemInsert.Click += new System.EventHandler(this.barItemInsert_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// barItemDelete
			// 
			this.barItemDelete.Image = ((System.Drawing.Image)(resources.GetObject("barItemDelete.Image")));
			this.barItemDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.barItemDelete.Name = "barItemDelete";
			this.barItemDelete.Size = new System.Drawing.Size(68, 22);
			this.barItemDelete.Text = "[Delete]";
			this.barItemDelete.Click += new System.EventHandler(this.barItemDelete_Click);
			// 
			// statusBarAdvRatingTableSetup
			// 
			this.statusBarAdvRatingTableSetup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusBarAdvPanelRatingTableSetup});
			this.statusBarAdvRatingTableSetup.Location = new System.Drawing.Point(0, 282);
			this.statusBarAdvRatingTableSetup.Name = "statusBarAdvRatingTableSetup";
			this.statusBarAdvRatingTableSetup.Size = new System.Drawing.Size(474, 22);
			this.statusBarAdvRatingTableSetup.TabIndex = 7;
			this.statusBarAdvRatingTableSetup.Text = "statusStrip1";
			// 
			// statusBarAdvPanelRatingTableSetup
			// 
			this.statusBarAdvPanelRatingTableSetup.Name = "statusBarAdvPanelRatingTableSetup";
			this.statusBarAdvPanelRatingTableSetup.Size = new System.Drawing.Size(0, 17);
			// 
			// RatingTableSetupForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(474, 304);
			this.Controls.Add(this.statusBarAdvRatingTableSetup);
			this.Controls.Add(this.xpToolBarRatingTable);
			this.Controls.Add(buttonHelp);
			this.Controls.Add(buttonCancel);
			this.Controls.Add(buttonOK);
			this.Controls.Add(this.flexGridControlRatingTable);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(256, 128);
			this.Name = "RatingTableSetupForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Rating Table Setup";
			this.xpToolBarRatingTable.ResumeLayout(false);
			this.xpToolBarRatingTable.PerformLayout();
			this.statusBarAdvRatingTableSetup.ResumeLayout(false);
			this.statusBarAdvRatingTableSetup.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Operations
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// A new delegate instance still removes the handler, because delegate equality
				// compares target and method.
				if(m_tablemodel != null)
				{
					m_tablemodel.ItemsChanged -= new ItemsChangedEventHandler(m_tablemodel_ItemsChanged);
				}
			}
			base.Dispose( disposing );
		}
		protected override void InitializeBindings()
		{
		}
		#endregion

		#region Overrides
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			// The grid reads its rows straight from the table model, so redrawing it is all a
			// refresh needs.
			flexGridControlRatingTable.Refresh();
		}

		protected override void InitializeText()
		{
			// Text keys are the controls' Name values; buttonHelp keeps its designer text.
			buttonOK.Text = TextManager.Current[buttonOK.Name];
			buttonCancel.Text = TextManager.Current[buttonCancel.Name];

			barItemInsert.Text = TextManager.Current[barItemInsert.Name];
			barItemDelete.Text = TextManager.Current[barItemDelete.Name];
		}

		protected override void SyrofenForm_Closing(Object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Commit runs whenever this handler runs, whatever DialogResult the form holds.
			TableModel.Commit();

			base.SyrofenForm_Closing (sender, e);
		}
		private void flexGridControlRatingTable_FlexGridCellMenuRequested( object aobject, FlexGridMenuEventArgs e )
		{
			// The item is added only in cell selection mode, with exactly one cell selected, on a
			// dynamic numeric formatter column, and on a row below TableModel.Count.
			if( flexGridControlRatingTable.GridSelectionMode == SelectionMode.Cell )
			{
				SelectionRangeList selectionList = flexGridControlRatingTable.GetActiveSelection();
				if( selectionList.CellCount == 1 )
				{
					IFieldDefinition fieldDefinition = ((ColumnDefinition) TableModel.ColumnDefinitions[e.Column] ).FieldDefinition;
					if( fieldDefinition is RatingTableSetUpDynamicNumericFormatterFieldDefinition )
					{
						if( e.Row < TableModel.Count )
						{
							// Both items go in at index 0, so the units item, added second, ends
							// up on top with the separator below it.
							e.ContextMenu.MenuItems.Add( 0, new MenuItem( "-" ) );

							e.ContextMenu.MenuItems.Add( 0, new MenuItem( TextManager.Current[ "unitsMenuItemCaption" ],
								new EventHandler( HandleUnitsAndFormatting ) ) );

							// The event args travel in Tag so HandleUnitsAndFormatting can recover
							// the row and column.
							e.ContextMenu.MenuItems[ 0 ].Tag = e;
						}
					}
				}
			}
		}

		private void HandleUnitsAndFormatting( object sender, EventArgs args )
		{
			FlexGridMenuEventArgs e = ((MenuItem)sender).Tag as FlexGridMenuEventArgs;
			// Position is set first so the clicked row is the current row while the formatter
			// editor model is built.
			TableModel.Position = e.Row;
			RatingTableSetUpDynamicNumericFormatterFieldDefinition fieldDefinition
				= (RatingTableSetUpDynamicNumericFormatterFieldDefinition) ((ColumnDefinition) TableModel.ColumnDefinitions[e.Column] ).FieldDefinition;
			NumericFormatterFormModel formatterFormModel = (NumericFormatterFormModel) base.NewFormModel( "NumericFormatter", typeof( NumericFormatterFormModel ),
				new object[] { fieldDefinition.NumericFormatterEditorModel() } );
			FormLibrary.ShowNumericFormatterEditorForm( formatterFormModel, this );
		}
		#endregion

		#region Properties
		private ITableEditorModel TableModel{ get { return m_tablemodel; } }
		#endregion

		#region Event Handling
		private void HandleElementsChanged( object sender, Framework.Support.DomainElementsChangedEventArgs e )
		{
			// Only the first changed element id is compared with the worksheet element's id.
			if( e.ElementIds[0] == m_worksheetElementEditorModel.ElementId )
			{
				this.Text = TextManager.Current[ "fmRatingTableSetup" ] +
					" : " + ((IEditLabeled) m_worksheetElementEditorModel.CurrentElement).Label;
			}				
		}
		private void HandleValueSet(object sender, EventArgs e)
		{
			// Copies the manager's setup elements back onto the current element before the grid is
			// redrawn.
			m_worksheetElementEditorModel.CurrentElement.RatingTableSetupCollection
				= (ArrayList) m_worksheetElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementManager.Elements();
			RefreshBoundControls( sender, e );
		}
		private void barItemInsert_Click(object sender, EventArgs e)
		{
			m_tablemodel.AddNew();
		}
		private void barItemDelete_Click(object sender, EventArgs e)
		{
			// Position is negative when there is no current row; only the single current row is
			// removed, even if more are selected.
			if(m_tablemodel.Position>=0)
			{
				ArrayList indexList = new ArrayList();
				indexList.Add(m_tablemodel.Position);
				m_tablemodel.RemoveIndices(indexList);
			}
		}
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			try
			{ 
				// Its return value is not used; an exception from it goes to the catch, which
				// keeps the dialog open and shows the message.
				m_tablemodel.IsDuplicateRowsFound();
				// Clears any earlier error from the status strip before the calculation runs.
				this.statusBarAdvPanelRatingTableSetup.Image = ((Icon)GraphicResourceManager.Current["blankicon"]).ToBitmap();
				this.statusBarAdvPanelRatingTableSetup.Text = " ";
				// The finally block restores the default cursor on every path.
				Cursor.Current = Cursors.WaitCursor;
				bool bvalue=m_worksheetElementEditorModel.RatingTableElementEditorModel.CalculateRatingTable(
					m_worksheetElementEditorModel.GetRatingElementSelectableFieldIDs(),
					m_worksheetElementEditorModel.CurrentElement.WorksheetSolveFor,
					m_worksheetElementEditorModel.CurrentElement.SelectedFrictionMethod,
					m_FieldValues);
				// buttonOK carries DialogResult.OK, so the dialog closes unless this handler sets
				// None; on success the result form opens as an MDI child first.
				if(bvalue)
				{
					RatingTableForm ratingTableForm = new RatingTableForm(m_formModel, m_worksheetElementEditorModel, m_FieldValues, ProjectExplorerTreeNodeModel);
					m_worksheetElementEditorModel.CurrentElement.RatingTableSetupCollection
						= (ArrayList) m_worksheetElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementManager.Elements();
					ratingTableForm.MdiParent = m_MdiParent;
					ratingTableForm.Show();


				}
				else
					this.DialogResult = DialogResult.None;
			}
			catch(Exception ex)
			{
				// Setting None cancels the close that buttonOK's DialogResult would otherwise
				// cause, so the user can correct the rows.
				this.DialogResult = DialogResult.None;
				this.statusBarAdvPanelRatingTableSetup.Image = ((Icon)GraphicResourceManager.Current["error"]).ToBitmap();
				this.statusBarAdvPanelRatingTableSetup.Text = ex.Message;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		private void OpenHelp()
		{
			HelpDocument.ShowHelp( this, Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TriPane, 25160 );

		}
		private void buttonHelp_Click(object sender, EventArgs e)
		{
			OpenHelp();
		}
		/// <summary>
		/// F1 opens the same help topic as the Help button.
		/// </summary>
		private void RatingTableSetupForm_KeyDown(object sender, KeyEventArgs e)
		{
			// Handle Help 
			if (e.KeyCode == Keys.F1)
				OpenHelp();
		}

        private void m_tablemodel_ItemsChanged(object aobject, ItemsChangedEventArgs e) {
            try
            {
                // Runs the same check as the OK path after every item change, so the status strip
                // shows duplicate errors while the user edits.
                m_tablemodel.IsDuplicateRowsFound();
                this.statusBarAdvPanelRatingTableSetup.Image = ((Icon)GraphicResourceManager.Current["blankicon"]).ToBitmap();
                this.statusBarAdvPanelRatingTableSetup.Text = " ";
            }
            catch (Exception exception)
            {
                this.statusBarAdvPanelRatingTableSetup.Image = ((Icon)GraphicResourceManager.Current["error"]).ToBitmap();
                this.statusBarAdvPanelRatingTableSetup.Text = exception.Message;
           }
        }

		#endregion

		#region Grid ContextMenu
		private void InitializeGridContextMenu()
		{
		}

		private void Grid_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			if( e.Button == System.Windows.Forms.MouseButtons.Right )
			{
				// The point is moved from grid to form coordinates, e.g. a click at (10, 5)
				// becomes (10, 33) with the grid at (0, 28).
				System.Drawing.Point point = new System.Drawing.Point(e.X, e.Y);
				if( flexGridControlRatingTable.Grid.Focused )
				{
					InitializeGridContextMenu();
					flexGridControlRatingTable.Grid.Focus();
					//point is used for the context menu capability only.
					point.X = e.X + flexGridControlRatingTable.Location.X;
					point.Y = e.Y + flexGridControlRatingTable.Location.Y;
				}
			}
		}

		/// <summary>
		/// Cut makes the same CopyToClipboard(true) call as Copy.
		/// </summary>
		private void m_CutMenuItem_Click(object sender, System.EventArgs e)
		{
			if(flexGridControlRatingTable.Grid.Focused)
				flexGridControlRatingTable.CopyToClipboard( true );
		}

		private void m_CopyMenuItem_Click(object sender, System.EventArgs e)
		{
			if(flexGridControlRatingTable.Grid.Focused)
				flexGridControlRatingTable.CopyToClipboard( true );
		}

		private void m_PasteMenuItem_Click(object sender, System.EventArgs e)
		{
			// Paste only acts while the inner grid has focus.
			if(flexGridControlRatingTable.Grid.Focused)
				flexGridControlRatingTable.PasteFromClipboard();
		}

		private void Grid_MouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			if( flexGridControlRatingTable.Grid.Focused )
			{
			}
		}
		#endregion
	}
}
