/*
 * Lists every element of the model's project in a two-column details list with the element label
 * and its type label. InitializeBindings fills the list by walking each element type of the
 * project's data set and each element its manager holds. Every row's Tag keeps the element id, and
 * a double-click on the selected row passes that id to the model's ZoomToElement.
 */
using System;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Application.Tools;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Forms.Tools
{
	/// <summary>
	/// The hydraulic reviewer's window (its caller is OpenHydraulicReviewerAction): the
	/// current project's elements by type and label; a double-clicked element is selected and zoomed
	/// to in the drawing through the form model.
	/// </summary>
	public class HydraulicReviewerParentForm : SyrofenForm
	{
		private ListView listViewElements;

		public HydraulicReviewerParentForm(HydraulicReviewerParentFormModel aformModel)
			: base(aformModel)
		{
			this.listViewElements = new ListView();
			this.SuspendLayout();
			this.listViewElements.Dock = DockStyle.Fill;
			this.listViewElements.View = View.Details;
			this.listViewElements.FullRowSelect = true;
			this.listViewElements.MultiSelect = false;
			// The column headers are fixed strings, unlike the window title, which comes from
			// TextManager under the form's Name.
			this.listViewElements.Columns.Add("Label", 160);
			this.listViewElements.Columns.Add("Type", 140);
			this.listViewElements.Name = "listViewElements";
			this.listViewElements.DoubleClick += new EventHandler(listViewElements_DoubleClick);
			this.Controls.Add(this.listViewElements);
			this.ClientSize = new System.Drawing.Size(320, 400);
			this.Name = "HydraulicReviewerParentForm";
			this.ResumeLayout(false);
		}

		private HydraulicReviewerParentFormModel ReviewerFormModel
		{
			get { return (HydraulicReviewerParentFormModel)FormModel; }
		}

		protected override void InitializeBindings()
		{
			// Clearing first keeps a repeated bind from duplicating rows; a null project leaves
			// the list empty.
			this.listViewElements.Items.Clear();
			IDomainProject project = ReviewerFormModel.Project;
			if (project == null)
			{
				return;
			}

			foreach (IDomainElementType elementType in project.DomainDataSet.DomainDataSetType().DomainElementTypes())
			{
				IDomainElementManager manager = project.DomainDataSet.DomainElementManager(elementType.Id);
				if (manager == null)
				{
					// Element types without a manager contribute no rows.
					continue;
				}
				foreach (IModelingElement element in manager.Elements())
				{
					ListViewItem item = new ListViewItem(new string[] { element.Label, elementType.Label });
					// The id is kept in Tag so the double-click handler can find the element
					// without a lookup by label.
					item.Tag = element.Id;
					this.listViewElements.Items.Add(item);
				}
			}
		}

		protected override void InitializeText()
		{
			this.Text = TextManager.Current[this.Name];
		}

		private void listViewElements_DoubleClick(object sender, EventArgs e)
		{
			// With MultiSelect off the count is 0 or 1; it is 0 when the double-click lands on no
			// row.
			if (this.listViewElements.SelectedItems.Count == 1)
			{
				// The unboxing cast needs Tag to hold an int, as set when the row was built; any
				// other type throws InvalidCastException.
				ReviewerFormModel.ZoomToElement((int)this.listViewElements.SelectedItems[0].Tag);
			}
		}
	}
}
