using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Controls;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewerProduct.Application.Components.Hydrology;

namespace Syrofen.StormSewerProduct.Forms.Components.Hydrology
{
	public partial class CompareHydrographForm : SyrofenForm
	{
		//Constructor
		public CompareHydrographForm(SyrofenFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
		}

		protected override void InitializeBindings()
		{
			#region Help
			InitializeHelpEx(buttonHelp, "60072");
			#endregion
			//
			listViewControlHydrographs.ListViewModel = CompareHydrographFormModel.CompareHydrographListViewEditorModel;
			listViewControlHydrographs.BindToListViewModel();
			//
			flexGridControHydrograph.TableModel = CompareHydrographFormModel.CompareHydrographTableModel;
			flexGridControHydrograph.FullRefresh();
			UpdateGraph();
		}

		protected override void InitializeEvents()
		{
		}

		protected override void DisposeEvents()
		{
			base.DisposeEvents();
		}

		protected override void InitializeText()
		{
			Text = FormModel.Label;
			tabPageGraph.Text = Syrofen.Support.Support.TextManager.Current["tabPageGraph"];
			tabPageData.Text = Syrofen.Support.Support.TextManager.Current["tabPageDataTable"];
		}

		protected override void InitializeVisually()
		{
			this.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["hydrograph"];
		}
		//Property
		private CompareHydrographFormModel CompareHydrographFormModel
		{
			get
			{
				return FormModel as CompareHydrographFormModel;
			}
		}
		//Event Handler
		private void listViewControlHydrographs_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			if (e is ListViewItemsChangedEventArgs)
			{
				ListViewItemsChangedEventArgs lviceArgs = (ListViewItemsChangedEventArgs)e;
				if (lviceArgs.ItemAttributeChangeType == ListViewItemAttributeChangeType.CheckChanged)
				{
					int elementId = CompareHydrographFormModel.CompareHydrographListViewEditorModel.ElementIdAt((int)lviceArgs.ItemIndices[0]);
					if(!CompareHydrographFormModel.CompareHydrographListViewEditorModel.GetCheckedAt((int)lviceArgs.ItemIndices[0]))
					{
						CompareHydrographFormModel.CompareHydrographTableModel.RemoveHydrograph(elementId);
					}
					else
					{
						CompareHydrographFormModel.CompareHydrographTableModel.AddHydrograph(elementId);
					}
					flexGridControHydrograph.TableModel = null;
					CompareHydrographFormModel.ResetTableModel();
					flexGridControHydrograph.TableModel = CompareHydrographFormModel.CompareHydrographTableModel;
					flexGridControHydrograph.FullRefresh();
					UpdateGraph();
				}
			}
		}
		//Private member function
		private void UpdateGraph()
		{
			lineChartControlHydrograph.GraphModel = (CompareHydrographFormModel.CompareHydrographTableModel as CollectionElementTableEditorModelBase).GraphModel();
			lineChartControlHydrograph.Refresh();
			//Make sure the legend does not overlap part of the graph
			lineChartControlHydrograph.Chart.Legend.LegendStyle =Steema.TeeChart.LegendStyles.Series;
			lineChartControlHydrograph.Chart.Legend.Alignment = Steema.TeeChart.LegendAlignments.Bottom;
			lineChartControlHydrograph.Chart.Legend.CheckBoxes = false;
		}

		protected override void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			LoadFormSettings();
			base.SyrofenForm_Load(sender,e);
		}

		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			SaveFormSettings();
			base.SyrofenForm_Closing(sender,e);
		}
	}
}
