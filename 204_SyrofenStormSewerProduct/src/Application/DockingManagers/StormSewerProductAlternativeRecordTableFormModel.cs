/*
 * Adapts the storm sewer alternative record table form to this product. It picks product-specific
 * system record editor models for rainfall runoff and operational alternatives, forces a custom
 * editor for operational alternatives, and takes the element type order from the product
 * application model. ShowReport turns a system record editor model or a table editor model into
 * one report generator for the current alternative. It runs that generator through a generic
 * report model between begin and end report generation notifications. Any other editor model only
 * produces a warning.
 */
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application.DockingManagers;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.Alternatives;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.EditorModel.Alternatives;

namespace Syrofen.StormSewerProduct.Application.DockingManagers
{
	/// <summary>
	/// StormSewerProductAlternativeRecordTableFormModel.
	/// </summary>
	public class StormSewerProductAlternativeRecordTableFormModel : StormSewerAlternativeRecordTableFormModelBase
	{
		#region Constructor

		/// <summary>
		/// Constructor for new alternative case.
		/// </summary>
		public StormSewerProductAlternativeRecordTableFormModel(	
			IParentFormUIModel			parentFormUIModel,
			AlternativesTreeEditorModel	treeEditorModel, 
			ITreeNodeModel				treeNodeModel, 
			string						astringName, 
			IApplicationModel			amodel,
			IFeatureManager				featureManager,
			ZoomToElementHandler		zoomToElement,
			ISelectionInteraction		selectionInteraction,
			ISelectionSetInteraction	selectionSetInteraction) 
			: 
			base( parentFormUIModel, treeEditorModel, treeNodeModel, astringName, amodel, featureManager, zoomToElement , selectionInteraction, selectionSetInteraction)
		{}

		/// <summary>
		/// Constructor for existing alternative case.
		/// </summary>
		public StormSewerProductAlternativeRecordTableFormModel(	
			IParentFormUIModel			parentFormUIModel,
			string						astringName, 
			IApplicationModel			amodel,
			IAlternative				aalternative,
			IFeatureManager				featureManager,
			ZoomToElementHandler		zoomToElement, 
			ISelectionInteraction		selectionInteraction, 
			ISelectionSetInteraction	selectionSetInteraction) 
			: 
			base( parentFormUIModel, astringName, amodel, aalternative, featureManager, zoomToElement , selectionInteraction, selectionSetInteraction)
		{}

		#endregion Constructor

		#region Methods

