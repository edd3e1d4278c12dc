/*
 * Provides a shared base for list-view control models of storm sewer product elements, adding
 * detailed reports, batch import of checked engineering library items and a results check.
 * ShowDetailedReport maps a row position to an element id and builds its report through
 * NewReportFormModel(int). The parameterless NewReportFormModel uses the editor's current element
 * id instead. ImportFromLibrary shows a progress form, hands each selected item to the single-item
 * ImportFromLibrary overload and always closes forms afterward. HasResults asks a numerical
 * engine's result connection about the element at a row.
 */
using System;
using System.Collections.Generic;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.Application;
using Syrofen.StormSewer.Application.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.StormSewerProduct.Application.Components {
   public abstract class StormSewerProductListViewControlModelBase : 
         StormSewerComponentElementListViewControlModelBase {

      #region Constructor

      public StormSewerProductListViewControlModelBase(string astringName, IApplicationModel aapplicationmodel) : base(astringName, aapplicationmodel) {   
      }

      #endregion

      #region ISupportElementListViewControlModel Members

      /// <summary>
      /// The cast assumes NewReportFormModel returns an XtraGenericSupportElementReportFormModel,
      /// which the override below does.
      /// </summary>
      public override void ShowDetailedReport(int aintPosition) {

         XtraGenericSupportElementReportFormModel formModel = (XtraGenericSupportElementReportFormModel) 
            NewReportFormModel(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementIdAt(aintPosition));

         formModel.MeasureStringDelegate = MeasureStringDelegate;
         formModel.ShowReport();
      }

      public override void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems) {
         // A null selection returns before any progress form is shown.
         if (checkedEngineeringReferenceItems == null) {
            return;
         }

         GenericProcessInProgress processInProgress = new GenericProcessInProgress("BatchImport", "Importing...", false);
         EyeCandyProgressForm progressForm = new EyeCandyProgressForm(processInProgress, ApplicationModel.UserInterface.OwnerWindow);

         // The form is shown before the try block, so only failures during the loop reach the
         // finally cleanup.
         FormLibrary.Show(progressForm, ApplicationModel.UserInterface.OwnerWindow);

         try {
            int i=0;
            foreach (KeyValuePair<object, ICheckedEngineeringLibraryItem> item in checkedEngineeringReferenceItems) {
               i++;
               // Progress counts every entry, including skipped ones. For example, with 4 entries
               // the third iteration reports "3 of 4".
               processInProgress.ProgressValue = MathLibrary.ComputePercentage(i, checkedEngineeringReferenceItems.Count);
               processInProgress.ProgressDescription = i + " of " + checkedEngineeringReferenceItems.Count;

               ICheckedEngineeringLibraryItem checkedEngineeringLibraryItem = item.Value;
               // Only checked entries whose node type is Item are imported, so unchecked entries
               // and other node types are passed over.
               if (checkedEngineeringLibraryItem.Checked && 
                  checkedEngineeringLibraryItem.NodeType == EngineeringLibraryExplorerTreeNodeType.Item) {

                  // The library is looked up per entry by its own LibraryGuid, and the cast throws
                  // if the product description is not an HmiProductBeta.
                  IEngineeringLibrary engineeringLibrary = EngineeringLibraryService.EngineeringLibrary(checkedEngineeringLibraryItem.LibraryGuid, 
                     (HmiProductBeta)ApplicationModel.Description.HmiProduct);
                  IEngineeringReference source = engineeringLibrary.GetEngineeringObject(checkedEngineeringLibraryItem.ReferenceGuid);
                  ImportFromLibrary(source);
               }
            }
         }
         finally {
            // Runs even when an import throws, so the progress form does not stay open.
            FormManager.Current.CloseAll();
         }
      }

      public override bool HasResults(int position, params object[] args) {
         // The current project must implement IDomainProject; otherwise the `as` cast yields null
         // and the property access throws.
         IDomainDataSet domainDataSet = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
         INumericalEngine numericalEngine = domainDataSet.NumericalEngine("PondPackNumericalEngine");
         return numericalEngine.ResultDataConnection.HasResults(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementIdAt(position));
      }

      #endregion

      #region ReportFormModelFaculty Members

      protected override SyrofenFormModel NewReportFormModel() {
         return NewReportFormModel(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
      }

      protected override SyrofenFormModel NewReportFormModel(int id) {
         // Commits pending list edits before the report model is created.
         ListViewEditorModel.Commit();
         IDomainFieldDefinition fieldDefinition = (IDomainFieldDefinition) ListViewEditorModel.FieldDefinitionNamed("Label");
         int elementTypeId = ((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementTypeID;
         ElementIdentifier identifer = new ElementIdentifier(elementTypeId, id);

         // The report covers exactly one element, identified by the editor's element type and the
         // given id.
         XtraGenericSupportElementReportFormModel rval =
            new XtraGenericSupportElementReportFormModel("ReportFormModel", ApplicationModel, new ElementIdentifier[] {identifer}, 
            string.Empty);
         rval.MeasureStringDelegate = MeasureStringDelegate;

         return rval;
      }

      #endregion
   }
}
