/*
 * Shows a modeless window that holds only a ribbon bar, and each ribbon button hands its click to
 * one method of the SCADASimulatorFormModel. InitializeVisually builds the ribbon through
 * RibbonBuilder, a builder created on first use, and then decides from the model whether the last
 * Configure group is shown. The window's client height follows the ribbon's height. It is set once
 * straight after layout and again on every ribbon SizeChanged, which InitializeEvents subscribes
 * and DisposeEvents unsubscribes. Closing the window calls End on the form model before the base
 * close handling runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.RadControls.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace Syrofen.Water.Forms.Forms.SCADA
{
	/// <summary>
	/// The project-scoped SCADA simulator of the non-water products and the plain water product
	/// (OpenSCADASimulatorAction opens it). Its ribbon holds the commands of SCADASimulatorFormModel
	/// (time browser, user notifications, SCADA elements, signals, alerts, the log, the initial
	/// settings and historical overrides imports, results publishing and, where the project has
	/// classic SCADA data, SCADA Connect), laid out as the water simulator lays out the same commands.
	/// </summary>
	public class SCADASimulatorForm : SyrofenModelessForm
	{
		/// <summary>
		/// LayoutRibbon refers to tabs, groups and button groups by these keys, and it adds each
		/// parent before anything that names it as a parent.
		/// </summary>
		private const string TAB_HOME = "tabHome";
		private const string TAB_CONFIGURE = "tabConfigure";

		private const string RIBBON_GROUP_HOME_SCADA_SIMULATION = "ribbonGroupHomeSCADASimulation";
		private const string RIBBON_GROUP_CONFIGURE_CONFIGURATION = "ribbonGroupConfigureConfiguration";
		private const string RIBBON_GROUP_CONFIGURE_SCADA = "ribbonGroupConfigureSCADA";
		/// <summary>
		/// This is the one group that is looked up again by key after layout, to show or collapse
		/// it. Its caption is empty.
		/// </summary>
		private const string RIBBON_GROUP_CONFIGURE_UNNAMED = "ribbonGroupConfigureUnamed";

		private const string BUTTON_GROUP_HOME_SCADA_SIMULATION = "buttonGroupHomeSCADASimulation";
		private const string BUTTON_GROUP_CONFIGURE_CONFIGURATION = "buttonGroupConfigureConfiguration";
		private const string BUTTON_GROUP_CONFIGURE_SCADA = "buttonGroupConfigureSCADA";
		private const string BUTTON_GROUP_CONFIGURE_UNAMED = "buttonGroupUnnamedConfigure";

		/// <summary>
		/// Each button key is used once, in LayoutRibbon, together with its caption, tooltip, image
		/// key and click handler.
		/// </summary>
		private const string BUTTON_TIME_BROWSER = "buttonTimeBrowser";
		private const string BUTTON_USER_NOTIFICATIONS = "buttonUserNotifications";
		private const string BUTTON_SCADA_ELEMENTS = "buttonSCADAElements";
		private const string BUTTON_SCADA_SIGNALS = "buttonSCADASignals";
		private const string BUTTON_VIEW_LOG = "buttonViewLog";
		private const string BUTTON_ALERTS = "buttonAlerts";
		private const string BUTTON_IMPORT_INITIAL_SETTINGS = "buttonImportInitialSettings";
		private const string BUTTON_IMPORT_HISTORICAL_OVERRIDES = "buttonImportHistoricalOverrides";
		private const string BUTTON_RESULTS_PUBLISHING = "buttonResultsPublishing";
		private const string BUTTON_SCADA_CONNECT = "buttonSCADAConnect";

		private RadRibbonBar radRibbonBarSCADA;
		private Button buttonHelp;
		/// <summary>
		/// This stays null until the RibbonBuilder property first reads it.
		/// </summary>
		private RibbonBuilder m_ribbonBuilder;

		public SCADASimulatorForm(SCADASimulatorFormModel formModel)
			: base(formModel)
		{
			// InitializeComponent creates radRibbonBarSCADA and buttonHelp. RibbonBuilder and the
			// Initialize overrides all depend on them existing.
			InitializeComponent();
		}

		#region SyrofenForm Methods

		protected override void InitializeText()
		{
			// The caption is looked up by the form's Name, which InitializeComponent sets to
			// "SCADASimulatorForm".
			Text = TextManager.Current[Name];
		}

		protected override void InitializeVisually()
		{
			// The "as" cast gives null for a missing resource or one that is not an Icon, and in
			// that case the form keeps its current icon.
			Icon icon = GraphicResourceManager.Current["controlroom"] as Icon;
			if (icon != null)
			{
				Icon = icon;
			}

			// Builds both tabs and all their groups, then fits the window to the ribbon's height.
			LayoutRibbon();

			// Classic SCADA Connect is offered only where the project holds classic SCADA data (set
			// here, once the ribbon is laid out: the base form binds before it lays out).
			RibbonBuilder.GetRibbonGroup(RIBBON_GROUP_CONFIGURE_UNNAMED).Visibility = SCADASimulatorFormModel.GetShouldShowClassicSCADAConnect() ? ElementVisibility.Visible : ElementVisibility.Collapsed;

			// Hooks the "?" button to the help topic the form model names.
			InitializeHelpEx(buttonHelp, FormModel.HelpId);
		}

		protected override void InitializeEvents()
		{
			// The SizeChanged subscription here is paired with the removal in DisposeEvents.
			radRibbonBarSCADA.SizeChanged += radRibbonBarSCADA_SizeChanged;
		}

		protected override void DisposeEvents()
		{
			radRibbonBarSCADA.SizeChanged -= radRibbonBarSCADA_SizeChanged;
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			// The form model is ended before the base class finishes its close handling.
			FormModel.End();

			base.SyrofenForm_Closed(sender, e);
		}

		#endregion

		#region Ribbon

		/// <summary>
		/// Lays out two tabs. Home holds one vertical group of three medium buttons. Configure
		/// holds a large Signals button beside a vertical Log and Alerts group, a vertical group
		/// with the two imports and results publishing, and a captionless group with a small SCADA
		/// Connect button. EndRibbonLayout closes the sequence.
		/// </summary>
		private void LayoutRibbon()
		{
			RibbonBuilder.AddTabToRibbonBar(TAB_HOME, TextManager.Current[@"scada_wsf_HomeCaps"]);
			RibbonBuilder.AddTabToRibbonBar(TAB_CONFIGURE, TextManager.Current[@"scada_wsf_ConfigureCaps"]);

			RibbonBuilder.AddRibbonGroupToTab(TAB_HOME, RIBBON_GROUP_HOME_SCADA_SIMULATION, TextManager.Current["scada_wsf_ribbonGroupScadaSimulation"]);
			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_HOME_SCADA_SIMULATION, BUTTON_GROUP_HOME_SCADA_SIMULATION, RibbonBuilder.ButtonGroupOrientation.Vertical);
			// The arguments are, in order: the parent button group key, the button key, the
			// caption, the tooltip, the image resource key, the size, the style and the click
			// handler.
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_SCADA_SIMULATION, BUTTON_TIME_BROWSER, TextManager.Current["scada_wsf_buttonTimeBrowser"], TextManager.Current["scada_wsf_buttonTimeBrowserToolTip"], "animationcontrol", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnTimeBrowserClick));
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_SCADA_SIMULATION, BUTTON_USER_NOTIFICATIONS, TextManager.Current["scada_wsf_buttonUserNotifications"], TextManager.Current["scada_wsf_buttonUserNotificationsToolTip"], "usernotifications", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnUserNotificationsClick));
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_SCADA_SIMULATION, BUTTON_SCADA_ELEMENTS, TextManager.Current["scada_wsf_buttonScadaElements"], TextManager.Current["scada_wsf_buttonScadaElementsToolTip"], "flextable", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnSCADAElementsClick));

			RibbonBuilder.AddRibbonGroupToTab(TAB_CONFIGURE, RIBBON_GROUP_CONFIGURE_CONFIGURATION, TextManager.Current["scada_wsf_ribbonGroupConfigureConfiguration"]);
			RibbonBuilder.AddButtonToRibbonGroup(RIBBON_GROUP_CONFIGURE_CONFIGURATION, BUTTON_SCADA_SIGNALS, TextManager.Current["scada_wsf_buttonScadaSignals"], TextManager.Current["scada_wsf_buttonScadaSignalsToolTip"], "Signal32", RibbonBuilder.ButtonSize.Large, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnSCADASignalsClick));
			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_CONFIGURE_CONFIGURATION, BUTTON_GROUP_CONFIGURE_CONFIGURATION, RibbonBuilder.ButtonGroupOrientation.Vertical);
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_CONFIGURE_CONFIGURATION, BUTTON_VIEW_LOG, TextManager.Current["scada_wsf_buttonViewLog"], TextManager.Current["scada_wsf_buttonViewLogToolTip"], "log", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnSCADALogClick));
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_CONFIGURE_CONFIGURATION, BUTTON_ALERTS, TextManager.Current["scada_wsf_buttonAlerts"], TextManager.Current["scada_wsf_buttonAlertsToolTip"], "alerts", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnAlertsClick));

			RibbonBuilder.AddRibbonGroupToTab(TAB_CONFIGURE, RIBBON_GROUP_CONFIGURE_SCADA, TextManager.Current["scada_wsf_ribbonGroupConfigureScada"]);
			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_CONFIGURE_SCADA, BUTTON_GROUP_CONFIGURE_SCADA, RibbonBuilder.ButtonGroupOrientation.Vertical);
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_CONFIGURE_SCADA, BUTTON_IMPORT_INITIAL_SETTINGS, TextManager.Current["scada_wsf_buttonImportInitialSettings"], TextManager.Current["scada_wsf_buttonImportInitialSettingsToolTip"], "initialconditionscopy", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnInitialSettingsImportClick));
			// Both import buttons use the same "initialconditionscopy" image.
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_CONFIGURE_SCADA, BUTTON_IMPORT_HISTORICAL_OVERRIDES, TextManager.Current["scada_wsf_buttonImportHistoricalOverrides"], TextManager.Current["scada_wsf_buttonImportHistoricalOverridesToolTip"], "initialconditionscopy", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnHistoricalOverridesImportClick));
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_CONFIGURE_SCADA, BUTTON_RESULTS_PUBLISHING, TextManager.Current["scada_wsf_buttonResultsPublishing"], TextManager.Current["scada_wsf_buttonResultsPublishingToolTip"], "scadapublishtoopc", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnOPCPublishClick));

			RibbonBuilder.AddRibbonGroupToTab(TAB_CONFIGURE, RIBBON_GROUP_CONFIGURE_UNNAMED, string.Empty);
			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_CONFIGURE_UNNAMED, BUTTON_GROUP_CONFIGURE_UNAMED, RibbonBuilder.ButtonGroupOrientation.Vertical);
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_CONFIGURE_UNAMED, BUTTON_SCADA_CONNECT, TextManager.Current["scada_wsf_buttonScadaConnect"], TextManager.Current["scada_wsf_buttonScadaConnectToolTip"], "scada", RibbonBuilder.ButtonSize.Small, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnSCADAConnectClick));

			// Every tab, group and button is added before this call.
			RibbonBuilder.EndRibbonLayout();
			// Calls the size handler directly, so the height is fitted at least once even if the
			// ribbon raises no SizeChanged after layout.
			radRibbonBarSCADA_SizeChanged(this, EventArgs.Empty);
		}

		private void radRibbonBarSCADA_SizeChanged(object sender, EventArgs e)
		{
			// Keeps the width and makes the client area exactly as tall as the docked ribbon. For
			// example, with the designer's 480x140 and a ribbon 120 px high, the client area
			// becomes 480x120.
			ClientSize = new Size(ClientSize.Width, radRibbonBarSCADA.Height);
		}

		#endregion

		#region Event Handlers

		private void OnTimeBrowserClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.ShowTimeBrowser();
		}

		private void OnUserNotificationsClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.ShowUserNotifications();
		}

		private void OnSCADAElementsClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenSCADAElementFlexTable();
		}

		private void OnSCADASignalsClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenSCADASignals();
		}

		private void OnSCADALogClick(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			SCADASimulatorFormModel.OpenSCADALog();
			Cursor.Current = Cursors.Default;
		}

		private void OnAlertsClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenAlerts();
		}

		private void OnInitialSettingsImportClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenInitialSettingsImport();
		}

		private void OnHistoricalOverridesImportClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenHistoricalOverridesImport();
		}

		private void OnOPCPublishClick(object sender, EventArgs e)
		{
			// This is the only command that passes the window itself to the model.
			SCADASimulatorFormModel.OpenOPCPublishing(this);
		}

		private void OnSCADAConnectClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenSCADAConnect();
		}

		#endregion

		#region Properties

		/// <summary>
		/// The constructor accepts only a SCADASimulatorFormModel, so this cast gives that model
		/// back.
		/// </summary>
		private SCADASimulatorFormModel SCADASimulatorFormModel
		{
			get { return FormModel as SCADASimulatorFormModel; }
		}

		/// <summary>
		/// The builder is created over radRibbonBarSCADA with the Office 2010 silver theme and the
		/// form's font. Its first use must therefore come after InitializeComponent, and later uses
		/// get the same instance.
		/// </summary>
		private RibbonBuilder RibbonBuilder
		{
			get
			{
				if (m_ribbonBuilder == null)
				{
					m_ribbonBuilder = new RibbonBuilder(radRibbonBarSCADA, true, true, false, new Telerik.WinControls.Themes.Office2010SilverTheme(), Font);
				}
				return m_ribbonBuilder;
			}
		}

		#endregion

		/// <summary>
		/// The ribbon is docked to the top and the help button is anchored top-right over it at
		/// (456, 2). The initial client size of 480x140 is replaced as soon as the ribbon is laid
		/// out.
		/// </summary>
		private void InitializeComponent()
		{
			this.radRibbonBarSCADA = new Telerik.WinControls.UI.RadRibbonBar();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.panelTopLevelClientArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radRibbonBarSCADA)).BeginInit();
			this.SuspendLayout();
			// 
			// panelTopLevelClientArea
			// 
			this.panelTopLevelClientArea.Controls.Add(this.buttonHelp);
			this.panelTopLevelClientArea.Controls.Add(this.radRibbonBarSCADA);
			// 
			// buttonHelp
			// 
			this.buttonHelp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonHelp.Location = new System.Drawing.Point(456, 2);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(22, 22);
			this.buttonHelp.Text = "?";
			this.buttonHelp.UseVisualStyleBackColor = true;
			// 
			// radRibbonBarSCADA
			// 
			this.radRibbonBarSCADA.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.radRibbonBarSCADA.Dock = System.Windows.Forms.DockStyle.Top;
			this.radRibbonBarSCADA.Name = "radRibbonBarSCADA";
			this.radRibbonBarSCADA.RootElement.StretchVertically = true;
			// 
			// SCADASimulatorForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(480, 140);
			this.MaximizeBox = false;
			this.Name = "SCADASimulatorForm";
			this.panelTopLevelClientArea.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radRibbonBarSCADA)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
