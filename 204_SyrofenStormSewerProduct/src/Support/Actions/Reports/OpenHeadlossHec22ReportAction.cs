/*
 * Opens a read-only flex table report of HEC-22 headloss results over the base link element
 * manager, in a detailed or a summary layout chosen by HeadlossType. ExecuteImpl builds a headloss
 * table editor model, picks a title and help topic, and sets the flex table manager element's
 * selected fields to all fields available for that type. It then wraps the table model in a flex
 * table form model and a flex table editor model. The modeless form registry shows the form, whose
 * element callback selects and centers the drawing on one element.
 */
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.EditorModel.Domain.Polylines;
using Syrofen.StormSewerProduct.Forms.Reports;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Drawing.Domain;
using System.Windows.Forms;
using System;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines;

namespace Syrofen.StormSewerProduct.Support.Actions.Reports
{
   public class OpenHeadlossHec22ReportAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
   {
       /// <summary>
       /// Zero selects the detailed report; any other value selects the summary. The same value is
       /// also the position of the flex table manager element and the argument for its available
       /// fields.
       /// </summary>
       private int HeadlossType { get; set; }

      #region Constructors 
       public OpenHeadlossHec22ReportAction(IQueryGraphicalApplicationState queryApplicationState, int headlossType) : base("OpenHeadlossAASHTOReport", queryApplicationState)
       {
           HeadlossType = headlossType;
       }
      #endregion

      #region Methods 
      protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
      {
         // One new event channel is created per run and given to both the form model and the
         // editor model, so both are attached to the same table-definition events.
         FlexTableDefinitionEventChannel tableDefinitionEventChannel = new FlexTableDefinitionEventChannel();
         IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
         StormSewerProductProject project = queryApplicationState.QueryCurrentProject<StormSewerProductProject>();
         LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();

         // This element manager is given to both the headloss table editor model and the flex
         // table editor model.
         var domainElementManager = project.DomainDataSet.DomainElementManager((Int32)DomainElementType.BaseLinkElementManager);

         Hec22HeadlossReportTableEditorModel headlossReportFixedTableEditorModel =
             new Hec22HeadlossReportTableEditorModel(HeadlossType, (Int32)DomainElementType.BaseLinkElementManager, domainElementManager,
                                                   project.NumericPresentationManager,
                                                   applicationModel.DomainElementEventChannel,
                                                   project.UndoManager, project);

         String flexTableTitle;
         int helpTopicId= -1;
         // The tracking mark is recorded before the layout is chosen; its Guid also depends on
         // HeadlossType.
         applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
         // For example, HeadlossType 0 gives help topic 0 and the detailed title, while 1, 2 or -1
         // give help topic 1 and the summary title. The initial -1 is always overwritten.
         if (HeadlossType == 0)  {
            helpTopicId = 0;
            flexTableTitle = TextManager.Current["Hec22HeadlossDetailedReport"];
         } else {
            helpTopicId = 1;
            flexTableTitle = TextManager.Current["Hec22HeadlossSummaryReport"];
         }

         // HeadlossType also serves as the position of the manager element. The cast requires the
         // element at that position to be a HEC-22 headloss manager element.
         var flexTableManagerElement = (HeadlossHec22FlexTableManagerElement)project.Hec22FlexTableManager.ElementAt(HeadlossType);
         // On every run, the selected columns are set to the full list of fields the element
         // reports as available for this type.
         flexTableManagerElement.SetSelectedFields(flexTableManagerElement.GetAvailableFields(HeadlossType));

         // The domain manager is passed through an as cast, so it arrives as null if it does not
         // implement ISelectionSetInteraction. The manager element ties the form model to the same
         // column selection set above.
         FlexTableFormModel flexTableFormModel = new FlexTableFormModel(applicationModel, headlossReportFixedTableEditorModel,
                                                     tableDefinitionEventChannel,
                                                     (layoutController.DomainManager as ISelectionSetInteraction), "35055",
                                                     layoutController.FeatureManager, true,
                                                     flexTableManagerElement);

         // This editor model wraps the same table editor model and manager element, carrying the
         // title chosen above. The form receives it together with the form model.
         FlexTableEditorModel reportFlexTable = new FlexTableEditorModel(headlossReportFixedTableEditorModel,
                                                                           flexTableManagerElement,
                                                                           applicationModel.ScenarioEventChannel,
                                                                           tableDefinitionEventChannel,
                                                                           domainElementManager,
                                                                           flexTableTitle, project.NumericPresentationManager,
                                                                           project.UndoManager,
                                                                           applicationModel.DomainElementEventChannel, project);

         // The registry is given the project, the help topic, the form type and a factory. The
         // factory runs only when the registry builds the form, and it uses the models created
         // above.
         ModelessFormRegistry.Current.ShowForm(project, helpTopicId, typeof(HeadlossFlexTableEditorForm),
                                                                   () =>
                                                                   {
                                                                      HeadlossFlexTableEditorForm flexTableForm =
                                                                          new HeadlossFlexTableEditorForm(flexTableFormModel,
                                                                                                          reportFlexTable,
                                                                                                          ((Int32 elementID) =>
                                                                                                          {
                                                                                                             Int32 elementType = project.DomainDataSet.DomainElementTypeID(elementID);
                                                                                                             SelectionSetItemCollection selectionSet = new SelectionSetItemCollection();
                                                                                                             selectionSet.Add(new SelectionSetItem(elementType, new HmIDCollection(elementID)));
                                                                                                             layoutController.FeatureManager.SelectElements(project, selectionSet, true);
                                                                                                             layoutController.FeatureManager.CenterOn(project, elementType, elementID, layoutController.FeatureManager.GetCurrentZoom());
                                                                                                          }));
                                                                      // Editing is turned off, so the report table is
                                                                      // read-only.
                                                                      flexTableForm.SupportsEdit = false;
                                                                      // The form and the manager element refer to each
                                                                      // other through their Tag properties, and the
                                                                      // element also gets the project, so each side can be
                                                                      // reached from the other.
                                                                      flexTableForm.Tag = flexTableManagerElement;
                                                                      flexTableManagerElement.Tag = flexTableForm;
                                                                      flexTableManagerElement.Project = project;
                                                                      return flexTableForm;
                                                                   }, applicationModel.UserInterface.OwnerWindow);

         // The form is shown modeless, so no dialog result exists and the action always reports
         // true.
         return true;
      }
      #endregion

      #region Properties 
      /// <summary>
      /// Detailed and summary runs record different tracking Guids, using the same zero test as
      /// ExecuteImpl.
      /// </summary>
      protected override Guid FeatureTrackingMark
      {
         get
         {
             return HeadlossType == 0
                    ? FeatureTrackingGUIDs.ReportHeadlossReportsHEC22SecondDetailed
                    : FeatureTrackingGUIDs.ReportHeadlossReportsHEC22SecondSummary;
         }
      }
      #endregion
   }

}
