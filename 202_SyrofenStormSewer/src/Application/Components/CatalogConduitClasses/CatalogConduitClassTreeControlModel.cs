using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Press = Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Application.Components.CatalogConduitClasses
{
    /// <summary>
    ///  The <c>CatalogConduitClassTreeControlModel</c> type encapsulate the logic reqired to perform
    ///  actions on the resource aggregate containing the catalog conduit class model.
    /// </summary>
    /// <seealso cref="Syrofen.Framework.Application.SyrofenUserControlModel" />
    /// <seealso cref="Syrofen.Framework.Windows.Forms.Application.ISynchronizableTreeViewUserControlModel" />
    public class CatalogConduitClassTreeControlModel : SyrofenUserControlModel, ISynchronizableTreeViewUserControlModel, ISynchronizableUserControlModel, ISynchronizableTreeViewUserControlModelEx, IMessageHandler
    {
        #region MemberData
        /// <summary>
        /// Created lazily by ConduitCatalogClassTreeModel and cleared in Dispose, so it is null
        /// both before first use and after disposal.
        /// </summary>
        private  CatalogConduitClassTreeEditorModel m_treeModel;
        private readonly CatalogConduitClassListViewEditorModel  m_editorModel;
        private IDictionary<object,ICheckedEngineeringLibraryItem> m_checkedEngineeringLibraryItems;

        #endregion
       
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogConduitClassTreeControlModel"/> class.
        /// </summary>
        /// <param name="amodel">The amodel.</param>
        public CatalogConduitClassTreeControlModel(IApplicationModel amodel, CatalogConduitClassListViewEditorModel  catalogConduitClassEditorModel)
            : base("CatalogConduitClassTreeControlModel", amodel)
        {
            m_editorModel = catalogConduitClassEditorModel;
        }
        #endregion Constructors 

        #region Properties
        /// <summary>
        /// Gets the conduit catalog class tree model.
        /// </summary>
        /// <value>The conduit catalog class tree model.</value>
        public CatalogConduitClassTreeEditorModel ConduitCatalogClassTreeModel
        {
            get
            {
                if ( m_treeModel == null )
                {
                    // The tree model is built on first access, not in the constructor, because it
                    // needs the current project, which is read at that moment through
                    // DomainProject. A null project at that time is passed through unchanged.
                    m_treeModel = new CatalogConduitClassTreeEditorModel( DomainProject, CatalogConduitClassEditorModel, this );
                }
                return m_treeModel;
            }
        }


         
        /// <summary>
        /// Gets the tree editor model.
        /// </summary>
        /// <value>The tree editor model.</value>
        public ISynchronizableTreeEditorModel TreeEditorModel
        {
            get
            {
                // Every tree operation in this class goes through this property, so the first
                // connect, import or synchronize call is what creates the tree model.
                return ConduitCatalogClassTreeModel;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is support element connected.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is support element connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupportElementConnected
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets the standard engineering library types.
        /// </summary>
        /// <value>The standard engineering library types.</value>
        public string[] StandardEngineeringLibraryTypes
        {
            // A new array is returned on every call, so callers cannot change the library types
            // used by the browse and select dialogs.
            get { return new[] { "CatalogConduitLibrary" }; }
        }

        /// <summary>
        /// Gets the synchronizable element editor model.
        /// </summary>
        /// <value>The synchronizable element editor model.</value>
        public ISynchronizableElementEditorModel SynchronizableElementEditorModel
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [supports batch library import].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [supports batch library import]; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsBatchLibraryImport { get; set; }

        #endregion Properties 

        #region Methods

        /// <summary>
        /// Releases the tree editor model.
        /// </summary>
        public override void Dispose()
        {
            // Dispose can be called more than once because the field is nulled afterwards. A later
            // access to ConduitCatalogClassTreeModel would build a new tree model.
            if ( m_treeModel != null )
            {
                m_treeModel.Dispose();
            }
            m_treeModel = null;
            base.Dispose();
        }

        /// <summary>
        /// Browses the engineering library.
        /// </summary>
        public void BrowseEngineeringLibrary()
        {
            // The false flag and the single root node type make this a browse-only dialog. Nothing
            // is read back from the form after it closes.
            var model = new StormSewerEngineeringLibraryEditorFormModel(
                DomainApplicationModel,
                false,
                StandardEngineeringLibraryTypes, new[] { Press.Root }, false );

            var form = new StormSewerEngineeringLibrariesForm( model );
            FormLibrary.ShowDialog( form, DomainApplicationModel.UserInterface.OwnerWindow, true );

        }

        /// <summary>
        /// Connects to library.
        /// </summary>
        /// <param name="alibraryreference">The alibraryreference.</param>
        public void ConnectToLibrary(IEngineeringReference alibraryreference)
        {
            // Acts on whatever node is selected in the tree at call time, so the selection must be
            // set before this is called.
            TreeEditorModel.ConnectToLibrary((ISynchronizableTreeNodeModel)TreeEditorModel.SelectedNodeModel, alibraryreference);
        }

        /// <summary>
        /// Exports to library.
        /// </summary>
        /// <param name="aengineeringlibrary">The aengineeringlibrary.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="astringEngineeringReferenceName">Name of the astring engineering reference.</param>
        public void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
        {
            TreeEditorModel.ExportToLibrary((ISynchronizableTreeNodeModel)TreeEditorModel.SelectedNodeModel, aengineeringlibrary,
                                            folder, astringEngineeringReferenceName);
        }

        /// <summary>
        /// Gets the synchronization image list.
        /// </summary>
        /// <param name="components">The components.</param>
        /// <returns>
        /// System.Windows.Forms.ImageList
        /// </returns>
        public ImageList GetSynchronizationImageList(System.ComponentModel.IContainer components)
        {
            // No synchronization images are supplied, so callers get null here and not an empty
            // list.
            return null;
        }

        /// <summary>
        /// Imports from library.
        /// </summary>
        /// <param name="alibraryreference">The alibraryreference.</param>
        public void ImportFromLibrary(IEngineeringReference alibraryreference)
        {
            TreeEditorModel.ImportFromLibrary(alibraryreference);
        }


        /// <summary>
        /// Selects the engineering library.
        /// </summary>
        /// <returns></returns>
        public object[] SelectEngineeringLibrary()
        {
            // Only root and folder nodes are allowed as choices, because the result names an
            // export target, not a reference.
            var model = new StormSewerEngineeringLibraryEditorFormModel(
                DomainApplicationModel,
                true,
                StandardEngineeringLibraryTypes, new[] { Press.Root, Press.Folder }, false );

            var form = new StormSewerEngineeringLibrariesForm( model );

            try
            {
                // On OK the array always has three entries in this order: library, target folder
                // (null when the selection is not an ITreeElement), and the label of the selected
                // tree node as the default reference name. Cancel returns an empty array, so
                // callers must check Length before indexing.
                return FormLibrary.ShowDialog(form,
                    ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK ? new object[] {
                        form.SelectedEngineeringLibrary, 
                        form.SelectedEngineeringElement as ITreeElement,
                        TreeEditorModel.GetLabel( TreeEditorModel.SelectedNodeModel )
                    } : new object[] { };
            }
            finally
            {
                // The dialog model is disposed even if ShowDialog throws. The form itself is not
                // disposed here.
                model.Dispose();
            }
        }

        /// <summary>
        /// Selects the engineering reference.
        /// </summary>
        /// <param name="astringEngineeringLibraryTypes">The astring engineering library types.</param>
        /// <returns></returns>
        public IEngineeringReference  SelectEngineeringReference(string[] astringEngineeringLibraryTypes)
        {
            // The final true argument turns on the check boxes whose state is read back into
            // CheckedEngineeringLibraryItems below.
            var model = new StormSewerEngineeringLibraryEditorFormModel(
                DomainApplicationModel,
                true,
                astringEngineeringLibraryTypes,
                new[] { Press.EngineeringReference }, true );

            var form = new StormSewerEngineeringLibrariesForm( model );
            form.StartPosition = FormStartPosition.CenterParent;

            FormLibrary.ShowDialog( form, ApplicationModel.UserInterface.OwnerWindow, false );

            // Stays null on cancel or when the chosen element is a folder or library and not a
            // reference.
            IEngineeringReference ref_ = null;
            if ( form.DialogResult == DialogResult.OK )
            {
                // The checked items are stored even when the focused element is not a reference,
                // so a batch import can still run when this method returns null.
                if ( form.SelectedEngineeringElement is IEngineeringReference )
                {
                    ref_ = (IEngineeringReference )form.SelectedEngineeringElement;
                }

                // Remembers the checked vs. unchecked engineering references from the dialog.
                m_checkedEngineeringLibraryItems = form.CheckedEngineeringLibraryItems;
                }
            // Disposed only on the normal path. If ShowDialog throws, the form is not disposed
            // here.
            form.Dispose();

            return ref_;
        }

        /// <summary>
        /// Selects the engineering reference.
        /// </summary>
        /// <returns></returns>
        public IEngineeringReference SelectEngineeringReference()
        {
            return SelectEngineeringReference(StandardEngineeringLibraryTypes);
        }

        /// <summary>
        /// Selects the engineering reference from current as template.
        /// </summary>
        /// <returns></returns>
        public IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate()
        {
            // The label of the selected node is given to the dialog as a template, to seed the new
            // reference.
            var template = TreeEditorModel.GetLabel( TreeEditorModel.SelectedNodeModel );

            var form = new EngineeringLibrariesForm(
                DomainApplicationModel,
                true, StandardEngineeringLibraryTypes,
                new[] { Press.EngineeringReference }, template );
            form.StartPosition = FormStartPosition.CenterParent;

            FormLibrary.ShowDialog( form, ApplicationModel.UserInterface.OwnerWindow, false );

            // Null unless the dialog was confirmed and the selected element is an
            // IEngineeringReference.
            IEngineeringReference ref_ = form.DialogResult == DialogResult.OK && form.SelectedEngineeringElement is IEngineeringReference ? ( IEngineeringReference )form.SelectedEngineeringElement : null;

            form.Dispose();

            return ref_;
        }

        /// <summary>
        /// Synchronizes from library.
        /// </summary>
        public void SynchronizeFromLibrary()
        {
            TreeEditorModel.SynchronizeFromLibrary( (ISynchronizableTreeNodeModel)TreeEditorModel.SelectedNodeModel );
        }


        /// <summary>
        /// Synchronizes to library.
        /// </summary>
        public void SynchronizeToLibrary()
        {
            TreeEditorModel.SynchronizeToLibrary( (ISynchronizableTreeNodeModel)TreeEditorModel.SelectedNodeModel );
        }

        /// <summary>
        /// Shows the warning.
        /// </summary>
        /// <param name="astringMessage">The astring message.</param>
        public void ShowWarning(string astringMessage)
        {
        }

        /// <summary>
        /// Gets the checked engineering refrence items.
        /// </summary>
        /// <value>The checked engineering refrence items.</value>
        public IDictionary<object, ICheckedEngineeringLibraryItem> CheckedEngineeringRefrenceItems
        {
            // Null until SelectEngineeringReference has been confirmed once. After that it keeps
            // the last confirmed set until the next confirmation replaces it.
            get { return m_checkedEngineeringLibraryItems; }
        }

        /// <summary>
        /// Imports from library.
        /// </summary>
        /// <param name="checkedEngineeringReferenceItems">The checked engineering reference items.</param>
        public void ImportFromLibrary( IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
        {
            // A null set, as left when the dialog was never confirmed, is ignored. An empty set
            // still shows the progress form and then closes it.
            if (checkedEngineeringReferenceItems == null)
            {
                return;
            }

            // The false argument is passed unchanged to GenericProcessInProgress. Progress is
            // driven by hand in the loop below.
            GenericProcessInProgress genericProcess = new GenericProcessInProgress("BatchImport", "Importing...", false);
            EyeCandyProgressForm progressForm = new EyeCandyProgressForm(genericProcess, ApplicationModel.UserInterface.OwnerWindow);
            FormLibrary.Show(progressForm, ApplicationModel.UserInterface.OwnerWindow);
            try
            {
                //This is used to make sure the catalog conduit class tree is not synchronized on library import.
                ConduitCatalogClassTreeModel.IsBatchSynchronization = true;


                int i = 0;
                foreach ( KeyValuePair<object, ICheckedEngineeringLibraryItem> kvpEngRefItem in checkedEngineeringReferenceItems )
                {
                    i++;
                    // The item count is the divisor and i is at least 1 inside the loop, so a zero
                    // count never reaches this line. For example, the 3rd item of 12 gives 25
                    // percent with the description "3 of 12".
                    genericProcess.ProgressValue = MathLibrary.ComputePercentage(i, checkedEngineeringReferenceItems.Count);
                    genericProcess.ProgressDescription = i.ToString(CultureInfo.InvariantCulture) + " of " + checkedEngineeringReferenceItems.Count.ToString(CultureInfo.InvariantCulture);
                    // A hard cast, so every value in the set must be the concrete
                    // CheckedEngineeringLibraryItem, or an InvalidCastException stops the batch
                    // partway through.
                    var engRefItem = (CheckedEngineeringLibraryItem)kvpEngRefItem.Value;
                    // Checked folders and libraries also appear in the set. Only reference entries
                    // are imported.
                    if (engRefItem.NodeType == Press.EngineeringReference)
                    {
                        // The library is looked up again by its GUID for each item, so entries
                        // from several libraries can be mixed in one batch.
                        IEngineeringLibrary engLibrary = EngineeringLibraryService.EngineeringLibrary(engRefItem.LibraryGuid, ( HmiProductBeta )ApplicationModel.Description.HmiProduct);
                        IEngineeringReference engRef = engLibrary.GetEngineeringObject(engRefItem.ReferenceGuid);
                        ImportFromLibrary(engRef);
                    }
                }
            }
            finally
            {
                // Reset in finally so one failed import does not leave the tree stuck in batch
                // mode. Closing all forms also closes the progress form opened above.
                ConduitCatalogClassTreeModel.IsBatchSynchronization = false;
                FormManager.Current.CloseAll();
            }
        }

        #endregion Methods

        #region Private Properties
        /// <summary>
        /// Gets the catalog conduit class editor model.
        /// </summary>
        /// <value>The catalog conduit class editor model.</value>
        private CatalogConduitClassListViewEditorModel CatalogConduitClassEditorModel
        {
            get
            {
                return m_editorModel;
            }
        }
        /// <summary>
        /// Gets the domain project.
        /// </summary>
        /// <value>The domain project.</value>
        private IDomainProject DomainProject
        {
            get
            {
                // Null when there is no current project or it is not an IDomainProject.
                return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            }
        }

        #endregion
    }
}
