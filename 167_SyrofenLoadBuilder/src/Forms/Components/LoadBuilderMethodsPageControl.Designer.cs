using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.LoadBuilder.Forms.Components
{
	/// <summary>
	/// Summary description for LoadBuilderMethodsPageControl.
	/// </summary>
	public class LoadBuilderMethodsPageControl : LoadBuilderPageControlBase
	{
		protected System.Windows.Forms.GroupBox groupBoxLoadMethods;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.ListView listViewLoadBuildTypes;
		protected System.Windows.Forms.ImageList imageListLoadBuildTypes;
		protected System.Windows.Forms.RadioButton radioButtonOption1;
		protected System.Windows.Forms.RadioButton radioButtonOption2;
		protected System.Windows.Forms.RadioButton radioButtonOption3;
		private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderUserControlExternalData;
		private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderUserControlInternalData;

		bool m_boolMethodAdded;
		LoadBuilderMethods m_methodsLastSelected;
		IList<LoadBuilderData> m_internalData;
		IList<RadioButton> m_internalControls;

		public LoadBuilderMethodsPageControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeVisually();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadBuilderMethodsPageControl));
			this.groupBoxLoadMethods = new System.Windows.Forms.GroupBox();
			this.groupHeaderUserControlInternalData = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
			this.groupHeaderUserControlExternalData = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
			this.radioButtonOption3 = new System.Windows.Forms.RadioButton();
			this.radioButtonOption2 = new System.Windows.Forms.RadioButton();
			this.radioButtonOption1 = new System.Windows.Forms.RadioButton();
			this.listViewLoadBuildTypes = new System.Windows.Forms.ListView();
			this.imageListLoadBuildTypes = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
			this.groupBoxLoadMethods.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelNotVisible
			// 
			resources.ApplyResources(this.labelNotVisible, "labelNotVisible");
			// 
			// groupBoxLoadMethods
			// 
			this.groupBoxLoadMethods.Controls.Add(this.groupHeaderUserControlInternalData);
			this.groupBoxLoadMethods.Controls.Add(this.groupHeaderUserControlExternalData);
			for (int index = 0; index < InternalDataControls.Count; index++)
				this.groupBoxLoadMethods.Controls.Add(InternalDataControls[index]);
			this.groupBoxLoadMethods.Controls.Add(this.radioButtonOption3);
			this.groupBoxLoadMethods.Controls.Add(this.radioButtonOption2);
			this.groupBoxLoadMethods.Controls.Add(this.radioButtonOption1);
			this.groupBoxLoadMethods.Controls.Add(this.listViewLoadBuildTypes);
			this.groupBoxLoadMethods.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBoxLoadMethods, "groupBoxLoadMethods");
			this.groupBoxLoadMethods.Name = "groupBoxLoadMethods";
			this.groupBoxLoadMethods.TabStop = false;
			// 
			// groupHeaderUserControlInternalData
			// 
			this.groupHeaderUserControlInternalData.GroupLabel = "<group label>";
			resources.ApplyResources(this.groupHeaderUserControlInternalData, "groupHeaderUserControlInternalData");
			this.groupHeaderUserControlInternalData.Name = "groupHeaderUserControlInternalData";
			// 
			// groupHeaderUserControlExternalData
			// 
			this.groupHeaderUserControlExternalData.GroupLabel = "<group label>";
			resources.ApplyResources(this.groupHeaderUserControlExternalData, "groupHeaderUserControlExternalData");
			this.groupHeaderUserControlExternalData.Name = "groupHeaderUserControlExternalData";
			// 
			// radioButtonOption3
			// 
			resources.ApplyResources(this.radioButtonOption3, "radioButtonOption3");
			this.radioButtonOption3.Name = "radioButtonOption3";
			this.radioButtonOption3.CheckedChanged += new System.EventHandler(this.RefreshListView);
			// 
			// radioButtonOption2
			// 
			resources.ApplyResources(this.radioButtonOption2, "radioButtonOption2");
			this.radioButtonOption2.Name = "radioButtonOption2";
			this.radioButtonOption2.CheckedChanged += new System.EventHandler(this.RefreshListView);
			// 
			// radioButtonOption1
			// 
			resources.ApplyResources(this.radioButtonOption1, "radioButtonOption1");
			this.radioButtonOption1.Name = "radioButtonOption1";
			this.radioButtonOption1.CheckedChanged += new System.EventHandler(this.RefreshListView);
			// 
			// listViewLoadBuildTypes
			// 
			this.listViewLoadBuildTypes.HideSelection = false;
			resources.ApplyResources(this.listViewLoadBuildTypes, "listViewLoadBuildTypes");
			this.listViewLoadBuildTypes.MultiSelect = false;
			this.listViewLoadBuildTypes.Name = "listViewLoadBuildTypes";
			this.listViewLoadBuildTypes.UseCompatibleStateImageBehavior = false;
			this.listViewLoadBuildTypes.SelectedIndexChanged += new System.EventHandler(this.listViewLoadBuildTypes_SelectedIndexChanged);
			this.listViewLoadBuildTypes.DoubleClick += new System.EventHandler(this.listViewLoadBuildTypes_DoubleClick);
			// 
			// imageListLoadBuildTypes
			// 
			this.imageListLoadBuildTypes.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			resources.ApplyResources(this.imageListLoadBuildTypes, "imageListLoadBuildTypes");
			this.imageListLoadBuildTypes.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// LoadBuilderMethodsPageControl
			// 
			this.Controls.Add(this.groupBoxLoadMethods);
			this.Name = "LoadBuilderMethodsPageControl";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this.labelNotVisible, 0);
			this.Controls.SetChildIndex(this.groupBoxLoadMethods, 0);
			((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
			this.groupBoxLoadMethods.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		

		#region CanDeActivate Processing
		public override bool QueryDeactivate()
		{
			//Make sure a method is selected
			if (!radioButtonOption1.Checked && !radioButtonOption2.Checked && !radioButtonOption3.Checked && !IsInternalDataControlCheck())
			{
				MessageBoxLibrary.ShowWarning(TextManager.Current["LoadBuilder_NoMethod"], TextManager.Current["LoadBuilder_AppName"]);
				return false;
			}
			if (listViewLoadBuildTypes.SelectedIndices.Count == 0)
			{
				MessageBoxLibrary.ShowWarning(TextManager.Current["LoadBuilder_NoMethod"], TextManager.Current["LoadBuilder_AppName"]);
				return false;
			}
			//If a statistical method was added then remove it and readd it so the system
			//date is updated and the method data updated
			if (MethodAdded == false)
			{
				LoadBuilderMethods methodToUse = GetSelectedMethodToUse();
				((LoadBuilderManagerListViewModelBase)TableEditorModel).ActiveLoadBuilderMethodForNewRuns = methodToUse;
				TableEditorModel.AddNew();
				m_methodsLastSelected = methodToUse;
				MethodAdded = true;
			}
			else
			{
				LoadBuilderMethods methodToUse = GetSelectedMethodToUse();
				if (methodToUse != m_methodsLastSelected)
				{
					IList removeIndices = new ArrayList();
					removeIndices.Add(TableEditorModel.Position);
					TableEditorModel.RemoveIndices(removeIndices);

					((LoadBuilderManagerListViewModelBase)TableEditorModel).ActiveLoadBuilderMethodForNewRuns = methodToUse;
					TableEditorModel.AddNew();
					m_methodsLastSelected = methodToUse;
				}
			}

			return true;
		}
		#endregion
	
		#region WizardPageControl Helpers
		public override string HelpKeyword
		{
			get
			{
				return "33102";
			}
		}
		#endregion
	
		#region UI Initialization

		protected override void InitializeVisually()
		{
			base.InitializeVisually ();
			
			//Display internal data group?
			if (!this.HasInternalData)
				this.groupHeaderUserControlInternalData.Visible = false;
			
			//Images
			this.imageListLoadBuildTypes.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadtype1"]);
			this.imageListLoadBuildTypes.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadtype2"]);
			this.imageListLoadBuildTypes.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadtype3"]);
			this.imageListLoadBuildTypes.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadtype5"]);
			this.imageListLoadBuildTypes.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadtype6"]);
			this.imageListLoadBuildTypes.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadtype7"]);
			this.imageListLoadBuildTypes.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadtype8"]);
			this.imageListLoadBuildTypes.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadtype9"]);
			this.imageListLoadBuildTypes.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadtype10"]);
			this.imageListLoadBuildTypes.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadtype11"]);
			this.imageListLoadBuildTypes.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadtype12"]);
			this.imageListLoadBuildTypes.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadtype13"]);
			this.listViewLoadBuildTypes.LargeImageList = this.imageListLoadBuildTypes;
		}

		protected override void InitializeBindings()
		{
			//Create lists for each radio button's Tag
			ListViewItem itemMeterAggregation = new ListViewItem(new string[] { TextManager.Current[LoadBuilderFieldNames.BillingMeterAggregation] }, 0);
			ListViewItem itemEqualFlowDistribution = new ListViewItem(new string[] { TextManager.Current[LoadBuilderFieldNames.EqualFlowDistribution] }, 3);
			ListViewItem itemNearestNode = new ListViewItem(new string[] { TextManager.Current[LoadBuilderFieldNames.NearestNodeMethod] }, 1);
			ListViewItem itemProportionalDistributionArea = new ListViewItem(new string[] { TextManager.Current[LoadBuilderFieldNames.PropDistributionByArea] }, 4);
			
			ListViewItem itemLoadType = new ListViewItem(new string[] { TextManager.Current[LoadBuilderFieldNames.ProjectionByLandUse] }, 6);
			itemLoadType.Text = itemLoadType.Text.Replace("Demand", "Load");
			ListViewItem itemByPopulation = new ListViewItem(new string[] { TextManager.Current[LoadBuilderFieldNames.ProjectionByPopulation] }, 7);
			itemByPopulation.Text = itemByPopulation.Text.Replace("Demand", "Load"); 

			ListViewItem itemProportionalDistributionPopulation = new ListViewItem(new string[] { TextManager.Current[LoadBuilderFieldNames.PropDistributionByPopulation] }, 5);
			ListViewItem itemNearestPipe = new ListViewItem(new string[] { TextManager.Current[LoadBuilderFieldNames.NearestPipeMethod] }, 2);
			this.RadioButtonAllocation.Tag = new ListViewItem[] { itemMeterAggregation, itemNearestNode, itemNearestPipe };
			this.RadioButtonDistribution.Tag = new ListViewItem[] { itemEqualFlowDistribution, itemProportionalDistributionArea, itemProportionalDistributionPopulation };
			this.RadioButtonProjection.Tag = new ListViewItem[] { itemLoadType, itemByPopulation };
			
			//Set default radio button
			this.radioButtonOption1.Checked = true;

            //Select the ListViewItem so the associated help topic is shown.
			listViewLoadBuildTypes.Items[0].Selected = true;
		}

		protected override void InitializeText()
		{
			//Update group header control text
			this.groupHeaderUserControlExternalData.GroupLabel = TextManager.Current[LoadBuilderFieldNames.ExternalData];
			this.groupHeaderUserControlInternalData.GroupLabel = TextManager.Current[LoadBuilderFieldNames.InternalData];

			this.RadioButtonAllocation.Text = TextManager.Current[LoadBuilderFieldNames.Allocation];
			this.RadioButtonDistribution.Text = TextManager.Current[LoadBuilderFieldNames.Distribution];
			this.RadioButtonProjection.Text = TextManager.Current[LoadBuilderFieldNames.Projection];

			//Update the page's title text
			this.groupBoxLoadMethods.Text = TextManager.Current[LoadBuilderFieldNames.LoadDemandTypes];
		}


		/// <summary>
		/// Gets the <see cref="LoadBuilderMethods"/> based on the <see cref="RadioButton"/> and selected item in the <see cref="ListView"/>.
		/// </summary>
		protected virtual LoadBuilderMethods GetSelectedMethodToUse()
		{
			if (this.RadioButtonAllocation.Checked)
			{
				if (this.listViewLoadBuildTypes.SelectedIndices.Count == 1)
				{
					ListViewItem selectedItem = this.listViewLoadBuildTypes.Items[this.listViewLoadBuildTypes.SelectedIndices[0]] as ListViewItem;

					if (selectedItem.Tag is LoadBuilderMethods)
						return (LoadBuilderMethods)selectedItem.Tag;
					else
					{
						switch (this.listViewLoadBuildTypes.SelectedIndices[0])
						{
							case 0:
								return LoadBuilderMethods.BillingMeterAggregation;
							case 1:
								return LoadBuilderMethods.NearestNode;
							case 2:
								return LoadBuilderMethods.NearestPipe;
							case 3:
								return LoadBuilderMethods.FlowMonitoringDistribution;
							default:
								break;
						}
					}
				}
			}
			else if (this.RadioButtonDistribution.Checked)
			{
				if (this.listViewLoadBuildTypes.SelectedIndices.Count == 1)
				{
					ListViewItem selectedItem = this.listViewLoadBuildTypes.Items[this.listViewLoadBuildTypes.SelectedIndices[0]] as ListViewItem;

					if (selectedItem.Tag is LoadBuilderMethods)
						return (LoadBuilderMethods)selectedItem.Tag;
					else
					{
						switch (this.listViewLoadBuildTypes.SelectedIndices[0])
						{
							case 0:
								return LoadBuilderMethods.EqualFlowDistribution;
							case 1:
								return LoadBuilderMethods.ProportionalDistributionByArea;
							case 2:
								return LoadBuilderMethods.ProportionalDistributionByPopulation;
							case 3:
								return LoadBuilderMethods.UnitLine;
							default:
								break;
						}
					}
				}
			}
			else if (this.RadioButtonProjection.Checked)
			{
				if (this.listViewLoadBuildTypes.SelectedIndices.Count == 1)
				{
					ListViewItem selectedItem = this.listViewLoadBuildTypes.Items[this.listViewLoadBuildTypes.SelectedIndices[0]] as ListViewItem;

					if (selectedItem.Tag is LoadBuilderMethods)
						return (LoadBuilderMethods)selectedItem.Tag;
					else
					{
						switch (this.listViewLoadBuildTypes.SelectedIndices[0])
						{
							case 0:
								return LoadBuilderMethods.ProjectionByLandUse;
							case 1:
								return LoadBuilderMethods.ProjectionByPopulation;
							default:
								break;
						}
					}
				}
			}
			else if (this.IsInternalDataControlCheck() && this.listViewLoadBuildTypes.SelectedIndices.Count == 1)
			{
				ListViewItem selectedItem = this.listViewLoadBuildTypes.Items[this.listViewLoadBuildTypes.SelectedIndices[0]] as ListViewItem;

				if (selectedItem.Tag is LoadBuilderMethods)
					return (LoadBuilderMethods)selectedItem.Tag;
			}

			throw new InvalidOperationException("Invalid selected object.");
		}

		protected virtual IList<LoadBuilderData> GetInternalData()
		{
			return new List<LoadBuilderData>();
		}
		#endregion

		#region helper properties
		/// <summary>
		/// Gets whether <see cref="LoadBuilderMethodsPageControl"/> has internal data.
		/// </summary>
		protected bool HasInternalData
		{
			get { return (this.InternalDataControls.Count > 0); }
		}

		protected RadioButton RadioButtonAllocation
		{
			get { return this.radioButtonOption1;}
		}

		protected RadioButton RadioButtonDistribution
		{
			get { return this.radioButtonOption2; }
		}
		protected RadioButton RadioButtonProjection
		{
			get { return this.radioButtonOption3; }
		}

		protected IList<LoadBuilderData> InternalData
		{
			get
			{
				if (m_internalData == null)
					m_internalData = GetInternalData();

				return m_internalData;
			}
		}

		protected IList<RadioButton> InternalDataControls
		{
			get
			{
				if (m_internalControls == null)
					m_internalControls = GetInternalDataControls();

				return m_internalControls;
			}
		}
		#endregion
		#region internal data radio button creation
		private IList<RadioButton> GetInternalDataControls()
		{
			IList<RadioButton> controls = new List<RadioButton>();
			IList<LoadBuilderData> internalData = GetInternalData();
			Size size = new Size(252, 16);
			Point point = new Point(16, 139);
			int height = 24;
			for (int i = 0; i < internalData.Count; i++)
			{
				LoadBuilderData currentData = internalData[i];
				RadioButton button = new RadioButton();
				button.Name = "RadioButton" + currentData.Name;
				button.Text = TextManager.Current[currentData.Name];
				button.Tag = currentData.Items;
				button.CheckedChanged += new EventHandler(RefreshListView);
				button.Size = size;
				button.Location = point;
				controls.Add(button);
				point.Y += height;
			}
			return controls;
		}
		#endregion
		bool IsInternalDataControlCheck()
		{
			for (int index = 0; index < InternalDataControls.Count; index++)
				if (InternalDataControls[index].Checked)
					return true;

			return false;
		}
		bool MethodAdded
		{
			get { return m_boolMethodAdded; }
			set { m_boolMethodAdded = value; }
		}


		#region ListView Processing
		private void RefreshPreviousRunsList()
		{
		}

		#endregion

		Syrofen.Framework.Adapting.ITableEditorModel TableEditorModel
		{
			get { return ((LoadBuilderMethodsPageControlModel)WizardPageControlModel).LoadBuilderListViewEditorModel; }
		}


		private void ReadResources()
		{
		}

		private void listViewLoadBuildTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		void RefreshListView(object sender, EventArgs e)
		{
			RadioButton sendingControl = (RadioButton)sender;
			if (sendingControl.Checked == true)
			{				
				listViewLoadBuildTypes.Items.Clear();
				listViewLoadBuildTypes.Items.AddRange((ListViewItem[])sendingControl.Tag);
				listViewLoadBuildTypes.Items[0].Selected = true;
			}
		}

		private void listViewLoadBuildTypes_DoubleClick(object sender, System.EventArgs e)
		{
		}
	}
}
