/*
 * Edits a collection taken from the form model in a grid, with a line chart of the same collection
 * beside it. The base form runs setup through the overridden InitializeBindings, InitializeText
 * and InitializeVisually hooks. The constructor builds the import and export drop-downs from the
 * model's importer and exporter lists. Grid position and item events keep the Delete button's
 * enabled state current and call UpdateGraph, which rebuilds the chart from the grid's table
 * model. OK commits the edits, and so does closing when the model does not support cancel; Cancel
 * rolls them back and reopens an edit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Collections.Generic;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Control.Application;

namespace Syrofen.Drawing.Control.Forms
{
	/// <summary>
	/// Form for editing a graphable collection.
	/// </summary>
	public class GraphableCollectionEditorForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		#region Fields

		/// <summary>
		/// Docked to fill the form when the model does not support cancel; otherwise it is anchored
		/// on all four sides instead.
		/// </summary>
		private System.Windows.Forms.SplitContainer        splitContainerGraphableCollection;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl cfdcCollection;
		private Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl        lineChartControlCollection;
		private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripCollection;
		private System.Windows.Forms.ToolStripButton toolStripButtonNew;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonReport;
		private System.Windows.Forms.Button       buttonOK;
		private System.Windows.Forms.Button       buttonCancel;
		private System.Windows.Forms.ToolStripSeparator toolStripImportExportSeperator;
		private System.Windows.Forms.ToolStripDropDownButton toolStripButtonImport;
		private System.Windows.Forms.ToolStripDropDownButton toolStripButtonExport;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        private System.ComponentModel.IContainer components = null;
        #endregion Fields

		#region Constructors

		/// <summary>
		/// InitializeImporterExporterButtons fills drop-downs that InitializeComponent creates, so
		/// it must run after it. formModel must be a GraphableCollectionEditorFormModel, or the
		/// typed property returns null and the Count reads fail.
		/// </summary>
		public GraphableCollectionEditorForm( SyrofenFormModel formModel )
			:
			base(formModel)
		{
            // Required for GUI designer support
            InitializeComponent();

			// MUST CALL
			InitializeImporterExporterButtons();
		}

		#endregion Constructors

		#region Subclass Overrides

		/// <summary>
		/// The Help button stays hidden unless the model has a HelpId. The collection definition is
		/// assigned to the grid before the Delete check and UpdateGraph, both of which read the
		/// grid's table model.
		/// </summary>
		protected override void InitializeBindings()
        {
            toolStripButtonHelp.Visible = false;
            if(FormModel.HelpId != null)
            {
                InitializeHelpEx(this, FormModel.HelpId);
                toolStripButtonHelp.Visible = true;
            }
			cfdcCollection.CollectionDomainFieldDefinition = GraphableCollectionEditorFormModel.CollectionDomainFieldDefinition;
			// Delete is enabled only when a row is current (Position -1 means none) and the
			// collection is not empty.
			toolStripButtonDelete.Enabled =
				( cfdcCollection.CollectionTableModel.Position > -1 && cfdcCollection.CollectionTableModel.Count > 0 );

			UpdateGraph();
		}

		protected override void InitializeEvents()
		{
		}

		protected override void InitializeText()
		{
			this.Text = GraphableCollectionEditorFormModel.Label;

			toolStripButtonNew.ToolTipText    = TextManager.Current[ "toolTipNew" ];
			toolStripButtonDelete.ToolTipText = TextManager.Current[ "toolTipDelete" ];
			toolStripButtonReport.ToolTipText = TextManager.Current[ "toolTipReport" ];
            toolStripButtonHelp.ToolTipText   = TextManager.Current["tooltipHelp"];
		}

		/// <summary>
		/// Fill makes the split container take the whole client area. Anchoring keeps its designed
		/// bounds and lets it resize with the form.
		/// </summary>
		protected override void InitializeVisually()
		{
			if( GraphableCollectionEditorFormModel.SupportsCancel )
			{
				splitContainerGraphableCollection.Dock   = DockStyle.None;
				splitContainerGraphableCollection.Anchor = ( AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right );
            }
            else
            {
                splitContainerGraphableCollection.Dock = DockStyle.Fill;
            }

			// Initialize Imagelist for Toolstrip
			System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList();
            // The order of these Add calls fixes the image indices: import 0, export 1, help 2.
            // Reordering them requires changing the ImageIndex values below.
            imageList.Images.Add((Icon)GraphicResourceManager.Current["import"]);
			imageList.Images.Add( (Icon)GraphicResourceManager.Current[ "export" ] );
            imageList.Images.Add((Icon)GraphicResourceManager.Current["help"]);
			toolStripCollection.ImageList = imageList;

			// Imagelist for Toolstrip button
			toolStripButtonImport.ImageIndex = 0;
			toolStripButtonExport.ImageIndex = 1;
            toolStripButtonHelp.ImageIndex = 2;
		}
		#endregion Subclass Overrides

		#region Private Methods

		/// <summary>
		/// Called once from the constructor; the separator, export and import items are each shown
		/// or hidden from the model's lists.
		/// </summary>
		private void InitializeImporterExporterButtons()
		{
			InitializeImporterExporterSeperator();
			InitializeExporterButton();
			InitializeImporterButton();
		}

		private void InitializeImporterExporterSeperator()
		{
			// The separator appears if either list has entries; for example, 0 exporters and 2
			// importers still shows it.
			if( GraphableCollectionEditorFormModel.Exporters.Count > 0
				|| GraphableCollectionEditorFormModel.Importers.Count > 0 )
			{
				toolStripImportExportSeperator.Visible = true;
			}
			else
			{
				toolStripImportExportSeperator.Visible = false;
			}
		}

		private void InitializeExporterButton()
		{
			if( GraphableCollectionEditorFormModel.Exporters.Count > 0 )
			{
				toolStripButtonExport.Visible     = true;
				toolStripButtonExport.ToolTipText = TextManager.Current[ "hdca.ExportCurve" ];

				// Each exporter becomes one menu item labelled by looking up its Name in
				// TextManager. The exporter is stored in Tag so ExporterItem_Click can call it.
				foreach (ICollectionExporter excelExporter in GraphableCollectionEditorFormModel.Exporters)
				{
					ToolStripMenuItem toolStripMenuItemExporter = new ToolStripMenuItem( TextManager.Current[ excelExporter.Name ] );
					toolStripMenuItemExporter.Click += new EventHandler( ExporterItem_Click );
					toolStripMenuItemExporter.Tag    = excelExporter;
					toolStripButtonExport.DropDown.Items.Add( toolStripMenuItemExporter );
				}
			}
			else
			{
				toolStripButtonExport.Visible     = false;
            }
        }

		private void InitializeImporterButton()
		{
			if( GraphableCollectionEditorFormModel.Importers.Count > 0 )
			{
				toolStripButtonImport.Visible     = true;
				toolStripButtonImport.ToolTipText = TextManager.Current[ "hdca.ImportCurve" ];

				// Same pattern as the exporters: the importer goes in Tag for ImporterItem_Click.
				foreach (ICollectionImporter curveImporter in GraphableCollectionEditorFormModel.Importers)
				{
					ToolStripMenuItem toolStripMenuItemImporter = new ToolStripMenuItem( TextManager.Current[ curveImporter.Name ] );
					toolStripMenuItemImporter.Click += new EventHandler( ImporterItem_Click );
					toolStripMenuItemImporter.Tag    = curveImporter;
					toolStripButtonImport.DropDown.Items.Add( toolStripMenuItemImporter );
				}
			}
			else
			{
				toolStripButtonImport.Visible     = false;
			}
		}
        private void ImporterItem_Click( object sender, EventArgs args)
        {
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;

            // The definition's Value is read as a CollectionElementTableEditorModelBase, whose
            // list manager the importer fills.
            CollectionElementTableEditorModelBase tableModel =
                ( GraphableCollectionEditorFormModel.CollectionDomainFieldDefinition )
                .Value as CollectionElementTableEditorModelBase;

            // Import reports success as a bool. Only on true is the table model reset from the
            // list manager, the chart redrawn and the list written back to the definition under
            // the model's ElementId; on false nothing else changes.
            if ( ( ( ICollectionImporter ) toolStripMenuItem.Tag ).Import( tableModel.CollectionFieldListManager ) )
            {
                tableModel.ResetEditorModel( tableModel.CollectionFieldListManager );
                UpdateGraph();

                GraphableCollectionEditorFormModel.CollectionDomainFieldDefinition.SetValue(
                    GraphableCollectionEditorFormModel.ElementId, true, tableModel.CollectionFieldListManager );
            }
        }

		/// <summary>
		/// The exporter gets the same list manager that importers fill. The grid and chart are left
		/// as they are.
		/// </summary>
		private void ExporterItem_Click( object sender, EventArgs args)
		{
			ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;

			CollectionElementTableEditorModelBase tableModel =
				( GraphableCollectionEditorFormModel.CollectionDomainFieldDefinition )
				.Value as CollectionElementTableEditorModelBase;

			( ( ICollectionExporter ) toolStripMenuItem.Tag ).Export( tableModel.CollectionFieldListManager );
		}

        /// <summary>
        /// A new graph model is taken from the grid's table model on every call. The chart is then
        /// refreshed and its legend visibility set from ShowLegend.
        /// </summary>
        private void UpdateGraph()
        {
            lineChartControlCollection.GraphModel = ((ICollectionFieldListManagerEditorModel)cfdcCollection.CollectionTableModel).GraphModel();
            lineChartControlCollection.Refresh();
            lineChartControlCollection.Chart.Legend.Visible = GraphableCollectionEditorFormModel.ShowLegend;
        }

		#endregion Private Methods

		#region Properties

		/// <summary>
		/// Returns null when FormModel is of another type.
		/// </summary>
		private GraphableCollectionEditorFormModel GraphableCollectionEditorFormModel
		{
			get{ return( this.FormModel as GraphableCollectionEditorFormModel ); }
        }
        #endregion Properties

		#region Events

		/// <summary>
		/// Handles the CollectionFieldDefinitionControl PositionChanged event.
		/// </summary>
		private void cfdcCollection_PositionChanged(object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea)
		{
			// Same Delete rule as in InitializeBindings. The grid controls are refreshed before
			// the chart is redrawn.
			toolStripButtonDelete.Enabled =
				( cfdcCollection.CollectionTableModel.Position > -1 && cfdcCollection.CollectionTableModel.Count > 0 );
			cfdcCollection.RefeshControls();

			UpdateGraph();
		}

		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
            // Stored settings are applied before the base load handler runs.
            LoadFormSettings();
			base.SyrofenForm_Load( sender, e );
		}

		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			// Save form settings before closing
			if( !GraphableCollectionEditorFormModel.SupportsCancel )
			{
				// Without a cancel option, closing is the commit point, using the same
				// HandleLeave-then-Commit order as buttonOK_Click. When cancel is supported,
				// closing here does not commit.
				cfdcCollection.HandleLeave();
				cfdcCollection.CollectionDomainFieldDefinition.EditorModel.Commit();
            }
            SaveFormSettings();
            base.SyrofenForm_Closing(sender, e);
		}

		private void toolStripButtonReport_Click(object sender, EventArgs e)
		{
			// A Graphics for this form supplies MeasureString to the report. It is disposed in the
			// finally block even if opening the report throws.
			Graphics graphics = this.CreateGraphics();
			try
			{
				GraphableCollectionEditorFormModel.OpenDetailedReport(
					cfdcCollection.CollectionTableModel as CollectionElementTableEditorModelBase, this, graphics.MeasureString );
			}
			finally
			{
				graphics.Dispose();
			}
		}

		private void toolStripButtonNew_Click(object sender, EventArgs e)
		{
			// Adds a row through the table model rather than the grid.
			cfdcCollection.CollectionTableModel.AddNew();
		}

		private void toolStripButtonDelete_Click(object sender, EventArgs e)
		{
			// Deletes the grid's selected rows.
			cfdcCollection.FlexGridControl.DeleteSelectedItems();
		}

		/// <summary>
		/// Handles the CollectionFieldDefinitionControl ItemsChanged event.
		/// </summary>
		private void cfdcCollection_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
		{
			toolStripButtonDelete.Enabled =
				( cfdcCollection.CollectionTableModel.Position > -1 && cfdcCollection.CollectionTableModel.Count > 0 );

			// Only value changes redraw the chart; other change types just update the Delete
			// state.
			if( e.ItemChangeType == ItemChangeType.Value )
			{
				UpdateGraph();
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// HandleLeave runs before Commit, then the dialog result is set before Close so the
			// caller sees OK.
			cfdcCollection.HandleLeave();
			cfdcCollection.CollectionDomainFieldDefinition.EditorModel.Commit();
			DialogResult = DialogResult.OK;
			this.Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			cfdcCollection.HandleLeave();
			// CancelEdit rolls back the edits, and BeginEdit reopens an edit so the editor model
			// stays in edit state afterwards.
			cfdcCollection.CollectionDomainFieldDefinition.EditorModel.CancelEdit();
			cfdcCollection.CollectionDomainFieldDefinition.EditorModel.BeginEdit();
			DialogResult = DialogResult.Cancel;
			this.Close();
        }
        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
            // Opens the topic for the model's HelpId; this button is only visible when HelpId is
            // non-null.
            HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, FormModel.HelpId);
        }
        #endregion Events

		/// <summary>
		/// Disposes the component container only on an explicit dispose, then lets the base form
		/// release the rest.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GraphableCollectionEditorForm));
            splitContainerGraphableCollection = new SplitContainer();
            cfdcCollection = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            toolStripCollection = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            toolStripButtonNew = new ToolStripButton();
            toolStripButtonDelete = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripButtonReport = new ToolStripButton();
            toolStripImportExportSeperator = new ToolStripSeparator();
            toolStripButtonImport = new ToolStripDropDownButton();
            toolStripButtonExport = new ToolStripDropDownButton();
            toolStripButtonHelp = new ToolStripButton();
            lineChartControlCollection = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
            buttonOK = new Button();
            buttonCancel = new Button();
            splitContainerGraphableCollection.Panel1.SuspendLayout();
            splitContainerGraphableCollection.Panel2.SuspendLayout();
            splitContainerGraphableCollection.SuspendLayout();
            toolStripCollection.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(splitContainerGraphableCollection, "splitContainerGraphableCollection");
            splitContainerGraphableCollection.Name = "splitContainerGraphableCollection";

            splitContainerGraphableCollection.Panel1.Controls.Add(cfdcCollection);
            splitContainerGraphableCollection.Panel1.Controls.Add(toolStripCollection);

            splitContainerGraphableCollection.Panel2.Controls.Add(lineChartControlCollection);
            // 
            // cfdcCollection
            // 
            cfdcCollection.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(cfdcCollection, "cfdcCollection");
            cfdcCollection.Name = "cfdcCollection";
            cfdcCollection.NoCollectionDisplayText = "<No Collection>";
            cfdcCollection.ItemsChanged += new ItemsChangedEventHandler(cfdcCollection_ItemsChanged);
            cfdcCollection.PositionChanged += new PositionChangeHandler(cfdcCollection_PositionChanged);
            // 
            // toolStripCollection
            // 
            toolStripCollection.GripStyle = ToolStripGripStyle.Hidden;
            toolStripCollection.Items.AddRange(new ToolStripItem[] {
            toolStripButtonNew,
            toolStripButtonDelete,
            toolStripSeparator1,
            toolStripButtonReport,
            toolStripImportExportSeperator,
            toolStripButtonImport,
            toolStripButtonExport,
            toolStripButtonHelp});

            resources.ApplyResources(toolStripCollection, "toolStripCollection");
            toolStripCollection.Name = "toolStripCollection";
            // 
            // toolStripButtonNew
            // 
            toolStripButtonNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(toolStripButtonNew, "toolStripButtonNew");
            toolStripButtonNew.Name = "toolStripButtonNew";
            toolStripButtonNew.Click += new EventHandler(toolStripButtonNew_Click);
            // 
            // toolStripButtonDelete
            // 
            toolStripButtonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(toolStripButtonDelete, "toolStripButtonDelete");
            toolStripButtonDelete.Name = "toolStripButtonDelete";
            toolStripButtonDelete.Click += new EventHandler(toolStripButtonDelete_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonReport
            // 
            toolStripButtonReport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(toolStripButtonReport, "toolStripButtonReport");
            toolStripButtonReport.Name = "toolStripButtonReport";
            toolStripButtonReport.Click += new EventHandler(toolStripButtonReport_Click);
            // 
            // toolStripImportExportSeperator
            // 
            toolStripImportExportSeperator.Name = "toolStripImportExportSeperator";
            resources.ApplyResources(toolStripImportExportSeperator, "toolStripImportExportSeperator");
            // 
            // toolStripButtonImport
            // 
            toolStripButtonImport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(toolStripButtonImport, "toolStripButtonImport");
            toolStripButtonImport.Name = "toolStripButtonImport";
            // 
            // toolStripButtonExport
            // 
            toolStripButtonExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(toolStripButtonExport, "toolStripButtonExport");
            toolStripButtonExport.Name = "toolStripButtonExport";
            // 
            // toolStripButtonHelp
            // 
            toolStripButtonHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(toolStripButtonHelp, "toolStripButtonHelp");
            toolStripButtonHelp.Name = "toolStripButtonHelp";
            toolStripButtonHelp.Click += new EventHandler(toolStripButtonHelp_Click);
            // 
            // lineChartControlCollection
            // 
            lineChartControlCollection.AllowZoomAndScrollAndDrags = true;
            lineChartControlCollection.ClearSeriesOnInitialization = false;
            resources.ApplyResources(lineChartControlCollection, "lineChartControlCollection");
            lineChartControlCollection.FactorySettingsStream = null;
            lineChartControlCollection.GraphModel = null;
            lineChartControlCollection.IsComponentGraph = true;
            lineChartControlCollection.IsDetailedLabels = false;
            lineChartControlCollection.IsLegendVisible = true;
            lineChartControlCollection.IsStepWiseFormat = false;
            lineChartControlCollection.IsVerticalAxisAlwaysAboveZero = false;
            lineChartControlCollection.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
            lineChartControlCollection.MergeChart = false;
            lineChartControlCollection.Name = "lineChartControlCollection";
            lineChartControlCollection.OverrideUserSettings = false;
            lineChartControlCollection.SettingsStream = null;
            // 
            // buttonOK
            // 
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.Name = "buttonOK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            // 
            // GraphableCollectionEditorForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainerGraphableCollection);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "GraphableCollectionEditorForm";
            helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            ShowIcon = false;
            splitContainerGraphableCollection.Panel1.ResumeLayout(false);
            splitContainerGraphableCollection.Panel1.PerformLayout();
            splitContainerGraphableCollection.Panel2.ResumeLayout(false);
            splitContainerGraphableCollection.ResumeLayout(false);
            toolStripCollection.ResumeLayout(false);
            toolStripCollection.PerformLayout();
            ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
