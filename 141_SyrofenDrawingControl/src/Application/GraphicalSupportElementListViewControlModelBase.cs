/*
 * Supplies the engineering-library commands for a list view of support elements: browsing
 * libraries, picking a library or reference through modal dialogs, and forwarding synchronize,
 * import, export and connect requests to SynchronizableElementEditorModel. Row-specific actions
 * turn the list's current row into an element id through CurrentElementId, which asks the list
 * model for the id at its Position. Export and push-to-library commit pending list edits first, so
 * the library gets the edited values. Each dialog method builds the form, shows it modally over
 * the application's owner window, reads the result, and then disposes the form.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
//WAITUSING using Syrofen.Framework.ChangeLog;
using STO = Syrofen.Support.Support;
using Syrofen.Framework.Application;
using UILP = Syrofen.Framework.Windows.Forms.Library.FormLibrary;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using TRACE = Syrofen.Support.Library.TraceLibrary;
using FWA = Syrofen.Framework.Application;
using HDA = Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Adapting;

namespace Syrofen.Drawing.Control.Application
{
   /// <summary>
   /// Abstract. ListViewEditorModel, SynchronizableElementEditorModel,
   /// StandardEngineeringLibraryTypes and DomainApplicationModel are inherited, not declared here.
   /// </summary>
   public abstract class GraphicalSupportElementListViewControlModelBase : SupportElementListViewControlModelBase
   {
      #region Constructors

      public GraphicalSupportElementListViewControlModelBase(string astringName,
                                                             IApplicationModel aapplicationmodel)
         : base(astringName, aapplicationmodel)
      {
      }

      #endregion

      /// <summary>
      /// The id of the support element in the list's current row (-1 when the list model does
      /// not give ids by position).
      /// </summary>
      private int CurrentElementId
      {
         get
         {
            // The as-cast yields null when the list model cannot map positions to ids. The -1 is
            // then passed unchanged into every SynchronizableElementEditorModel call that takes an
            // id.
            IDisconnectedSelectableTableEditorModel model = ListViewEditorModel as IDisconnectedSelectableTableEditorModel;
            return model != null ? model.ElementIdAt(ListViewEditorModel.Position) : -1;
         }
      }

      #region SupportElementListViewControlModelBase Implementation

      public override void BrowseEngineeringLibrary()
      {
         // Only Library nodes are offered. Nothing is read back, because browsing returns no
         // selection.
         EngineeringLibraryEditorFormModel formmodel = new EngineeringLibraryEditorFormModel(DomainApplicationModel,
                                                                                false,
                                                                                StandardEngineeringLibraryTypes,
                                                                                new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Library });
         EngineeringLibrariesForm form = new EngineeringLibrariesForm(formmodel);

         UILP.ShowDialog(form, DomainApplicationModel.UserInterface.OwnerWindow, true);
      }

      /// <summary>
      /// This list supplies no synchronization images, so callers receive null.
      /// </summary>
      public override ImageList GetSynchronizationImageList(IContainer components)
      {
         return null;
      }

      public override bool IsSupportElementConnected
      {
         // Reflects the row at the current Position. When CurrentElementId is -1, that -1 is what
         // gets queried.
         get { return SynchronizableElementEditorModel.IsSupportElementConnected(CurrentElementId); }
      }

      public override object[] SelectEngineeringLibrary()
      {
         // The application's HmiProduct is cast to STO.HmiProductBeta, both for the form model and
         // for the library lookup below.
         ExportToLibraryOperationEditorFormModel formmodel = new ExportToLibraryOperationEditorFormModel(StandardEngineeringLibraryTypes,
                                                                                                         (STO.HmiProductBeta)ApplicationModel.Description.HmiProduct,
                                                                                                         ApplicationModel);
         ExportToLibraryOperationEditorForm form = new ExportToLibraryOperationEditorForm(formmodel);

         IEngineeringLibrary aengineeringlibrary = null;

         // A library is resolved only when the dialog returns OK and the chosen guid is not
         // Guid.Empty. Cancel or an empty guid leaves it null.
         if (UILP.ShowDialog(form, DomainApplicationModel.UserInterface.OwnerWindow) == DialogResult.OK)
         {
            Guid engineeringlibraryguid = formmodel.SelectedEngineeringLibraryGuid;
            if (engineeringlibraryguid != Guid.Empty)
            {
               aengineeringlibrary = HDA.LibraryObjects.EngineeringLibraryService.EngineeringLibrary(engineeringlibraryguid,
                                                                                                  (STO.HmiProductBeta)ApplicationModel.Description.HmiProduct);
            }
         }

         // The guid has already been read from formmodel, so disposing the form here loses
         // nothing.
         form.Dispose();

         // Always returns two items: [0] the library or null, [1] the current row's label. For
         // example, cancelling on a row labelled "Pump" gives {null, "Pump"}.
         return new object[]{aengineeringlibrary,
                             ListViewEditorModel.GetRowLabelAt(ListViewEditorModel.Position)};
      }

      public override IEngineeringReference SelectEngineeringReference()
      {
         return SelectEngineeringReference(StandardEngineeringLibraryTypes);
      }

      public override IEngineeringReference SelectEngineeringReference(String[] astringEngineeringLibraryTypes)
      {
         // Only Reference nodes are offered, since the caller expects an IEngineeringReference
         // back.
         EngineeringLibrariesForm libraryForm =
            new EngineeringLibrariesForm(DomainApplicationModel,
                                         true,
                                         astringEngineeringLibraryTypes,
                                         new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Reference });

         libraryForm.StartPosition = FormStartPosition.CenterParent;
         // The handler only traces "Disposed". It fires when Dispose runs below.
         libraryForm.Disposed += new EventHandler(libraryForm_Disposed);

         UILP.ShowDialog(libraryForm, ApplicationModel.UserInterface.OwnerWindow);

         IEngineeringReference selectedReference = null;

         // A selection counts only when the dialog returns OK and the selected element is an
         // IEngineeringReference. Anything else returns null.
         if (libraryForm.DialogResult == DialogResult.OK)
         {
            if (libraryForm.SelectedEngineeringElement is IEngineeringReference)
               selectedReference = (IEngineeringReference)libraryForm.SelectedEngineeringElement;
         }

         libraryForm.Dispose();

         return selectedReference;
      }

      public override IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate()
      {
         // The current row's label is the template the library form preselects.
         String label = ListViewEditorModel.GetRowLabelAt(ListViewEditorModel.Position);

         // Same flow as SelectEngineeringReference, except that the standard library types are
         // used and the current row's label is passed in as the template.
         EngineeringLibrariesForm libraryForm =
            new EngineeringLibrariesForm(DomainApplicationModel,
                                         true,
                                         StandardEngineeringLibraryTypes,
                                         new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Reference },
                                         label);

         libraryForm.StartPosition = FormStartPosition.CenterParent;
         libraryForm.Disposed += new EventHandler(libraryForm_Disposed);

         UILP.ShowDialog(libraryForm, ApplicationModel.UserInterface.OwnerWindow);

         IEngineeringReference selectedReference = null;

         if (libraryForm.DialogResult == DialogResult.OK)
         {
            if (libraryForm.SelectedEngineeringElement is IEngineeringReference)
               selectedReference = (IEngineeringReference)libraryForm.SelectedEngineeringElement;
         }

         libraryForm.Dispose();

         return selectedReference;
      }

      public override void SynchronizeFromLibrary()
      {
         // The element is pulled from the library first, then the current project is marked dirty
         // so the change can be saved. The hard cast throws InvalidCastException if CurrentProject
         // is not a FWA.ProjectBase.
         SynchronizableElementEditorModel.SynchronizeFromLibrary(CurrentElementId);
         ((FWA.ProjectBase)(DomainApplicationModel).ProjectManager.CurrentProject).MakeDirty();
      }

      public override void SynchronizeToLibrary()
      {
         // Commit must come first, or uncommitted edits in the list would not reach the library.
         ListViewEditorModel.Commit();
         SynchronizableElementEditorModel.SynchronizeToLibrary(CurrentElementId);
      }

      public override void ImportFromLibrary(IEngineeringReference alibraryreference)
      {
         // Uses the given reference only; the current row plays no part in the import.
         SynchronizableElementEditorModel.ImportFromLibrary(alibraryreference);
      }

      public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary,
                                           ITreeElement folder,
                                           String astringEngineeringReferenceName)
      {
         // Commit runs before the export for the same reason as in SynchronizeToLibrary: pending
         // row edits must be in the element before it is exported.
         ListViewEditorModel.Commit();
         SynchronizableElementEditorModel.ExportToLibrary(CurrentElementId, aengineeringlibrary, folder, astringEngineeringReferenceName);
      }

      public override void ConnectToLibrary(IEngineeringReference alibraryreference)
      {
         // Links the current row's element to the given reference; no commit runs beforehand.
         SynchronizableElementEditorModel.ConnectToLibrary(CurrentElementId, alibraryreference);
      }

      void libraryForm_Disposed(object sender, EventArgs e)
      {
         // Writes a trace line at HmTraceLevel.On, tagged with the EngineeringLibrariesForm type,
         // each time a library form from this class is disposed.
         TRACE.WriteLine(Syrofen.Support.Library.HmTraceLevel.On, typeof(EngineeringLibrariesForm),
                         "Disposed");
      }

      void aformLibrary_Disposed(object sender, EventArgs e)
      {
         TRACE.WriteLine(Syrofen.Support.Library.HmTraceLevel.On, typeof(EngineeringLibrariesForm),
                         "Disposed");
      }

      #endregion
   }
}
