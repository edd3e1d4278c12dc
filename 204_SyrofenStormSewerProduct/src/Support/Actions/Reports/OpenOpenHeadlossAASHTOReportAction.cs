/*
 * Opens the AASHTO headloss report as a read-only flex table in a registered modeless window.
 * HeadlossType drives every variant choice: 0 gives the detailed report, and any other value gives
 * the summary report. This choice sets the title, the window ID handed to ModelessFormRegistry,
 * and the tracking mark. The same value is also used as the index into the project's AASHTO
 * flex-table manager. The editor model, form model and flex-table editor model are all built over
 * the gravity structure element manager and share one definition event channel. The form itself is
 * created inside a delegate passed to the registry. Its row callback selects the chosen element
 * and centres the drawing on it.
 */
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;
using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.StormSewerProduct.EditorModel.Domain.Polylines;
using Syrofen.Framework.Manager;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewerProduct.Forms.Reports;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Adapting;
using System.Windows.Forms;
using Syrofen.Drawing.Domain;

namespace Syrofen.StormSewerProduct.Support.Actions.Reports
{
    public class OpenOpenHeadlossAASHTOReportAction: FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {
        /// <summary>
        /// headlossType is stored unchecked; it must also be a valid index into
        /// project.AASHTOFlexTableManager, because ElementAt uses it.
        /// </summary>
        public OpenOpenHeadlossAASHTOReportAction(IQueryGraphicalApplicationState queryApplicationState,
                                                  int headlossType) 
            : base("OpenHeadlossAASHTOReport", queryApplicationState)
        {
            HeadlossType = headlossType;
        }
        
        protected override bool ExecuteImpl( IQueryGraphicalApplicationState queryApplicationState)
        {
            // A single channel instance is handed to both the form model and the flex-table editor
            // model, so both are wired to the same definition events.
            FlexTableDefinitionEventChannel flexTableDefinitionEventChannel = new FlexTableDefinitionEventChannel();
            IDomainApplicationModel modelingApplication = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
            StormSewerProductProject project = queryApplicationState.QueryCurrentProject<StormSewerProductProject>();

            LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();

            // The enum value is cast to int because DomainElementManager takes an integer key.
            IDomainElementManager headLossManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.GravityStructureElementManager);

            // The literal 203 is passed through unchanged alongside the headloss type.
            AASTHOHeadlossReportTableEditorModel  editor = new AASTHOHeadlossReportTableEditorModel(HeadlossType, 
                                                                                                    203,
                                                                                                    headLossManager,
                                                                                                    project.NumericPresentationManager,
                                                                                                    modelingApplication.DomainElementEventChannel,
                                                                                                    project.UndoManager,
                                                                                                    project);

            string title;
            // Both branches below overwrite the -1.
            int windowID = -1;
            modelingApplication.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            // Example: HeadlossType 1 gives windowID 3 and the summary title; HeadlossType 0 gives
            // windowID 2 and the detailed title.
            if (HeadlossType == 0)
            {
                windowID = 2;
                title = TextManager.Current["AASHTOHeadlossDetailedReport"];
            }
            else
            {
                windowID = 3;
                title = TextManager.Current["AASHTOHeadlossSummaryReport"];
            }

            // The direct cast throws InvalidCastException if the element at that index is not a
            // HeadlossAASHTOFlexTableManagerElement.
            HeadlossAASHTOFlexTableManagerElement element = (HeadlossAASHTOFlexTableManagerElement)project.AASHTOFlexTableManager.ElementAt(HeadlossType); 
            // Sets the selected fields to exactly those returned by GetAvailableFields(0).
            element.SetSelectedFields(element.GetAvailableFields(0));
           
            // The as-cast gives null when the domain manager does not implement
            // ISelectionSetInteraction.
            FlexTableFormModel tableFormModel = new FlexTableFormModel(modelingApplication, editor, flexTableDefinitionEventChannel,
                                                                       (layoutController.DomainManager as ISelectionSetInteraction), "35055", layoutController.FeatureManager, true, element);

            FlexTableEditorModel flexTable = new FlexTableEditorModel(editor, element, modelingApplication.ScenarioEventChannel, 
                                                                      flexTableDefinitionEventChannel,
                                                                      headLossManager, title, project.NumericPresentationManager,
                                                                      project.UndoManager, modelingApplication.DomainElementEventChannel, project);

            // The registry receives the project, the window ID and the form type together with a
            // delegate that builds and returns the form.
            ModelessFormRegistry.Current.ShowForm(project, windowID,  typeof(HeadlossFlexTableEditorForm),
                                                  
                                                  delegate
                                                  {
                                                      HeadlossFlexTableEditorForm editorForm = 
                                                          new HeadlossFlexTableEditorForm(tableFormModel,flexTable, 
                                                                                          delegate(int elementID)
                                                                                              {
                                                                                                  // For a clicked row's element ID, the callback
                                                                                                  // resolves the element's domain type and selects
                                                                                                  // just that element. It then centres the drawing on
                                                                                                  // it while keeping the current zoom.
                                                                                                  int domainElementID =  project.DomainDataSet.DomainElementTypeID(elementID);
                                                                                                  SelectionSetItemCollection selectedItems = new SelectionSetItemCollection();
                                                                                                  selectedItems.Add(new SelectionSetItem(domainElementID, new HmIDCollection(elementID)));
                                                                                                  layoutController.FeatureManager.SelectElements(project, selectedItems, true);
                                                                                                  layoutController.FeatureManager.CenterOn(project, domainElementID, elementID, layoutController.FeatureManager.GetCurrentZoom());
                                                                                              });
                                                      // The form is opened for viewing only; editing is
                                                      // turned off.
                                                      editorForm.SupportsEdit = false;
                                                      // The form and the flex-table element reference each
                                                      // other through their Tag properties, and the
                                                      // element also gets the project.
                                                      editorForm.Tag = element;
                                                      element.Tag = editorForm;
                                                      element.Project = project;

                                                      return editorForm;
                                                  }, modelingApplication.UserInterface.OwnerWindow);
                    
            // Returns true once the show request is made; the result does not depend on the
            // registry call.
            return true;
        }

        protected override Guid FeatureTrackingMark
        {
            // Uses the same 0-versus-other rule as the title and window ID, so the mark always
            // matches the report variant shown.
            get { return HeadlossType == 0 ?  FeatureTrackingGUIDs.ReportHeadlossReportsAASHTODetailed : FeatureTrackingGUIDs.ReportHeadlossReportsAASHTOSummary;}
        }

        private int HeadlossType { get; set; }
    }

}
