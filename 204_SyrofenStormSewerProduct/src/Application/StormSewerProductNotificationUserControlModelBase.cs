/*
 * Notification panel model for the storm sewer product that supplies the base notification control
 * with a product-specific detail processor, a detail editor form model and a report. ShowReport
 * builds a one-section table report over the notifications, runs it under a progress form and
 * opens it when the run succeeds. GetHighestNotificationLevel scans the notifications for their
 * most severe level.
 */
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Application
{
	public class StormSewerProductNotificationUserControlModelBase : XtraReportUserNotificationUserControlModel
	{
		#region Constructors

		public StormSewerProductNotificationUserControlModelBase(IDomainApplicationModel aapplicationmodelDomain,
			ISelectionInteraction aselectionInteraction)
			: base(aapplicationmodelDomain, aselectionInteraction)
		{
		}

		#endregion Constructors

		#region Events

		public override Framework.Support.UserNotificationDetailProcessor NewUserNotificationDetailProcessor()
		{
			// Because of the as cast, an application model that is not an IDomainApplicationModel
			// arrives here as null.
			return new StormSewerProductUserNotificationDetailProcessor(
				ApplicationModel as IDomainApplicationModel);
		}

		public override SyrofenFormModel NewReportFormModel()
		{
			return null;
		}

		public override void ShowReport()
		{
			// The generator and its single vertical-table section both take the notification
			// editor model's name and label, and the section reads its rows from that editor
			// model.
			IReportGenerator reportGenerator = new XtraReportGenerator(UserNotificationEditorModel.Name,
				UserNotificationEditorModel.Label, 0, 0);

			IReportSection tableSection = new XtraReportVerticalTableSection(UserNotificationEditorModel.Name,
				UserNotificationEditorModel.Label, reportGenerator, UserNotificationEditorModel);

			reportGenerator.ReportSections.Add(tableSection);

			ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
			reportGeneratorCollection.Add(reportGenerator);

			// The using block disposes the report model once the run ends, whether it succeeds or
			// fails.
			using (var reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject,
				reportGeneratorCollection))
			{
				reportModel.MeasureStringDelegate = (Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate)MeasureStringDelegate;

				try
				{
					//Create the form used to show the progress of the report runner process.
					var progressForm = new Framework.Windows.Forms.Forms.EyeCandyProgressForm(reportModel, this.ApplicationModel.UserInterface.OwnerWindow);

					//Run the report runner process.
					if (reportModel.RunReport() == true)
					{
						reportModel.OpenReport();
					}
				}
				finally
				{
					// The finally block closes every form held by FormManager.Current, including
					// the progress form, even when running or opening the report throws.
					FormManager.Current.CloseAll();
				}
			}
		}

		public NotificationLevel GetHighestNotificationLevel(UserNotificationEditorModel editorModel)
		{
			// The level starts at Information, so an empty editor model yields Information, and
			// only levels ordered above it can replace it.
			NotificationLevel highestUserNotificationLevel = NotificationLevel.Information;
			int numRows = editorModel.Count;

			for (int i = 0; i < numRows; i++)
			{
				IUserNotification notification = editorModel.UserNotificationAt(i);

				if (notification.Level > highestUserNotificationLevel)
				{
					highestUserNotificationLevel = notification.Level;

					// Once Error is reached the scan stops. For three rows whose second is Error,
					// the loop breaks at index 1 and never reads the third.
					if (highestUserNotificationLevel == NotificationLevel.Error)
					{
						break;
					}
				}
			}

			return highestUserNotificationLevel;
		}

		public override UserNotificationDetailEditorFormModel NewUserNotificationDetailEditorFormModel(int elementId,
			int scenarioId, int timeStepIndex, string messageKey, ProcessUserNotificationsDelegate userNotificationProcessDelegate,
			ZoomToElementHandler zoomToElementHandler)
		{
			// Besides the caller's arguments, the form model also receives this model's
			// SelectionInteraction.
			return new StormSewerUserNotificationDetailEditorFormModel(elementId, scenarioId,
				timeStepIndex, messageKey, userNotificationProcessDelegate, zoomToElementHandler, SelectionInteraction);
		}

		#endregion Events
	}
}
