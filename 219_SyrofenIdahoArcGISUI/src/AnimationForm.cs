/*
 * Hosts three results browsers as tabs along the bottom of a form. Each tab is filled by a proxy
 * control taken from the application's parent form UI model rather than created here.
 * InitializeComponent creates placeholder UserControls, and InitializeProxy then swaps in the
 * proxies before the pages receive them. Choosing a tab, either by the user or through a public
 * Select method, shows the page and calls OnProxyActivated on its proxy. The Selected handler maps
 * indexes 0 to 2 onto those methods.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.ArcGIS;
using Syrofen.Idaho.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
	public class AnimationForm : Form
	{
		private TabControl tabControlMain;
		private TabPage tabPageAnimation;
      private UserControl userControlAnimation;
      private UserControl userControlFireFlowNavigation;
      private TabPage tabPageFireFlowNavigation;
      private UserControl userControlFlushingResultsNavigator;
      private TabPage tabPageFlushingResultsNavigator;
      private System.ComponentModel.Container components = null;

		public AnimationForm()
		{
			InitializeComponent();
		}

      public void SelectAnimationTab()
      {
         tabControlMain.SelectedTab = tabPageAnimation;
         // The page's control must be a SyrofenDockingUserControlProxy; with any other type the as
         // cast gives null and the next call throws.
         SyrofenDockingUserControlProxy dockControl = userControlAnimation as SyrofenDockingUserControlProxy;
         dockControl.OnProxyActivated();
      }

      public void SelectFireFlowNavTab()
      {
         tabControlMain.SelectedTab = tabPageFireFlowNavigation;
         SyrofenDockingUserControlProxy dockControl = userControlFireFlowNavigation as SyrofenDockingUserControlProxy;
         dockControl.OnProxyActivated();
      }

      public void SelectFlushingResultsNavTab()
      {
         tabControlMain.SelectedTab = tabPageFlushingResultsNavigator;
         SyrofenDockingUserControlProxy dockControl = userControlFlushingResultsNavigator as SyrofenDockingUserControlProxy;
         dockControl.OnProxyActivated();
      }

      private void tabControlMain_Selected(object sender, TabControlEventArgs e)
      {
         // Indexes follow the order the pages are added in InitializeComponent, so a new page
         // needs both a case here and its own Select method.
         switch (tabControlMain.SelectedIndex)
         {
            case 0:
               SelectAnimationTab();
               break;
            case 1:
               SelectFireFlowNavTab();
               break;
            case 2:
               SelectFlushingResultsNavTab();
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
			base.Dispose( disposing );
		}

      /// <summary>
      /// Must run after the placeholder controls are created and before they are added to the
      /// pages, because it replaces the fields those additions read. The parent form UI model must
      /// be a WaterGEMSParentFormUIModel.
      /// </summary>
      private void InitializeProxy()
      {
         IApplicationManager appMgr = ApplicationManagerBase.GetInstance();
         IParentFormSurrogate parentFormSurrogate = appMgr.ParentFormSurrogate;
         WaterGEMSParentFormUIModel parentForm = parentFormSurrogate.ParentFormUIModel as WaterGEMSParentFormUIModel;

         userControlAnimation = parentForm.EPSResultsBrowserProxy;
         userControlFireFlowNavigation = parentForm.FireFlowNavigatorProxy;
         userControlFlushingResultsNavigator = parentForm.FlushingNavigatorProxy;
      }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControlMain = new System.Windows.Forms.TabControl();
			this.tabPageAnimation = new System.Windows.Forms.TabPage();
         this.userControlAnimation = new System.Windows.Forms.UserControl();
         this.tabPageFireFlowNavigation = new System.Windows.Forms.TabPage();
         this.userControlFireFlowNavigation = new System.Windows.Forms.UserControl();
         this.tabPageFlushingResultsNavigator = new System.Windows.Forms.TabPage();
         this.userControlFlushingResultsNavigator = new System.Windows.Forms.UserControl();
         this.tabControlMain.SuspendLayout();
         this.tabPageAnimation.SuspendLayout();
         this.tabPageFireFlowNavigation.SuspendLayout();
         this.tabPageFlushingResultsNavigator.SuspendLayout();
         this.SuspendLayout();
         this.InitializeProxy();
			// 
			// tabControlMain
			// 
			this.tabControlMain.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tabControlMain.Controls.Add(this.tabPageAnimation);
			this.tabControlMain.Controls.Add(this.tabPageFireFlowNavigation);
         this.tabControlMain.Controls.Add(this.tabPageFlushingResultsNavigator);
			this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlMain.Location = new System.Drawing.Point(0, 0);
			this.tabControlMain.Name = "tabControlMain";
			this.tabControlMain.SelectedIndex = 0;
         this.tabControlMain.Size = new System.Drawing.Size(292, 266);
			this.tabControlMain.TabIndex = 0;
			this.tabControlMain.Selected += new System.Windows.Forms.TabControlEventHandler( this.tabControlMain_Selected );
			// 
			// tabPageAnimation
			// 
         this.tabPageAnimation.Controls.Add(this.userControlAnimation);
			this.tabPageAnimation.Location = new System.Drawing.Point(4, 4);
			this.tabPageAnimation.Name = "tabPageAnimation";
         this.tabPageAnimation.Size = new System.Drawing.Size(284, 240);
			this.tabPageAnimation.TabIndex = 0;
         this.tabPageAnimation.Text = "Time Browser";
         this.tabPageFireFlowNavigation.Controls.Add(this.userControlFireFlowNavigation);
         this.tabPageFireFlowNavigation.Location = new System.Drawing.Point(4, 4);
         this.tabPageFireFlowNavigation.Name = "tabPageFireFlowNavigation";
         this.tabPageFireFlowNavigation.Size = new System.Drawing.Size(284, 240);
         this.tabPageFireFlowNavigation.TabIndex = 1;
         this.tabPageFireFlowNavigation.Text = "Fire Flow Results Browser";
         this.tabPageFlushingResultsNavigator.Controls.Add(this.userControlFlushingResultsNavigator);
         this.tabPageFlushingResultsNavigator.Location = new System.Drawing.Point(4, 4);
         this.tabPageFlushingResultsNavigator.Name = "tabPageFlushingResultsNavigator";
         this.tabPageFlushingResultsNavigator.Size = new System.Drawing.Size(284, 240);
         this.tabPageFlushingResultsNavigator.TabIndex = 2;
         this.tabPageFlushingResultsNavigator.Text = "Flushing Results Navigator";
			// 
			// userControlAnimation
			// 
			this.userControlAnimation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControlAnimation.Location = new System.Drawing.Point(0, 0);
			this.userControlAnimation.Name = "userControlAnimation";
         this.userControlAnimation.Size = new System.Drawing.Size(284, 240);
			this.userControlAnimation.TabIndex = 0;
         this.userControlFireFlowNavigation.Dock = System.Windows.Forms.DockStyle.Fill;
         this.userControlFireFlowNavigation.Location = new System.Drawing.Point(0, 0);
         this.userControlFireFlowNavigation.Name = "userControlFireFlowNavigation";
         this.userControlFireFlowNavigation.Size = new System.Drawing.Size(284, 240);
         this.userControlFireFlowNavigation.TabIndex = 1;
         this.userControlFlushingResultsNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
         this.userControlFlushingResultsNavigator.Location = new System.Drawing.Point(0, 0);
         this.userControlFlushingResultsNavigator.Name = "userControlFlushingResultsNavigator";
         this.userControlFlushingResultsNavigator.Size = new System.Drawing.Size(284, 240);
         this.userControlFlushingResultsNavigator.TabIndex = 2;
			// 
			// AnimationForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.tabControlMain);
			this.Name = "AnimationForm";
         this.Text = "Results Navigator";
			this.tabControlMain.ResumeLayout(false);
			this.tabPageAnimation.ResumeLayout(false);
         this.tabPageFireFlowNavigation.ResumeLayout(false);
         this.tabPageFlushingResultsNavigator.ResumeLayout(false);
         this.ResumeLayout(false);

		}
		#endregion
	}
}
