using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Application.Components.Hydrology;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Forms.Components.Hydrology
{
	public partial class ConstructHydrographEditorForm : SyrofenForm
	{
		public ConstructHydrographEditorForm(SyrofenFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
		}

		protected override void InitializeBindings()
		{
			collectionFieldDefinitionControlHydrograph.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)ConstructHydrographEditorFormModel.ConstructHydrographEditorModel.FieldDefinitionNamed("ConstructHydrographCollection");
			collectionEditorToolbarHydrograph.LoadToolbar(collectionFieldDefinitionControlHydrograph.CollectionTableModel, true, true);
			collectionEditorToolbarHydrograph.DeleteClicked += new EventHandler(collectionEditorToolbarHydrograph_DeleteClicked);
			fieldDefinitionControlIncrement.FieldDefinition = ConstructHydrographEditorFormModel.ConstructHydrographEditorModel.BindingFieldDefinitionNamed("Hydrographs_NewIncrement");

			#region Help
			InitializeHelpEx(buttonHelp, "60068");
			#endregion
		}

		protected override void InitializeEvents()
		{
			ConstructHydrographEditorFormModel.ConstructHydrographEditorModel.FormatChanged += new FormatChangeHandler(HandleEditorModel_FormatChanged);
		}

		protected override void DisposeEvents()
		{
			ConstructHydrographEditorFormModel.ConstructHydrographEditorModel.FormatChanged -= new FormatChangeHandler(HandleEditorModel_FormatChanged);
		}

		private void HandleEditorModel_FormatChanged(object aobject, Framework.Support.FormatChangeEventArgs afea)
		{
			RefreshBoundControls(aobject, afea);
		}

		protected override void InitializeText()
		{
			this.Text = FormModel.Label;
		}

		protected override void InitializeVisually()
		{
			this.Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["hydrograph"];
		}
		#region Properties
		private ConstructHydrographEditorFormModel ConstructHydrographEditorFormModel
		{
			get
			{
				return FormModel as ConstructHydrographEditorFormModel;
			}
		}
		#endregion
		#region Member Functions
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fieldDefinitionControlIncrement.RefreshControls();
			collectionFieldDefinitionControlHydrograph.RefeshControls();
		}
		#endregion
		#region Events
		private void buttonOK_Click(object sender, EventArgs e)
		{
			collectionFieldDefinitionControlHydrograph.HandleLeave();
			FormModel.Ok();

			if (ConstructHydrographEditorFormModel.IsValid())
			{
				this.DialogResult = DialogResult.OK;
				//Calculate Hydrograph Values and update GridTable
				ConstructHydrographEditorFormModel.GenerateHydrograph(this);
				this.Close();
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			FormModel.Cancel();
			this.Close();
		}
		private void collectionEditorToolbarHydrograph_DeleteClicked(object sender, EventArgs e)
		{
			collectionFieldDefinitionControlHydrograph.FlexGridControl.DeleteSelectedItems();
		}
		#endregion
	}
}
