/*
 * List view control model for pattern setup support elements. GetListViewEditorModel gives the
 * base a PatternSetupListViewEditorModel bound to the selected element id, the project's pattern
 * setup element manager and the parent form UI model, and the typed property casts the base's
 * editor model back to that type. ShowDetailedReport runs an Xtra report for the element at a list
 * position and opens it. Both NewReportFormModel overloads work from a list position, which is
 * mapped to an element id for the report and to a Label value for the title. Graphs are not
 * offered.
 */
using System;

using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Support.User;
using Syrofen.Support.Support;

using Syrofen.StormSewer.EditorModel.Support;

namespace Syrofen.StormSewer.Application.Support
{
	public class PatternSetupListViewControlModel : GraphicalSupportElementListViewControlModelBase
	{
		#region Members
		
		private IParentFormUIModel m_parentFormUIModel;

		#endregion

		#region Construction

		public PatternSetupListViewControlModel(IApplicationModel aapplicationmodel, IParentFormUIModel parentFormUIModel, int elementID)
			: base("PatternSetupListViewControlModel", aapplicationmodel)
		{			
			SelectedElementId = elementID;
			m_parentFormUIModel = parentFormUIModel;
		}

		#endregion

		#region Methods

		public override void ShowDetailedReport(int aintPosition)
		{
			// The editor model maps the list position to an element id before the report generator
			// is requested.
			int intSelectedElementId = PatternSetupListViewEditorModel.ElementIdAt(aintPosition);

			//Display a detail report for the selected element
			IReportGenerator reportGenerator = PatternSetupListViewEditorModel.NewReportGenerator(intSelectedElementId);

			// The collection is sized for one entry, since only the selected element is reported.
			ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection(1);
			reportGeneratorCollection.Add(reportGenerator);
			// The using block disposes the report model once the report has run, whether or not it
			// was opened.
			using (XtraGenericReportModel graphicalReportEditorModel = new XtraGenericReportModel(
					 DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection))
			{
				graphicalReportEditorModel.MeasureStringDelegate = MeasureStringDelegate;
				try
				{
					// The progress form is constructed with the report model and the application's
					// owner window before the report runs.
					EyeCandyProgressForm formProgress = new EyeCandyProgressForm(graphicalReportEditorModel, ApplicationModel.UserInterface.OwnerWindow);

					if (graphicalReportEditorModel.RunReport())
					{
						graphicalReportEditorModel.OpenReport();
					}
				}
				finally
				{
					// Runs even if the report throws, asking FormManager to close all the forms it
					// manages.
					FormManager.Current.CloseAll();
				}
			}
		}

		public override void ShowGraph(int aintPosition, object[] aobjectData)
		{
			throw new NotImplementedException("Not necessary to implement - should not be called."); // by design
		}

		protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
		{
			throw new NotImplementedException("Not necessary to implement - should not be called."); // by design
		}

		#endregion

		#region Properties

		public int SelectedElementId { get; private set; }

		public override string[] StandardEngineeringLibraryTypes
		{
			get
			{
				return new string[] { };
			}
		}

		public PatternSetupListViewEditorModel PatternSetupListViewEditorModel
		{
			get
			{
				return (PatternSetupListViewEditorModel)ListViewEditorModel;
			}
		}

		public override System.Windows.Forms.ImageList GetSynchronizationImageList(System.ComponentModel.IContainer components)
		{
			System.Windows.Forms.ImageList imagelistReturnValue = new System.Windows.Forms.ImageList();

            // A single icon; the components argument is not used.
            System.Drawing.Icon iconTemp = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["patternsetup"];
            imagelistReturnValue.Images.Add(iconTemp);

			return imagelistReturnValue;
		}

		protected override IListViewEditorModel GetListViewEditorModel()
		{
			IDomainProject domainproject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;

			return new PatternSetupListViewEditorModel(SelectedElementId, domainproject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.PatternSetupElementManager),
                domainproject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, domainproject.UndoManager, DomainApplicationModel, ParentFormUIModel);
		}

		protected override SyrofenFormModel NewReportFormModel()
		{
			// Passes the editor model's current Position, so the overload below receives a list
			// position, not an element id.
			return NewReportFormModel(ListViewEditorModel.Position);
		}

		protected override SyrofenFormModel NewReportFormModel(int position)
		{
			// The Label field is cast to a positioning definition so its value can be read at a
			// given list position for the report title.
			IPositioningFieldDefinition positioningFieldDefinition = (IPositioningFieldDefinition)PatternSetupListViewEditorModel.FieldDefinitionNamed("Label");

			// ElementIdAt turns the position into the element id the report needs; the true
			// argument puts the Label field first.
			IReportModel reportModel = ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor(
				15, PatternSetupListViewEditorModel.ElementIdAt(position), PatternSetupListViewEditorModel, true, MeasureStringDelegate, null);

			// The same text, the PatternSetupReportTitle entry formatted with the Label value at
			// that position, is passed as both the second and the third argument.
			return ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.NewGenericReportFormModel(reportModel,
				Syrofen.Support.Support.TextManager.Current["PatternSetupReportTitle", (string)positioningFieldDefinition.GetValueAt(position)],
				Syrofen.Support.Support.TextManager.Current["PatternSetupReportTitle", (string)positioningFieldDefinition.GetValueAt(position)]);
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
