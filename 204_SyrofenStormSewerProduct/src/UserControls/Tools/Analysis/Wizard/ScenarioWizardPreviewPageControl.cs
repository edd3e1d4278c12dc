/*
 * Lets the user pick how scenarios are organized and previews the result as a tree.
 * InitializeBindings binds the combo to the editor model's "ScenarioOrganizationType" field and
 * the tree to the page model's tree model. Committing a combo choice writes the type into that
 * tree model and resets it, so the tree rebuilds. Leaving the page is never refused.
 */
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
   #region Using Directives

   #endregion
	public partial class ScenarioWizardPreviewPageControl : WizardPageControlBase
	{
		public ScenarioWizardPreviewPageControl()
		{
			InitializeComponent();
		}

		public override bool QueryDeactivate()
		{
			return true;
		}

		public override string HelpKeyword
		{
			get { return "81670";}
		}

		protected override void InitializeBindings()
		{
			fieldDefinitionControlStormEventGroupID.FieldDefinition = ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed("ScenarioOrganizationType");
			treeViewControlOrganization.TreeModel = ScenarioWizardPage3ControlModel.ScenarioOrganizationTreeModel;
			// InitializeTree is called after TreeModel is assigned so the tree builds from that
			// model.
			treeViewControlOrganization.InitializeTree();
		}

		protected override void InitializeEvents()
		{
		}

		protected override void DisposeEvents()
		{
		}

		protected override void InitializeText()
		{
		}

		protected override void InitializeVisually()
		{
			ImageList treeImageList = new ImageList();

			// The tree's only image, at index 0.
			treeImageList.Images.Add((Icon)GraphicResourceManager.Current["scenariofolderclosed"]);

			treeViewControlOrganization.TreeViewImageList = treeImageList;
		}


		#region Private Properties

		private ScenarioWizardPreviewPageControlModel ScenarioWizardPage3ControlModel
		{
			get { return WizardPageControlModel as ScenarioWizardPreviewPageControlModel;}
		}

		#endregion

		private void fieldDefinitionControlScenarioOrganizationType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            // The type is set before Reset, so the rebuilt tree uses the new organization.
            ScenarioWizardPage3ControlModel.ScenarioOrganizationTreeModel.ScenarioOrganizationType = (ScenarioOrganizationType)e.Value;

			// Force tree to repopulate itself
			ScenarioWizardPage3ControlModel.ScenarioOrganizationTreeModel.Reset();
		}
	}
}
