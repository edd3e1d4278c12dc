/*
 * Connects a list view of water elements to the engineering library dialogs and to a
 * synchronizable element editor model. The browse and select methods each build an editor form
 * model, show it modally in an EngineeringLibrariesForm, and turn the dialog result into a
 * library, element, reference or checked-item set. The synchronize, import, export and connect
 * methods pass the current row's element id to SynchronizableElementEditorModel. Batch import
 * walks the checked items that SelectEngineeringReference leaves in
 * CheckedEngineeringReferenceItems and imports each reference in turn, reporting progress, then
 * puts the row position back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;

using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Application.EngineeringLibraries;

namespace Syrofen.Water.Forms.Application.Components
{
    public abstract class WaterListViewControlModelBase : SupportElementListViewControlModelBase
                                                          , ISynchronizableListViewUserControlModelEx
    {
        #region Private Members

        /// <summary>
        /// Exposed only through SupportsBatchLibraryImport and never read elsewhere in this class.
        /// </summary>
        private bool m_boolSupportsBatchLibraryImport = false;
        /// <summary>
        /// Holds the checked items from the last reference selection. It stays null until either a
        /// dialog fills it or a cancelled selection creates it empty.
        /// </summary>
        private IDictionary<object, ICheckedEngineeringLibraryItem> m_checkedEngineeringLibraryItems;

        #endregion

        #region ServiceInterfaceMethodCalls

        public override void BrowseEngineeringLibrary()
        {
            // Arguments are the library types, read-only flag, node types shown and batch mode, so
            // this opens an editable, non-batch browser showing element nodes only.
            WaterEngineeringLibraryEditorFormModel waterEngineeringLibraryEditorFormModel = NewWaterEngineeringLibraryEditorFormModel(StandardEngineeringLibraryTypes, false, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Element }, false);
            EngineeringLibrariesForm engineeringLibrariesForm = new EngineeringLibrariesForm(waterEngineeringLibraryEditorFormModel);
            FormLibrary.ShowDialog(engineeringLibrariesForm, DomainApplicationModel.UserInterface.OwnerWindow, true);
        }

        public override bool IsSupportElementConnected
        {
            get
            {
                // The cast to IDomainElementEditorModel throws if the list view editor model does
                // not implement it, and the same holds in every method below that casts it.
                return SynchronizableElementEditorModel.IsSupportElementConnected(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
            }
        }

        public override object[] SelectEngineeringLibrary()
        {
            // Read-only, non-batch, and shows both element and catalog nodes so the user can pick
            // a target location.
            WaterEngineeringLibraryEditorFormModel waterEngineeringLibraryEditorFormModel = NewWaterEngineeringLibraryEditorFormModel(StandardEngineeringLibraryTypes, true, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Element, EngineeringLibraryExplorerTreeNodeType.Catalog }, false);
            EngineeringLibrariesForm engineeringLibrariesForm = new EngineeringLibrariesForm(waterEngineeringLibraryEditorFormModel);

            try
            {
                if (FormLibrary.ShowDialog(engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
                {
                    // Result is a three-slot array: the chosen library, the chosen element when it
                    // is an ITreeElement (otherwise null), and the label of the current row.
                    // Callers must check the length, because a non-OK close returns an empty array
                    // instead.
                    return new object[] { engineeringLibrariesForm.SelectedEngineeringLibrary, (engineeringLibrariesForm.SelectedEngineeringElement is ITreeElement) ? engineeringLibrariesForm.SelectedEngineeringElement : null, ListViewEditorModel.GetRowLabelAt(ListViewEditorModel.Position) };
                }
            }
            finally
            {
                // The form model is disposed whether the dialog returns normally or throws.
                waterEngineeringLibraryEditorFormModel.Dispose();
            }

            return new object[0];
        }

        public override IEngineeringReference SelectEngineeringReference()
        {
            return SelectEngineeringReference(StandardEngineeringLibraryTypes);
        }

        public override IEngineeringReference SelectEngineeringReference(string[] astringEngineeringLibraryTypes)
        {
            // The last argument switches on batch mode, which is where the dialog's checked items
            // come from.
            WaterEngineeringLibraryEditorFormModel waterEngineeringLibraryEditorFormModel = NewWaterEngineeringLibraryEditorFormModel(astringEngineeringLibraryTypes, true, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Reference }, true);

            EngineeringLibrariesForm engineeringLibrariesForm = new EngineeringLibrariesForm(waterEngineeringLibraryEditorFormModel);
            engineeringLibrariesForm.StartPosition = FormStartPosition.CenterParent;
            if (FormLibrary.ShowDialog(engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
            {
                IEngineeringReference engineeringReference = null;
                if (engineeringLibrariesForm.DialogResult == DialogResult.OK)
                {
                    if (engineeringLibrariesForm.SelectedEngineeringElement is IEngineeringReference)
                    {
                        engineeringReference = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
                    }
                    // The checked items from the dialog replace the stored set, even when no
                    // single reference was selected.
                    CheckedEngineeringReferenceItems = engineeringLibrariesForm.CheckedEngineeringLibraryItems;                    
                }
                engineeringLibrariesForm.Dispose();

                return engineeringReference;
            }

            // On cancel, the stored set is created if needed and then emptied. A later batch
            // import therefore sees an empty set rather than checks left over from an earlier
            // selection.
            if (m_checkedEngineeringLibraryItems == null)
            {
                m_checkedEngineeringLibraryItems = new Dictionary<object, ICheckedEngineeringLibraryItem>();
            }
            CheckedEngineeringReferenceItems.Clear();

            return null;
        }

        public override IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate()
        {
            // The cast throws if the list view editor model is not a DomainElementEditorModelBase.
            IBindingFieldDefinition bindingFieldDefinition = ((DomainElementEditorModelBase)ListViewEditorModel).BindingFieldDefinitionNamed("Label");
            // The current row's Label value becomes the dialog's reference filter. With "as", a
            // non-string value gives a null filter rather than an exception.
            string selectedReferenceFilter = bindingFieldDefinition.Value as string;

            EngineeringLibrariesForm engineeringLibrariesForm = new EngineeringLibrariesForm(DomainApplicationModel, true, StandardEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Reference }, selectedReferenceFilter);
            engineeringLibrariesForm.StartPosition = FormStartPosition.CenterParent;
            FormLibrary.ShowDialog(engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false);
            IEngineeringReference engineeringReference = null;
            // A non-reference selection returns null even when the dialog closed with OK.
            if (engineeringLibrariesForm.DialogResult == DialogResult.OK && (engineeringLibrariesForm.SelectedEngineeringElement is IEngineeringReference))
            {
                engineeringReference = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
            }

            engineeringLibrariesForm.Dispose();

            return engineeringReference;
        }

        public override void SynchronizeFromLibrary()
        {
            SynchronizableElementEditorModel.SynchronizeFromLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
            ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
        }

        public override void SynchronizeToLibrary()
        {
            // Pending list view edits are committed first, so the library receives the current
            // values rather than the last committed ones.
            this.ListViewEditorModel.Commit();
            this.SynchronizableElementEditorModel.SynchronizeToLibrary(((IDomainElementEditorModel)this.ListViewEditorModel).ElementId);
        }

        public override void ImportFromLibrary(IEngineeringReference alibraryreference)
        {
            SynchronizableElementEditorModel.ImportFromLibrary(alibraryreference);
        }

        public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
        {
            // As in SynchronizeToLibrary, commit before export so uncommitted edits are included.
            this.ListViewEditorModel.Commit();
            this.SynchronizableElementEditorModel.ExportToLibrary(((IDomainElementEditorModel)this.ListViewEditorModel).ElementId, aengineeringlibrary, folder, astringEngineeringReferenceName);
        }

        public override void ConnectToLibrary( IEngineeringReference alibraryreference )
        {
            SynchronizableElementEditorModel.ConnectToLibrary( ((IDomainElementEditorModel)ListViewEditorModel).ElementId, alibraryreference );
        }

        #endregion ServiceInterfaceMethodCalls
                               
        #region Customizable BeanView functions.

        /// <summary>
        /// Batch counterpart of the single-reference import. Each checked reference item is
        /// resolved to its library object and imported one at a time.
        /// </summary>
        public void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
        {
            // A null set does nothing. An empty set still shows and closes the progress form.
            if (checkedEngineeringReferenceItems == null) { return;}

            GenericProcessInProgress  processInProgress = new GenericProcessInProgress("BatchImport", "Importing...", false);
            EyeCandyProgressForm progressForm = new EyeCandyProgressForm(processInProgress, ApplicationModel.UserInterface.OwnerWindow);
            FormLibrary.Show(progressForm, ApplicationModel.UserInterface.OwnerWindow);

            // The position is saved because importing rows can move the current position.
            int initialPosition = ListViewEditorModel.Position;

            try
            {
                int i = 0;
                foreach (KeyValuePair<object, ICheckedEngineeringLibraryItem> keyValuePair in checkedEngineeringReferenceItems)
                {
                    ++i;
                    // The counter is bumped before use, so progress runs from the first item to
                    // the last. With 4 items, the description reads "1 of 4" up to "4 of 4".
                    processInProgress.ProgressValue = MathLibrary.ComputePercentage(i, checkedEngineeringReferenceItems.Count);
                    processInProgress.ProgressDescription = i.ToString(CultureInfo.InvariantCulture) + " of " + checkedEngineeringReferenceItems.Count.ToString(CultureInfo.InvariantCulture);

                    // The cast to the concrete class throws InvalidCastException for any other
                    // ICheckedEngineeringLibraryItem implementation, which ends the loop early.
                    CheckedEngineeringLibraryItem item = (CheckedEngineeringLibraryItem)keyValuePair.Value;
                    // Only reference nodes are imported. Checked library, folder or other nodes
                    // still count toward progress but are skipped.
                    if (item.NodeType == EngineeringLibraryExplorerTreeNodeType.Reference)
                    {
                        // The library is looked up by its guid for the current HMI product, then
                        // the reference is fetched from it by its own guid.
                        IEngineeringLibrary engineeringLibrary = EngineeringLibraryService.EngineeringLibrary(item.LibraryGuid, (HmiProductBeta)ApplicationModel.Description.HmiProduct);
                        IEngineeringReference engineeringReference = engineeringLibrary.GetEngineeringObject(item.ReferenceGuid);

                        ImportFromLibrary(engineeringReference);
                    }
                }
            }
            finally
            {
                // This cleanup sits in finally, so it runs even when an import throws part-way
                // through.
                FormManager.Current.CloseAll();
                // Position repair: with no prior selection (-1) the first row becomes current;
                // otherwise the saved index is set back. If the list is empty, Position is not
                // touched. The saved index is not checked against the new Count.
                if ((initialPosition == -1) && (ListViewEditorModel.Count > 0)) 
                {
                    ListViewEditorModel.Position = 0;
                }
                else if((initialPosition != -1) && (ListViewEditorModel.Count > 0))
                {
                    ListViewEditorModel.Position = initialPosition;
                }
            }
        }

        /// <summary>
        /// A plain flag that callers can set and read. Nothing in this class branches on it.
        /// </summary>
        public bool SupportsBatchLibraryImport
        {
            get
            {
                return m_boolSupportsBatchLibraryImport;
            }
            set
            {
                m_boolSupportsBatchLibraryImport = value;
            }
        }

        /// <summary>
        /// The setter takes the given dictionary reference as-is, and the getter may return null
        /// before any selection has been made.
        /// </summary>
        public IDictionary<object, ICheckedEngineeringLibraryItem> CheckedEngineeringReferenceItems
        {
            get
            {
                return m_checkedEngineeringLibraryItems;
            }
            set
            {
                m_checkedEngineeringLibraryItems = value;
            }
        }        

        /// <summary>
        /// Virtual so a subclass can supply its own form model. All three dialog methods that use a
        /// form model build it here.
        /// </summary>
        protected virtual WaterEngineeringLibraryEditorFormModel NewWaterEngineeringLibraryEditorFormModel(string[] astringEngineeringLibraryTypes, bool isReadOnly, EngineeringLibraryExplorerTreeNodeType[] engineeringLibTreeNodeTypes, bool useBatchMode)
        {
            return new WaterEngineeringLibraryEditorFormModel(DomainApplicationModel, isReadOnly, astringEngineeringLibraryTypes, engineeringLibTreeNodeTypes, useBatchMode);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// No state beyond the base class is set up here. Both fields start unset, with the batch
        /// flag false and the checked-item set null.
        /// </summary>
        public WaterListViewControlModelBase(string name, IApplicationModel aapplicationModel)
            : base(name, aapplicationModel)
        {
        }
        #endregion
    }
}
