/*
 * Dialog that shows the global IDF storm events grid, bound to the table editor model its form
 * model supplies. Closing through the button commits pending grid edits first. Form settings are
 * loaded after the base load handling and saved before the base closed handling.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application.StormEvents;

namespace Syrofen.StormSewer.Forms.StormEvents
{
	/// <summary>
	/// Summary description for GlobalIDFStormEventsEditorForm.
	/// </summary>
	public class GlobalIDFStormEventsEditorForm : SyrofenForm
	{
		private FlexGridControl flexGridControlGlobalStormEvents;
		private Button buttonClose;
		private Button buttonHelp;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public GlobalIDFStormEventsEditorForm( SyrofenFormModel formModel ) : base ( formModel )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalIDFStormEventsEditorForm));
			this.flexGridControlGlobalStormEvents = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// flexGridControlGlobalStormEvents
			// 
			this.flexGridControlGlobalStormEvents.AllowGlobalEdit = true;
			this.flexGridControlGlobalStormEvents.AllowQueryBasedFiltering = false;
			resources.ApplyResources(this.flexGridControlGlobalStormEvents, "flexGridControlGlobalStormEvents");
			this.flexGridControlGlobalStormEvents.ApplicationModel = null;
			this.flexGridControlGlobalStormEvents.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlGlobalStormEvents.CausesValidation = false;
			this.flexGridControlGlobalStormEvents.IsDockingWindow = false;
			this.flexGridControlGlobalStormEvents.ListViewMode = false;
			this.flexGridControlGlobalStormEvents.Name = "flexGridControlGlobalStormEvents";
			this.flexGridControlGlobalStormEvents.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlGlobalStormEvents.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlGlobalStormEvents, ((bool)(resources.GetObject("flexGridControlGlobalStormEvents.ShowHelp"))));
			this.flexGridControlGlobalStormEvents.SupportsColumnTooltips = false;
			this.flexGridControlGlobalStormEvents.TableModel = null;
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
			// GlobalIDFStormEventsEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.flexGridControlGlobalStormEvents);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GlobalIDFStormEventsEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
		#endregion

		protected override void InitializeBindings()
		{
			// Binding happens between BeginUpdate and EndUpdate so the grid redraws once after the
			// model is attached.
			this.flexGridControlGlobalStormEvents.Grid.BeginUpdate();
			try
			{
				this.flexGridControlGlobalStormEvents.TableModel = this.GlobalIDFStormEventsEditorFormModel.GlobalIDFStormEventsTableEditorModel;
			}
			finally
			{
				// In finally, so the grid leaves update mode even if assigning the model throws.
				this.flexGridControlGlobalStormEvents.EndUpdate();
				this.flexGridControlGlobalStormEvents.ForceRefreshIfNeeded();
			}

			// Initialize the help button and its associated event handlers
			InitializeHelpEx( this.buttonHelp, "35056" );
		}

		protected override void InitializeText()
		{
			Text = TextManager.Current[this.Name];
		}

		protected override void InitializeVisually()
		{
			Icon = (Icon)GraphicResourceManager.Current["globalrainfallcurve"];
		}

	    private GlobalIDFStormEventsEditorFormModel GlobalIDFStormEventsEditorFormModel
	    {
            // The cast assumes the form was built with a GlobalIDFStormEventsEditorFormModel; any
            // other model type throws here.
            get { return (GlobalIDFStormEventsEditorFormModel)FormModel; }
	    }

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			// Moving focus to the button takes it off the grid, so an active cell editor can
			// finish before the commit.
			this.buttonClose.Select();

			// Commit any pending fields
			ICommitModel fg = this.flexGridControlGlobalStormEvents.TableModel;

			// Pushes pending grid edits to the model before the form closes.
			fg.Commit();

			this.Close();
		}

		protected override void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			base.SyrofenForm_Load (sender, e);
			// Runs after base load handling so saved settings apply to the loaded form.
			base.LoadFormSettings();
		}

		protected override void SyrofenForm_Closed(object sender, System.EventArgs e)
		{
			// Settings are saved before the base closed handling runs.
			base.SaveFormSettings();
			base.SyrofenForm_Closed (sender, e);
		}
	}
}
