/*
 * Shows a calculation's results in six tabs: a calculation options user control and five result
 * grids for catchments, conduits, nodes, inlets and ponds. Each grid gets its table model from the
 * form model only when its tab is first selected. The catchment, conduit, node and inlet grids add
 * two column-menu entries that reorder rows by flow direction. Each entry carries its grid's table
 * model in its Tag, so one pair of sort handlers serves all four grids. The report button passes
 * the form caption and a text-measuring delegate, which draws on a Graphics object that is created
 * once and released in Dispose.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewerProduct.Application.Results.Scenarios;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewerProduct.UserControls;
using Syrofen.StormSewerProduct.UserControls.Results.Scenarios;
using Syrofen.StormSewerProduct.EditorModel.Results.Scenarios;

namespace Syrofen.StormSewerProduct.Forms.Results.Scenarios
{
	/// <summary>
	/// Detailed summary of the results of a calculation.
	/// </summary>
	public class ConvexCalculationDetailedSummaryForm : SyrofenForm 
	{
		#region Windows Controls

		private Button buttonClose;
		private Button buttonHelp;
		/// <summary>
		/// Pages are added in the order options, catchment, conduit, node, inlet, pond. The
		/// selection handler switches on positions 1 to 5, so any change to the page order must be
		/// matched there.
		/// </summary>
		private TabControl tabControlExecDetailedSummary;
		private TabPage tabPageCalcOptions;
		private FlexGridControl flexGridControlCatchments;
		private TabPage tabPageCatchmentSummary;
		private TabPage tabPageConduitSummary;
		private FlexGridControl flexGridControlConduitSummary;
		private TabPage tabPageNodeSummary;
		private FlexGridControl flexGridControlNodeSummary;
		private TabPage tabPageInletSummary;
        private FlexGridControl flexGridControlInlet;
        private Button buttonReport;
        private TabPage tabPagePondSummary;
        private FlexGridControl flexGridControlPondSummary;
        private System.ComponentModel.IContainer components = null;
        private ConvexCalcOptionsDetailedSummaryUserControl melrevikCalcOptionsDetailedSummaryUserControl;
		#endregion

        /// <summary>
        /// For this element type the sort handlers filter using AlternativeSelectedIds. They also
        /// leave SelectedIds unchanged and pass the ordered list only through UpdateElementIDs.
        /// </summary>
        private const int AlternativeElementTypeID = 6;

        /// <summary> 
        /// Get current control graphics, AKA Device Context.
        /// </summary>
        private Graphics m_graphics = null;

		#region Default Construction

		/// <summary>
		/// Constructs ConvexCalculationDetailedSummaryForm
		/// </summary>
		public ConvexCalculationDetailedSummaryForm( SyrofenFormModel formModel ) : base( formModel )
		{
			InitializeComponent();
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Releases the Graphics created for report text measuring, if the report was ever
				// run.
				if ( m_graphics != null )
					m_graphics.Dispose( );
				m_graphics = null;

				// Only disposes designer components when disposing; base.Dispose still runs in
				// both cases.
				if ( components != null )
				{
					components.Dispose( );
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvexCalculationDetailedSummaryForm));
            this.tabControlExecDetailedSummary = new System.Windows.Forms.TabControl();
            this.tabPageCalcOptions = new System.Windows.Forms.TabPage();
            this.melrevikCalcOptionsDetailedSummaryUserControl = new Syrofen.StormSewerProduct.UserControls.Results.Scenarios.ConvexCalcOptionsDetailedSummaryUserControl();
            this.tabPageCatchmentSummary = new System.Windows.Forms.TabPage();
            this.flexGridControlCatchments = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPageConduitSummary = new System.Windows.Forms.TabPage();
            this.flexGridControlConduitSummary = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPageNodeSummary = new System.Windows.Forms.TabPage();
            this.flexGridControlNodeSummary = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPageInletSummary = new System.Windows.Forms.TabPage();
            this.flexGridControlInlet = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPagePondSummary = new System.Windows.Forms.TabPage();
            this.flexGridControlPondSummary = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonReport = new System.Windows.Forms.Button();
            this.tabControlExecDetailedSummary.SuspendLayout();
            this.tabPageCalcOptions.SuspendLayout();
            this.tabPageCatchmentSummary.SuspendLayout();
            this.tabPageConduitSummary.SuspendLayout();
            this.tabPageNodeSummary.SuspendLayout();
            this.tabPageInletSummary.SuspendLayout();
            this.tabPagePondSummary.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlExecDetailedSummary
            // 
            resources.ApplyResources(this.tabControlExecDetailedSummary, "tabControlExecDetailedSummary");
            this.tabControlExecDetailedSummary.Controls.Add(this.tabPageCalcOptions);
            this.tabControlExecDetailedSummary.Controls.Add(this.tabPageCatchmentSummary);
            this.tabControlExecDetailedSummary.Controls.Add(this.tabPageConduitSummary);
            this.tabControlExecDetailedSummary.Controls.Add(this.tabPageNodeSummary);
            this.tabControlExecDetailedSummary.Controls.Add(this.tabPageInletSummary);
            this.tabControlExecDetailedSummary.Controls.Add(this.tabPagePondSummary);
            this.tabControlExecDetailedSummary.Name = "tabControlExecDetailedSummary";
            this.tabControlExecDetailedSummary.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExecDetailedSummary, ((bool)(resources.GetObject("tabControlExecDetailedSummary.ShowHelp"))));
            this.tabControlExecDetailedSummary.SelectedIndexChanged += new System.EventHandler(this.tabControlExecDetailedSummary_SelectedIndexChanged);
            // 
            // tabPageCalcOptions
            // 
            resources.ApplyResources(this.tabPageCalcOptions, "tabPageCalcOptions");
            this.tabPageCalcOptions.Controls.Add(this.melrevikCalcOptionsDetailedSummaryUserControl);
            this.tabPageCalcOptions.Name = "tabPageCalcOptions";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageCalcOptions, ((bool)(resources.GetObject("tabPageCalcOptions.ShowHelp"))));
            // 
            // melrevikCalcOptionsDetailedSummaryUserControl
            // 
            resources.ApplyResources(this.melrevikCalcOptionsDetailedSummaryUserControl, "melrevikCalcOptionsDetailedSummaryUserControl");
            this.melrevikCalcOptionsDetailedSummaryUserControl.SyrofenContainerControlModel = null;
            this.melrevikCalcOptionsDetailedSummaryUserControl.Name = "melrevikCalcOptionsDetailedSummaryUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.melrevikCalcOptionsDetailedSummaryUserControl, ((bool)(resources.GetObject("melrevikCalcOptionsDetailedSummaryUserControl.ShowHelp"))));
            // 
            // tabPageCatchmentSummary
            // 
            this.tabPageCatchmentSummary.Controls.Add(this.flexGridControlCatchments);
            resources.ApplyResources(this.tabPageCatchmentSummary, "tabPageCatchmentSummary");
            this.tabPageCatchmentSummary.Name = "tabPageCatchmentSummary";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageCatchmentSummary, ((bool)(resources.GetObject("tabPageCatchmentSummary.ShowHelp"))));
            // 
            // flexGridControlCatchments
            // 
            this.flexGridControlCatchments.AllowGlobalEdit = true;
            this.flexGridControlCatchments.AllowQueryBasedFiltering = false;
            this.flexGridControlCatchments.ApplicationModel = null;
            this.flexGridControlCatchments.BorderStyle = BorderStyle.Fixed3D;
            this.flexGridControlCatchments.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlCatchments, "flexGridControlCatchments");
            this.flexGridControlCatchments.IsDockingWindow = false;
            this.flexGridControlCatchments.Name = "flexGridControlCatchments";
            this.flexGridControlCatchments.QueryModelingElementType = ModelingElementType.DomainElement;
            this.flexGridControlCatchments.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlCatchments, ((bool)(resources.GetObject("flexGridControlCatchments.ShowHelp"))));
            this.flexGridControlCatchments.SupportsColumnTooltips = false;
            this.flexGridControlCatchments.TableModel = null;
            this.flexGridControlCatchments.FlexGridColumnMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuRequestedHandler(this.flexGridControlCatchments_FlexGridColumnMenuRequested);
            // 
            // tabPageConduitSummary
            // 
            this.tabPageConduitSummary.Controls.Add(this.flexGridControlConduitSummary);
            resources.ApplyResources(this.tabPageConduitSummary, "tabPageConduitSummary");
            this.tabPageConduitSummary.Name = "tabPageConduitSummary";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageConduitSummary, ((bool)(resources.GetObject("tabPageConduitSummary.ShowHelp"))));
            // 
            // flexGridControlConduitSummary
            // 
            this.flexGridControlConduitSummary.AllowGlobalEdit = true;
            this.flexGridControlConduitSummary.AllowQueryBasedFiltering = false;
            this.flexGridControlConduitSummary.ApplicationModel = null;
            this.flexGridControlConduitSummary.BorderStyle = BorderStyle.Fixed3D;
            this.flexGridControlConduitSummary.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlConduitSummary, "flexGridControlConduitSummary");
            this.flexGridControlConduitSummary.IsDockingWindow = false;
            this.flexGridControlConduitSummary.Name = "flexGridControlConduitSummary";
            this.flexGridControlConduitSummary.QueryModelingElementType = ModelingElementType.DomainElement;
            this.flexGridControlConduitSummary.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlConduitSummary, ((bool)(resources.GetObject("flexGridControlConduitSummary.ShowHelp"))));
            this.flexGridControlConduitSummary.SupportsColumnTooltips = false;
            this.flexGridControlConduitSummary.TableModel = null;
            this.flexGridControlConduitSummary.FlexGridColumnMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuRequestedHandler(this.flexGridControlConduitSummary_FlexGridColumnMenuRequested);
            // 
            // tabPageNodeSummary
            // 
            this.tabPageNodeSummary.Controls.Add(this.flexGridControlNodeSummary);
            resources.ApplyResources(this.tabPageNodeSummary, "tabPageNodeSummary");
            this.tabPageNodeSummary.Name = "tabPageNodeSummary";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNodeSummary, ((bool)(resources.GetObject("tabPageNodeSummary.ShowHelp"))));
            // 
            // flexGridControlNodeSummary
            // 
            this.flexGridControlNodeSummary.AllowGlobalEdit = true;
            this.flexGridControlNodeSummary.AllowQueryBasedFiltering = false;
            this.flexGridControlNodeSummary.ApplicationModel = null;
            this.flexGridControlNodeSummary.BorderStyle = BorderStyle.Fixed3D;
            this.flexGridControlNodeSummary.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlNodeSummary, "flexGridControlNodeSummary");
            this.flexGridControlNodeSummary.IsDockingWindow = false;
            this.flexGridControlNodeSummary.Name = "flexGridControlNodeSummary";
            this.flexGridControlNodeSummary.QueryModelingElementType = ModelingElementType.DomainElement;
            this.flexGridControlNodeSummary.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlNodeSummary, ((bool)(resources.GetObject("flexGridControlNodeSummary.ShowHelp"))));
            this.flexGridControlNodeSummary.SupportsColumnTooltips = false;
            this.flexGridControlNodeSummary.TableModel = null;
            this.flexGridControlNodeSummary.FlexGridColumnMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuRequestedHandler(this.flexGridControlNodeSummary_FlexGridColumnMenuRequested);
            // 
            // tabPageInletSummary
            // 
            this.tabPageInletSummary.Controls.Add(this.flexGridControlInlet);
            resources.ApplyResources(this.tabPageInletSummary, "tabPageInletSummary");
            this.tabPageInletSummary.Name = "tabPageInletSummary";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageInletSummary, ((bool)(resources.GetObject("tabPageInletSummary.ShowHelp"))));
            // 
            // flexGridControlInlet
            // 
            this.flexGridControlInlet.AllowGlobalEdit = true;
            this.flexGridControlInlet.AllowQueryBasedFiltering = false;
            this.flexGridControlInlet.ApplicationModel = null;
            this.flexGridControlInlet.BorderStyle = BorderStyle.Fixed3D;
            this.flexGridControlInlet.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlInlet, "flexGridControlInlet");
            this.flexGridControlInlet.IsDockingWindow = false;
            this.flexGridControlInlet.Name = "flexGridControlInlet";
            this.flexGridControlInlet.QueryModelingElementType = ModelingElementType.DomainElement;
            this.flexGridControlInlet.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlInlet, ((bool)(resources.GetObject("flexGridControlInlet.ShowHelp"))));
            this.flexGridControlInlet.SupportsColumnTooltips = false;
            this.flexGridControlInlet.TableModel = null;
            this.flexGridControlInlet.FlexGridColumnMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuRequestedHandler(this.flexGridControlInlet_FlexGridColumnMenuRequested);
            // 
            // tabPagePondSummary
            // 
            this.tabPagePondSummary.Controls.Add(this.flexGridControlPondSummary);
            resources.ApplyResources(this.tabPagePondSummary, "tabPagePondSummary");
            this.tabPagePondSummary.Name = "tabPagePondSummary";
            // 
            // flexGridControlPondSummary
            // 
            this.flexGridControlPondSummary.AllowGlobalEdit = true;
            this.flexGridControlPondSummary.AllowQueryBasedFiltering = false;
            this.flexGridControlPondSummary.ApplicationModel = null;
            this.flexGridControlPondSummary.BorderStyle = BorderStyle.Fixed3D;
            this.flexGridControlPondSummary.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlPondSummary, "flexGridControlPondSummary");
            this.flexGridControlPondSummary.IsDockingWindow = false;
            this.flexGridControlPondSummary.Name = "flexGridControlPondSummary";
            this.flexGridControlPondSummary.QueryModelingElementType = ModelingElementType.DomainElement;
            this.flexGridControlPondSummary.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlPondSummary, ((bool)(resources.GetObject("flexGridControlPondSummary.ShowHelp"))));
            this.flexGridControlPondSummary.SupportsColumnTooltips = false;
            this.flexGridControlPondSummary.TableModel = null;
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // buttonReport
            // 
            resources.ApplyResources(this.buttonReport, "buttonReport");
            this.buttonReport.Name = "buttonReport";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonReport, ((bool)(resources.GetObject("buttonReport.ShowHelp"))));
            this.buttonReport.Click += new System.EventHandler(this.buttonReport_Click);
            // 
            // ConvexCalculationDetailedSummaryForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonReport);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.tabControlExecDetailedSummary);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConvexCalculationDetailedSummaryForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.tabControlExecDetailedSummary.ResumeLayout(false);
            this.tabPageCalcOptions.ResumeLayout(false);
            this.tabPageCatchmentSummary.ResumeLayout(false);
            this.tabPageConduitSummary.ResumeLayout(false);
            this.tabPageNodeSummary.ResumeLayout(false);
            this.tabPageInletSummary.ResumeLayout(false);
            this.tabPagePondSummary.ResumeLayout(false);
            this.ResumeLayout(false);

}
		#endregion

		protected override void InitializeBindings()
		{
			// Binds the options tab at startup, so the selection handler needs no case for index
			// 0; DisposeEvents unloads it again.
			melrevikCalcOptionsDetailedSummaryUserControl.LoadUserControl( MelrevikCalculationDetailedSummaryFormModel.CalculationOptionsUserControlModel );
			InitializeHelpEx( buttonHelp, "45001" );
		}

		protected override void DisposeEvents()
		{
            // Pairs with the LoadUserControl call in InitializeBindings.
            melrevikCalcOptionsDetailedSummaryUserControl.UnloadUserControl();
		}

		protected override void InitializeVisually()
		{
			Icon = (Icon)GraphicResourceManager.Current[ "detailedsummary" ];
		}

		protected override void InitializeText()
		{
			// The conduit tab takes its caption from the "tabPageLinkSummary" key, and the pond
			// tab uses its control name as the key.
			Text = TextManager.Current[ "MelrevikCalculationDetailedSummaryForm" ];
			tabPageCalcOptions.Text = TextManager.Current[ "tabPageCalcOptions" ];
			tabPageCatchmentSummary.Text = TextManager.Current[ "tabPageCatchmentSummary" ];
			tabPageConduitSummary.Text = TextManager.Current[ "tabPageLinkSummary" ];
			tabPageNodeSummary.Text = TextManager.Current[ "tabPageNodeSummary" ];
            tabPageInletSummary.Text = TextManager.Current["tabPageInletSummary"];
            tabPagePondSummary.Text = TextManager.Current[tabPagePondSummary.Name];
			buttonClose.Text = TextManager.Current[ "buttonClose" ];
			buttonHelp.Text = TextManager.Current[ "buttonHelp" ];
            buttonReport.Text = TextManager.Current["buttonReport"];

		}

		/// <summary>
		/// Every model access in this form goes through this cast. Building the form with any other
		/// model type makes the first access throw InvalidCastException.
		/// </summary>
		private ConvexCalculationDetailedSummaryFormModel MelrevikCalculationDetailedSummaryFormModel
		{
			get { return (ConvexCalculationDetailedSummaryFormModel)FormModel; }
		}

		#region Class Methods

		/// <summary>
        /// Gets the current Graphics object
		/// </summary>
		private Graphics Graphics 
		{
			// Lazily creates a Graphics for this form's handle and caches it, so repeated
			// measurements during one report share one device context.
			get 
			{
				if ( m_graphics == null )
				{
					m_graphics = this.CreateGraphics( );
				}
				return m_graphics;
			}
		}

		#endregion

		#region Event Handlers
		
		protected override void SyrofenForm_Load( object sender, EventArgs e )
		{
			// Restores saved form settings before the base load logic runs.
			LoadFormSettings( );
			base.SyrofenForm_Load( sender, e );
		}

		protected override void SyrofenForm_Closed( object sender, EventArgs e )
		{
			// Base close handling runs first, and the form settings are saved afterwards.
			base.SyrofenForm_Closed (sender, e);
			SaveFormSettings( );
		}

		/// <summary>
		/// Closes the form.
		/// </summary>
		private void buttonClose_Click( object sender, EventArgs e )
		{
			Close( );
		}

		private void tabControlExecDetailedSummary_SelectedIndexChanged( object sender, EventArgs e )
		{
			// A null TableModel means the grid has never been filled. Once the model is assigned,
			// later visits to the tab skip loading. Each grid is hidden while its model is set and
			// fully refreshed, so it only appears once fully populated.
			switch( tabControlExecDetailedSummary.SelectedIndex )
			{
				case 1:

					if( flexGridControlCatchments.TableModel == null )
					{
						flexGridControlCatchments.Visible = false;
						flexGridControlCatchments.TableModel = MelrevikCalculationDetailedSummaryFormModel.CatchmentSummaryTableEditorModel;
						flexGridControlCatchments.FullRefresh( );
						flexGridControlCatchments.Visible = true;
					}
					break;

				case 2:
					if( flexGridControlConduitSummary.TableModel == null )
					{
						flexGridControlConduitSummary.Visible = false;
						flexGridControlConduitSummary.TableModel = MelrevikCalculationDetailedSummaryFormModel.ConduitSummaryTableEditorModel;
						flexGridControlConduitSummary.FullRefresh( );
						flexGridControlConduitSummary.Visible = true;
					}
					break;

				case 3:
					if( flexGridControlNodeSummary.TableModel == null )
					{
						flexGridControlNodeSummary.Visible = false;
						flexGridControlNodeSummary.TableModel = MelrevikCalculationDetailedSummaryFormModel.NodeSummaryTableEditorModel;
						flexGridControlNodeSummary.FullRefresh( );
						flexGridControlNodeSummary.Visible = true;
					}

					break;
				case 4:
					if (flexGridControlInlet.TableModel == null)
					{
                        flexGridControlInlet.Visible = false;
						flexGridControlInlet.TableModel = MelrevikCalculationDetailedSummaryFormModel.InletSummaryTableEditorModel;
						flexGridControlInlet.FullRefresh();
                        flexGridControlInlet.Visible = true;
					}
					break;
                case 5:
                    if (flexGridControlPondSummary.TableModel == null)
                    {
                        flexGridControlPondSummary.Visible = false;
                        flexGridControlPondSummary.TableModel = MelrevikCalculationDetailedSummaryFormModel.PondSummaryTableEditorModel;
                        flexGridControlPondSummary.FullRefresh();
                        flexGridControlPondSummary.Visible = true;
                    }
                    break;
			}
		}

        private void buttonReport_Click(object sender, EventArgs e)
        {
            // The caption becomes the report's title, and the delegate lets the form model measure
            // text with this form's Graphics.
            MelrevikCalculationDetailedSummaryFormModel.ShowReport(this.Text, new MeasureStringDelegate(this.MeasureString));
        }

		private SizeF MeasureString( string astring, Font font )
		{
			// Uses the cached Graphics from the property above, creating it on the first call.
			return Graphics.MeasureString( astring, font ); 
		}

		private void flexGridControlCatchments_FlexGridColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs e)
		{
			// The separator keeps the two flow-order entries apart from the grid's own column menu
			// items.
			e.ContextMenuStrip.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(TextManager.Current["SortUpstreamToDownstream"],
			  null, new EventHandler(SortUpstreamToDownstream));

			// The Tag holds the grid's table model at the moment the menu opens; the shared sort
			// handlers read it back to find which table and element type to reorder.
			toolStripMenuItem.Tag = flexGridControlCatchments.TableModel;
			e.ContextMenuStrip.Items.Add(toolStripMenuItem);

			ToolStripMenuItem toolStripMenuItem2 = new ToolStripMenuItem(TextManager.Current["SortDownstreamToUpstream"],
			  null, new EventHandler(SortDownstreamToUpstream));
			toolStripMenuItem2.Tag = flexGridControlCatchments.TableModel;
			e.ContextMenuStrip.Items.Add(toolStripMenuItem2);
		}

		private void flexGridControlConduitSummary_FlexGridColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs e)
		{
			e.ContextMenuStrip.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(TextManager.Current["SortUpstreamToDownstream"],
			  null, new EventHandler(SortUpstreamToDownstream));

			toolStripMenuItem.Tag = flexGridControlConduitSummary.TableModel;
			e.ContextMenuStrip.Items.Add(toolStripMenuItem);

			ToolStripMenuItem toolStripMenuItem2 = new ToolStripMenuItem(TextManager.Current["SortDownstreamToUpstream"],
			  null, new EventHandler(SortDownstreamToUpstream));
			toolStripMenuItem2.Tag = flexGridControlConduitSummary.TableModel;
			e.ContextMenuStrip.Items.Add(toolStripMenuItem2);
		}

		private void flexGridControlNodeSummary_FlexGridColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs e)
		{
			e.ContextMenuStrip.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(TextManager.Current["SortUpstreamToDownstream"],
			  null, new EventHandler(SortUpstreamToDownstream));

			toolStripMenuItem.Tag = flexGridControlNodeSummary.TableModel;
			e.ContextMenuStrip.Items.Add(toolStripMenuItem);

			ToolStripMenuItem toolStripMenuItem2 = new ToolStripMenuItem(TextManager.Current["SortDownstreamToUpstream"],
			  null, new EventHandler(SortDownstreamToUpstream));
			toolStripMenuItem2.Tag = flexGridControlNodeSummary.TableModel;
			e.ContextMenuStrip.Items.Add(toolStripMenuItem2);
		}

		private void flexGridControlInlet_FlexGridColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs e)
		{
			e.ContextMenuStrip.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(TextManager.Current["SortUpstreamToDownstream"],
			  null, new EventHandler(SortUpstreamToDownstream));

			toolStripMenuItem.Tag = flexGridControlInlet.TableModel;
			e.ContextMenuStrip.Items.Add(toolStripMenuItem);

			ToolStripMenuItem toolStripMenuItem2 = new ToolStripMenuItem(TextManager.Current["SortDownstreamToUpstream"],
			  null, new EventHandler(SortDownstreamToUpstream));
			toolStripMenuItem2.Tag = flexGridControlInlet.TableModel;
			e.ContextMenuStrip.Items.Add(toolStripMenuItem2);
		}

		/// <summary>
		/// Gets every element of the table's type in upstream-to-downstream order from the parent
		/// UI model. If the table has selected ids, drops any ordered id that is not selected,
		/// keeping the flow order. For example, with order [A,B,C,D] and selection {D,B}, indices 0
		/// and 2 are removed, leaving [B,D].
		/// </summary>
		private void SortUpstreamToDownstream(object sender, EventArgs e)
		{
			IDomainDataSet domainDataSet = MelrevikCalculationDetailedSummaryFormModel.DomainDataSet;
			HmIDCollection elementsInUpstreamToDownstreamOrder = StormSewerParentFormUIModelBase.Current.GetElementsInUpstreamToDownstreamOrder(domainDataSet,
			  ((IDomainElementEditorModel)((ToolStripMenuItem)sender).Tag).ElementTypeID, FormModel.ApplicationDescription.HmiProduct);
			ISelectableDomainTableEditorModel selectableTableEditorModel = (ISelectableDomainTableEditorModel)((ToolStripMenuItem)sender).Tag;
			if (selectableTableEditorModel.SelectedIds != null)
			{
				// Capacity is set to the table's row count. Each selected id is stored with its
				// position, but only membership is tested below.
				IHmIDToObjectDictionary hmIDToObjectDictionary = new HmIDToObjectHashtable(((ITableEditorModel)((ToolStripMenuItem)sender).Tag).Count);
				HmIDCollection selectedIds = selectableTableEditorModel.SelectedIds;
				// For the alternative type the filter set comes from AlternativeSelectedIds
				// instead of the table's SelectedIds.
				if (((IDomainElementEditorModel)((ToolStripMenuItem)sender).Tag).ElementTypeID == AlternativeElementTypeID)
				{
					// Assemble a list of item ids that exist in the current table model
					selectedIds = ((IMelrevikResultSelectableTableEditorModel)selectableTableEditorModel).AlternativeSelectedIds();
				}
				for (int i = 0; i < selectedIds.Count; i++)
				{
					hmIDToObjectDictionary[selectedIds[i]] = i;
				}
				// Collects the indices of ordered ids that are missing from the selection; indices
				// are added in ascending order.
				ArrayList arrayList = new ArrayList(hmIDToObjectDictionary.Count);
				for (int i = 0; i < elementsInUpstreamToDownstreamOrder.Count; i++)
				{
					if (!hmIDToObjectDictionary.Contains(elementsInUpstreamToDownstreamOrder[i]))
					{
						arrayList.Add(i);
					}
				}
				arrayList.Sort();
				// Removes from the highest index down, so every RemoveAt leaves the lower indices
				// still to be removed in place.
				for (int i = (arrayList.Count - 1); (i > (-1)); i--)
				{
					elementsInUpstreamToDownstreamOrder.RemoveAt((int)arrayList[i]);
				}
				// Set the ids in the correct order.
				if (((IDomainElementEditorModel)((ToolStripMenuItem)sender).Tag).ElementTypeID != AlternativeElementTypeID)
				{
					selectableTableEditorModel.SelectedIds = elementsInUpstreamToDownstreamOrder;
				}
			}
			else
			{
				// With no selection, the full ordered list becomes the selection, except for the
				// alternative type.
				if (((IDomainElementEditorModel)((ToolStripMenuItem)sender).Tag).ElementTypeID != AlternativeElementTypeID)
				{
					selectableTableEditorModel.SelectedIds = elementsInUpstreamToDownstreamOrder;
				}
			}
			// Remove any table sort context.
			selectableTableEditorModel.SortContext = new TableEditorSortContext[0];
			((IMelrevikResultSelectableTableEditorModel)selectableTableEditorModel).UpdateElementIDs(elementsInUpstreamToDownstreamOrder);
		}

		/// <summary>
		/// Works the same way as SortUpstreamToDownstream, but uses the downstream-to-upstream
		/// ordering. A change to the filtering or id assignment in one of the two handlers applies
		/// equally to the other.
		/// </summary>
		private void SortDownstreamToUpstream(object sender, EventArgs e)
		{
			IDomainDataSet domainDataSet = MelrevikCalculationDetailedSummaryFormModel.DomainDataSet;
			HmIDCollection elementsInDownstreamToUpstreamOrder = StormSewerParentFormUIModelBase.Current.GetElementsInDownstreamToUpstreamOrder(domainDataSet,
			  ((IDomainElementEditorModel)((ToolStripMenuItem)sender).Tag).ElementTypeID, FormModel.ApplicationDescription.HmiProduct);
			ISelectableDomainTableEditorModel selectableTableEditorModel = (ISelectableDomainTableEditorModel)((ToolStripMenuItem)sender).Tag;
			if (selectableTableEditorModel.SelectedIds != null)
			{
				IHmIDToObjectDictionary hmidToObject = new HmIDToObjectHashtable(((ITableEditorModel)((ToolStripMenuItem)sender).Tag).Count);
				HmIDCollection selectedIds = selectableTableEditorModel.SelectedIds;
				if (((IDomainElementEditorModel)((ToolStripMenuItem)sender).Tag).ElementTypeID == AlternativeElementTypeID)
				{
					// Assemble a list of item ids that exist in the current table model
					selectedIds = ((IMelrevikResultSelectableTableEditorModel)selectableTableEditorModel).AlternativeSelectedIds();
				}
				// Records each selected id, so the loop below can find ordered ids that fall
				// outside the selection.
				for (int i = 0; i < selectedIds.Count; i++)
				{
					hmidToObject[selectedIds[i]] = i;
				}
				ArrayList arrayList = new ArrayList(hmidToObject.Count);
				for (int i = 0; i < elementsInDownstreamToUpstreamOrder.Count; i++)
				{
					if (!hmidToObject.Contains(elementsInDownstreamToUpstreamOrder[i]))
					{
						arrayList.Add(i);
					}
				}
				arrayList.Sort();
				// Removes from the end backwards, so the stored ascending indices stay valid as
				// the list shrinks.
				for (int i = (arrayList.Count - 1); (i > (-1)); i--)
				{
					elementsInDownstreamToUpstreamOrder.RemoveAt((int)arrayList[i]);
				}
				// Set the ids in the correct order.
				if (((IDomainElementEditorModel)((ToolStripMenuItem)sender).Tag).ElementTypeID != AlternativeElementTypeID)
				{
					selectableTableEditorModel.SelectedIds = elementsInDownstreamToUpstreamOrder;
				}
			}
			else
			{
				if (((IDomainElementEditorModel)((ToolStripMenuItem)sender).Tag).ElementTypeID != AlternativeElementTypeID)
				{
					selectableTableEditorModel.SelectedIds = elementsInDownstreamToUpstreamOrder;
				}
			}

			// Remove any table sort context.
			selectableTableEditorModel.SortContext = new TableEditorSortContext[0];
			((IMelrevikResultSelectableTableEditorModel)selectableTableEditorModel).UpdateElementIDs(elementsInDownstreamToUpstreamOrder);
		}

		#endregion
	}

}