		/// <summary>
		/// System record editor models are tested before table editor models, so an editor model
		/// matching both takes the first branch.
		/// </summary>
		public override void ShowReport(IEditorModel aeditormodel)
		{		
			XtraGenericReportModel xtraReportModel = null;
			EyeCandyProgressForm processInProgressForm = null;

			if(aeditormodel is SystemAlternativeRecordEditorModelBase)
			{
				try
				{
					// The begin notification is sent inside the try, so the finally always pairs
					// it with an end notification, even if building or running the report throws.
					ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.BeginReportGeneration);

					// Instantiate the model with an <IReportGeneratorCollection>.
					IReportGenerator reportGenerator = ((SystemAlternativeRecordEditorModelBase)aeditormodel).NewReportGenerator(Alternative.Id);

					ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
					reportGenerators.Add(reportGenerator);
					// Only this branch copies the generator's label onto the collection; the table
					// branch leaves the collection label unset.
					reportGenerators.Label = reportGenerator.Label;

					xtraReportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators);
					xtraReportModel.MeasureStringDelegate = (Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate)MeasureStringDelegate;
					processInProgressForm = new EyeCandyProgressForm(xtraReportModel, 
						ApplicationModel.UserInterface.OwnerWindow);
					xtraReportModel.UsePageBreak = false;

					// The report is opened only when RunReport returns true; on false nothing is
					// shown, but the finally block still runs.
					if (xtraReportModel.RunReport() )
					{
						xtraReportModel.OpenReport();
					}
				}
				finally
				{
					// Runs whether the report opened, RunReport returned false, or an exception
					// was thrown, and it comes before the end notification.
					FormManager.Current.CloseAll();
					ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndReportGeneration);
				}
			} 
			else if (aeditormodel is ITableEditorModel)
			{
				try
				{
					ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.BeginReportGeneration);

					// Instantiate the model with an <IReportGeneratorCollection>.
					ITableEditorModel tableEditorModel = (ITableEditorModel)aeditormodel;
					// The table editor model must be a
					// StormSewerAlternativeRecordTableEditorModel; any other ITableEditorModel
					// fails this cast with InvalidCastException, and the finally still sends the
					// end notification.
					IReportGenerator reportGenerator = ((StormSewerAlternativeRecordTableEditorModel)tableEditorModel).NewReportGenerator(Alternative.Id);

					// Remove the group header if there isn't a group.
					((ITableReportSection) reportGenerator.ReportSections[0]).DisplayGroupHeader = false;
					((ITableReportSection) reportGenerator.ReportSections[0]).UseGroupHeader = false;

					// Built like the system branch, but the first section's group header has been
					// switched off beforehand and no collection label is set.
					ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
					reportGenerators.Add(reportGenerator);
					xtraReportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators);
					xtraReportModel.MeasureStringDelegate = (Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate)MeasureStringDelegate;
					processInProgressForm = new EyeCandyProgressForm(xtraReportModel, 
						ApplicationModel.UserInterface.OwnerWindow);
					xtraReportModel.UsePageBreak = false;

					if (xtraReportModel.RunReport() )
					{
						xtraReportModel.OpenReport();
					}
				}
				finally
				{
					FormManager.Current.CloseAll();
					ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndReportGeneration);
				}
			}
			else 
			{
				// No notifications are sent and no report model is built for unsupported editor
				// models.
				MessageBoxLibrary.ShowWarning(TextManager.Current["alternativereportNoData"], ApplicationDescription.Label);
			}
		}

		/// <summary>
		/// Create custom editor for operational alternatives.
		/// </summary>
		/// <returns></returns>
		public override bool UseCustomEditor()
		{
			AlternativeType alternativeTypeId = (AlternativeType)Alternative.AlternativeTypeID;

			// Operational alternatives always use the custom editor, whatever the base class
			// decides; every other type defers to the base.
			if (alternativeTypeId == AlternativeType.OperationalAlternative) // Hydraulic operational alternative.
			{				
				return true;
			}
			return base.UseCustomEditor();
		}

		public override IEditorModel[] GetTableEditorModels(bool aboolIncludeEmpty)
		{
			// The include-empty flag is passed straight to the base without changing the result.
			return base.GetTableEditorModels(aboolIncludeEmpty);
		}

		#endregion Methods

		#region Methods

		protected override IEditorModel NewSystemRecordEditorModel(IAlternative aalternative)
		{
			// The choice is made on the alternative type's Id. For example, a rainfall runoff
			// alternative gets RainfallSystemAlternativeEditorModel, and any type without a case
			// here falls to the base factory.
			switch (aalternative.AlternativeType().Id)
			{
				case (int)AlternativeType.RainfallRunoffAlternative:
					// Only the rainfall model receives ParentFormUIModel; both product models get
					// the alternative's manager, the project's numeric presentation and undo
					// managers, and its position from GetPosition.
					return new RainfallSystemAlternativeEditorModel(ParentFormUIModel,
						aalternative.Manager,
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
						DomainApplicationModel.ModelingElementEventChannel,
						DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
						aalternative, DomainApplicationModel, GetPosition(aalternative));
				case (int)AlternativeType.OperationalAlternative:
					return new OperationalSystemAlternativeEditorModel(aalternative.Manager, 
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
						DomainApplicationModel.ModelingElementEventChannel,
						DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
						aalternative, DomainApplicationModel, GetPosition(aalternative));
				default:
					return base.NewSystemRecordEditorModel(aalternative); 
			}
		}

		#endregion

		#region Properties

		protected override HmIDCollection SortedDomainElementTypeIds
		{
			get
			{
				// Requires ApplicationModel to be a StormSewerProductApplicationModel, or the cast
				// throws when the property is read.
				return ((StormSewerProductApplicationModel)ApplicationModel).DomainElementTypeIds;
			}
		}

		#endregion

		#region private methods
		private ITableEditorModel NewAlternativeTableEditorModelBasic(IDomainElementManager domainElementManager, IAlternative alternative, IDomainElementType domainElementType)
		{
			// The table layout comes from the editor model factory, looked up by the element
			// type's Id, which requires DomainApplicationModel to be the framework
			// DomainApplicationModel class. The project-level managers and event channel are taken
			// from the current project at call time.
			return new StormSewerAlternativeRecordTableEditorModel(((Syrofen.Framework.Application.DomainApplicationModel)DomainApplicationModel).EditorModelFactory.GetAlternativeTableEditorModel(domainElementType.Id),
				alternative, domainElementType, domainElementManager, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
				DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
				DomainApplicationModel.DomainElementEventChannel,
				(IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
		}
		#endregion
	}
}
