/*
 * Wraps an RSS reader control that fills the docking area. Binding initialization sets static
 * Utilities settings: the license, a provider for the default feed list, and the user and common
 * settings paths, each ending in a backslash. It then sets the feed tool's version, initializes
 * the reader and marks the control initialized. RefreshControls uses that flag in place of its
 * argument, so the base stays disabled until bindings are done. The project event overrides only
 * call the base.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using TD.SandDock;

using Syrofen.RSS;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Components;
using Syrofen.Support.User;

#endregion

namespace Syrofen.Drawing.Control.Components
{
	/// <summary>
	/// User interface wrapper for RssReader.
	/// </summary>
	public class RssReaderDockingControl : SyrofenDockingUserControl
	{
        #region Private Members

        /// <summary>
        /// Created in InitializeComponent, which the constructor calls, so it exists before
        /// InitializeBindings uses it.
        /// </summary>
        RssReaderUserControl rssReaderControl;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructors

		public RssReaderDockingControl()
		{
			// This call is required by the Windows.Forms Designer.
            InitializeComponent();
		}
        #endregion

        #region Public Members

		public override bool SupportsActiveSelectionChanged
		{
			get
			{
				return( false );
			}
		}
        #endregion

        #region Protected Members

        protected override void InitializeBindings()
		{
            // These static settings are all assigned before Initialize is called on the reader.
            Utilities.License = RssReaderDockingControlModel.License;
            // Assigns the method itself, so a new default list is built each time the delegate is
            // invoked.
            Utilities.DefaultSubscribedFeeds = GetDefaultSubscription;
            Utilities.SetPaths( 
                UserControlModel.ApplicationDescription.LocalUserSettingsDirectory + "\\", 
                UserControlModel.ApplicationDescription.CommonApplicationSettingsDirectory + "\\" );

			// This direct cast throws InvalidCastException for a model of another type, whereas
			// the RssReaderDockingControlModel property returns null.
			RssFeedTool.SystemVersion = ((RssReaderDockingControlModel)UserControlModel).GetVersionNumber();

			rssReaderControl.Initialize();

			IsInitialized = true;
		}

		protected override void HandleProjectEventChannel_ProjectOpened( object sender, ProjectEventArgs e )
		{
			base.HandleProjectEventChannel_ProjectOpened( sender, e );
		}

		protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
		{
			base.HandleProjectEventChannel_ProjectChanged(sender, e);
		}

		protected override void HandleProjectEventChannel_ProjectClosed( object sender, ProjectEventArgs e )
		{
			base.HandleProjectEventChannel_ProjectClosed(sender, e);
		}
        #endregion

        #region Private Members
		
		/// <summary>
		/// Returns a new list holding a single rss outline with language "en" and an empty
		/// BuddiName.
		/// </summary>
		private List<Outline> GetDefaultSubscription()
		{
			List<Outline> outlineList = new List<Outline>();
			Outline o = new Outline();
			o.Text = "Hydraulics and Hydrology";
			o.Language = "en";
			o.BuddiName = "";
			o.XmlUrl = "http://feeds.example/products/hydraulics___hydrology/rss.aspx";
			o.Type = "rss";
			outlineList.Add(o);

			return outlineList;
		}

		RssReaderDockingControlModel RssReaderDockingControlModel
		{
			get 
			{
				return DockingUserControlModel as RssReaderDockingControlModel;
			}
		}

		bool IsInitialized
		{
			get;
			set;
		}
        #endregion
		
		/// <summary>
		/// Ignores the enabled argument and uses IsInitialized instead: false before
		/// InitializeBindings completes and true after it.
		/// </summary>
		protected override void RefreshControls( bool enabled )
		{
			base.RefreshControls( IsInitialized );
		}

		#region Component Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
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
			this.rssReaderControl = new RssReaderUserControl();
			this.SuspendLayout();
			// 
			// rssReaderControl
			// 
			this.rssReaderControl.BackColor = System.Drawing.SystemColors.Window;
			this.rssReaderControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rssReaderControl.Location = new System.Drawing.Point(0, 0);
			this.rssReaderControl.Name = "rssReaderControl";
			this.rssReaderControl.Size = new System.Drawing.Size(351, 409);
			this.rssReaderControl.TabIndex = 1;

			// 
			// RssReaderDockingControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.rssReaderControl);
			this.Name = "RssReaderDockingControl";
			this.Size = new System.Drawing.Size(351, 409);
			this.ResumeLayout(false);
		}
						
		#endregion

	}
}
