using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.StormSewerProduct.Forms.Reports
{
	public class ConduitPressurePipeInventoryForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		public ConduitPressurePipeInventoryForm( Syrofen.Framework.Application.SyrofenFormModel formModel )
			: base( formModel )
		{
			InitializeComponent();
		}
		
		protected override void InitializeBindings()
		{
			InitializeHelpEx( this, "50014" );

			Syrofen.Framework.Adapting.ITableEditorModel tableModel;

			tableModel = ConduitPressurePipeInventoryFormModel.StormSewerPipeInventoryFormModel.NewStormSewerPipeInventoryTableEditorModelFor( (int)Syrofen.Framework.Support.ConduitShapeType.CircularPipeType );
			BindTable( tableModel, tabPageCircularPipe, flexGridControlCircularPipe );

			tableModel = ConduitPressurePipeInventoryFormModel.StormSewerPipeInventoryFormModel.NewStormSewerPipeInventoryTableEditorModelFor( (int)Syrofen.Framework.Support.ConduitShapeType.BoxPipeType );
			BindTable( tableModel, tabPageBoxPipe, flexGridControlBoxPipe );

			tableModel = ConduitPressurePipeInventoryFormModel.StormSewerPipeInventoryFormModel.NewStormSewerPipeInventoryTableEditorModelFor( (int)Syrofen.Framework.Support.ConduitShapeType.EllipticalPipeType );
			BindTable( tableModel, tabPageEllipticalPipe, flexGridControlEllipticalPipe );

			tableModel = ConduitPressurePipeInventoryFormModel.StormSewerPipeInventoryFormModel.NewStormSewerPipeInventoryTableEditorModelFor( (int)Syrofen.Framework.Support.ConduitShapeType.IrregularChannelType );
			BindTable( tableModel, tabPageIrregularChannel, flexGridControlIrregularChannel );

			tableModel = ConduitPressurePipeInventoryFormModel.StormSewerPipeInventoryFormModel.NewStormSewerPipeInventoryTableEditorModelFor( (int)Syrofen.Framework.Support.ConduitShapeType.RectangularChannel );
			BindTable( tableModel, tabPageRectangularChannel, flexGridControlRectangularChannel );

			tableModel = ConduitPressurePipeInventoryFormModel.StormSewerPipeInventoryFormModel.NewStormSewerPipeInventoryTableEditorModelFor( (int)Syrofen.Framework.Support.ConduitShapeType.TrapezoidalChannel );
			BindTable( tableModel, tabPageTrapezoidalChannel, flexGridControlTrapezoidalChannel );

			tableModel = ConduitPressurePipeInventoryFormModel.StormSewerPipeInventoryFormModel.NewStormSewerPipeInventoryTableEditorModelFor( (int)Syrofen.Framework.Support.ConduitShapeType.TriangularChannel);
			BindTable( tableModel, tabPageTriangularChannel, flexGridControlTriangularChannel );

			tableModel = ConduitPressurePipeInventoryFormModel.StormSewerPipeInventoryFormModel.NewStormSewerPipeInventoryTableEditorModelFor( (int)Syrofen.Framework.Support.ConduitShapeType.VirtualType );
			BindTable( tableModel, tabPageVirtual, flexGridControlVirtual );

			tableModel = ConduitPressurePipeInventoryFormModel.StormSewerPipeInventoryFormModel.NewStormSewerPipeInventoryTableEditorModelFor( (int)Syrofen.Framework.Support.ConduitShapeType.PipeArchType );
			BindTable( tableModel, tabPagePipeArch, flexGridControlPipeArch );

			tableModel = ( ( Syrofen.Water.Forms.Application.Components.PipeInventoryFormModel )ConduitPressurePipeInventoryFormModel.LateralInventoryFormModel ).PipeInventoryTableEditorModel;
			BindTable( tableModel, tabPageLateral, flexGridControlLateral );

			BindTable(ConduitPressurePipeInventoryFormModel.PipeInventoryFormModel.PipeInventoryTableEditorModel, tabPagePressurePipeInventory, flexGridControlPressurePipeInventory );
		}

		protected override void InitializeText()
		{
			this.Text                           = Syrofen.Support.Support.TextManager.Current[ "ConduitPressurePipeInventory" ];
			tabPageBoxPipe.Text            = Syrofen.Support.Support.TextManager.Current[ "tabPageBoxPipe" ];
			tabPageCircularPipe.Text       = Syrofen.Support.Support.TextManager.Current[ "tabPageCircularPipe" ];
			tabPageEllipticalPipe.Text     = Syrofen.Support.Support.TextManager.Current[ "tabPageEllipticalPipe" ];
			tabPageIrregularChannel.Text   = Syrofen.Support.Support.TextManager.Current[ "tabPageIrregularChannel" ];
			tabPagePipeArch.Text           = Syrofen.Support.Support.TextManager.Current[ "tabPagePipeArch" ];
			tabPagePressurePipeInventory.Text         = Syrofen.Support.Support.TextManager.Current[ "tabPagePressurePipeInventory" ];
			tabPageRectangularChannel.Text = Syrofen.Support.Support.TextManager.Current[ "tabPageRectangularChannel" ];
			tabPageTrapezoidalChannel.Text = Syrofen.Support.Support.TextManager.Current[ "tabPageTrapezoidalChannel" ];
			tabPageTriangularChannel.Text  = Syrofen.Support.Support.TextManager.Current[ "tabPageTriangularChannel" ];
			tabPageVirtual.Text            = Syrofen.Support.Support.TextManager.Current[ "tabPageVirtual" ];
			tabPageLateral.Text            = Syrofen.Support.Support.TextManager.Current[ tabPageLateral.Name ];

			toolStripButtonReport.ToolTipText				= Syrofen.Support.Support.TextManager.Current[ "tooltipReport" ];
			toolStripButtonHelp.ToolTipText					= Syrofen.Support.Support.TextManager.Current[ "buttonHelp" ];
		}

		protected override void InitializeVisually()
		{
			ImageList imageList = new ImageList();
			imageList.Images.Add( (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "report" ] );
			imageList.Images.Add( (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "help" ] );
			toolStripPipeInventory.ImageList			= imageList;
			toolStripButtonReport.ImageIndex			= 0;
			toolStripButtonHelp.ImageIndex				= 1;

			this.Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "pressurepipeinventory" ];
		}

		private void BindTable( Syrofen.Framework.Adapting.ITableEditorModel tableModel, TabPage tabPage, Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControl )
		{
			if ( tableModel.Count > 1 )
			{
				flexGridControl.TableModel = tableModel;
				flexGridControl.FullRefresh();
				tabPage.Padding = new Padding( 3, 3, 3, 3 );
			}
			else
			{
				tabControlConduitPressurePipeInventory.TabPages.Remove( tabPage );
			}
		}


		/// <summary>
		/// Strongly typed FormModel.
		/// </summary>
		private Syrofen.StormSewerProduct.Application.Reports.ConduitPressurePipeInventoryFormModel ConduitPressurePipeInventoryFormModel
		{
			get { return FormModel as Syrofen.StormSewerProduct.Application.Reports.ConduitPressurePipeInventoryFormModel; }
		}

		/// <summary>
		/// Generate report.
		/// </summary>
		private void toolStripButtonReport_Click( object sender, EventArgs e )
		{
			Graphics graphics = CreateGraphics();

			try
			{
				ConduitPressurePipeInventoryFormModel.OpenReport( this, new Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate(graphics.MeasureString) );			
			}
			finally
			{
				graphics.Dispose();
			}
		}

		/// <summary>
		/// Displays the help file.
		/// </summary>
		private void toolStripButtonHelp_Click( object sender, EventArgs e )
		{
			HtmlHelp.ShowHelp( this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "50014" );
		}

		private void buttonClose_Click( object sender, EventArgs e )
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConduitPressurePipeInventoryForm));
			this.toolStripPipeInventory = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.tabControlConduitPressurePipeInventory = new System.Windows.Forms.TabControl();
			this.tabPageCircularPipe = new System.Windows.Forms.TabPage();
			this.flexGridControlCircularPipe = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageBoxPipe = new System.Windows.Forms.TabPage();
			this.flexGridControlBoxPipe = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageEllipticalPipe = new System.Windows.Forms.TabPage();
			this.flexGridControlEllipticalPipe = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageIrregularChannel = new System.Windows.Forms.TabPage();
			this.flexGridControlIrregularChannel = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageVirtual = new System.Windows.Forms.TabPage();
			this.flexGridControlVirtual = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageTrapezoidalChannel = new System.Windows.Forms.TabPage();
			this.flexGridControlTrapezoidalChannel = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageTriangularChannel = new System.Windows.Forms.TabPage();
			this.flexGridControlTriangularChannel = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageRectangularChannel = new System.Windows.Forms.TabPage();
			this.flexGridControlRectangularChannel = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPagePipeArch = new System.Windows.Forms.TabPage();
			this.flexGridControlPipeArch = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPagePressurePipeInventory = new System.Windows.Forms.TabPage();
			this.flexGridControlPressurePipeInventory = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageLateral = new System.Windows.Forms.TabPage();
			this.flexGridControlLateral = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.toolStripPipeInventory.SuspendLayout();
			this.tabControlConduitPressurePipeInventory.SuspendLayout();
			this.tabPageCircularPipe.SuspendLayout();
			this.tabPageBoxPipe.SuspendLayout();
			this.tabPageEllipticalPipe.SuspendLayout();
			this.tabPageIrregularChannel.SuspendLayout();
			this.tabPageVirtual.SuspendLayout();
			this.tabPageTrapezoidalChannel.SuspendLayout();
			this.tabPageTriangularChannel.SuspendLayout();
			this.tabPageRectangularChannel.SuspendLayout();
			this.tabPagePipeArch.SuspendLayout();
			this.tabPagePressurePipeInventory.SuspendLayout();
			this.tabPageLateral.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripPipeInventory
			// 
			this.toolStripPipeInventory.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripPipeInventory.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonReport,
            this.toolStripSeparator1,
            this.toolStripButtonHelp});
			resources.ApplyResources(this.toolStripPipeInventory, "toolStripPipeInventory");
			this.toolStripPipeInventory.Name = "toolStripPipeInventory";
			// 
			// toolStripButtonReport
			// 
			this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
			this.toolStripButtonReport.Name = "toolStripButtonReport";
			this.toolStripButtonReport.Click += new System.EventHandler(this.toolStripButtonReport_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Tag = "Help";
			this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
			// 
			// tabControlConduitPressurePipeInventory
			// 
			this.tabControlConduitPressurePipeInventory.Controls.Add(this.tabPageCircularPipe);
			this.tabControlConduitPressurePipeInventory.Controls.Add(this.tabPageBoxPipe);
			this.tabControlConduitPressurePipeInventory.Controls.Add(this.tabPageEllipticalPipe);
			this.tabControlConduitPressurePipeInventory.Controls.Add(this.tabPageIrregularChannel);
			this.tabControlConduitPressurePipeInventory.Controls.Add(this.tabPageVirtual);
			this.tabControlConduitPressurePipeInventory.Controls.Add(this.tabPageTrapezoidalChannel);
			this.tabControlConduitPressurePipeInventory.Controls.Add(this.tabPageTriangularChannel);
			this.tabControlConduitPressurePipeInventory.Controls.Add(this.tabPageRectangularChannel);
			this.tabControlConduitPressurePipeInventory.Controls.Add(this.tabPagePipeArch);
			this.tabControlConduitPressurePipeInventory.Controls.Add(this.tabPagePressurePipeInventory);
			this.tabControlConduitPressurePipeInventory.Controls.Add(this.tabPageLateral);
			resources.ApplyResources(this.tabControlConduitPressurePipeInventory, "tabControlConduitPressurePipeInventory");
			this.tabControlConduitPressurePipeInventory.Name = "tabControlConduitPressurePipeInventory";
			this.tabControlConduitPressurePipeInventory.SelectedIndex = 0;
			// 
			// tabPageCircularPipe
			// 
			this.tabPageCircularPipe.Controls.Add(this.flexGridControlCircularPipe);
			resources.ApplyResources(this.tabPageCircularPipe, "tabPageCircularPipe");
			this.tabPageCircularPipe.Name = "tabPageCircularPipe";
			this.tabPageCircularPipe.UseVisualStyleBackColor = true;
			// 
			// flexGridControlCircularPipe
			// 
			this.flexGridControlCircularPipe.AllowGlobalEdit = true;
			this.flexGridControlCircularPipe.AllowQueryBasedFiltering = false;
			this.flexGridControlCircularPipe.ApplicationModel = null;
			this.flexGridControlCircularPipe.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlCircularPipe.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlCircularPipe, "flexGridControlCircularPipe");
			this.flexGridControlCircularPipe.IsDockingWindow = false;
			this.flexGridControlCircularPipe.ListViewMode = false;
			this.flexGridControlCircularPipe.Name = "flexGridControlCircularPipe";
			this.flexGridControlCircularPipe.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
			this.flexGridControlCircularPipe.RefreshAfterGlobalEdit = false;
			this.flexGridControlCircularPipe.SupportsColumnTooltips = false;
			this.flexGridControlCircularPipe.TableModel = null;
			// 
			// tabPageBoxPipe
			// 
			this.tabPageBoxPipe.Controls.Add(this.flexGridControlBoxPipe);
			resources.ApplyResources(this.tabPageBoxPipe, "tabPageBoxPipe");
			this.tabPageBoxPipe.Name = "tabPageBoxPipe";
			this.tabPageBoxPipe.UseVisualStyleBackColor = true;
			// 
			// flexGridControlBoxPipe
			// 
			this.flexGridControlBoxPipe.AllowGlobalEdit = true;
			this.flexGridControlBoxPipe.AllowQueryBasedFiltering = false;
			this.flexGridControlBoxPipe.ApplicationModel = null;
			this.flexGridControlBoxPipe.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlBoxPipe.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlBoxPipe, "flexGridControlBoxPipe");
			this.flexGridControlBoxPipe.IsDockingWindow = false;
			this.flexGridControlBoxPipe.ListViewMode = false;
			this.flexGridControlBoxPipe.Name = "flexGridControlBoxPipe";
			this.flexGridControlBoxPipe.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
			this.flexGridControlBoxPipe.RefreshAfterGlobalEdit = false;
			this.flexGridControlBoxPipe.SupportsColumnTooltips = false;
			this.flexGridControlBoxPipe.TableModel = null;
			// 
			// tabPageEllipticalPipe
			// 
			this.tabPageEllipticalPipe.Controls.Add(this.flexGridControlEllipticalPipe);
			resources.ApplyResources(this.tabPageEllipticalPipe, "tabPageEllipticalPipe");
			this.tabPageEllipticalPipe.Name = "tabPageEllipticalPipe";
			this.tabPageEllipticalPipe.UseVisualStyleBackColor = true;
			// 
			// flexGridControlEllipticalPipe
			// 
			this.flexGridControlEllipticalPipe.AllowGlobalEdit = true;
			this.flexGridControlEllipticalPipe.AllowQueryBasedFiltering = false;
			this.flexGridControlEllipticalPipe.ApplicationModel = null;
			this.flexGridControlEllipticalPipe.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlEllipticalPipe.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlEllipticalPipe, "flexGridControlEllipticalPipe");
			this.flexGridControlEllipticalPipe.IsDockingWindow = false;
			this.flexGridControlEllipticalPipe.ListViewMode = false;
			this.flexGridControlEllipticalPipe.Name = "flexGridControlEllipticalPipe";
			this.flexGridControlEllipticalPipe.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
			this.flexGridControlEllipticalPipe.RefreshAfterGlobalEdit = false;
			this.flexGridControlEllipticalPipe.SupportsColumnTooltips = false;
			this.flexGridControlEllipticalPipe.TableModel = null;
			// 
			// tabPageIrregularChannel
			// 
			this.tabPageIrregularChannel.Controls.Add(this.flexGridControlIrregularChannel);
			resources.ApplyResources(this.tabPageIrregularChannel, "tabPageIrregularChannel");
			this.tabPageIrregularChannel.Name = "tabPageIrregularChannel";
			this.tabPageIrregularChannel.UseVisualStyleBackColor = true;
			// 
			// flexGridControlIrregularChannel
			// 
			this.flexGridControlIrregularChannel.AllowGlobalEdit = true;
			this.flexGridControlIrregularChannel.AllowQueryBasedFiltering = false;
			this.flexGridControlIrregularChannel.ApplicationModel = null;
			this.flexGridControlIrregularChannel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlIrregularChannel.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlIrregularChannel, "flexGridControlIrregularChannel");
			this.flexGridControlIrregularChannel.IsDockingWindow = false;
			this.flexGridControlIrregularChannel.ListViewMode = false;
			this.flexGridControlIrregularChannel.Name = "flexGridControlIrregularChannel";
			this.flexGridControlIrregularChannel.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
			this.flexGridControlIrregularChannel.RefreshAfterGlobalEdit = false;
			this.flexGridControlIrregularChannel.SupportsColumnTooltips = false;
			this.flexGridControlIrregularChannel.TableModel = null;
			// 
			// tabPageVirtual
			// 
			this.tabPageVirtual.Controls.Add(this.flexGridControlVirtual);
			resources.ApplyResources(this.tabPageVirtual, "tabPageVirtual");
			this.tabPageVirtual.Name = "tabPageVirtual";
			this.tabPageVirtual.UseVisualStyleBackColor = true;
			// 
			// flexGridControlVirtual
			// 
			this.flexGridControlVirtual.AllowGlobalEdit = true;
			this.flexGridControlVirtual.AllowQueryBasedFiltering = false;
			this.flexGridControlVirtual.ApplicationModel = null;
			this.flexGridControlVirtual.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlVirtual.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlVirtual, "flexGridControlVirtual");
			this.flexGridControlVirtual.IsDockingWindow = false;
			this.flexGridControlVirtual.ListViewMode = false;
			this.flexGridControlVirtual.Name = "flexGridControlVirtual";
			this.flexGridControlVirtual.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
			this.flexGridControlVirtual.RefreshAfterGlobalEdit = false;
			this.flexGridControlVirtual.SupportsColumnTooltips = false;
			this.flexGridControlVirtual.TableModel = null;
			// 
			// tabPageTrapezoidalChannel
			// 
			this.tabPageTrapezoidalChannel.Controls.Add(this.flexGridControlTrapezoidalChannel);
			resources.ApplyResources(this.tabPageTrapezoidalChannel, "tabPageTrapezoidalChannel");
			this.tabPageTrapezoidalChannel.Name = "tabPageTrapezoidalChannel";
			this.tabPageTrapezoidalChannel.UseVisualStyleBackColor = true;
			// 
			// flexGridControlTrapezoidalChannel
			// 
			this.flexGridControlTrapezoidalChannel.AllowGlobalEdit = true;
			this.flexGridControlTrapezoidalChannel.AllowQueryBasedFiltering = false;
			this.flexGridControlTrapezoidalChannel.ApplicationModel = null;
			this.flexGridControlTrapezoidalChannel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlTrapezoidalChannel.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlTrapezoidalChannel, "flexGridControlTrapezoidalChannel");
			this.flexGridControlTrapezoidalChannel.IsDockingWindow = false;
			this.flexGridControlTrapezoidalChannel.ListViewMode = false;
			this.flexGridControlTrapezoidalChannel.Name = "flexGridControlTrapezoidalChannel";
			this.flexGridControlTrapezoidalChannel.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
			this.flexGridControlTrapezoidalChannel.RefreshAfterGlobalEdit = false;
			this.flexGridControlTrapezoidalChannel.SupportsColumnTooltips = false;
			this.flexGridControlTrapezoidalChannel.TableModel = null;
			// 
			// tabPageTriangularChannel
			// 
			this.tabPageTriangularChannel.Controls.Add(this.flexGridControlTriangularChannel);
			resources.ApplyResources(this.tabPageTriangularChannel, "tabPageTriangularChannel");
			this.tabPageTriangularChannel.Name = "tabPageTriangularChannel";
			this.tabPageTriangularChannel.UseVisualStyleBackColor = true;
			// 
			// flexGridControlTriangularChannel
			// 
			this.flexGridControlTriangularChannel.AllowGlobalEdit = true;
			this.flexGridControlTriangularChannel.AllowQueryBasedFiltering = false;
			this.flexGridControlTriangularChannel.ApplicationModel = null;
			this.flexGridControlTriangularChannel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlTriangularChannel.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlTriangularChannel, "flexGridControlTriangularChannel");
			this.flexGridControlTriangularChannel.IsDockingWindow = false;
			this.flexGridControlTriangularChannel.ListViewMode = false;
			this.flexGridControlTriangularChannel.Name = "flexGridControlTriangularChannel";
			this.flexGridControlTriangularChannel.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
			this.flexGridControlTriangularChannel.RefreshAfterGlobalEdit = false;
			this.flexGridControlTriangularChannel.SupportsColumnTooltips = false;
			this.flexGridControlTriangularChannel.TableModel = null;
			// 
			// tabPageRectangularChannel
			// 
			this.tabPageRectangularChannel.Controls.Add(this.flexGridControlRectangularChannel);
			resources.ApplyResources(this.tabPageRectangularChannel, "tabPageRectangularChannel");
			this.tabPageRectangularChannel.Name = "tabPageRectangularChannel";
			this.tabPageRectangularChannel.UseVisualStyleBackColor = true;
			// 
			// flexGridControlRectangularChannel
			// 
			this.flexGridControlRectangularChannel.AllowGlobalEdit = true;
			this.flexGridControlRectangularChannel.AllowQueryBasedFiltering = false;
			this.flexGridControlRectangularChannel.ApplicationModel = null;
			this.flexGridControlRectangularChannel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlRectangularChannel.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlRectangularChannel, "flexGridControlRectangularChannel");
			this.flexGridControlRectangularChannel.IsDockingWindow = false;
			this.flexGridControlRectangularChannel.ListViewMode = false;
			this.flexGridControlRectangularChannel.Name = "flexGridControlRectangularChannel";
			this.flexGridControlRectangularChannel.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
			this.flexGridControlRectangularChannel.RefreshAfterGlobalEdit = false;
			this.flexGridControlRectangularChannel.SupportsColumnTooltips = false;
			this.flexGridControlRectangularChannel.TableModel = null;
			// 
			// tabPagePipeArch
			// 
			this.tabPagePipeArch.Controls.Add(this.flexGridControlPipeArch);
			resources.ApplyResources(this.tabPagePipeArch, "tabPagePipeArch");
			this.tabPagePipeArch.Name = "tabPagePipeArch";
			this.tabPagePipeArch.UseVisualStyleBackColor = true;
			// 
			// flexGridControlPipeArch
			// 
			this.flexGridControlPipeArch.AllowGlobalEdit = true;
			this.flexGridControlPipeArch.AllowQueryBasedFiltering = false;
			this.flexGridControlPipeArch.ApplicationModel = null;
			this.flexGridControlPipeArch.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlPipeArch.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlPipeArch, "flexGridControlPipeArch");
			this.flexGridControlPipeArch.IsDockingWindow = false;
			this.flexGridControlPipeArch.ListViewMode = false;
			this.flexGridControlPipeArch.Name = "flexGridControlPipeArch";
			this.flexGridControlPipeArch.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
			this.flexGridControlPipeArch.RefreshAfterGlobalEdit = false;
			this.flexGridControlPipeArch.SupportsColumnTooltips = false;
			this.flexGridControlPipeArch.TableModel = null;
			// 
			// tabPagePressurePipeInventory
			// 
			this.tabPagePressurePipeInventory.Controls.Add(this.flexGridControlPressurePipeInventory);
			resources.ApplyResources(this.tabPagePressurePipeInventory, "tabPagePressurePipeInventory");
			this.tabPagePressurePipeInventory.Name = "tabPagePressurePipeInventory";
			this.tabPagePressurePipeInventory.UseVisualStyleBackColor = true;
			// 
			// flexGridControlPressurePipeInventory
			// 
			this.flexGridControlPressurePipeInventory.AllowGlobalEdit = true;
			this.flexGridControlPressurePipeInventory.AllowQueryBasedFiltering = false;
			this.flexGridControlPressurePipeInventory.ApplicationModel = null;
			this.flexGridControlPressurePipeInventory.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlPressurePipeInventory.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlPressurePipeInventory, "flexGridControlPressurePipeInventory");
			this.flexGridControlPressurePipeInventory.IsDockingWindow = false;
			this.flexGridControlPressurePipeInventory.ListViewMode = false;
			this.flexGridControlPressurePipeInventory.Name = "flexGridControlPressurePipeInventory";
			this.flexGridControlPressurePipeInventory.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
			this.flexGridControlPressurePipeInventory.RefreshAfterGlobalEdit = false;
			this.flexGridControlPressurePipeInventory.SupportsColumnTooltips = false;
			this.flexGridControlPressurePipeInventory.TableModel = null;
			// 
			// tabPageLateral
			// 
			this.tabPageLateral.Controls.Add(this.flexGridControlLateral);
			resources.ApplyResources(this.tabPageLateral, "tabPageLateral");
			this.tabPageLateral.Name = "tabPageLateral";
			// 
			// flexGridControlLateral
			// 
			this.flexGridControlLateral.AllowGlobalEdit = true;
			this.flexGridControlLateral.AllowQueryBasedFiltering = false;
			this.flexGridControlLateral.ApplicationModel = null;
			this.flexGridControlLateral.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlLateral.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlLateral, "flexGridControlLateral");
			this.flexGridControlLateral.IsDockingWindow = false;
			this.flexGridControlLateral.ListViewMode = false;
			this.flexGridControlLateral.Name = "flexGridControlLateral";
			this.flexGridControlLateral.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
			this.flexGridControlLateral.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlLateral, ((bool)(resources.GetObject("flexGridControlLateral.ShowHelp"))));
			this.flexGridControlLateral.SupportsColumnTooltips = false;
			this.flexGridControlLateral.TableModel = null;
			// 
			// ConduitPressurePipeInventoryForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControlConduitPressurePipeInventory);
			this.Controls.Add(this.toolStripPipeInventory);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConduitPressurePipeInventoryForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.toolStripPipeInventory.ResumeLayout(false);
			this.toolStripPipeInventory.PerformLayout();
			this.tabControlConduitPressurePipeInventory.ResumeLayout(false);
			this.tabPageCircularPipe.ResumeLayout(false);
			this.tabPageBoxPipe.ResumeLayout(false);
			this.tabPageEllipticalPipe.ResumeLayout(false);
			this.tabPageIrregularChannel.ResumeLayout(false);
			this.tabPageVirtual.ResumeLayout(false);
			this.tabPageTrapezoidalChannel.ResumeLayout(false);
			this.tabPageTriangularChannel.ResumeLayout(false);
			this.tabPageRectangularChannel.ResumeLayout(false);
			this.tabPagePipeArch.ResumeLayout(false);
			this.tabPagePressurePipeInventory.ResumeLayout(false);
			this.tabPageLateral.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	
		private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripPipeInventory;
		private TabControl tabControlConduitPressurePipeInventory;
		private TabPage tabPagePressurePipeInventory;
		private ToolStripButton toolStripButtonReport;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlPressurePipeInventory;
		private TabPage tabPageCircularPipe;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlCircularPipe;
		private TabPage tabPageBoxPipe;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlBoxPipe;
		private TabPage tabPageEllipticalPipe;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlEllipticalPipe;
		private TabPage tabPageIrregularChannel;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlIrregularChannel;
		private TabPage tabPageVirtual;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlVirtual;
		private TabPage tabPageTrapezoidalChannel;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlTrapezoidalChannel;
		private TabPage tabPageTriangularChannel;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlTriangularChannel;
		private TabPage tabPageRectangularChannel;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlRectangularChannel;
		private TabPage tabPagePipeArch;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlPipeArch;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButtonHelp;
		private TabPage tabPageLateral;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlLateral;
	}
}
