/*
 * Final pond maker pane, which shows a fixed message and offers two actions: exporting to
 * scenarios and generating a report. The outlet structure series, the design data and the two
 * worksheet table models are set from outside through properties. They are read only when the
 * report button is pressed, and are then passed with the checkbox choices to the control model's
 * OpenReport. Export is not handled here; the button raises RequestExportToScenarios for a
 * subscriber. Loading the control also loads the embedded message control with a message model
 * built on first use.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.Support.Library;
using Syrofen.Domain.ModelingObjects;
using System.Drawing;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Application;

namespace Syrofen.StormSewer.Components.PondMaker
{
	public partial class PondMakerCompletedUserControl : SyrofenUserControl, IPondMakerUserControl
	{
		#region private variables
		PondMakerOutletStructureAdditionalSeriesData m_outletStructureData;
		PondMakerOutletStructureAdditionalSeriesData m_outletStructureOutletDesignData;
		TextboxMessageUserControlModel m_WorksheetUserControlModel;
		ITableEditorModel m_tableModelDesign;
		ITableEditorModel m_tableModelRouting;
		/// <summary>
		/// Set to true by LoadUserControl and never reset in this class.
		/// </summary>
		bool m_IsLoaded = false;
		#endregion

		#region constructors
		public PondMakerCompletedUserControl()
		{
			InitializeComponent();
		}
		#endregion

		#region event declarations
		public event CommandDelegate RequestExportToScenarios;
		#endregion

		#region method overrides
		/// <summary>
		/// Base loading must come first, because the message model getter reads AppModel from the
		/// PondMakerCompletedUserControlModel that the base call installs.
		/// </summary>
		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			base.LoadUserControl(amodelUserControl);
			this.IsLoaded = true;

			m_TextBoxMessageUserControl.LoadUserControl(TextboxMessageUserControlModel);
		}

		public bool IsLoaded
		{
			get { return m_IsLoaded; }
			private set { m_IsLoaded = value; }
		}

		public PondMakerOutletStructureAdditionalSeriesData OutletStructureAdditionalSeriesData
		{
			get { return m_outletStructureData; }
			set { m_outletStructureData = value; }
		}
		
		public PondMakerOutletStructureAdditionalSeriesData OutletStructureDesignData
		{
			get { return m_outletStructureOutletDesignData; }
			set { m_outletStructureOutletDesignData = value; }
		}

		public ITableEditorModel PondMakerDesignWorksheet
		{
			get { return m_tableModelDesign; }
			set { m_tableModelDesign = value; }
		}

		public ITableEditorModel PondMakerRoutingWorksheet
		{
			get { return m_tableModelRouting; }
			set { m_tableModelRouting = value; }
		}

		#endregion

		#region private properties
		/// <summary>
		/// The model is created once, but Message is reloaded from TextManager on every read, so
		/// each access gets the current resource text.
		/// </summary>
		private TextboxMessageUserControlModel TextboxMessageUserControlModel
		{
			get 
			{
				if (this.m_WorksheetUserControlModel == null)
				{
					this.m_WorksheetUserControlModel = new TextboxMessageUserControlModel("PondMakerCompletedTextUserControlModel", PondMakerCompletedUserControlModel.AppModel);
				}

				this.m_WorksheetUserControlModel.Message = TextManager.Current["PondMakerCompletedPaneMessage"];
				return this.m_WorksheetUserControlModel; 
			}
		}

		private PondMakerCompletedUserControlModel PondMakerCompletedUserControlModel
		{
			// This is a direct cast, so it throws InvalidCastException if the installed model is
			// of another type.
			get { return (PondMakerCompletedUserControlModel)this.UserControlModel; }
		}
		#endregion

		#region event handlers
		private void m_buttonExportToScenarios_Click(object sender, EventArgs e)
		{
			// The event is raised only when something subscribes; with no handler the click does
			// nothing.
			if(this.RequestExportToScenarios != null)
			{
				this.RequestExportToScenarios();
			}
		}

		#endregion

		protected override void InitializeText()
		{
			base.InitializeText();
			this.m_buttonExportToScenarios.Text = TextManager.Current["toolTipExportToScenarios"];
			this.m_buttonGenerateReport.Text = TextManager.Current["report"];
		}

		private void m_buttonGenerateReport_Click(object sender, EventArgs e)
		{
			bool includeDesignWorksheet = m_checkBoxIncludeDesignWorksheet.Checked;
			bool includeRoutingWorksheet = m_checkBoxIncludeRoutingWorksheet.Checked;

			// The Graphics exists only for the OpenReport call, whose MeasureString delegate
			// refers to it. The using block disposes it once the call returns or throws.
			using (Graphics graphics = this.CreateGraphics())
			{
				try
				{
					PondMakerCompletedUserControlModel.OpenReport(
						includeDesignWorksheet, includeRoutingWorksheet, 
						graphics.MeasureString, this, OutletStructureAdditionalSeriesData, OutletStructureDesignData, PondMakerDesignWorksheet, PondMakerRoutingWorksheet);
				}
				catch (PondMakerException ex)
				{
					// Expected pond maker failures show their own message. Any other exception is
					// traced with this method's name, and the user sees a generic localized
					// warning.
					MessageBoxLibrary.ShowWarning(ex.Message, PondMakerCompletedUserControlModel.AppModel.Description.Label);
				}
				catch (Exception ex)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Error, this, "m_buttonGenerateReport_Click", ex);
					MessageBoxLibrary.ShowWarning(TextManager.Current["PondMakerReportUnexpectedFailure"], PondMakerCompletedUserControlModel.AppModel.Description.Label);
				}
			}
		}
	}
}
