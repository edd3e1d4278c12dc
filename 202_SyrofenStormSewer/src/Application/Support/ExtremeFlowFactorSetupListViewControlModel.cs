/*
 * List view control model for extreme flow factor setup support elements, built on the graphical
 * support element list view base. The base gets its editor model from GetListViewEditorModel,
 * which wires the current project's extreme flow setup element manager, numeric presentation and
 * undo managers, and event channel into an ExtremeFlowFactorSetupListViewEditorModel. The typed
 * property casts the base's ListViewEditorModel back to that type. ShowDetailedReport runs and
 * opens an Xtra report for the element at a list position, while NewReportFormModel builds a
 * generic detailed report form model for an element id. Graph viewing is not offered.
 */
using System;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;

using Syrofen.Support.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.StormSewer.EditorModel.Support.ExtremeFlowFactors;

namespace Syrofen.StormSewer.Application.Support
{
	public class ExtremeFlowFactorSetupListViewControlModel : GraphicalSupportElementListViewControlModelBase
	{
		#region Members
		
		private IParentFormUIModel m_parentFormUIModel;

		#endregion

		#region Construction

		public ExtremeFlowFactorSetupListViewControlModel(IApplicationModel aapplicationmodel, IParentFormUIModel parentFormUIModel, int elementID)
			: base("ExtremeFlowFactorSetupListViewControlModel", aapplicationmodel)
		{			
			SelectedElementId = elementID;
			m_parentFormUIModel = parentFormUIModel;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a one-image list holding the extreme flow setup icon; the components argument is
		/// not used, so the list is not added to any container.
		/// </summary>
		public override System.Windows.Forms.ImageList GetSynchronizationImageList(System.ComponentModel.IContainer components)
		{
			System.Windows.Forms.ImageList imagelistReturnValue = new System.Windows.Forms.ImageList();

            System.Drawing.Icon iconTemp = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["extremeflowsetup"];
            imagelistReturnValue.Images.Add(iconTemp);

			return imagelistReturnValue;
		}

		public override void ShowDetailedReport(int aintPosition)
		{
			// The collection holds one generator, for the element at aintPosition; the editor
			// model maps that list position to an element id.
			ReportGeneratorCollection rcCollection = new ReportGeneratorCollection();
			rcCollection.Add(ExtremeFlowFactorSetupListViewEditorModel.NewReportGenerator(ExtremeFlowFactorSetupListViewEditorModel.ElementIdAt(aintPosition)));
			XtraGenericReportModel reportModel =
				new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject,
				rcCollection);
			reportModel.MeasureStringDelegate = MeasureStringDelegate;
			try
			{
				// The report is opened only when RunReport returns true, and the finally block
				// disposes the report model whether the report opened, did not run, or threw.
				if (reportModel.RunReport())
				{
					reportModel.OpenReport();
				}
			}
			finally
			{
				reportModel.Dispose();
			}
		}

		public override void ShowGraph(int aintPosition, object[] aobjectData)
		{
            throw new NotImplementedException("Not necessary to implement - should not be called."); // by design
		}

		#endregion

		#region Properties

		public int SelectedElementId { get; private set; }

		/// <summary>
		/// No engineering library types apply to this view, so each read returns a new empty array.
		/// </summary>
		public override string[] StandardEngineeringLibraryTypes
		{
			get
			{
				return new string[] { };
			}
		}

		public ExtremeFlowFactorSetupListViewEditorModel ExtremeFlowFactorSetupListViewEditorModel
		{
			get
			{
				// Direct cast: it throws InvalidCastException if the base holds an editor model of
				// a different type.
				return (ExtremeFlowFactorSetupListViewEditorModel)ListViewEditorModel;
			}
		}

		protected override IListViewEditorModel GetListViewEditorModel()
		{
			IDomainProject domainproject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;

			// The editor model is built from the project's extreme flow setup element manager, the
			// numeric presentation and undo managers, the application's support element event
			// channel, and the parent form UI model.
			return new ExtremeFlowFactorSetupListViewEditorModel(domainproject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.ExtremeFlowSetupElementManager), domainproject.NumericPresentationManager,
				DomainApplicationModel.SupportElementEventChannel, domainproject.UndoManager, DomainApplicationModel, ParentFormUIModel);
		}

		protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
		{
            throw new NotImplementedException("Not necessary to implement - should not be called."); // by design
		}

		protected override SyrofenFormModel NewReportFormModel()
		{
			return NewReportFormModel(ExtremeFlowFactorSetupListViewEditorModel.ElementId);
		}

		/// <summary>
		/// Unlike PatternSetup, the id passed in is used directly as an element id, and
		/// NewReportFormModel() passes the current element id to it.
		/// </summary>
		protected override SyrofenFormModel NewReportFormModel(int aintElementId)
		{
			// There is no report selector window for this support element selection view. 
			// Therefore its fine to put the Label field first because that's a safe assumption for now.
			const bool blnLabelFieldFirstInTheListView = true;
			// The application model is cast to GraphicalApplicationModel to reach its report form
			// model factory. The report is built for aintElementId from the list view editor
			// model, viewed as IReportEditorModelEx.
			IReportModel reportModel = ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor(
				14, aintElementId, (IReportEditorModelEx)ListViewEditorModel, blnLabelFieldFirstInTheListView, MeasureStringDelegate, null);

			// The title is the ExtremeFlowFactorSetupReportTitle text, formatted with the editor
			// model's current ElementLabel.
			return ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.NewGenericReportFormModel(reportModel, "ExtremeFlowFactorSetupReportTitle",
				Syrofen.Support.Support.TextManager.Current["ExtremeFlowFactorSetupReportTitle", ExtremeFlowFactorSetupListViewEditorModel.ElementLabel]);
		}

		private IParentFormUIModel ParentFormUIModel
		{
			get
			{
				return m_parentFormUIModel;
			}
		}

		#endregion
	}
}
