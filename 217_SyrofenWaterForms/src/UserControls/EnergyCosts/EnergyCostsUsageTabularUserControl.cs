/*
 * Shows energy-cost usage tables in tabs, with one grid each for pumps, variable speed pump
 * batteries and turbines. Loading builds a list that pairs each element type the scenario's
 * metadata supports with its grid and table editor model, resets those editor models, and then
 * runs the base load. Refreshing redraws every grid in that list, so LoadUserControl must run
 * before RefreshUserControl. The turbine tab is removed when turbines are unsupported; the other
 * tabs are always left in place.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Water.Forms.Application.Analysis.EnergyCosts;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.UserControls.EnergyCosts
{
    public class EnergyCostsUsageTabularUserControl : Framework.Windows.Forms.Components.SyrofenUserControl
    {
        /// <summary>
        /// Filled by InitializeControlDataMap on each load. It holds one entry per supported
        /// element type, in the order the metadata lists them, and stays null until the first load.
        /// </summary>
        private List<EnergyCostsUserControlData> _ControlDataMap;

        #region EnergyCostsUsageTabularUserControl

        /// <summary>
        /// Constructor
        /// </summary>
        public EnergyCostsUsageTabularUserControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Dropping is always refused: the getter returns false and the setter ignores the value it
        /// is given.
        /// </summary>
        public override bool AllowDrop
        {
            get { return false; }

            set { base.AllowDrop = false; }
        }

        /// <summary>
        /// Write-only; it forwards the value to the control model, which it reaches by casting
        /// UserControlModel, so a model of that type must already be set.
        /// </summary>
        public int ScenarioId
        {
            set { EnergyCostsScenarioTabularUserControlModel.ScenarioId = value; }
        }

        #endregion Methods

        #region SyrofenUserControl Members

        /// <summary>
        /// The model is cast with as, and InitializeControlDataMap reads from it directly, so a
        /// model of any other type fails here. The editor models are reset before the base load
        /// runs.
        /// </summary>
        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            InitializeControlDataMap(amodelUserControl as EnergyCostsScenarioTabularUserControlModel);

            _ControlDataMap.ForEach(data => data.ResetFlexGridEditorModel());

            base.LoadUserControl(amodelUserControl);

            // Only the turbine tab is removed this way. Because removal happens on every load, the
            // tab stays gone even after a later load where turbines are supported.
            if (!EnergyCostsScenarioTabularUserControlModel.EnergyCostMetaData.isSupported(DomainElementType.TurbineElementManager))
            {
                tabControlScenarioEnergyCosts.TabPages.Remove(tabPageTurbine);
            }
        }

        public override void RefreshUserControl()
        {
            // Refreshes only the grids of supported element types; grids left out of the list keep
            // their old contents.
            _ControlDataMap.ForEach(data => data.FlexGridControl.FullRefresh());
        }

        #endregion SyrofenUserControl Members

        #region Clean up

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Clean up

        #region Inherited Methods

        /// <summary>
        /// Replaces the designer's fixed tab titles with localized text before the base class sets
        /// up its own text.
        /// </summary>
        protected override void InitializeText()
        {
            tabPagePump.Text = TextManager.Current["tabPageLabelPump"];
            tabPageVSPB.Text = TextManager.Current["tabPageLabelVSPB"];
            tabPageTurbine.Text = TextManager.Current["tabPageLabelTurbine"];

            base.InitializeText();
        }

        protected override void InitializeVisually()
        {
            base.InitializeVisually();
        }

        #endregion Inherited Methods

        #region Properties

        public EnergyCostsScenarioTabularUserControlModel EnergyCostsScenarioTabularUserControlModel
        {
            get { return (EnergyCostsScenarioTabularUserControlModel)UserControlModel; }
        }

        public EnergyCostsScenarioSummaryResultsTableEditorModel EnergyCostsScenarioSummaryTableEditorModel
        {
            get { return EnergyCostsScenarioTabularUserControlModel.EnergyCostsScenarioSummaryTableEditorModel; }
        }

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Rebuilds the list on each call. Element types other than pump, VSPB and turbine are
        /// skipped, and a type listed twice adds two entries that share one grid.
        /// </summary>
        private void InitializeControlDataMap(EnergyCostsScenarioTabularUserControlModel controlModel)
        {
            DomainElementType[] domainElementTypes = controlModel.EnergyCostMetaData.GetSupportDomainElementTypes();
            _ControlDataMap = new List<EnergyCostsUserControlData>(domainElementTypes.Length);
            foreach (DomainElementType domainElementType in domainElementTypes)
            {
                switch (domainElementType)
                {
                    case DomainElementType.PumpElementManager:
                        _ControlDataMap.Add(new EnergyCostsUserControlData(domainElementType, flexGridControlPump, controlModel.EnergyCostsPumpUsageTableEditorModel));
                        break;

                    case DomainElementType.VariableSpeedPumpBatteryElementManager:
                        _ControlDataMap.Add(new EnergyCostsUserControlData(domainElementType, flexGridControlVSPB, controlModel.EnergyCostsVspbUsageTableEditorModel));
                        break;

                    case DomainElementType.TurbineElementManager:
                        _ControlDataMap.Add(new EnergyCostsUserControlData(domainElementType, flexGridControlTurbine, controlModel.EnergyCostsTurbineUsageTableEditorModel));
                        break;
                }
            }
        }

        #endregion Private Methods

        #region Component Designer generated code

        /// <summary>
        /// Designer fields; each tab page hosts one grid filling the whole page.
        /// </summary>
        private TabControl tabControlScenarioEnergyCosts;
        private TabPage tabPagePump;
        private FlexGridControl flexGridControlPump;
        private TabPage tabPageVSPB;
        private FlexGridControl flexGridControlVSPB;
        private TabPage tabPageTurbine;
        private FlexGridControl flexGridControlTurbine;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private Container components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void InitializeComponent()
        {
            this.tabControlScenarioEnergyCosts = new System.Windows.Forms.TabControl();
            this.tabPagePump = new System.Windows.Forms.TabPage();
            this.flexGridControlPump = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPageVSPB = new System.Windows.Forms.TabPage();
            this.flexGridControlVSPB = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPageTurbine = new System.Windows.Forms.TabPage();
            this.flexGridControlTurbine = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabControlScenarioEnergyCosts.SuspendLayout();
            this.tabPagePump.SuspendLayout();
            this.tabPageVSPB.SuspendLayout();
            this.tabPageTurbine.SuspendLayout();
            this.SuspendLayout();
            //
            // tabControlScenarioEnergyCosts
            //
            this.tabControlScenarioEnergyCosts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlScenarioEnergyCosts.Controls.Add(this.tabPagePump);
            this.tabControlScenarioEnergyCosts.Controls.Add(this.tabPageVSPB);
            this.tabControlScenarioEnergyCosts.Controls.Add(this.tabPageTurbine);
            this.tabControlScenarioEnergyCosts.Location = new System.Drawing.Point(0, 0);
            this.tabControlScenarioEnergyCosts.Name = "tabControlScenarioEnergyCosts";
            this.tabControlScenarioEnergyCosts.SelectedIndex = 0;
            this.tabControlScenarioEnergyCosts.Size = new System.Drawing.Size(440, 296);
            this.tabControlScenarioEnergyCosts.TabIndex = 1;
            //
            // tabPagePump
            //
            this.tabPagePump.Controls.Add(this.flexGridControlPump);
            this.tabPagePump.Location = new System.Drawing.Point(4, 22);
            this.tabPagePump.Name = "tabPagePump";
            this.tabPagePump.Size = new System.Drawing.Size(432, 270);
            this.tabPagePump.TabIndex = 0;
            this.tabPagePump.Text = "Pump";
            //
            // flexGridControlPump
            //
            this.flexGridControlPump.AllowGlobalEdit = true;
            this.flexGridControlPump.AllowQueryBasedFiltering = false;
            this.flexGridControlPump.ApplicationModel = null;
            this.flexGridControlPump.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlPump.CausesValidation = false;
            this.flexGridControlPump.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlPump.IsDockingWindow = false;
            this.flexGridControlPump.Location = new System.Drawing.Point(0, 0);
            this.flexGridControlPump.Name = "flexGridControlPump";
            this.flexGridControlPump.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlPump.RefreshAfterGlobalEdit = false;
            this.flexGridControlPump.Size = new System.Drawing.Size(432, 270);
            this.flexGridControlPump.SupportsColumnTooltips = false;
            this.flexGridControlPump.TabIndex = 0;
            this.flexGridControlPump.TableModel = null;
            //
            // tabPageVSPB
            //
            this.tabPageVSPB.Controls.Add(this.flexGridControlVSPB);
            this.tabPageVSPB.Location = new System.Drawing.Point(4, 22);
            this.tabPageVSPB.Name = "tabPageVSPB";
            this.tabPageVSPB.Size = new System.Drawing.Size(432, 270);
            this.tabPageVSPB.TabIndex = 3;
            this.tabPageVSPB.Text = "Variable Speed Pump Batteries";
            this.tabPageVSPB.Visible = false;
            //
            // flexGridControlVSPB
            //
            this.flexGridControlVSPB.AllowGlobalEdit = true;
            this.flexGridControlVSPB.AllowQueryBasedFiltering = false;
            this.flexGridControlVSPB.ApplicationModel = null;
            this.flexGridControlVSPB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlVSPB.CausesValidation = false;
            this.flexGridControlVSPB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlVSPB.IsDockingWindow = false;
            this.flexGridControlVSPB.Location = new System.Drawing.Point(0, 0);
            this.flexGridControlVSPB.Name = "flexGridControlVSPB";
            this.flexGridControlVSPB.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlVSPB.RefreshAfterGlobalEdit = false;
            this.flexGridControlVSPB.Size = new System.Drawing.Size(432, 270);
            this.flexGridControlVSPB.SupportsColumnTooltips = false;
            this.flexGridControlVSPB.TabIndex = 1;
            this.flexGridControlVSPB.TableModel = null;
            //
            // tabPageTurbine
            //
            this.tabPageTurbine.Controls.Add(this.flexGridControlTurbine);
            this.tabPageTurbine.Location = new System.Drawing.Point(4, 22);
            this.tabPageTurbine.Name = "tabPageTurbine";
            this.tabPageTurbine.Size = new System.Drawing.Size(432, 270);
            this.tabPageTurbine.TabIndex = 4;
            this.tabPageTurbine.Text = "Turbine";
            //
            // flexGridControlTurbine
            //
            this.flexGridControlTurbine.AllowGlobalEdit = true;
            this.flexGridControlTurbine.AllowQueryBasedFiltering = false;
            this.flexGridControlTurbine.ApplicationModel = null;
            this.flexGridControlTurbine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlTurbine.CausesValidation = false;
            this.flexGridControlTurbine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlTurbine.IsDockingWindow = false;
            this.flexGridControlTurbine.Location = new System.Drawing.Point(0, 0);
            this.flexGridControlTurbine.Name = "flexGridControlTurbine";
            this.flexGridControlTurbine.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlTurbine.RefreshAfterGlobalEdit = false;
            this.flexGridControlTurbine.Size = new System.Drawing.Size(432, 270);
            this.flexGridControlTurbine.SupportsColumnTooltips = false;
            this.flexGridControlTurbine.TabIndex = 1;
            this.flexGridControlTurbine.TableModel = null;
            //
            // EnergyCostsUsageTabularUserControl
            //
            this.Controls.Add(this.tabControlScenarioEnergyCosts);
            this.Name = "EnergyCostsUsageTabularUserControl";
            this.Size = new System.Drawing.Size(440, 296);
            this.tabControlScenarioEnergyCosts.ResumeLayout(false);
            this.tabPagePump.ResumeLayout(false);
            this.tabPageVSPB.ResumeLayout(false);
            this.tabPageTurbine.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
