/*
 * Shows the wizard's scenario creator table in a grid, with Insert and Delete buttons that appear
 * only when the table allows editing. On each forward visit, the page checks the wizard's storm
 * event group, duration, return event, profile and climate change settings, and the
 * consider-climate-change flag. If any of them changed, it disposes the page model and detaches
 * the grid's table before refilling. The grid is then rebound to the model's
 * ScenarioCreatorTableModel. Leaving the page first commits the current row, and it is refused
 * while the table has no rows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
   #region Using Directives

   #endregion
	public partial class ScenarioWizardCreatorPreviewPageControl : WizardPageControlBase
	{
		public ScenarioWizardCreatorPreviewPageControl()
		{
			InitializeComponent();
		}

		public override bool QueryDeactivate()
		{
			// Force data commit for last notification row
			int position = flexGridControlScenarioCreator.TableModel.Position;
			// Stepping off the current row and back is what makes the grid commit; restoring the
			// old value keeps the same row selected.
			flexGridControlScenarioCreator.TableModel.Position = -1;
			flexGridControlScenarioCreator.TableModel.Position = position;

			// Returns false for an empty table.
			return flexGridControlScenarioCreator.TableModel.Count > 0;
		}

        public override void OnPreActivate(bool aboolforward)
        {
            // Going back to this page leaves the table and grid as they were.
            if (aboolforward)
            {
                if (ScenarioWizardCreatorPreviewPageControlModel.ScenarioWizardEditorModel.ScenarioWizard.StormEventGroupChanged ||
                    ScenarioWizardCreatorPreviewPageControlModel.ScenarioWizardEditorModel.ScenarioWizard.DurationManager.SettingsChanged ||
                    ScenarioWizardCreatorPreviewPageControlModel.ScenarioWizardEditorModel.ScenarioWizard.ReturnEventManager.SettingsChanged ||
                   ScenarioWizardCreatorPreviewPageControlModel.ScenarioWizardEditorModel.ScenarioWizard.StormEventProfileManager.SettingsChanged ||
                    ScenarioWizardCreatorPreviewPageControlModel.ScenarioWizardEditorModel.ScenarioWizard.ClimateChangeManager.SettingsChanged ||
                    ScenarioWizardCreatorPreviewPageControlModel.ScenarioWizardEditorModel.ScenarioWizard.ConsiderClimateChangeChanged)
                {
                    // Clearing TableModel here matters because the grid is rebound only when it is
                    // null; without it, the grid would keep the old table after
                    // FillScenarioCreator.
                    ScenarioWizardCreatorPreviewPageControlModel.Dispose();
                    flexGridControlScenarioCreator.TableModel = null;
                }

                // Runs on every forward visit, whether or not any setting changed.
                ScenarioWizardCreatorPreviewPageControlModel.FillScenarioCreator();

                if (flexGridControlScenarioCreator.TableModel == null)
                {
                    flexGridControlScenarioCreator.TableModel = ScenarioWizardCreatorPreviewPageControlModel.ScenarioCreatorTableModel;
                }

               
                toolStripScenarioWizard.Visible = flexGridControlScenarioCreator.TableModel.AllowEdit;
            }

          
        }

        

		public override string HelpKeyword
		{
			get { return "81680";}
		}

		protected override void InitializeBindings()
		{
		}

		protected override void InitializeText()
		{
            // Tooltips are looked up by control name, replacing the designer's bracketed
            // placeholders.
            toolStripButtonInsert.ToolTipText = TextManager.Current[toolStripButtonInsert.Name];
            toolStripButtonDelete.ToolTipText = TextManager.Current[toolStripButtonDelete.Name];
		}

		protected override void InitializeVisually()
		{
            // The order of adding fixes the indices below: 0 is "new" for Insert and 1 is "delete"
            // for Delete, so reordering swaps the icons.
            ImageList toolStripImageList = new ImageList();

            toolStripImageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            toolStripImageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);

            toolStripScenarioWizard.ImageList = toolStripImageList;

            toolStripButtonInsert.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
		}


		#region Private Properties

		/// <summary>
		/// Null when the base model is of another type.
		/// </summary>
		private ScenarioWizardCreatorPreviewPageControlModel ScenarioWizardCreatorPreviewPageControlModel
		{
			get { return WizardPageControlModel as ScenarioWizardCreatorPreviewPageControlModel;}
		}

		#endregion

		private void flexGridControlScenarioCreator_AfterGlobalEdit(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
		{
			// The designer sets RefreshAfterGlobalEdit to false, so the grid is refreshed here
			// instead.
			flexGridControlScenarioCreator.ForceRefreshIfNeeded();
		}

        private void toolStripButtonInsert_Click(object sender, EventArgs e)
        {
            // The position is read before InsertRow. With no row selected (-1), the last row is
            // selected instead; for example, a Count of 3 after the insert selects row 2.
            // Otherwise the first cell of the row at the old position is selected.
            int currentPos = flexGridControlScenarioCreator.TableModel.Position;
            ScenarioWizardCreatorPreviewPageControlModel.ScenarioCreatorTableModel.InsertRow();

			if (currentPos == -1)
			{
                currentPos = flexGridControlScenarioCreator.TableModel.Count - 1;
			}

			flexGridControlScenarioCreator.SelectGridCell(0, currentPos, true, true);
        }

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
             flexGridControlScenarioCreator.DeleteSelectedItems();
        }
	}
}
