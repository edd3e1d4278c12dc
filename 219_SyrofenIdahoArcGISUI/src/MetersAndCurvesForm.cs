/*
 * Shows four meter and curve views as bottom-aligned tabs, each page filled by a proxy control
 * taken from the application's parent form UI model. InitializeComponent builds placeholder
 * UserControls and immediately has InitializeProxy replace them, so the pages end up holding the
 * proxies. Choosing a tab, by the user or through a Select method, brings its page forward and
 * calls OnProxyActivated on that page's proxy. The Selected handler turns indexes 0 to 3 into
 * those calls.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.ArcGIS;
using Syrofen.Idaho.Application;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
	public class MetersAndCurvesForm : Form
	{
		private TabControl tabControlMain;
		private TabPage tabPageTotalizingFlowMeters;
		private TabPage tabPageHydrantFlowCurves;
		private TabPage tabPageSystemHeadCurves;
		private TabPage tabPageCombinationPumpCurves;
      private UserControl userControlTotalizingFlowMeters;
      private UserControl userControlHydrantFlowCurves;
      private UserControl userControlSystemHeadCurves;
      private UserControl userControlCombinationPumpCurves;
      private System.ComponentModel.Container components = null;

      public MetersAndCurvesForm()
		{
			InitializeComponent();
		}

      public void SelectTotalizingFlowMetersTab()
      {
         tabControlMain.SelectedTab = tabPageTotalizingFlowMeters;
         // Requires the proxy to be a SyrofenDockingUserControlProxy; otherwise the as cast gives
         // null and OnProxyActivated throws.
         SyrofenDockingUserControlProxy dockControl = userControlTotalizingFlowMeters as SyrofenDockingUserControlProxy;
         dockControl.OnProxyActivated();
      }

      public void SelectHydrantFlowCurvesTab()
      {
         tabControlMain.SelectedTab = tabPageHydrantFlowCurves;
         SyrofenDockingUserControlProxy dockControl = userControlHydrantFlowCurves as SyrofenDockingUserControlProxy;
         dockControl.OnProxyActivated();
      }

      public void SelectSystemHeadCurvesTab()
      {
         tabControlMain.SelectedTab = tabPageSystemHeadCurves;
         SyrofenDockingUserControlProxy dockControl = userControlSystemHeadCurves as SyrofenDockingUserControlProxy;
         dockControl.OnProxyActivated();
      }

      public void SelectCombinationPumpCurvesTab()
      {
         tabControlMain.SelectedTab = tabPageCombinationPumpCurves;
         SyrofenDockingUserControlProxy dockControl = userControlCombinationPumpCurves as SyrofenDockingUserControlProxy;
         dockControl.OnProxyActivated();
      }

      private void tabControlMain_Selected(object sender, TabControlEventArgs e)
      {
         // Cases match the order pages are added to tabControlMain, so reordering the pages means
         // reordering these cases too; indexes outside 0 to 3 do nothing.
         switch (tabControlMain.SelectedIndex)
         {
            case 0:
               SelectTotalizingFlowMetersTab();
               break;
            case 1:
               SelectHydrantFlowCurvesTab();
               break;
            case 2:
               SelectSystemHeadCurvesTab();
               break;
            case 3:
               SelectCombinationPumpCurvesTab();
               break;
            default:
               break;
         }
      }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			// Disposing the form also disposes its child controls, including the proxies placed on
			// the pages, even though they come from the parent form UI model.
			base.Dispose( disposing );
		}

      /// <summary>
      /// Called from InitializeComponent between creating the placeholders and adding them to the
      /// pages; calling it later would leave the placeholders on screen. The parent form UI model
      /// must be a WaterGEMSParentFormUIModel.
      /// </summary>
      private void InitializeProxy()
      {
         IApplicationManager appMgr = ApplicationManagerBase.GetInstance();
         IParentFormSurrogate parentFormSurrogate = appMgr.ParentFormSurrogate;
         WaterGEMSParentFormUIModel parentForm = parentFormSurrogate.ParentFormUIModel as WaterGEMSParentFormUIModel;

         userControlTotalizingFlowMeters = parentForm.TotalizingFlowMeterProxy;
         userControlHydrantFlowCurves = parentForm.HydrantFlowCurveProxy;
         userControlSystemHeadCurves = parentForm.SystemHeadCurveProxy;
         userControlCombinationPumpCurves = parentForm.CombinationPumpCurveProxy;
      }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControlMain = new System.Windows.Forms.TabControl();
			this.tabPageTotalizingFlowMeters = new System.Windows.Forms.TabPage();
			this.tabPageHydrantFlowCurves = new System.Windows.Forms.TabPage();
			this.tabPageSystemHeadCurves = new System.Windows.Forms.TabPage();
			this.tabPageCombinationPumpCurves = new System.Windows.Forms.TabPage();
         this.userControlTotalizingFlowMeters = new System.Windows.Forms.UserControl();
         this.userControlHydrantFlowCurves = new System.Windows.Forms.UserControl();
         this.userControlSystemHeadCurves = new System.Windows.Forms.UserControl();
         this.userControlCombinationPumpCurves = new System.Windows.Forms.UserControl();
         this.tabControlMain.SuspendLayout();
         this.tabPageTotalizingFlowMeters.SuspendLayout();
         this.tabPageHydrantFlowCurves.SuspendLayout();
         this.tabPageSystemHeadCurves.SuspendLayout();
         this.tabPageCombinationPumpCurves.SuspendLayout();
         this.SuspendLayout();
         this.InitializeProxy();
			// 
			// tabControlMain
			// 
			this.tabControlMain.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tabControlMain.Controls.Add(this.tabPageTotalizingFlowMeters);
			this.tabControlMain.Controls.Add(this.tabPageHydrantFlowCurves);
			this.tabControlMain.Controls.Add(this.tabPageSystemHeadCurves);
			this.tabControlMain.Controls.Add(this.tabPageCombinationPumpCurves);
			this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlMain.Location = new System.Drawing.Point(0, 0);
			this.tabControlMain.Name = "tabControlMain";
			this.tabControlMain.SelectedIndex = 0;
         this.tabControlMain.Size = new System.Drawing.Size(292, 266);
			this.tabControlMain.TabIndex = 0;
			this.tabControlMain.Selected += new System.Windows.Forms.TabControlEventHandler( this.tabControlMain_Selected );
			// 
			// tabPageTotalizingFlowMeters
			// 
         this.tabPageTotalizingFlowMeters.Controls.Add(this.userControlTotalizingFlowMeters);
			this.tabPageTotalizingFlowMeters.Location = new System.Drawing.Point(4, 4);
			this.tabPageTotalizingFlowMeters.Name = "tabPageTotalizingFlowMeters";
         this.tabPageTotalizingFlowMeters.Size = new System.Drawing.Size(284, 240);
			this.tabPageTotalizingFlowMeters.TabIndex = 0;
			this.tabPageTotalizingFlowMeters.Text = "Totalizing Flow Meters";
         this.tabPageHydrantFlowCurves.Controls.Add(this.userControlHydrantFlowCurves);
			this.tabPageHydrantFlowCurves.Location = new System.Drawing.Point(4, 4);
			this.tabPageHydrantFlowCurves.Name = "tabPageHydrantFlowCurves";
         this.tabPageHydrantFlowCurves.Size = new System.Drawing.Size(284, 240);
			this.tabPageHydrantFlowCurves.TabIndex = 1;
			this.tabPageHydrantFlowCurves.Text = "Hydrant Flow Curves";
         this.tabPageSystemHeadCurves.Controls.Add(this.userControlSystemHeadCurves);
			this.tabPageSystemHeadCurves.Location = new System.Drawing.Point(4, 4);
			this.tabPageSystemHeadCurves.Name = "tabPageSystemHeadCurves";
         this.tabPageSystemHeadCurves.Size = new System.Drawing.Size(284, 240);
			this.tabPageSystemHeadCurves.TabIndex = 2;
			this.tabPageSystemHeadCurves.Text = "System Head Curves";
         this.tabPageCombinationPumpCurves.Controls.Add(this.userControlCombinationPumpCurves);
			this.tabPageCombinationPumpCurves.Location = new System.Drawing.Point(4, 4);
			this.tabPageCombinationPumpCurves.Name = "tabPageCombinationPumpCurves";
         this.tabPageCombinationPumpCurves.Size = new System.Drawing.Size(284, 240);
			this.tabPageCombinationPumpCurves.TabIndex = 3;
			this.tabPageCombinationPumpCurves.Text = "Combination Pump Curves";
         // 
         // userControlTotalizingFlowMeters
         // 
         this.userControlTotalizingFlowMeters.Dock = System.Windows.Forms.DockStyle.Fill;
         this.userControlTotalizingFlowMeters.Location = new System.Drawing.Point(0, 0);
         this.userControlTotalizingFlowMeters.Name = "userControlTotalizingFlowMeters";
         this.userControlTotalizingFlowMeters.Size = new System.Drawing.Size(284, 240);
         this.userControlTotalizingFlowMeters.TabIndex = 0;
         // 
         // userControlHydrantFlowCurves
         // 
         this.userControlHydrantFlowCurves.Dock = System.Windows.Forms.DockStyle.Fill;
         this.userControlHydrantFlowCurves.Location = new System.Drawing.Point(0, 0);
         this.userControlHydrantFlowCurves.Name = "userControlHydrantFlowCurves";
         this.userControlHydrantFlowCurves.Size = new System.Drawing.Size(284, 240);
         this.userControlHydrantFlowCurves.TabIndex = 0;
         // 
         // userControlSystemHeadCurves
         // 
         this.userControlSystemHeadCurves.Dock = System.Windows.Forms.DockStyle.Fill;
         this.userControlSystemHeadCurves.Location = new System.Drawing.Point(0, 0);
         this.userControlSystemHeadCurves.Name = "userControlSystemHeadCurves";
         this.userControlSystemHeadCurves.Size = new System.Drawing.Size(284, 240);
         this.userControlSystemHeadCurves.TabIndex = 0;
         // 
         // userControlCombinationPumpCurves
         // 
         this.userControlCombinationPumpCurves.Dock = System.Windows.Forms.DockStyle.Fill;
         this.userControlCombinationPumpCurves.Location = new System.Drawing.Point(0, 0);
         this.userControlCombinationPumpCurves.Name = "userControlCombinationPumpCurves";
         this.userControlCombinationPumpCurves.Size = new System.Drawing.Size(284, 240);
         this.userControlCombinationPumpCurves.TabIndex = 0;
			// 
			// MetersAndCurvesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.tabControlMain);
			this.Name = "MetersAndCurvesForm";
         this.Text = "Meters and Curves";
			this.tabControlMain.ResumeLayout(false);
			this.tabPageTotalizingFlowMeters.ResumeLayout(false);
			this.tabPageHydrantFlowCurves.ResumeLayout(false);
			this.tabPageSystemHeadCurves.ResumeLayout(false);
			this.tabPageCombinationPumpCurves.ResumeLayout(false);
         this.ResumeLayout(false);

		}
		#endregion
	}
}
